using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Tornetec.SetupGen.Logging
{
    /// <summary>
    /// Setup logger shared by the master setup and the bootstrapper. Lines go to the trace
    /// listeners and, once <see cref="LogFile"/> is set, to that file.
    /// </summary>
    public class Logger : Interfaces.ILogger
    {
        private static readonly Logger instance = new Logger();
        private readonly object fileLock = new object();

        public static Logger Instance => instance;

        /// <summary>
        /// Full name of the log file; null until a file is set.
        /// </summary>
        public string LogFile { get; set; }

        public void LogTraceMessage(string message, params object[] args) => Write("TRACE", message, args);

        public void LogInfoMessage(string message, params object[] args) => Write("INFO ", message, args);

        public void LogWarningMessage(string message, params object[] args) => Write("WARN ", message, args);

        public void LogErrorMessage(string message, params object[] args) => Write("ERROR", message, args);

        public void LogFatalMessage(string message, params object[] args) => Write("FATAL", message, args);

        public void LogErrorException(Exception ex) => Write("ERROR", ex.Message + Environment.NewLine + GetFullStackTrace(ex), null);

        /// <summary>
        /// Stack traces of the exception and all its inner exceptions, outermost first.
        /// </summary>
        public string GetFullStackTrace(Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                sb.AppendLine(e.StackTrace);
            }

            return sb.ToString();
        }

        private void Write(string level, string message, object[] args)
        {
            string text = args == null || args.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message ?? string.Empty, args);
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + level + " " + text;
            System.Diagnostics.Trace.WriteLine(line);
            lock (fileLock)
            {
                if (string.IsNullOrEmpty(LogFile))
                {
                    return;
                }

                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFile)));
                    File.AppendAllText(LogFile, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    System.Diagnostics.Trace.WriteLine("Log file not writable: " + LogFile);
                }
            }
        }
    }
}

namespace Tornetec.SetupGen.Logging.Interfaces
{
    /// <summary>
    /// The messages of the setup log.
    /// </summary>
    public interface ILogger
    {
        void LogTraceMessage(string message, params object[] args);

        void LogInfoMessage(string message, params object[] args);

        void LogWarningMessage(string message, params object[] args);

        void LogErrorMessage(string message, params object[] args);
    }
}
