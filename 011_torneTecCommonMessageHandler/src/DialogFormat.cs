using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Dialog box style based on a <see cref="DialogResultCode"/> filter.
    /// By selecting this filter, the user can configure
    /// which button(s) should be displayed.
    /// </summary>
    [ComVisible(true)]
    public enum DialogFormat
    {
        /// <summary>
        /// Displays a close button.
        /// </summary>
        Close,

        /// <summary>
        /// Displays an ok button.
        /// </summary>
        OK,

        /// <summary>
        /// Displays an ok and cancel button.
        /// </summary>
        OkCancel,

        /// <summary>
        /// Displays a retry and cancel button.
        /// </summary>
        RetryCancel,

        /// <summary>
        /// Displays a retry, ignore and abort button.
        /// </summary>
        RetryIgnoreAbort,

        /// <summary>
        /// Displays a yes and no button.
        /// </summary>
        YesNo,

        /// <summary>
        /// Displays a yes, no and cancel button.
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// Displays a message and links to a log file stored under [User]\%Local ApplicationData%\torneTec\Logs.
        /// </summary>
        LogFile,

        /// <summary>
        /// Displays the message in an external application instead of
        /// the usual dialog, e.g. in the torneTec Log Viewer.
        /// </summary>
        LogView
    }
}
