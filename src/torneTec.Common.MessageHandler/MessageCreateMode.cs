using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Message create mode configuration.
    /// </summary>
    [ComVisible(true)]
    public enum MessageCreateMode
    {
        /// <summary>
        /// Verbose every activity.
        /// </summary>
        Verbose,

        /// <summary>
        /// Error, warning and messages are written to log file.
        /// </summary>
        ErrorWarningMessage,

        /// <summary>
        /// Only errors and warnings are written to log file.
        /// </summary>
        ErrorWarning,

        /// <summary>
        /// Only errors are written to log file.
        /// </summary>
        Error,

        /// <summary>
        /// No messages are written to log file.
        /// </summary>
        None,

        // Names used by callers for the same modes.
        FullMessageCreation = Verbose,
        LOG = ErrorWarningMessage
    }
}
