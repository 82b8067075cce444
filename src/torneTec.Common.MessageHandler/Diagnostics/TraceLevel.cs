using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.Diagnostics
{
    /// <summary>
    /// List of available trace levels.
    /// </summary>
    [ComVisible(true)]
    public enum TraceLevel
    {
        /// <summary>
        /// Information trace level.
        /// </summary>
        Information,

        /// <summary>
        /// Warning trace level.
        /// </summary>
        Warning,

        /// <summary>
        /// Error trace level.
        /// </summary>
        Error,

        /// <summary>
        /// No trace level defined.
        /// </summary>
        None
    }
}
