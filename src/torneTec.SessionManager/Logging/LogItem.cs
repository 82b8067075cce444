using System;
using System.Globalization;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager.Logging
{
    /// <summary>
    /// One entry of the session manager's log.
    /// </summary>
    internal class LogItem : ILogItem
    {
        internal LogItem(bool isError, string message)
        {
            this.Time = DateTime.Now;
            this.IsError = isError;
            this.Message = message;
        }

        public DateTime Time { get; }

        public bool IsError { get; }

        public string Message { get; }

        /// <summary>
        /// The line written to the log file.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", this.Time, this.IsError ? "ERROR" : "INFO ", this.Message);
        }
    }
}
