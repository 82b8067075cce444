using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.Logging;

namespace torneTec.Common.MessageHandler.LogFileView
{
    internal partial class LogFileViewViewModel
    {
        /// <summary>
        /// Reading failed: the view shows nothing and the failure goes to the message handler.
        /// </summary>
        internal void ReadingMessagesFailed(Exception error)
        {
            Trace.ExceptionIgnored(error);
            ClearActiveWorker();
            IsWorking = false;
            SubmitFailure(MessageHandlerMessageIds.ReadingLogFilesFailed, error);
        }

        internal void FilteringMessagesFailed(Exception error)
        {
            Trace.ExceptionIgnored(error);
            SubmitFailure(MessageHandlerMessageIds.FilteringLogMessagesFailed, error);
        }

        private void SubmitFailure(int messageCode, Exception error)
        {
            try
            {
                MessageHandler.SubmitChildMessage(messageCode, Severity.Error, DialogFormat.OK, new IParameterListItem[] { new ParameterListItem(error.Message) });
            }
            catch (InvalidOperationException exception)
            {
                // No message handler in this process.
                Trace.ExceptionIgnored(exception);
            }
        }

        /// <summary>
        /// An observed log could not be read on: observing stops, and the view offers to restart.
        /// </summary>
        private void OnLogSessionMessagesLost()
        {
            postMessageInsertion(() =>
            {
                ObserveSessions = false;
                IsStalled = true;
            });
        }

        private static bool TryInsertObservedMessages(LogMessageViewModelCollection target, IReadOnlyList<ILogMessage> messages)
        {
            return target.InsertObservedMessages(messages);
        }
    }
}
