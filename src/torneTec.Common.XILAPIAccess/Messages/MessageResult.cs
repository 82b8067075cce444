/*
 * Pairs a message's text with its IMessage. MessageHandlerWrapper returns empty text and null when
 * it has no wrapper.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class MessageResult
    {
        public MessageResult(string text, IMessage message)
        {
            this.Text = text;
            this.Message = message;
        }

        public string Text { get;  }

        public IMessage Message { get; }
    }
}
