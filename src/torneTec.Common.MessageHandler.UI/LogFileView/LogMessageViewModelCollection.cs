/*
 * Holds every message read from product logs or from an exported XML file as view models in
 * allMessages, and shows as its items only those the current filter passes. The static readers
 * turn files into ILogMessage lists and hand them to Create. Create appends the messages one by
 * one, so each session gets a start message and each day change a date changed message, and then
 * fills the items once. Filter changes go through StartViewFilter, which lets the host run
 * ApplyViewFilter on a worker or runs it at once. InsertObservedMessages adds live messages
 * without a full rebuild, and counts, search and both exports work on the shown items only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using torneTec.Common.MessageHandler.Logging;
using torneTec.Common.MessageHandler.Tracing;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.LogFileView
{
    /// <summary>
    /// The messages of the log file view: all that were read, and as items the ones the filter (severity,
    /// products, shown sessions) lets through. Each session begins with a start message, and a message on
    /// a new day with a date changed message.
    /// </summary>
    internal class LogMessageViewModelCollection : ObservableCollection<LogMessageViewModel>, IDisposable
    {
        /// <summary>
        /// Cancellation is checked and progress reported once every this many messages, at index 0,
        /// 1000, 2000 and so on, in both Create and ApplyViewFilter.
        /// </summary>
        private const int ProgressStep = 1000;

        /// <summary>
        /// Every message in read order, synthetic start and date changed messages included;
        /// ApplyViewFilter rebuilds the items from it in this order.
        /// </summary>
        private readonly List<LogMessageViewModel> allMessages = new List<LogMessageViewModel>();
        /// <summary>
        /// Sessions the user hid. LogSession, the session type the readers build, has no equality
        /// of its own, so two session objects for one process count as two sessions.
        /// </summary>
        private readonly HashSet<ILogSession> hiddenSessions = new HashSet<ILogSession>();
        /// <summary>
        /// The last real, not synthetic, message of each session. A missing key means the next
        /// message of that session needs a start message, and the stored time stamp decides on a
        /// date changed message. The key count is the number of sessions.
        /// </summary>
        private readonly Dictionary<ILogSession, LogMessageViewModel> lastSessionMessages = new Dictionary<ILogSession, LogMessageViewModel>();
        /// <summary>
        /// All severities are shown and no product filter applies until UpdateViewFilter changes
        /// these flags.
        /// </summary>
        private bool filterProducts;
        private bool showErrors = true;
        private bool showWarnings = true;
        private bool showMessages = true;

        internal ILogMessageViewModelCollectionHost Host { get; set; }

        /// <summary>
        /// Products that pass while filterProducts is set; null lets every product through, as does
        /// an unset flag.
        /// </summary>
        internal HashSet<string> FilteredProducts { get; set; }

        /// <summary>
        /// Taken from all messages, not only the shown ones, so a product stays in this list while
        /// it is filtered out.
        /// </summary>
        internal IEnumerable<string> ProductNames => allMessages.Select(m => m.ProductName).Distinct();

        #region Reading

        /// <summary>
        /// The messages arrive file by file as the reader returns them, without a sort by time.
        /// </summary>
        internal static LogMessageViewModelCollection ReadObservedMessages(BackgroundWorker worker, DoWorkEventArgs e, TraceWriterAdapter trace)
        {
            return Create(worker, e, LogFileReaderFactory.ReadObservedLogFiles());
        }

        /// <summary>
        /// Each file gets its own parser, so one process that appears in two files gives two
        /// sessions.
        /// </summary>
        internal static LogMessageViewModelCollection ReadLogFiles(BackgroundWorker worker, DoWorkEventArgs e, TraceWriterAdapter trace, string[] fileNames)
        {
            var messages = new List<ILogMessage>();
            foreach (string fileName in fileNames)
            {
                messages.AddRange(LogFileReaderFactory.ReadLogFile(fileName));
            }
            // Stable, so messages of one time keep the order of the files.
            return Create(worker, e, messages.OrderBy(m => m.UtcTimeStamp).ToList());
        }

        /// <summary>
        /// Reads the form ExportXmlFile writes, with one new session object per Session element. A
        /// missing int attribute throws on the cast; a missing IsStopMessage counts as false.
        /// </summary>
        internal static LogMessageViewModelCollection ReadXmlFile(BackgroundWorker worker, DoWorkEventArgs e, TraceWriterAdapter trace, string fileName)
        {
            var messages = new List<ILogMessage>();
            foreach (var sessionElement in XDocument.Load(fileName).Root.Elements("Session"))
            {
                var session = new LogSession((string)sessionElement.Attribute("ProductName"), (string)sessionElement.Attribute("Description"),
                    (int)sessionElement.Attribute("ProcessId"), ParseTime(sessionElement, "StartTime", DateTimeKind.Local), ParseTime(sessionElement, "UtcStartTime", DateTimeKind.Utc));
                foreach (var element in sessionElement.Elements("Message"))
                {
                    messages.Add(new LogMessage(session, (Severity)Enum.Parse(typeof(Severity), (string)element.Attribute("Severity")),
                        ParseTime(element, "TimeStamp", DateTimeKind.Local), ParseTime(element, "UtcTimeStamp", DateTimeKind.Utc),
                        (int)element.Attribute("MainModuleNumber"), (int)element.Attribute("SubmoduleNumber"), (int)element.Attribute("MessageCode"),
                        (int)element.Attribute("ThreadId"), (string)element.Attribute("ModuleName"), element.Value, (bool?)element.Attribute("IsStopMessage") ?? false));
                }
            }
            return Create(worker, e, messages.OrderBy(m => m.UtcTimeStamp).ToList());
        }

        /// <summary>
        /// Parses the round-trip format "o", then stamps the given kind on the value without
        /// shifting its ticks, whatever kind the text carried.
        /// </summary>
        private static DateTime ParseTime(XElement element, string name, DateTimeKind kind)
        {
            return DateTime.SpecifyKind(DateTime.ParseExact((string)element.Attribute(name), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind), kind);
        }

        /// <summary>
        /// Null when the worker was cancelled.
        /// </summary>
        private static LogMessageViewModelCollection Create(BackgroundWorker worker, DoWorkEventArgs e, IReadOnlyList<ILogMessage> messages)
        {
            var collection = new LogMessageViewModelCollection();
            for (int i = 0; i < messages.Count; i++)
            {
                // Without a worker there is neither cancellation nor progress; ReportProgress gets
                // 0 percent and the message index as user state.
                if (i % ProgressStep == 0 && worker != null)
                {
                    if (worker.CancellationPending)
                    {
                        // Cancel tells the BackgroundWorker that the run was cancelled, and the
                        // half-built collection is dropped.
                        e.Cancel = true;
                        return null;
                    }
                    if (worker.WorkerReportsProgress)
                    {
                        worker.ReportProgress(0, i);
                    }
                }
                collection.Append(messages[i]);
            }
            collection.ApplyViewFilter(null, null);
            return collection;
        }

        /// <summary>
        /// Adds a read message after its session's start message or date changed message, where due.
        /// </summary>
        private LogMessageViewModel Append(ILogMessage message)
        {
            var session = message.Session;
            // The first message of a session gets a start message before it. The synthetic message
            // is not recorded as last, so the date check always compares real messages.
            if (!lastSessionMessages.TryGetValue(session, out var last))
            {
                AppendViewModel(SyntheticMessage.CreateStartMessage(message));
            }
            else if (last.TimeStamp.Date != message.TimeStamp.Date)
            {
                AppendViewModel(SyntheticMessage.CreateDateChangedMessage(message));
            }
            var viewModel = AppendViewModel(message);
            lastSessionMessages[session] = viewModel;
            return viewModel;
        }

        private LogMessageViewModel AppendViewModel(ILogMessage message)
        {
            // The third argument is the 1-based position in allMessages, taken before the add: the
            // first message gets 1, the tenth gets 10.
            var viewModel = new LogMessageViewModel(this, message, allMessages.Count + 1);
            allMessages.Add(viewModel);
            return viewModel;
        }

        /// <summary>
        /// Appends messages written to an observed log; true when one of them is shown.
        /// </summary>
        internal bool InsertObservedMessages(IReadOnlyList<ILogMessage> messages)
        {
            bool inserted = false;
            foreach (var message in messages)
            {
                // Append may add one or two entries (a start or date changed message, then the
                // message), so every entry from the old count on is checked. Add raises one change
                // event per shown entry instead of a full rebuild.
                int first = allMessages.Count;
                Append(message);
                for (int i = first; i < allMessages.Count; i++)
                {
                    if (IsShown(allMessages[i]))
                    {
                        Add(allMessages[i]);
                        inserted = true;
                    }
                }
            }
            return inserted;
        }

        #endregion

        #region Filter

        /// <summary>
        /// The flags are stored first, so the filter run started next, here or on the host's
        /// worker, sees them.
        /// </summary>
        internal void UpdateViewFilter(bool filterProducts, bool showErrors, bool showWarnings, bool showMessages)
        {
            this.filterProducts = filterProducts;
            this.showErrors = showErrors;
            this.showWarnings = showWarnings;
            this.showMessages = showMessages;
            StartViewFilter();
        }

        private void StartViewFilter()
        {
            // With a host the rebuild runs on the host's filter worker; without one it runs here,
            // synchronously.
            if (Host != null)
            {
                Host.StartViewFilterWorker();
            }
            else
            {
                ApplyViewFilter(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the items from all messages; a start message is shown whatever its session's state,
        /// so that the session can be shown again.
        /// </summary>
        internal void ApplyViewFilter(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // ClearItems raises a reset. Shown messages then go into Items directly, which raises
            // no event per message, and the final reset makes bindings read the list again. A
            // cancelled run returns before that reset and leaves only the items added so far.
            ClearItems();
            for (int i = 0; i < allMessages.Count; i++)
            {
                if (i % ProgressStep == 0 && worker != null)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (worker.WorkerReportsProgress)
                    {
                        worker.ReportProgress(0, i);
                    }
                }
                if (IsShown(allMessages[i]))
                {
                    Items.Add(allMessages[i]);
                }
            }
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        private bool IsShown(LogMessageViewModel message)
        {
            // The product filter applies to every message, start messages included, so a filtered
            // product hides its sessions entirely. A start message passes whatever the severity
            // flags and hidden sessions say, so its session stays reachable to be shown again.
            if (filterProducts && FilteredProducts != null && !FilteredProducts.Contains(message.ProductName))
            {
                return false;
            }
            if (message.IsStartMessage)
            {
                return true;
            }
            return !hiddenSessions.Contains(message.LogMessage.Session)
                && MessageListViewModel.PassesSeverityFilter(message.Severity, showErrors, showWarnings, showMessages);
        }

        internal bool IsSessionShown(ILogSession session)
        {
            return !hiddenSessions.Contains(session);
        }

        internal void SetSessionShown(ILogSession session, bool shown)
        {
            // HashSet Add and Remove return false when nothing changes, so setting the state a
            // session already has neither notifies the host nor refilters.
            if (shown ? hiddenSessions.Remove(session) : hiddenSessions.Add(session))
            {
                Host?.SessionFilterChanged();
                StartViewFilter();
            }
        }

        /// <summary>
        /// True when all sessions are shown, false when none, else null.
        /// </summary>
        internal bool? ShowAllSessions
        {
            get
            {
                // With 3 sessions: none hidden gives true, one hidden gives null, three hidden
                // give false. With no sessions nothing is hidden, so the result is true.
                int sessions = lastSessionMessages.Count;
                return hiddenSessions.Count == 0 ? true : hiddenSessions.Count >= sessions ? false : (bool?)null;
            }
        }

        internal void ToggleShowAllSessions()
        {
            // When every session is shown, all known sessions are hidden; when some or none are
            // shown, all are shown again. Start messages stay visible either way.
            if (ShowAllSessions == true)
            {
                hiddenSessions.UnionWith(lastSessionMessages.Keys);
            }
            else
            {
                hiddenSessions.Clear();
            }
            StartViewFilter();
        }

        #endregion

        #region Counts and search

        /// <summary>
        /// Counted over the shown items, synthetic ones included.
        /// </summary>
        internal int ProductCount => this.Select(m => m.ProductName).Distinct().Count();

        /// <summary>
        /// Start messages are skipped. Errors and infos are counted by the class
        /// MessageHelper.GetSeverityClass gives; warnings need the exact Warning severity.
        /// </summary>
        internal int ErrorCount => this.Count(m => !m.IsStartMessage && MessageHelper.GetSeverityClass(m.Severity) == Severity.Error);

        internal int WarningCount => this.Count(m => !m.IsStartMessage && m.Severity == Severity.Warning);

        internal int MessagesCount => this.Count(m => !m.IsStartMessage && MessageHelper.GetSeverityClass(m.Severity) == Severity.Info);

        /// <summary>
        /// The first shown message at or after the position, else the last one.
        /// </summary>
        internal LogMessageViewModel FindMessageToSelect(uint filePos)
        {
            // Takes the first item in list order whose FilePos is at least filePos. When no item
            // qualifies, the last item is taken; with no items the result is null.
            return this.FirstOrDefault(m => m.FilePos >= filePos) ?? this.LastOrDefault();
        }

        internal LogMessageViewModel SearchNextMessage(LogMessageViewModel selected, SearchPattern pattern, bool searchBackwards, out string hint)
        {
            // Only shown items are searched; the start point, direction and hint are handled by
            // SearchPattern.FindNext.
            return SearchPattern.FindNext(this, selected, m => IsMatch(m, pattern), searchBackwards, out hint);
        }

        private static bool IsMatch(LogMessageViewModel message, SearchPattern pattern)
        {
            // A message matches when any single field matches, and the checks stop at the first
            // hit. Time and date are compared as the current culture's long time and short date
            // strings.
            return pattern.IsMatch(MessageListProperties.MessageText, message.MessageText)
                || pattern.IsMatch(MessageListProperties.ModuleName, message.ModuleName)
                || pattern.IsMatch(MessageListProperties.ProductName, message.ProductName)
                || pattern.IsMatch(MessageListProperties.Severity, message.Severity)
                || pattern.IsMatch(MessageListProperties.MessageNumber, message.MessageNumber)
                || pattern.IsMatch(MessageListProperties.ProcessId, message.ProcessId)
                || pattern.IsMatch(MessageListProperties.ThreadId, message.ThreadId)
                || pattern.IsMatch(MessageListProperties.TimeStamp, message.TimeStamp.ToLongTimeString())
                || pattern.IsMatch(MessageListProperties.Date, message.Date.ToShortDateString())
                || pattern.IsMatch(MessageListProperties.MainModuleNumber, message.MainModuleNumber)
                || pattern.IsMatch(MessageListProperties.SubmoduleNumber, message.SubmoduleNumber)
                || pattern.IsMatch(MessageListProperties.MessageCode, message.MessageCode);
        }

        #endregion

        #region Export

        /// <summary>
        /// Export needs at least one shown item.
        /// </summary>
        internal bool CanExportXmlFile => Count > 0;

        /// <summary>
        /// Writes the shown messages (without the synthetic ones) by session, in the form ReadXmlFile reads.
        /// </summary>
        internal void ExportXmlFile(string fileName)
        {
            // Synthetic messages are left out, and Create adds start and date changed messages
            // again when ReadXmlFile reads the file. GroupBy keeps sessions in the order of their
            // first shown message and keeps item order within each. Severity is written as its
            // enum name, which ReadXmlFile parses back; null description, module and text become
            // empty strings.
            var root = new XElement("LogMessages",
                this.Where(m => !(m.LogMessage is SyntheticMessage)).GroupBy(m => m.LogMessage.Session).Select(g => new XElement("Session",
                    new XAttribute("ProductName", g.Key.ProductName),
                    new XAttribute("Description", g.Key.Description ?? string.Empty),
                    new XAttribute("ProcessId", g.Key.ProcessId),
                    new XAttribute("StartTime", g.Key.StartTime.ToString("o", CultureInfo.InvariantCulture)),
                    new XAttribute("UtcStartTime", g.Key.UtcStartTime.ToString("o", CultureInfo.InvariantCulture)),
                    g.Select(m => new XElement("Message",
                        new XAttribute("Severity", m.Severity),
                        new XAttribute("TimeStamp", m.TimeStamp.ToString("o", CultureInfo.InvariantCulture)),
                        new XAttribute("UtcTimeStamp", m.LogMessage.UtcTimeStamp.ToString("o", CultureInfo.InvariantCulture)),
                        new XAttribute("MainModuleNumber", m.MainModuleNumber),
                        new XAttribute("SubmoduleNumber", m.SubmoduleNumber),
                        new XAttribute("MessageCode", m.MessageCode),
                        new XAttribute("ThreadId", m.ThreadId),
                        new XAttribute("ModuleName", m.ModuleName ?? string.Empty),
                        new XAttribute("IsStopMessage", m.LogMessage.IsStopMessage),
                        m.MessageText ?? string.Empty)))));
            new XDocument(root).Save(fileName);
        }

        internal bool CanExportV3LogFile => Count > 0;

        /// <summary>
        /// Writes the shown messages as a plain text log, one line each: time, severity, product,
        /// module, module numbers and code, text.
        /// </summary>
        internal void ExportV3LogFile(string fileName)
        {
            // Every shown item is written, synthetic ones included, with tab-separated fields and
            // invariant formatting so the output does not depend on the culture.
            var text = new StringBuilder();
            foreach (var m in this)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}/{5}/{6}\t{7}",
                    m.TimeStamp, m.Severity, m.ProductName, m.ModuleName, m.MainModuleNumber, m.SubmoduleNumber, m.MessageCode,
                    LogFileFormatText(m.MessageText));
                text.AppendLine();
            }
            // Encoding.UTF8 writes a byte order mark before the text.
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        private static string LogFileFormatText(string text)
        {
            // Line breaks become spaces so each message stays on one line; a CRLF gives two
            // spaces, and null text gives an empty field.
            return (text ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
        }

        #endregion

        public void Dispose()
        {
            // Clearing each view model's Collection drops its link back here; ClearItems then
            // raises a reset for any binding still attached.
            Host = null;
            foreach (var message in allMessages)
            {
                message.Collection = null;
            }
            allMessages.Clear();
            lastSessionMessages.Clear();
            ClearItems();
        }
    }
}
