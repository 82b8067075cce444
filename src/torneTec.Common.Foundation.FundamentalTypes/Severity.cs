using System;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// Enum type represents notification types.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Trace notification.
        /// </summary>
        Trace,
        /// <summary>
        /// Information notification.
        /// </summary>
        Info,
        /// <summary>
        /// Warning notification.
        /// </summary>
        Warning,
        /// <summary>
        /// Error notification.
        /// </summary>
        Error,
        /// <summary>
        /// Fatal Error notification.
        /// </summary>
        FatalError,
        /// <summary>
        /// Default notification value for non-initialized enums.
        /// </summary>
        Undefined,
    }
}
