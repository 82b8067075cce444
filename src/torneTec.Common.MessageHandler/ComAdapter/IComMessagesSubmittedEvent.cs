using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// COM interface for messages-submitted events.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessagesSubmittedEvent
    {
        /// <summary>
        /// Message submitted event.
        /// </summary>
        /// <param name="messages">Occurs after messages have been submitted.</param>
        void MessagesSubmitted(IComMessage[] messages);
    }
}
