/*
 * Adapts one module's view of the shared MessageHandlerCore to both the .NET and the COM
 * interfaces. Submissions build a Message stamped with this handler's module numbers and name,
 * unless the caller supplies others, and hand it to core.Submit, which stores, logs and announces
 * it. Display calls reach the core's display service only while one is set and the product display
 * mode is not None. COM members unwrap IComMessage arguments through RawMessage, delegate to the
 * .NET members and wrap results through ComMessage. COM event sinks share one subscription to the
 * core's MessagesSubmitted event, made when the first sink arrives and dropped when the last one
 * leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Extensions;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// The message handler of one module: it submits messages with its module numbers and name into
    /// the state shared by all handlers of the process.
    /// </summary>
    internal sealed class MessageHandler : IMessageHandlerAdvanced, IComMessageHandler, IComMessageHandlerAdvanced
    {
        /// <summary>
        /// Shared with every handler created from the same factory, so settings, catalog, stored
        /// messages and event subscribers changed through one handler are seen by all of them.
        /// </summary>
        private readonly MessageHandlerCore core;
        /// <summary>
        /// COM event sinks keyed by the cookie that AdviseMessagesSubmittedEvent returns; the
        /// dictionary is also the lock guarding itself and lastCookie.
        /// </summary>
        private readonly Dictionary<int, IComMessagesSubmittedEvent> eventSinks = new Dictionary<int, IComMessagesSubmittedEvent>();
        /// <summary>
        /// Pre-incremented before use, so the first cookie handed out is 1, the next 2, and so on.
        /// </summary>
        private int lastCookie;

        internal MessageHandler(MessageHandlerCore core, int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            this.core = core;
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            // A null name becomes empty, so ModuleName is never null.
            ModuleName = moduleName ?? string.Empty;
        }

        internal int MainModuleNumber { get; }

        internal int SubModuleNumber { get; }

        internal string ModuleName { get; }

        /// <summary>
        /// All four ProductInfo properties return the same shared ProductInformation object, typed
        /// for each interface; a setting changed through one handler applies to every handler of
        /// the core.
        /// </summary>
        public ISetProductInformation ProductInfo => core.ProductInfo;

        IProductInformation IMessageHandler.ProductInfo => core.ProductInfo;

        IComProductInformation IComMessageHandler.ProductInfo => core.ProductInfo;

        IComSetProductInformation IComMessageHandlerAdvanced.ProductInfo => core.ProductInfo;

        /// <summary>
        /// Subscribing here subscribes to the core, so the handler receives batches submitted
        /// through any handler that shares the core, not only this one.
        /// </summary>
        public event Action<IReadOnlyList<IMessage>> MessagesSubmitted
        {
            add { core.MessagesSubmitted += value; }
            remove { core.MessagesSubmitted -= value; }
        }

        public event ParentMessageChangedHandler ParentMessageChanged
        {
            add { core.ParentMessageChanged += value; }
            remove { core.ParentMessageChanged -= value; }
        }

        public IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IEnumerable<IParameterListItem> parameters = null, IMessage parent = null, IMessageDataTag dataTag = null)
        {
            // Stamps the message with this handler's own module numbers and name.
            return SubmitChildMessage(messageCode, severity, dialogFormat, parameters, parent, MainModuleNumber, SubModuleNumber, ModuleName, dataTag);
        }

        /// <summary>
        /// The given module numbers and name are used as they are; unlike SubmitMessage, a negative
        /// number or an empty name is not replaced with this handler's value.
        /// </summary>
        public IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IEnumerable<IParameterListItem> parameters, IMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName, IMessageDataTag dataTag = null)
        {
            var message = new Message(core, mainModuleNumber, subModuleNumber, moduleName, messageCode, severity, dialogFormat, parameters, dataTag);
            // Submit attaches the message to parent or keeps it as top-level, logs it and raises
            // MessagesSubmitted before this returns.
            core.Submit(message, parent);
            return message;
        }

        /// <summary>
        /// Module numbers below zero and an empty module name of the message data are taken from this
        /// handler; the data's children are submitted as children of the message.
        /// </summary>
        public IMessage SubmitMessage(BaseMessage messageData, IMessage parent = null, IMessageDataTag dataTag = null)
        {
            if (messageData == null)
            {
                throw new ArgumentNullException(nameof(messageData));
            }
            // The whole tree is built before Submit, so Submit's walk over Children logs and
            // announces the children in the same batch as their parent.
            var message = Create(messageData, dataTag);
            core.Submit(message, parent);
            return message;
        }

        private Message Create(BaseMessage data, IMessageDataTag dataTag)
        {
            // Example: data for module -1/4 with an empty name, on a handler for 7/2 "X", gives a
            // message for 7/4 "X". Parameters are passed only when the data has some.
            var message = new Message(core,
                data.MainModuleNumber >= 0 ? data.MainModuleNumber : MainModuleNumber,
                data.SubModuleNumber >= 0 ? data.SubModuleNumber : SubModuleNumber,
                string.IsNullOrEmpty(data.ModuleName) ? ModuleName : data.ModuleName,
                data.MessageCode, data.Severity, data.DialogFormat, data.HasParameters ? data.Parameters : null, dataTag);
            if (data.HasChildren)
            {
                foreach (var child in data.Children)
                {
                    // Children get the same defaulting from this handler but no data tag; they are
                    // linked by Parent instead of core.Submit, so they never enter the core's
                    // top-level list.
                    Create(child, null).Parent = message;
                }
            }
            return message;
        }

        public DialogResultCode DisplayMessages(IMessage mainMessage, IMessage detailsMessage = null, string caption = null)
        {
            // IntPtr.Zero passes no owner window to the display service.
            return DisplayMessages(IntPtr.Zero, mainMessage, detailsMessage, caption);
        }

        /// <summary>
        /// Shows the message through the display service; without a service, or with display mode
        /// None, nothing is shown and the result is None. Without a details message the children of the
        /// main message are the details.
        /// </summary>
        public DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IMessage detailsMessage = null, string caption = null)
        {
            if (mainMessage == null)
            {
                throw new ArgumentNullException(nameof(mainMessage));
            }
            // Read once, so the null check and the call use the same service even if
            // SetDisplayService or DestroyMessageHandler replaces it meanwhile.
            var service = core.DisplayService;
            if (service == null || core.ProductInfo.DisplayMode == DisplayMode.None)
            {
                return DialogResultCode.None;
            }
            IEnumerable<IMessage> details = detailsMessage != null ? new[] { detailsMessage } : mainMessage.Children;
            // A null caption falls back to the product name.
            return service.DisplayMessages(ownerWindowHandle, mainMessage, details, caption ?? core.ProductInfo.ProductName);
        }

        public void DisplayMessageBrowserDialog(IEnumerable<IMessage> messages, string caption)
        {
            DisplayMessageBrowserDialog(IntPtr.Zero, messages, caption);
        }

        public void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption)
        {
            var service = core.DisplayService;
            if (service != null && core.ProductInfo.DisplayMode != DisplayMode.None)
            {
                // A null list becomes empty, so the service never receives null.
                service.DisplayMessageBrowserDialog(ownerWindowHandle, messages ?? Enumerable.Empty<IMessage>(), caption ?? core.ProductInfo.ProductName);
            }
        }

        [Obsolete("Use IMessage.ComMessage instead.")]
        public IComMessage ConvertMessage(IMessage message)
        {
            return message?.ComMessage;
        }

        public void DestroyMessageHandler()
        {
            // Clears the shared core: the stored top-level messages and the display service go for
            // every handler of the core. Event subscriptions, the catalog and the settings stay,
            // and this handler remains usable.
            core.Clear();
        }

        public void AddResourcePath(string resourcePath)
        {
            // The catalog is shared; adding a path drops modules that were earlier not found, so
            // they are looked up again on the next Find.
            core.Catalog.AddResourcePath(resourcePath);
        }

        public void ClearLogFile()
        {
            // Empties the shared product log; the next logged line opens a new session.
            core.ProductInfo.ClearLogFile();
        }

        public void SetDisplayService(IMessageDisplayService displayService)
        {
            core.DisplayService = displayService;
        }

        #region IComMessageHandler

        private static IEnumerable<IParameterListItem> Parameters(IComParameterList parameters)
        {
            // A null COM list passes on as null, meaning no parameters.
            return parameters?.ParameterList;
        }

        IComMessage IComMessageHandler.SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            return SubmitChildMessage(messageCode, severity, dialogFormat, Parameters(parameters), parent?.RawMessage, mainModuleNumber, subModuleNumber, moduleName).ComMessage;
        }

        IComMessage IComMessageHandler.SubmitChildMessageEx(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent)
        {
            return SubmitChildMessage(messageCode, severity, dialogFormat, Parameters(parameters), parent?.RawMessage).ComMessage;
        }

        IComMessage IComMessageHandler.SubmitTaggedChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, IComMessageDataTag dataTag)
        {
            // A tag that is not also an IMessageDataTag becomes null through as, so the message is
            // submitted untagged instead of failing.
            return SubmitChildMessage(messageCode, severity, dialogFormat, Parameters(parameters), parent?.RawMessage, dataTag as IMessageDataTag).ComMessage;
        }

        IComMessage IComMessageHandler.SubmitTaggedChildMessageEx(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName, IComMessageDataTag dataTag)
        {
            return SubmitChildMessage(messageCode, severity, dialogFormat, Parameters(parameters), parent?.RawMessage, mainModuleNumber, subModuleNumber, moduleName, dataTag as IMessageDataTag).ComMessage;
        }

        DialogResultCode IComMessageHandler.DisplayMessages(IComMessage mainMessage, IComMessage detailsMessage, string caption)
        {
            return DisplayMessages(mainMessage?.RawMessage, detailsMessage?.RawMessage, caption);
        }

        DialogResultCode IComMessageHandler.DisplayMessagesEx(int hwndOwner, IComMessage mainMessage, IComMessage detailsMessage, string caption)
        {
            // The int window handle is widened to IntPtr; 0 means no owner.
            return DisplayMessages(new IntPtr(hwndOwner), mainMessage?.RawMessage, detailsMessage?.RawMessage, caption);
        }

        DialogResultCode IComMessageHandler.DisplayDetailsMessages(int hwndOwner, IComMessage mainMessage, IComMessage[] detailsMessages, string caption)
        {
            var service = core.DisplayService;
            // Unlike DisplayMessages, a null main message returns None instead of throwing.
            if (mainMessage == null || service == null || core.ProductInfo.DisplayMode == DisplayMode.None)
            {
                return DialogResultCode.None;
            }
            // Null entries are skipped, and a null or empty array gives no details at all rather
            // than the main message's children.
            return service.DisplayMessages(new IntPtr(hwndOwner), mainMessage.RawMessage,
                (detailsMessages ?? new IComMessage[0]).Where(m => m != null).Select(m => m.RawMessage), caption ?? core.ProductInfo.ProductName);
        }

        void IComMessageHandler.DisplayMessageBrowserDialog(IEnumerable messages, string caption)
        {
            DisplayMessageBrowserDialog(ToMessages(messages), caption);
        }

        void IComMessageHandler.DisplayMessageBrowserDialogEx(int hwndOwner, IEnumerable messages, string caption)
        {
            DisplayMessageBrowserDialog(new IntPtr(hwndOwner), ToMessages(messages), caption);
        }

        private static IEnumerable<IMessage> ToMessages(IEnumerable messages)
        {
            // Items that are not IComMessage are skipped; ToArray builds the list once before it
            // reaches the service.
            return (messages ?? new object[0]).OfType<IComMessage>().Select(m => m.RawMessage).ToArray();
        }

        object IComMessageHandler.ConvertToIMessage(IComMessage message)
        {
            return message?.RawMessage;
        }

        int IComMessageHandler.AdviseMessagesSubmittedEvent(IComMessagesSubmittedEvent eventSink)
        {
            if (eventSink == null)
            {
                throw new ArgumentNullException(nameof(eventSink));
            }
            lock (eventSinks)
            {
                // The first sink attaches the single forwarding subscription to the shared event.
                if (eventSinks.Count == 0)
                {
                    MessagesSubmitted += OnMessagesSubmittedToSinks;
                }
                eventSinks[++lastCookie] = eventSink;
                return lastCookie;
            }
        }

        void IComMessageHandler.UnadviseMessagesSubmittedEvent(int cookie)
        {
            lock (eventSinks)
            {
                // An unknown cookie removes nothing; the subscription is dropped only when the
                // last sink goes.
                if (eventSinks.Remove(cookie) && eventSinks.Count == 0)
                {
                    MessagesSubmitted -= OnMessagesSubmittedToSinks;
                }
            }
        }

        private void OnMessagesSubmittedToSinks(IReadOnlyList<IMessage> messages)
        {
            IComMessagesSubmittedEvent[] sinks;
            lock (eventSinks)
            {
                // Copied under the lock so the callbacks run outside it, and a sink that advises
                // or unadvises while being called does not change the collection being looped
                // over.
                sinks = eventSinks.Values.ToArray();
            }
            // Converted once; every sink receives the same array.
            var comMessages = messages.Select(m => m.ComMessage).ToArray();
            foreach (var sink in sinks)
            {
                sink.MessagesSubmitted(comMessages);
            }
        }

        #endregion
    }
}
