using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager.Logging
{
    /// <summary>
    /// The log of the session manager. Every entry is kept in memory and appended at once to the
    /// log file (<c>%TEMP%\torneTec\SessionManager\SessionManager.log</c>, or the
    /// <see cref="CustomLogFileName"/> there) and, when set, to <see cref="AdditionalLogFilePath"/>.
    /// </summary>
    public class LogItemServer : ILogging
    {
        private const string DefaultLogFileName = "SessionManager.log";

        private static readonly Lazy<LogItemServer> instance = new Lazy<LogItemServer>(() => new LogItemServer());

        private readonly List<ILogItem> logItems = new List<ILogItem>();

        private readonly object locker = new object();

        private LogItemServer()
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Gets the one log of this process.
        /// </summary>
        public static LogItemServer Instance => instance.Value;

        /// <summary>
        /// Gets or sets the file name that replaces <c>SessionManager.log</c>; it is used from the
        /// next entry on.
        /// </summary>
        public static string CustomLogFileName { get; set; }

        /// <summary>
        /// Gets or sets a second file that every following entry is also written to.
        /// </summary>
        public string AdditionalLogFilePath { get; set; }

        public bool Enabled { get; set; }

        public IEnumerable<ILogItem> LogItems
        {
            get
            {
                lock (this.locker)
                {
                    return this.logItems.ToList();
                }
            }
        }

        public string LogFilePath => Path.Combine(Path.GetTempPath(), "torneTec", "SessionManager", string.IsNullOrEmpty(CustomLogFileName) ? DefaultLogFileName : CustomLogFileName);

        /// <summary>
        /// Entries are written as they come, so nothing is left to save.
        /// </summary>
        public bool Save()
        {
            return true;
        }

        /// <summary>
        /// Writes all entries of this process to <paramref name="path"/>.
        /// </summary>
        public bool SaveAs(string path)
        {
            try
            {
                File.WriteAllLines(path, this.LogItems.Select(item => item.ToString()));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void LogException(bool error, string message, Exception ex)
        {
            this.Add(error, message + " Exception: " + ex);
        }

        public void LogInfo(string message)
        {
            this.Add(false, message);
        }

        public void LogError(string message)
        {
            this.Add(true, message);
        }

        public void LogUserResponse(string message, bool error, string userResponse)
        {
            this.Add(error, message + " User response: " + userResponse);
        }

        private void Add(bool isError, string message)
        {
            if (!this.Enabled)
            {
                return;
            }

            LogItem item = new LogItem(isError, message);
            lock (this.locker)
            {
                this.logItems.Add(item);
                Append(this.LogFilePath, item);
                if (!string.IsNullOrEmpty(this.AdditionalLogFilePath))
                {
                    Append(this.AdditionalLogFilePath, item);
                }
            }
        }

        /// <summary>
        /// A log that can't be written must not stop the caller.
        /// </summary>
        private static void Append(string path, LogItem item)
        {
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(directory);
                File.AppendAllText(path, item + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
