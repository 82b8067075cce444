/*
 * Holds the DialogResultCode returned when MessageHandlerWrapper's display methods show a message.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class DisplayResult
    {
        public DisplayResult(DialogResultCode dialogResultCode)
        {
            DialogResultCode = dialogResultCode;
        }

        public DialogResultCode DialogResultCode { get; }
    }
}
