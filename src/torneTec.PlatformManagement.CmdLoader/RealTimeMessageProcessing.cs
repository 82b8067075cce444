/*
 * Receives errors and platform messages and reduces them to a single exit code in ErrorResult. Any
 * error lifts the result to 1. A relevant message of class Error or higher sets it to 2, and a
 * later error never lowers 2 back to 1. Messages are filtered by platform name against moduleNames
 * and submitted without dialogs. Errors are also passed to OutputFunctor if one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Messages;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.MessageHandling;
using ErrorClass = torneTec.InterfaceDefinitions.PlatformManagement.MessageErrorClass;

namespace torneTec.PlatformManagement.CmdLoader
{
    class RealTimeMessageProcessing : IPlatformMessageSink
    {
        private String[] moduleNames;

        internal RealTimeMessageProcessing(String[] moduleNames)
        {
            this.ErrorResult = CmdLoaderConstants.NO_ERROR;
            this.moduleNames = moduleNames;
        }

        internal Int32 ErrorResult { get; private set; }
        internal Action<BaseMessage> OutputFunctor { get; set; }

        /// <summary> Implements IPlatformMessageSink.ProcessErrors. </summary>
        public void ProcessErrors(IEnumerable<object> errors)
        {
            // The errors sequence is enumerated here and again in the loop below. An empty
            // sequence leaves ErrorResult unchanged.
            if(errors.Any())
            {
                if (ErrorResult != CmdLoaderConstants.ERROR_BY_CHECK_MECHANISM_OF_BOARD)
                {
                    ErrorResult = CmdLoaderConstants.ERROR_CMDLOADER_OR_LOADING_APP;
                }
            }
            // Without an OutputFunctor, errors only affect ErrorResult and are not shown.
            if (OutputFunctor != null)
            {
                foreach (var error in errors)
                {
                    OutputFunctor(new OnlyParameterMessageError(error.ToString()));
                }
            }
        }

        /// <summary> Implements IPlatformMessageSink.ProcessMessages. </summary>
        public void ProcessMessages(IEnumerable<IPlatformMessage> messages)
        {
            // The message tree is flattened through each message's Children. Then only messages
            // from the selected platforms are kept, so a relevant child can set code 2 even when
            // its parent is filtered out.
            var selectedMessages = new List<IPlatformMessage>((PMExtensionMethods.Flatten2<IPlatformMessage, IEnumerable<IPlatformMessage>>(messages, x => x.Children)).Where(msg => IsMessageRelevant(msg)));
            if (selectedMessages.Any(msg => msg.ErrorClass >= ErrorClass.Error))
            {
                ErrorResult = CmdLoaderConstants.ERROR_BY_CHECK_MECHANISM_OF_BOARD;
            }
            MessageSubmission transientMessages = new MessageSubmission();
            transientMessages.DisplayDialogs = () => false;
            // Intersect keeps only relevant messages that appear in the top-level sequence, so
            // children are not submitted separately. DisplayDialogs returning false suppresses
            // dialogs.
            transientMessages.ProcessMessages(selectedMessages.Intersect(messages));
        }

        private bool IsMessageRelevant(IPlatformMessage msg)
        {
            // A null moduleNames accepts every message. Otherwise the message's platform name must
            // equal one of the names under String.Compare's default case-sensitive comparison.
            if (moduleNames == null
                || (moduleNames != null && moduleNames.Any(moduleName => String.Compare(moduleName, msg.PlatformInfo.PlatformName) == 0)))
            {
                return true;
            }
            return false;
        }
    }
}
