/*
 * Holds the product-wide settings that every handler of a core shares, such as the logging switch,
 * the creation and display modes and the log limits, and writes the product log. Messages reach
 * the log through WriteMessage, which filters them with IsLogged and opens a session on demand. A
 * session begins, after RemoveOldSessions has trimmed earlier sessions in the file, with a start
 * record, optional system information and the stored metadata. Every line goes through Write,
 * which rolls an oversized file over to .old.log, appends, then raises LineWritten. Metadata, the
 * session flag and every file write happen under logLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Diagnostics;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// The product settings of the message handler and the writer of the product log file
    /// (LogDirectory\ProductName.log).
    /// </summary>
    internal sealed class ProductInformation : ISetProductInformation, IProductInformation, IComSetProductInformation, IComProductInformation
    {
        /// <summary>
        /// Section under which ReadConfiguration looks up its settings.
        /// </summary>
        internal const string ConfigurationSection = "MessageHandler";

        private readonly object logLock = new object();
        /// <summary>
        /// Written as metadata records at each session start; a kind set again replaces its earlier
        /// value.
        /// </summary>
        private readonly Dictionary<string, string> metadata = new Dictionary<string, string>();
        /// <summary>
        /// True once this object has written a session start record; the header, terminator and
        /// ClearLogFile reset it.
        /// </summary>
        private bool sessionStarted;

        /// <summary>
        /// Raised with the log file and the line after a line was written, so a log observer of the
        /// process sees it at once.
        /// </summary>
        internal static event Action<string, string> LineWritten;

        /// <summary>
        /// Logging is not set here, so it stays false and nothing is written until a caller enables
        /// it.
        /// </summary>
        internal ProductInformation(string productName)
        {
            ProductName = productName ?? string.Empty;
            MessageCreationMode = MessageCreateMode.ErrorWarningMessage;
            DisplayMode = DisplayMode.All;
            LogDirectory = new EnvironmentAccessor().LogFilePath;
            // Defaults: a 10 MiB file before rollover, 50 MiB and 100 earlier sessions kept, and
            // sessions at most 30 days old.
            MaximalLogFileSize = 10 * 1024 * 1024;
            MaximalSizeOfLogSessionsKept = 50 * 1024 * 1024;
            MaximalNumberOfLogSessionsKept = 100;
            MaximalLogSessionAge = 30;
        }

        public bool Logging { get; set; }

        public MessageCreateMode MessageCreationMode { get; set; }

        public DisplayMode DisplayMode { get; set; }

        public string ProductName { get; set; }

        public int MaximalLogFileSize { get; set; }

        public int MaximalSizeOfLogSessionsKept { get; set; }

        public int MaximalNumberOfLogSessionsKept { get; set; }

        public int MaximalLogSessionAge { get; set; }

        public ITraceWriter TraceWriter { get; set; }

        internal string LogDirectory { get; private set; }

        internal string LogFileName
        {
            // Built on each use, so a changed ProductName or LogDirectory sends later lines to
            // another file; a null or empty name gives MessageHandler.log, and "Cad" gives Cad.log
            // in LogDirectory.
            get { return Path.Combine(LogDirectory, (string.IsNullOrEmpty(ProductName) ? "MessageHandler" : ProductName) + ".log"); }
        }

        public void SetMetadata(string kind, string value)
        {
            lock (logLock)
            {
                // Null kind or value is stored as empty; the value appears from the next session
                // start on.
                metadata[kind ?? string.Empty] = value ?? string.Empty;
            }
        }

        public void SetLogFileDirectory(IEnvironmentAccessor2 accessor)
        {
            if (accessor == null)
            {
                throw new ArgumentNullException(nameof(accessor));
            }
            // Later lines go to the new directory's file.
            LogDirectory = accessor.LogFilePath;
        }

        public void ReadConfiguration(IReadSettingsGlobal readSettings)
        {
            if (readSettings == null)
            {
                throw new ArgumentNullException(nameof(readSettings));
            }
            // Each read passes the current value as default; DisplayMode and Logging are not read
            // from the settings.
            MessageCreationMode = (MessageCreateMode)readSettings.ReadInt32(ConfigurationSection, "MessageCreationMode", (int)MessageCreationMode);
            MaximalLogFileSize = readSettings.ReadInt32(ConfigurationSection, "MaximalLogFileSize", MaximalLogFileSize);
            MaximalSizeOfLogSessionsKept = readSettings.ReadInt32(ConfigurationSection, "MaximalSizeOfLogSessionsKept", MaximalSizeOfLogSessionsKept);
            MaximalNumberOfLogSessionsKept = readSettings.ReadInt32(ConfigurationSection, "MaximalNumberOfLogSessionsKept", MaximalNumberOfLogSessionsKept);
            MaximalLogSessionAge = readSettings.ReadInt32(ConfigurationSection, "MaximalLogSessionAge", MaximalLogSessionAge);
        }

        public void WriteProductLogHeader(string productDescription, bool showSystemInformation)
        {
            lock (logLock)
            {
                // Clearing the flag first makes every header open a new session record, even while
                // one is already open.
                sessionStarted = false;
                StartSession(productDescription, showSystemInformation);
            }
        }

        public void WriteProductLogTerminator(string productDescription)
        {
            lock (logLock)
            {
                // The terminator is written only for an open session, so calling it twice writes
                // one end record.
                if (Logging && sessionStarted)
                {
                    DateTime now = DateTime.Now;
                    // Both UTC and local ticks are recorded, as in the start record.
                    Write(LogFileFormat.Join(LogFileFormat.SessionEnd, LogFileFormat.Ticks(now.ToUniversalTime()), LogFileFormat.Ticks(now), ProcessId, productDescription));
                    sessionStarted = false;
                }
            }
        }

        internal static int ProcessId => Process.GetCurrentProcess().Id;

        /// <summary>
        /// Whether the creation mode lets a message of the severity into the log.
        /// </summary>
        internal bool IsLogged(Severity severity)
        {
            // Ranks severity: Trace 0, Warning 2, the three error severities 3, any other 1.
            // Example: in ErrorWarning mode a Warning passes (2 >= 2) while a rank-1 message does
            // not; an unknown mode logs nothing.
            int level;
            switch (severity)
            {
                case Severity.Trace:
                    level = 0;
                    break;
                case Severity.Warning:
                    level = 2;
                    break;
                case Severity.Error:
                case Severity.SevereError:
                case Severity.SystemError:
                    level = 3;
                    break;
                default:
                    level = 1;
                    break;
            }
            switch (MessageCreationMode)
            {
                case MessageCreateMode.Verbose:
                    return true;
                case MessageCreateMode.ErrorWarningMessage:
                    return level >= 1;
                case MessageCreateMode.ErrorWarning:
                    return level >= 2;
                case MessageCreateMode.Error:
                    return level >= 3;
                default:
                    return false;
            }
        }

        internal void WriteMessage(IMessage message)
        {
            lock (logLock)
            {
                // Returning before StartSession means a filtered message never opens a session.
                if (!Logging || !IsLogged(message.Severity))
                {
                    return;
                }
                if (!sessionStarted)
                {
                    // An implicit session uses the product name as description and omits system
                    // information.
                    StartSession(ProductName, false);
                }
                Write(LogFileFormat.Join(LogFileFormat.MessageRecord, LogFileFormat.Ticks(message.TimeStamp.ToUniversalTime()), LogFileFormat.Ticks(message.TimeStamp),
                    message.ProcessId, message.ThreadId, (int)message.Severity, message.MainModuleNumber, message.SubModuleNumber, message.MessageCode,
                    message.ModuleName, message.GetMessageText()));
            }
        }

        internal void ClearLogFile()
        {
            lock (logLock)
            {
                if (File.Exists(LogFileName))
                {
                    // The file is truncated, not deleted, and the cleared flag makes the next line
                    // start a new session.
                    File.WriteAllText(LogFileName, string.Empty);
                }
                sessionStarted = false;
            }
        }

        private void StartSession(string description, bool showSystemInformation)
        {
            // With logging off nothing is written and sessionStarted stays as it was.
            if (!Logging)
            {
                return;
            }
            DateTime now = DateTime.Now;
            // Trimming happens before the new start record, so the limits apply only to the
            // earlier sessions.
            RemoveOldSessions(now.ToUniversalTime());
            Write(LogFileFormat.Join(LogFileFormat.SessionStart, LogFileFormat.Ticks(now.ToUniversalTime()), LogFileFormat.Ticks(now), ProcessId, ProductName, description));
            sessionStarted = true;
            if (showSystemInformation)
            {
                Write(LogFileFormat.Join(LogFileFormat.Metadata, ProcessId, "OperatingSystem", Environment.OSVersion));
                Write(LogFileFormat.Join(LogFileFormat.Metadata, ProcessId, "MachineName", Environment.MachineName));
            }
            foreach (var item in metadata)
            {
                Write(LogFileFormat.Join(LogFileFormat.Metadata, ProcessId, item.Key, item.Value));
            }
        }

        /// <summary>
        /// Keeps of the earlier sessions in the log file the newest ones within MaximalNumberOfLogSessionsKept,
        /// MaximalSizeOfLogSessionsKept bytes and MaximalLogSessionAge days (a limit of 0 or less is none);
        /// the older ones are removed.
        /// </summary>
        private void RemoveOldSessions(DateTime utcNow)
        {
            string fileName = LogFileName;
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }
                var sessions = new List<StringBuilder>();
                var starts = new List<DateTime>();
                foreach (string line in File.ReadAllLines(fileName))
                {
                    // Lines before the first start record form a session of their own; its start
                    // time is MinValue, so any age limit drops it.
                    if (sessions.Count == 0 || line.StartsWith(LogFileFormat.SessionStart + "\t", StringComparison.Ordinal))
                    {
                        string[] fields = LogFileFormat.Split(line);
                        starts.Add(fields[0] == LogFileFormat.SessionStart && long.TryParse(fields[1], out long ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue);
                        sessions.Add(new StringBuilder());
                    }
                    sessions[sessions.Count - 1].Append(line).Append(Environment.NewLine);
                }
                int kept = 0;
                long size = 0;
                // Walks from newest to oldest and stops at the first session that breaks a limit,
                // dropping it and all older ones. Example: with a 50 MiB limit and sessions of 30
                // then 25 MiB, the total reaches 55, so kept is 1.
                for (int i = sessions.Count - 1; i >= 0; i--)
                {
                    size += Encoding.UTF8.GetByteCount(sessions[i].ToString());
                    if ((MaximalNumberOfLogSessionsKept > 0 && kept >= MaximalNumberOfLogSessionsKept) || (MaximalSizeOfLogSessionsKept > 0 && size > MaximalSizeOfLogSessionsKept)
                        || (MaximalLogSessionAge > 0 && starts[i] < utcNow.AddDays(-MaximalLogSessionAge)))
                    {
                        break;
                    }
                    kept++;
                }
                if (kept < sessions.Count)
                {
                    // The file is rewritten only when something was dropped, keeping the newest
                    // kept sessions in their order.
                    File.WriteAllText(fileName, string.Concat(sessions.Skip(sessions.Count - kept)), new UTF8Encoding(false));
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // A failed trim is traced and the new session is still written.
                TraceWriter?.TraceError("Cannot write the log file " + fileName + ": " + e.Message);
            }
        }

        /// <summary>
        /// Appends a line; a file grown beyond MaximalLogFileSize is first moved to NAME.old.log.
        /// Write failures go to the trace writer and are otherwise ignored.
        /// </summary>
        private void Write(string line)
        {
            string fileName = LogFileName;
            try
            {
                Directory.CreateDirectory(LogDirectory);
                var info = new FileInfo(fileName);
                // The check happens before appending, so the file can exceed the limit by the last
                // line; only a file already larger than the limit is moved.
                if (MaximalLogFileSize > 0 && info.Exists && info.Length > MaximalLogFileSize)
                {
                    string oldFile = Path.ChangeExtension(fileName, ".old.log");
                    // Any earlier .old.log is replaced, so at most one rolled file exists, e.g.
                    // Cad.log moves to Cad.old.log.
                    File.Delete(oldFile);
                    File.Move(fileName, oldFile);
                }
                File.AppendAllText(fileName, line + Environment.NewLine, new UTF8Encoding(false));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                TraceWriter?.TraceError("Cannot write the log file " + fileName + ": " + e.Message);
                return;
            }
            // Raised only after the append succeeded.
            LineWritten?.Invoke(fileName, line);
        }
    }
}
