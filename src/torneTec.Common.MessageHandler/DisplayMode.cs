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
        None,

        // Names used by callers for the same modes.
        DialogsOnly = All,
        MessageDialog = All,
        MODE_SHORT = All,
        NoDisplay = None,
        Silent = None
    }
}
