using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Foundation.MessageHandling
{
    /// <summary>
    /// A message sink that submits the platform messages to the message handler of their module,
    /// with their nested messages as children and the platform info as the messages' tag; those of
    /// a showing display mode are shown too, where <see cref="DisplayDialogs"/> allows it.
    /// </summary>
    public class MessageSubmission : IPlatformMessageSink
    {
        /// <summary>Asked before a message is shown; null: shown.</summary>
        public Func<bool> DisplayDialogs { get; set; }

        /// <summary>
        /// The errors of the collection go to the trace log.
        /// </summary>
        public void ProcessErrors(IEnumerable<object> errors)
        {
            foreach (var error in errors)
            {
                System.Diagnostics.Trace.TraceError("Platform messages: {0}", error);
            }
        }

        public void ProcessMessages(IEnumerable<IPlatformMessage> messages)
        {
            foreach (var message in messages.Where(m => m.DisplayMode != MessageDisplayMode.None))
            {
                var handler = MessageHandlerFactory.CreateMessageHandler(message.MainModuleNumber, message.SubModuleNumber, message.PlatformInfo?.MessageAlias);
                var submitted = Submit(handler, message, null);
                bool show = message.DisplayMode == MessageDisplayMode.Show || message.DisplayMode == MessageDisplayMode.ShowAndStore || message.DisplayMode == MessageDisplayMode.Popup;
                if (show && (DisplayDialogs == null || DisplayDialogs()))
                {
                    handler.DisplayMessages(submitted);
                }
            }
        }

        private static IMessage Submit(IMessageHandler handler, IPlatformMessage message, IMessage parent)
        {
            var parameters = (message.ParameterList ?? new List<object>()).Select(p => (IParameterListItem)new ParameterListItem(p)).ToList();
            var submitted = handler.SubmitChildMessage(message.MessageId, SeverityOf(message.ErrorClass), DialogFormat.OK, parameters, parent,
                message.MainModuleNumber, message.SubModuleNumber, message.PlatformInfo?.MessageAlias, new MessageDataTag<IMessagePlatformInfo>(message.PlatformInfo));
            foreach (var child in message.Children ?? Enumerable.Empty<IPlatformMessage>())
            {
                Submit(handler, child, submitted);
            }
            return submitted;
        }

        private static Severity SeverityOf(MessageErrorClass errorClass)
        {
            switch (errorClass)
            {
                case MessageErrorClass.Debug:
                    return Severity.Trace;
                case MessageErrorClass.Warning:
                case MessageErrorClass.ConnectorWarning:
                    return Severity.Warning;
                case MessageErrorClass.Error:
                case MessageErrorClass.ConnectorError:
                    return Severity.Error;
                case MessageErrorClass.HardwareError:
                case MessageErrorClass.Critical:
                    return Severity.SevereError;
                case MessageErrorClass.InternalError:
                    return Severity.SystemError;
                default:
                    return Severity.Info;
            }
        }
    }
}
