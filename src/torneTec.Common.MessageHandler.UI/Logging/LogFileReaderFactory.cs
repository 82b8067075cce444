/*
 * Turns product log lines into sessions and messages. ReadLogFile parses one file with one
 * LogFileParser, and ReadObservedLogFiles does so for every *.log file in the log folder.
 * LogFileObserver follows lines as ProductInformation.LineWritten reports them and keeps one
 * parser per file, so a session opened by one line carries on to the next. LogFileParser keeps the
 * open session of each process id until its end record and creates LogMessage objects that share a
 * LogSession. Start and metadata records change only parser state and yield no message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.Implementation;
using torneTec.Common.MessageHandler.Logging.Diagnostics;

namespace torneTec.Common.MessageHandler.Logging
{
    /// <summary>
    /// Reads the product log files the message handler writes (format: <see cref="LogFileFormat"/>)
    /// and creates observers of them.
    /// </summary>
    internal static class LogFileReaderFactory
    {
        /// <summary>
        /// The log folder of the message handler of this process, else the default log folder.
        /// </summary>
        internal static string LogDirectory
        {
            get
            {
                try
                {
                    // Only this library's factory implementation has a core with product info. Any
                    // other factory, or an InvalidOperationException while asking, falls back to
                    // the environment's log path.
                    if (MessageHandlerFactoryAdapter.FactoryImplementation is MessageHandlerFactoryImplementation implementation)
                    {
                        return implementation.Core.ProductInfo.LogDirectory;
                    }
                }
                catch (InvalidOperationException)
                {
                }
                return new EnvironmentAccessor().LogFilePath;
            }
        }

        /// <summary>
        /// The messages of a log file, oldest first. A line that is no log record throws
        /// <see cref="InvalidDataException"/>.
        /// </summary>
        internal static IReadOnlyList<ILogMessage> ReadLogFile(string fileName)
        {
            // The file name without extension becomes the product name of sessions that have no
            // start record.
            var parser = new LogFileParser(Path.GetFileNameWithoutExtension(fileName));
            var messages = new List<ILogMessage>();
            int lineNumber = 0;
            foreach (string line in File.ReadLines(fileName, Encoding.UTF8))
            {
                // The counter advances before empty lines are skipped, so the number in the error
                // is the file's 1-based line.
                lineNumber++;
                if (line.Length == 0)
                {
                    continue;
                }
                // Parse returns null both for start or metadata records and for bad lines, and
                // IsInvalid tells them apart. One bad line aborts the whole file.
                var message = parser.Parse(line);
                if (parser.IsInvalid)
                {
                    throw new InvalidDataException(string.Format("Line {0} of {1} is no log record.", lineNumber, fileName));
                }
                if (message != null)
                {
                    messages.Add(message);
                }
            }
            return messages;
        }

        /// <summary>
        /// The messages of all product logs in the log folder.
        /// </summary>
        internal static IReadOnlyList<ILogMessage> ReadObservedLogFiles()
        {
            string directory = LogDirectory;
            if (!Directory.Exists(directory))
            {
                // A missing folder gives an empty list rather than an error.
                return new ILogMessage[0];
            }
            // Files are read in name order, ignoring case, and joined. Each file has its own
            // parser, so sessions do not continue across files, and one unreadable file makes the
            // whole call throw.
            return Directory.GetFiles(directory, "*.log").OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .SelectMany(ReadLogFile).ToList();
        }

        /// <summary>
        /// An observer of the product logs in the log folder. Each call creates a new one; createNew
        /// is kept for the callers.
        /// </summary>
        internal static ILogFileObserver CreateObserver(bool createNew)
        {
            // The observer subscribes in its constructor, so lines are reported from here on until
            // it is disposed.
            return new LogFileObserver(LogDirectory);
        }

        private sealed class LogFileObserver : ILogFileObserver
        {
            private readonly string directory;
            /// <summary>
            /// One parser per written file, keyed by the file name as reported and ignoring case;
            /// each parser holds the open sessions of its file.
            /// </summary>
            private readonly Dictionary<string, LogFileParser> parsers = new Dictionary<string, LogFileParser>(StringComparer.OrdinalIgnoreCase);

            internal LogFileObserver(string directory)
            {
                // Stored as a full path so that relative or differently written paths still
                // compare equal in OnLineWritten.
                this.directory = Path.GetFullPath(directory);
                // LineWritten is static, so the observer stays subscribed, and referenced, until
                // Dispose.
                ProductInformation.LineWritten += OnLineWritten;
            }

            public ILogTraceWriter TraceWriter { get; set; }

            public event Action<IReadOnlyList<ILogMessage>> MessagesWritten;

            public event Action MessagesLost;

            private void OnLineWritten(string fileName, string line)
            {
                // Only the direct parent folder is compared, so lines of files in subfolders are
                // ignored like any outside the folder.
                if (!string.Equals(Path.GetDirectoryName(Path.GetFullPath(fileName)), directory, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                ILogMessage message;
                bool invalid;
                // The lock keeps a line's parse and the read of IsInvalid together, since another
                // parse in between would reset the flag and change the sessions. The events are
                // raised after the lock is released.
                lock (parsers)
                {
                    if (!parsers.TryGetValue(fileName, out var parser))
                    {
                        parsers[fileName] = parser = new LogFileParser(Path.GetFileNameWithoutExtension(fileName));
                    }
                    message = parser.Parse(line);
                    invalid = parser.IsInvalid;
                }
                if (invalid)
                {
                    // An unreadable line is traced and reported through MessagesLost; no message
                    // is raised for it.
                    TraceWriter?.TraceWarning("Unreadable line in " + fileName + ": " + line);
                    MessagesLost?.Invoke();
                }
                else if (message != null)
                {
                    // Each message is raised on its own in a one-element list.
                    MessagesWritten?.Invoke(new[] { message });
                }
            }

            public void Dispose()
            {
                ProductInformation.LineWritten -= OnLineWritten;
            }
        }
    }

    /// <summary>
    /// Reads the records of one log file in order, keeping the open session of each process.
    /// </summary>
    internal sealed class LogFileParser
    {
        private readonly string defaultProductName;
        /// <summary>
        /// The open session per process id: a start record replaces the entry and an end record
        /// removes it.
        /// </summary>
        private readonly Dictionary<int, LogSession> sessions = new Dictionary<int, LogSession>();

        internal LogFileParser(string defaultProductName)
        {
            this.defaultProductName = defaultProductName;
        }

        /// <summary>
        /// Whether the last line parsed was no log record.
        /// </summary>
        internal bool IsInvalid { get; private set; }

        /// <summary>
        /// The message of a message or session end record, else null.
        /// </summary>
        internal ILogMessage Parse(string line)
        {
            // Reset first, so the flag describes this line only.
            IsInvalid = false;
            // The first field names the record kind. The field count is part of each case, so a
            // known kind with another count falls through to invalid.
            string[] fields = LogFileFormat.Split(line);
            try
            {
                switch (fields[0])
                {
                    // Fields: 1 UTC ticks, 2 local ticks, 3 process id, 4 product, 5 description.
                    // A second start for the same id opens a new session, while messages already
                    // read keep the old one.
                    case LogFileFormat.SessionStart when fields.Length == 6:
                        {
                            int processId = LogFileFormat.ParseInt(fields[3]);
                            sessions[processId] = new LogSession(fields[4], fields[5], processId,
                                LogFileFormat.ParseTicks(fields[2], DateTimeKind.Local), LogFileFormat.ParseTicks(fields[1], DateTimeKind.Utc));
                            return null;
                        }
                    case LogFileFormat.Metadata when fields.Length == 4:
                        // Fields: 1 process id, 2 kind, 3 value. With no open session, one is
                        // created that starts at the current local time.
                        GetSession(LogFileFormat.ParseInt(fields[1]), DateTime.Now).SetMetadata(fields[2], fields[3]);
                        return null;
                    // Fields: 1 UTC ticks, 2 local ticks, 3 process id, 4 thread id, 5 numeric
                    // severity, 6 to 8 module numbers and code, 9 module, 10 text. A process
                    // without a start record gets a session starting at this message's local time.
                    case LogFileFormat.MessageRecord when fields.Length == 11:
                        {
                            var local = LogFileFormat.ParseTicks(fields[2], DateTimeKind.Local);
                            return new LogMessage(GetSession(LogFileFormat.ParseInt(fields[3]), local), (Severity)LogFileFormat.ParseInt(fields[5]),
                                local, LogFileFormat.ParseTicks(fields[1], DateTimeKind.Utc), LogFileFormat.ParseInt(fields[6]),
                                LogFileFormat.ParseInt(fields[7]), LogFileFormat.ParseInt(fields[8]), LogFileFormat.ParseInt(fields[4]), fields[9], fields[10], false);
                        }
                    case LogFileFormat.SessionEnd when fields.Length == 5:
                        {
                            // Fields: 1 UTC ticks, 2 local ticks, 3 process id; field 4 is not
                            // read. The session is looked up before it is removed, so the stop
                            // message still belongs to it, and the next record of that id starts a
                            // new session.
                            int processId = LogFileFormat.ParseInt(fields[3]);
                            var local = LogFileFormat.ParseTicks(fields[2], DateTimeKind.Local);
                            var session = GetSession(processId, local);
                            sessions.Remove(processId);
                            // The stop message is an Info from module MessageHandler with the
                            // SessionStopped code, the product name in its text, and the stop flag
                            // set.
                            return new LogMessage(session, Severity.Info, local, LogFileFormat.ParseTicks(fields[1], DateTimeKind.Utc), 0, 0,
                                MessageHandlerMessageIds.SessionStopped, 0, "MessageHandler",
                                string.Format(Properties.Resources.StopMessageTextFormat, session.ProductName), true);
                        }
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
            {
            }
            // Reached by an unknown kind, a wrong field count, or a field the parse helpers reject
            // with a format, overflow or argument error.
            IsInvalid = true;
            return null;
        }

        /// <summary>
        /// Messages of a process without a session start belong to a session named after the file.
        /// </summary>
        private LogSession GetSession(int processId, DateTime time)
        {
            if (!sessions.TryGetValue(processId, out var session))
            {
                // The default session starts at the given local time; its UTC start is that time
                // converted.
                sessions[processId] = session = new LogSession(defaultProductName, string.Empty, processId, time, time.ToUniversalTime());
            }
            return session;
        }
    }

    internal sealed class LogSession : ILogSession
    {
        /// <summary>
        /// Later metadata of the same kind overwrites earlier metadata.
        /// </summary>
        private readonly Dictionary<string, string> metadata = new Dictionary<string, string>();

        internal LogSession(string productName, string description, int processId, DateTime startTime, DateTime utcStartTime)
        {
            ProductName = productName;
            Description = description;
            ProcessId = processId;
            StartTime = startTime;
            UtcStartTime = utcStartTime;
        }

        public string ProductName { get; }

        public string Description { get; }

        public int ProcessId { get; }

        public DateTime StartTime { get; }

        public DateTime UtcStartTime { get; }

        public IReadOnlyDictionary<string, string> Metadata => metadata;

        internal void SetMetadata(string kind, string value)
        {
            metadata[kind] = value;
        }
    }

    internal sealed class LogMessage : ILogMessage
    {
        internal LogMessage(ILogSession session, Severity severity, DateTime timeStamp, DateTime utcTimeStamp, int mainModuleNumber,
            int submoduleNumber, int messageCode, int threadId, string moduleName, string messageText, bool isStopMessage)
        {
            Session = session;
            Severity = severity;
            TimeStamp = timeStamp;
            UtcTimeStamp = utcTimeStamp;
            MainModuleNumber = mainModuleNumber;
            SubmoduleNumber = submoduleNumber;
            MessageCode = messageCode;
            ThreadId = threadId;
            ModuleName = moduleName;
            MessageText = messageText;
            IsStopMessage = isStopMessage;
        }

        public Severity Severity { get; }

        public DateTime TimeStamp { get; }

        public DateTime UtcTimeStamp { get; }

        public int MainModuleNumber { get; }

        public int SubmoduleNumber { get; }

        public int MessageCode { get; }

        public int ThreadId { get; }

        public string ModuleName { get; }

        public string MessageText { get; }

        public ILogSession Session { get; }

        /// <summary>
        /// A message read from a log file is never a start message.
        /// </summary>
        public bool IsStartMessage => false;

        public bool IsStopMessage { get; }
    }
}
