using System;
using System.Diagnostics;
using System.IO;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class to provide logs using a log file.
    /// </summary>
    public class FileLogger : ILogger
    {
        private const string LogMessageTimeStampFormat = "yyyy-MM-dd HH:mm:ss:fff";

        private readonly string pathToLogFile;
        private readonly bool enabledLogging;
        private string identifier;

        /// <summary>
        /// Initializes the FileLogger with the passed path.
        /// </summary>
        /// <param name="pathToLogFile"></param>
        public FileLogger(string pathToLogFile)
        {
            this.pathToLogFile = pathToLogFile;
            // Logging is decided once here. If the path has no directory part, all later Log calls
            // do nothing.
            this.enabledLogging = this.Initialize();
        }

        /// <summary>
        /// Initializes the FileLogger.
        /// </summary>
        public bool Initialize()
        {
            var currentProcess = Process.GetCurrentProcess();
            this.identifier = $"{currentProcess.ProcessName} ({currentProcess.Id})";

            // Only the directory is created. The file itself appears on the first write, through
            // the append stream.
            if (!File.Exists(this.pathToLogFile))
            {
                var directoryName = Path.GetDirectoryName(this.pathToLogFile);
                if (string.IsNullOrEmpty(directoryName))
                {
                    return false;
                }

                if (!Directory.Exists(directoryName))
                {
                    // May throw out of the constructor, for example when access is denied.
                    Directory.CreateDirectory(directoryName);
                }
            }
            return true;
        }

        /// <summary>
        /// Logs the message as information.
        /// </summary>
        public void Log(string message)
        {
            this.Log(message, MessageType.Info);
        }

        /// <summary>
        /// Logs the exception as an error.
        /// </summary>
        public void Log(Exception exception)
        {
            this.Log(exception, MessageType.Error);
        }

        /// <summary>
        /// Logs a message.
        /// </summary>
        public void Log(string message, MessageType severity)
        {
            if (!this.enabledLogging)
            {
                return;
            }

            try
            {
                // Serialises writes within this process only. Other processes are filtered out by
                // the lock check below.
                lock (this)
                {
                    // A message is silently dropped, not queued, when another handle holds the
                    // file.
                    if (File.Exists(this.pathToLogFile) && IsFileLocked(this.pathToLogFile))
                    {
                        return;
                    }

                    // Prefixes the caller's class and method, taken from the stack at a fixed
                    // depth.
                    message = GetLogLocation() + message;

                    using (var stream = new StreamWriter(this.pathToLogFile, true))
                    {
                        // Tab-separated columns: timestamp, process name with id, severity,
                        // message.
                        var totalMessage = string.Join("\t", new[]
                        {
                            DateTime.Now.ToString(LogMessageTimeStampFormat), // timestamp
                            this.identifier, // identifier (process)
                            severity.ToString(), //log level
                            message, // message
                        });

                        stream.WriteLine(totalMessage);
                        stream.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        public void Log(Exception exception, MessageType severity)
        {
            // Adds one stack frame, so GetLogLocation reports this overload and not its caller.
            this.Log(exception.ToString(), severity);
        }

        /// <summary>
        /// Gets the location of log file.
        /// </summary>
        private static string GetLogLocation()
        {
            var logLocation = string.Empty;
            try
            {
                var stackTrace = new StackTrace();
                var callingClassName = "<UnknownClass>";
                // Frame 2 is whoever called Log. Inlining or an extra wrapper changes which frame
                // that is.
                var callingType = stackTrace.GetFrame(2).GetMethod().DeclaringType;
                if (callingType != null)
                {
                    callingClassName = callingType.Name;
                }
                var callingMethod = stackTrace.GetFrame(2).GetMethod().Name; // [0] current method; [1] = calling method; [2] = method before
                logLocation = $"{callingClassName}.{callingMethod}: ";
            }
            catch (Exception e)
            {
            }
            return logLocation;
        }

        /// <summary>
        /// Returns if the file currently locked.
        /// </summary>
        private static bool IsFileLocked(string pathToFile)
        {
            var file = new FileInfo(pathToFile);

            FileStream stream = null;

            try
            {
                // Opening with no sharing fails when any other handle is open. Any failure,
                // including a missing file, counts as locked.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (Exception e)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                stream?.Close();
            }

            return false;
        }
    }
}
