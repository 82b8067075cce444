using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Internal configuration item to control message display.
    /// </summary>
    [ComVisible(true)]
    public enum DisplayMode
    {
        /// <summary>
        /// All kind of message are displayed - no restrictions.
        /// </summary>
        All,

        /// <summary>
        /// No messages will be displayed - everything is silent.
        /// </summary>
        None
    }
}
