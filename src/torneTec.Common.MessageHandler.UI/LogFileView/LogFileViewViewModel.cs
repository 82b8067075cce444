/*
 * Loads log messages on background workers from log files, an XML file or a live observed session,
 * publishes the finished collection as Messages, and then appends live messages as they arrive.
 * Only one worker runs at a time. A new request made while a worker is active is parked as the
 * pending worker, and the active one is cancelled. When the active worker finishes,
 * MessageWorkerCompleted starts the pending worker instead of publishing its result. Live batches
 * are buffered in observedMessages and inserted through the postMessageInsertion callback, and
 * observation stops with IsStalled set once the configured limits are exceeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using torneTec.Common.MessageHandler.Logging;
using torneTec.Common.MessageHandler.Logging.Diagnostics;
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Properties;
using torneTec.Common.MessageHandler.Tracing;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.LogFileView
{
    internal partial class LogFileViewViewModel : MessageListViewModel, IColumnConfigurations, ILogMessageViewModelCollectionHost, IDisposable
    {
        ////////////////////////////////////////////////////////////////
        // column keys
        internal static string[] ColumnKeys { get; } = new string[]
        {
            "ShowSession",
            "MessageNumber",
            "ProductName",
            "ProcessId",
            "ModuleName",
            "Severity",
            "TimeStamp",
            "MessageText",
            "MainModuleNumber",
            "SubmoduleNumber",
            "MessageCode",
            "ThreadId",
            "Date"
        };

        ////////////////////////////////////////////////////////////////
        // messages worker
        private abstract class MessagesWorker : BackgroundWorker
        {
            #region Public Members
            /// <summary>
            /// True for readers that build a new collection, false for the filter worker, which
            /// reworks the collection it took from the view model. StartActiveWorker raises the
            /// count notifications only when this is true.
            /// </summary>
            public abstract bool ReplacesCollection { get; }
            #endregion

            #region Protected Members - for derived classes only
            /// <summary>
            /// All progress and completion callbacks are routed back to this view model.
            /// BackgroundWorker raises them on the synchronization context captured by
            /// RunWorkerAsync, so they reach the UI thread when the worker was started there.
            /// </summary>
            protected LogFileViewViewModel ViewModel { get; }
            #endregion

            #region Constructor/Destructor
            protected MessagesWorker(LogFileViewViewModel viewModel)
            {
                ViewModel = viewModel;
                // Progress reporting drives the counter text, and cancellation support lets
                // StartWorkOnMessages and ClearMessages call CancelAsync on a running worker.
                WorkerReportsProgress = true;
                WorkerSupportsCancellation = true;
            }
            #endregion

            #region Private Members

            /// <summary>
            /// Shares the trace adapter of the view model's dialog service, so background readers
            /// trace to the same writer.
            /// </summary>
            protected TraceWriterAdapter Trace => ViewModel.Trace;

            #endregion
        }

        ////////////////////////////////////////////////////////////////
        // messages read worker
        private abstract class ReadMessagesWorker : MessagesWorker
        {
            protected ReadMessagesWorker(LogFileViewViewModel viewModel)
                : base(viewModel)
            { }

            public override bool ReplacesCollection => true;

            /// <summary>
            /// UserState must be a boxed int holding the number of messages handled so far, because
            /// it is unboxed directly into the loading counter text.
            /// </summary>
            protected override void OnProgressChanged(ProgressChangedEventArgs e)
            {
                ViewModel.ReadingMessagesCounterChanged((int)e.UserState);
            }

            /// <summary>
            /// There are three outcomes. An error goes to ReadingMessagesFailed. A cancellation
            /// passes null, which clears the messages unless a pending worker takes over. A success
            /// passes the new collection, and the default selectLast selects its last message.
            /// </summary>
            protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    ViewModel.ReadingMessagesFailed(e.Error);
                }
                else if (e.Cancelled)
                {
                    ViewModel.MessageWorkerCompleted(null);
                }
                else
                {
                    ViewModel.MessageWorkerCompleted((LogMessageViewModelCollection)e.Result);
                }
            }
        }

        /// <summary>
        /// Loads the messages already present for live observation, started by StartObserving
        /// before the observer is created.
        /// </summary>
        private class ReadObservedMessagesWorker : ReadMessagesWorker
        {
            public ReadObservedMessagesWorker(LogFileViewViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// The worker and the DoWork arguments are handed to the reader, and whatever it
            /// returns becomes e.Result, which OnRunWorkerCompleted casts back to a
            /// LogMessageViewModelCollection.
            /// </summary>
            protected override void OnDoWork(DoWorkEventArgs e)
            {
                e.Result = LogMessageViewModelCollection.ReadObservedMessages(this, e, Trace);
            }
        }

        private class ReadLogFilesWorker : ReadMessagesWorker
        {
            private readonly string[] fileNames;

            public ReadLogFilesWorker(LogFileViewViewModel viewModel, string[] fileNames)
                : base(viewModel)
            {
                // Clone takes a shallow copy of the array, so the caller can reuse or change its
                // own array while the names are read on the background thread.
                this.fileNames = (string[])fileNames.Clone();
            }

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                e.Result = LogMessageViewModelCollection.ReadLogFiles(this, e, Trace, fileNames);
            }
        }

        private class ReadXmlFileWorker : ReadMessagesWorker
        {
            private readonly string fileName;

            public ReadXmlFileWorker(LogFileViewViewModel viewModel, string fileName)
                : base(viewModel)
            {
                this.fileName = fileName;
            }

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                e.Result = LogMessageViewModelCollection.ReadXmlFile(this, e, Trace, fileName);
            }
        }

        /// <summary>
        /// Reruns the view filter on the existing collection instead of reading a new one. The
        /// collection is detached from the view model while the filter runs and is handed back on
        /// completion.
        /// </summary>
        private class FilterMessagesWoker : MessagesWorker
        {
            private readonly LogMessageViewModelCollection messages;

            public FilterMessagesWoker(LogFileViewViewModel viewModel)
                : base(viewModel)
            {
                // TakeMessages runs here, before the worker is started, and sets Messages to null.
                // StartActiveWorker's DisposeMessages therefore finds nothing to dispose and does
                // not destroy the collection being filtered.
                messages = viewModel.TakeMessages();
            }

            public override bool ReplacesCollection => false;

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                // The same collection instance is filtered in place, so nothing is assigned to
                // e.Result.
                messages.ApplyViewFilter(this, e);
            }

            protected override void OnProgressChanged(ProgressChangedEventArgs e)
            {
                ViewModel.FilteringMessagesCounterChanged((int)e.UserState);
            }

            /// <summary>
            /// Unlike the read workers, this always hands the collection back, even after an error
            /// or a cancellation. It passes selectLast false so the previous selection is restored
            /// from originalSelectedMessageFilePos.
            /// </summary>
            protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    ViewModel.FilteringMessagesFailed(e.Error);
                }

                ViewModel.MessageWorkerCompleted(messages, false);
            }
        }

        private readonly IShowMessageDialog showMessageDialog;
        /// <summary>
        /// Schedules OnLogSessionMessagesWrittenCore. The observer's MessagesWritten handler only
        /// buffers, and all insertion into Messages happens in the scheduled call.
        /// </summary>
        private readonly Action<Action> postMessageInsertion;

        ////////////////////////////////////////////////////////////////
        // messages observation data
        private readonly int maximalMessagesObservedCount;
        /// <summary>
        /// The first limit caps all messages received since observation started. This one caps the
        /// messages buffered but not yet inserted. Exceeding either stops observation and sets
        /// IsStalled.
        /// </summary>
        private readonly int maximalPendingMessagesObservedCount;
        /// <summary>
        /// Received but not yet inserted live messages, or null when none are pending. The buffer
        /// keeps filling while a worker runs, because Messages is null until the worker completes.
        /// </summary>
        private IReadOnlyList<ILogMessage> observedMessages = null;

        private IMessageHandler messageHandler = null;
        /// <summary>
        /// At most one worker runs. The pending slot holds only the latest request, and a newer
        /// request disposes and replaces the one waiting there.
        /// </summary>
        private MessagesWorker activeMessageWorker = null;
        private MessagesWorker pendingMessageWorker = null;
        private LogMessageViewModelCollection messages = null;
        private LogMessageViewModel selectedMessage = null;
        private ILogFileObserver logFileObserver = null;
        private bool isWorking;
        private bool isStalled;
        private bool showDetailsPanel = false;
        private string workingMessageCounterText = string.Empty;
        private int messagesObservedCount = 0;

        /// <summary>
        /// uint.MaxValue is the sentinel for no selection to restore. StartViewFilterWorker sets it
        /// before a filter run, and MessageWorkerCompleted consumes and resets it.
        /// </summary>
        private uint originalSelectedMessageFilePos = uint.MaxValue;

        /// <summary>
        /// The thirteen column keys match ColumnKeys and the GetConfiguration switch. Only
        /// ShowSession and MessageText are created with canRemove false. Seven columns get
        /// positions 0 to 6, and the other six are created with -1.
        /// </summary>
        private readonly ColumnConfiguration showSessionColumn = new ColumnConfiguration("ShowSession", column: 0, canRemove: false);
        private readonly ColumnConfiguration messageNumberColumn = new ColumnConfiguration("MessageNumber", column: 1, canRemove: true);
        private readonly ColumnConfiguration productNameColumn = new ColumnConfiguration("ProductName", column: 2, canRemove: true);
        private readonly ColumnConfiguration processIdColumn = new ColumnConfiguration("ProcessId", column: -1, canRemove: true);
        private readonly ColumnConfiguration moduleNameColumn = new ColumnConfiguration("ModuleName", column: 3, canRemove: true);
        private readonly ColumnConfiguration severityColumn = new ColumnConfiguration("Severity", column: 4, canRemove: true);
        private readonly ColumnConfiguration dateColumn = new ColumnConfiguration("Date", column: -1, canRemove: true);
        private readonly ColumnConfiguration timeStampColumn = new ColumnConfiguration("TimeStamp", column: 5, canRemove: true);
        private readonly ColumnConfiguration messageTextColumn = new ColumnConfiguration("MessageText", column: 6, canRemove: false);
        private readonly ColumnConfiguration mainModuleNumberColumn = new ColumnConfiguration("MainModuleNumber", column: -1, canRemove: true);
        private readonly ColumnConfiguration submoduleNumberColumn = new ColumnConfiguration("SubmoduleNumber", column: -1, canRemove: true);
        private readonly ColumnConfiguration messageCodeColumn = new ColumnConfiguration("MessageCode", column: -1, canRemove: true);
        private readonly ColumnConfiguration threadIdColumn = new ColumnConfiguration("ThreadId", column: -1, canRemove: true);
        /// <summary>
        /// Debounces the count notifications during live observation. Each inserted batch restarts
        /// the timer, so it ticks 500 ms after the last restart, at application-idle priority, and
        /// the tick raises the count changes once.
        /// </summary>
        private readonly DispatcherTimer messageCounterUpdateTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle);

        ////////////////////////////////////////////////////////////////
        // constructor
        internal LogFileViewViewModel(ManageMessageDialogService service, IShowMessageDialog showMessageDialog, Action<Action> postMessageInsertion)
        {
            DialogService = service;
            this.showMessageDialog = showMessageDialog;
            this.postMessageInsertion = postMessageInsertion;

            // Both limits are read once, here, from the service configuration.
            maximalMessagesObservedCount = service.LogFileViewConfiguration.MaximalObservedMessageCount;
            maximalPendingMessagesObservedCount = service.LogFileViewConfiguration.MaximalPendingObservedMessageCount;

            messageCounterUpdateTimer.Interval = TimeSpan.FromMilliseconds(500);
            messageCounterUpdateTimer.Tick += OnMessageCounterUpdateTimerTick;

            isWorking = false;
            isStalled = false;
            HasProductFilter = true;
        }

        #region Dialog Service Members

        internal ManageMessageDialogService DialogService { get; }

        #endregion

        #region Product Filter

        /// <summary>
        /// Rebuilds the product filter list each time it opens, from the current collection's
        /// product names and filtered set. When no collection is loaded, both arguments are null.
        /// </summary>
        protected override void OnProductFilterListOpened()
        {
            IEnumerable<string> productNames = null;
            HashSet<string> filteredProducts = null;
            if (Messages != null)
            {
                productNames = Messages.ProductNames;
                filteredProducts = Messages.FilteredProducts;
            }

            ProductFilter = new ProductFilterList(productNames, filteredProducts);
        }

        protected override void OnProductFilterListClosed()
        {
            // The filter changes only if the list was edited. The selection is copied into the
            // collection, product filtering is switched on if it was off, and the view filter is
            // reapplied.
            if (Messages != null && ProductFilter != null && ProductFilter.HasChanged)
            {
                Messages.FilteredProducts = ProductFilter.GetSelectedProducts();
                if (!FilterProducts)
                {
                    FilterProducts = true;
                }

                ApplyViewFilter();
            }
        }

        #endregion

        private void OnMessageCounterUpdateTimerTick(object sender, EventArgs eventArgs)
        {
            // Stopping the timer here makes each start produce a single tick.
            messageCounterUpdateTimer.Stop();
            OnMessageCountsChanged();
        }

        /// <summary>
        /// Resets all thirteen column configurations, the same set GetConfiguration serves.
        /// </summary>
        internal void ResetColumns()
        {
            ShowSessionColumn.Reset();
            MessageNumberColumn.Reset();
            ProductNameColumn.Reset();
            ProcessIdColumn.Reset();
            ModuleNameColumn.Reset();
            SeverityColumn.Reset();
            DateColumn.Reset();
            TimeStampColumn.Reset();
            MessageTextColumn.Reset();
            MainModuleNumberColumn.Reset();
            SubmoduleNumberColumn.Reset();
            MessageCodeColumn.Reset();
            ThreadIdColumn.Reset();
        }

        internal TraceWriterAdapter Trace => DialogService.Trace;

        /// <summary>
        /// Called with 0 whenever a worker starts, and with the running count from
        /// ReadMessagesWorker progress. For example, 1200 is formatted into the loading format
        /// string.
        /// </summary>
        internal void ReadingMessagesCounterChanged(int counter)
        {
            WorkingMessageCounterText = string.Format(Resources.LoadingMessageCounterTextFormat, counter);
        }

        /// <summary>
        /// Same as the loading counter, but with the filtering format, and fed by
        /// FilterMessagesWoker progress.
        /// </summary>
        internal void FilteringMessagesCounterChanged(int counter)
        {
            WorkingMessageCounterText = string.Format(Resources.FilteringMessageCounterTextFormat, counter);
        }

        private IMessageHandler MessageHandler => messageHandler ?? (messageHandler = MessageHandlerMessageIds.CreateMessageHandler());

        /// <summary>
        /// Disposes the active worker and forgets it. Completion runs this before anything else, so
        /// activeMessageWorker is null afterwards unless a pending worker is started.
        /// </summary>
        private void ClearActiveWorker()
        {
            if (activeMessageWorker != null)
            {
                activeMessageWorker.Dispose();
                activeMessageWorker = null;
            }
        }

        /// <summary>
        /// A queued pending worker takes priority: it is started and this result is not published.
        /// Otherwise a non-null collection first absorbs live messages buffered while the worker
        /// ran, then replaces the previous collection and has its counts announced. Reads select
        /// the last message, and filter runs restore the saved selection. A null collection,
        /// meaning a cancelled read, clears everything.
        /// </summary>
        internal void MessageWorkerCompleted(LogMessageViewModelCollection logMessages, bool selectLast = true)
        {
            if (!StartPendingWorker())
            {
                if (logMessages != null)
                {
                    if (observedMessages != null)
                    {
                        var observedMessagesToInsert = observedMessages;
                        // The buffer is cleared before the insertion, so a later
                        // OnLogSessionMessagesWrittenCore cannot insert the same messages a second
                        // time.
                        observedMessages = null;

                        TryInsertObservedMessages(logMessages, observedMessagesToInsert);
                    }

                    IsWorking = false;
                    // The old collection is disposed without the setter. The new one is attached
                    // through the Messages setter, which also sets its Host.
                    DisposeMessages();

                    Messages = logMessages;
                    OnMessageCountsChanged();

                    if (selectLast)
                    {
                        SelectLastMessage();
                    }
                    else if (originalSelectedMessageFilePos != uint.MaxValue)
                    {
                        // Looks up the message at the saved file position in the filtered
                        // collection, then resets the sentinel so a later read does not reuse it.
                        SelectedMessage = logMessages.FindMessageToSelect(originalSelectedMessageFilePos);
                        originalSelectedMessageFilePos = uint.MaxValue;
                        OnScrollMessageIntoView(false);
                    }
                }
                else
                {
                    ClearMessages();
                }
            }
        }

        /// <summary>
        /// Starts the pending worker thread if necessary.
        /// </summary>
        /// <returns><see langword="true"/> if the pending worker thread was started, <see langword="false"/> otherwise</returns>
        private bool StartPendingWorker()
        {
            // The active worker is cleared even when nothing is pending, so the next
            // StartWorkOnMessages call can start its worker at once.
            ClearActiveWorker();

            MessagesWorker pendingWorker = pendingMessageWorker;
            pendingMessageWorker = null;

            if (pendingWorker != null)
            {
                StartActiveWorker(pendingWorker);
            }

            return pendingWorker != null;
        }

        internal event Action<bool> ScrollMessageIntoView;

        /// <summary>
        /// True exactly while an observer exists. The setter always clears IsStalled, and it raises
        /// PropertyChanged only when observation actually switches on or off. Setting true while
        /// already observing changes nothing else.
        /// </summary>
        internal bool ObserveSessions
        {
            get => logFileObserver != null;

            set
            {
                bool orgObserveSessions = ObserveSessions;

                IsStalled = false;
                if (value)
                {
                    StartObserving();
                }
                else
                {
                    StopObserving();
                }

                if (orgObserveSessions != ObserveSessions)
                {
                    OnPropertyChanged(nameof(ObserveSessions));
                }

            }
        }

        /// <summary>
        /// Resets the received counter and the view filter, and starts loading the existing
        /// messages before the observer is created. Live batches that arrive while that read runs
        /// stay buffered and are merged in MessageWorkerCompleted.
        /// </summary>
        private void StartObserving()
        {
            if (logFileObserver == null)
            {
                messagesObservedCount = 0;
                ClearViewFilter();
                StartWorkOnMessages(new ReadObservedMessagesWorker(this));

                logFileObserver = LogFileReaderFactory.CreateObserver(createNew: true);
                logFileObserver.TraceWriter = new LogTraceWriter(DialogService.Trace.RawTraceWriter);

                // Both handlers are removed again in StopObserving before the observer is
                // disposed.
                logFileObserver.MessagesLost += OnLogSessionMessagesLost;
                logFileObserver.MessagesWritten += OnLogSessionMessagesWritten;
            }
        }

        /// <summary>
        /// Starts the worker immediately when idle. Otherwise it becomes the pending worker,
        /// disposing any earlier pending one, and the active worker is asked to cancel.
        /// MessageWorkerCompleted then starts it once the active worker reports completion.
        /// Thread.Sleep(1) yields this thread for at least a millisecond after the request.
        /// </summary>
        private void StartWorkOnMessages(MessagesWorker worker)
        {
            if (activeMessageWorker == null)
            {
                StartActiveWorker(worker);
            }
            else
            {
                pendingMessageWorker?.Dispose();
                pendingMessageWorker = worker;

                activeMessageWorker.CancelAsync();
                Thread.Sleep(1);
            }
        }

        private void StartActiveWorker(MessagesWorker worker)
        {
            // Marks the view model as working and drops the current collection. A filter worker
            // has already taken its collection out, so only a collection left over from a previous
            // read is disposed here.
            IsWorking = true;
            DisposeMessages();
            Messages = null;

            // Counts are re-announced only for collection-replacing readers, so the counts read
            // zero while a read runs.
            if (worker.ReplacesCollection)
            {
                OnMessageCountsChanged();
            }

            // The loading text is used even for a filter worker, until its first progress report
            // switches to the filtering text.
            ReadingMessagesCounterChanged(0);
            activeMessageWorker = worker;
            activeMessageWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Unsubscribes before disposing, so the disposed observer raises no further callbacks into
        /// this view model. The buffer is discarded even when no observer existed.
        /// </summary>
        private void StopObserving()
        {
            if (logFileObserver != null)
            {
                logFileObserver.MessagesLost -= OnLogSessionMessagesLost;
                logFileObserver.MessagesWritten -= OnLogSessionMessagesWritten;
                logFileObserver.Dispose();
                logFileObserver = null;
                messagesObservedCount = 0;
            }

            observedMessages = null;
        }

        /// <summary>
        /// Null or empty batches are ignored. Each batch adds to the running total, and crossing
        /// either limit stops observation. For example, with a total limit of 100000, 99990
        /// received plus a batch of 20 gives 100010 and stalls. With a pending limit of 1000, 900
        /// buffered plus 200 new gives 1100 and also stalls.
        /// </summary>
        private void OnLogSessionMessagesWritten(IReadOnlyList<ILogMessage> logMessages)
        {
            if (logMessages == null)
            {
                return;
            }

            int messagesToInsertCount = logMessages.Count;
            if (messagesToInsertCount == 0)
            {
                return;
            }

            messagesObservedCount += messagesToInsertCount;
            if (messagesObservedCount > maximalMessagesObservedCount)
            {
                // The ObserveSessions setter clears IsStalled, so IsStalled must be set after it,
                // or the stall flag would be lost.
                ObserveSessions = false;
                IsStalled = true;
                return;
            }

            int pendingMessageCount = messagesToInsertCount;
            if (observedMessages != null)
            {
                pendingMessageCount += observedMessages.Count;
            }

            if (pendingMessageCount > maximalPendingMessagesObservedCount)
            {
                ObserveSessions = false;
                IsStalled = true;
                return;
            }

            if (observedMessages == null)
            {
                // The first batch is kept by reference. Later batches are copied together with the
                // buffer into a new list sized to exactly the pending count.
                observedMessages = logMessages;
            }
            else
            {
                List<ILogMessage> mergedMessages = new List<ILogMessage>(pendingMessageCount);
                mergedMessages.AddRange(observedMessages);
                mergedMessages.AddRange(logMessages);
                observedMessages = mergedMessages;
            }

            // One insertion is scheduled per batch. A scheduled call that finds the buffer already
            // emptied by an earlier call does nothing.
            postMessageInsertion(OnLogSessionMessagesWrittenCore);
        }

        /// <summary>
        /// Inserts only when a collection is installed. While a worker runs, Messages is null, so
        /// the buffer stays for MessageWorkerCompleted. The view follows the newest message unless
        /// scrolling is fixed, and the counts are refreshed through the debounce timer only while
        /// the filter panel is shown.
        /// </summary>
        private void OnLogSessionMessagesWrittenCore()
        {
            if (Messages != null && observedMessages != null)
            {
                var observedMessagesToInsert = observedMessages;
                observedMessages = null;

                if (TryInsertObservedMessages(Messages, observedMessagesToInsert))
                {
                    if (!IsScrollingFixed)
                    {
                        SelectLastMessage();
                    }
                }

                if (ShowFilterPanel)
                {
                    messageCounterUpdateTimer.Stop();
                    messageCounterUpdateTimer.Start();
                }
            }
        }

        /// <summary>
        /// A busy active worker is asked to cancel, and then both the active and the pending worker
        /// are disposed. The live buffer is dropped, and the collection is emptied but kept, after
        /// which the counts are re-announced.
        /// </summary>
        internal void ClearMessages()
        {
            if (activeMessageWorker != null)
            {
                if (activeMessageWorker.IsBusy)
                {
                    activeMessageWorker.CancelAsync();
                    Thread.Sleep(1);
                }
            }

            ClearActiveWorker();
            if (pendingMessageWorker != null)
            {
                pendingMessageWorker.Dispose();
                pendingMessageWorker = null;
            }

            observedMessages = null;

            Messages?.Clear();
            IsWorking = false;

            OnMessageCountsChanged();
        }

        /// <summary>
        /// Reading files ends live observation and resets the view filter before the read worker is
        /// queued. The same applies to the XML read below.
        /// </summary>
        internal void StartReadingLogFiles(string[] fileNames)
        {
            ObserveSessions = false;
            ClearViewFilter();
            StartWorkOnMessages(new ReadLogFilesWorker(this, fileNames));
        }

        internal void StartReadingXmlFile(string fileName)
        {
            ObserveSessions = false;
            ClearViewFilter();
            StartWorkOnMessages(new ReadXmlFileWorker(this, fileName));
        }

        /// <summary>
        /// Export is possible only once a collection is loaded, and it is refused while a worker
        /// has taken the collection away.
        /// </summary>
        internal bool CanExportXmlFile => Messages != null && Messages.CanExportXmlFile;

        internal void ExportXmlFile(string fileName)
        {
            if (CanExportXmlFile)
            {
                Messages.ExportXmlFile(fileName);
            }
        }

        internal bool CanExportV3LogFile => Messages != null && Messages.CanExportV3LogFile;

        internal void ExportV3LogFile(string fileName)
        {
            if (CanExportV3LogFile)
            {
                Messages.ExportV3LogFile(fileName);
            }
        }

        /// <summary>
        /// PropertyChanged is raised only on an actual change. The same holds for IsStalled and
        /// WorkingMessageCounterText.
        /// </summary>
        public bool IsWorking
        {
            get => isWorking;

            private set
            {
                if (isWorking != value)
                {
                    isWorking = value;
                    OnPropertyChanged(nameof(IsWorking));
                }
            }
        }

        public bool IsStalled
        {
            get => isStalled;

            set
            {
                if (isStalled != value)
                {
                    isStalled = value;
                    OnPropertyChanged(nameof(IsStalled));
                }
            }
        }

        public string WorkingMessageCounterText
        {
            get => workingMessageCounterText;

            private set
            {
                if (workingMessageCounterText != value)
                {
                    workingMessageCounterText = value;
                    OnPropertyChanged(nameof(WorkingMessageCounterText));
                }
            }
        }

        /// <summary>
        /// Swaps the host link, so that only the current collection can call back through
        /// ILogMessageViewModelCollectionHost. The setter always raises its notifications, even for
        /// the same value. CanChangeFilter is false while no collection is loaded, which includes
        /// the whole time a worker runs.
        /// </summary>
        public LogMessageViewModelCollection Messages
        {
            get => messages;

            set
            {
                if (messages != null)
                {
                    messages.Host = null;
                }

                if (value != null)
                {
                    value.Host = this;
                }

                messages = value;
                OnPropertyChanged(nameof(Messages));
                OnPropertyChanged(nameof(ShowAllSessions));
                CanChangeFilter = value != null;
            }
        }

        /// <summary>
        /// Detaches the collection through the setter, which clears its Host, and hands ownership
        /// to the caller, in practice FilterMessagesWoker.
        /// </summary>
        internal LogMessageViewModelCollection TakeMessages()
        {
            var tookMessages = Messages;
            Messages = null;

            return tookMessages;
        }

        /// <summary>
        /// The scroll-to-last request is raised even when there is nothing to select.
        /// </summary>
        private void SelectLastMessage()
        {
            if (Messages != null && Messages.Count > 0)
            {
                SelectedMessage = Messages[Messages.Count - 1];
            }

            OnScrollMessageIntoView(true);
        }

        private void OnScrollMessageIntoView(bool lastMessage)
        {
            ScrollMessageIntoView?.Invoke(lastMessage);
        }

        protected override void OnMessageCountsChanged()
        {
            OnPropertyChanged(nameof(ProductCount));
            OnPropertyChanged(nameof(ErrorCount));
            OnPropertyChanged(nameof(WarningCount));
            OnPropertyChanged(nameof(MessagesCount));
        }

        /// <summary>
        /// Accumulates one entry per column through AddVisibleProperty, covering twelve columns.
        /// ShowSession is not included.
        /// </summary>
        protected override int VisibleProperties
        {
            get
            {
                int properties = 0;
                AddVisibleProperty(ref properties, MessageNumberColumn, (int)MessageListProperties.MessageNumber);
                AddVisibleProperty(ref properties, ProductNameColumn, (int)MessageListProperties.ProductName);
                AddVisibleProperty(ref properties, ProcessIdColumn, (int)MessageListProperties.ProcessId);
                AddVisibleProperty(ref properties, SeverityColumn, (int)MessageListProperties.Severity);
                AddVisibleProperty(ref properties, ModuleNameColumn, (int)MessageListProperties.ModuleName);
                AddVisibleProperty(ref properties, DateColumn, (int)MessageListProperties.Date);
                AddVisibleProperty(ref properties, TimeStampColumn, (int)MessageListProperties.TimeStamp);
                AddVisibleProperty(ref properties, MessageTextColumn, (int)MessageListProperties.MessageText);
                AddVisibleProperty(ref properties, MainModuleNumberColumn, (int)MessageListProperties.MainModuleNumber);
                AddVisibleProperty(ref properties, SubmoduleNumberColumn, (int)MessageListProperties.SubmoduleNumber);
                AddVisibleProperty(ref properties, MessageCodeColumn, (int)MessageListProperties.MessageCode);
                AddVisibleProperty(ref properties, ThreadIdColumn, (int)MessageListProperties.ThreadId);
                return properties;
            }
        }

        /// <summary>
        /// Searches from the current selection in either direction. A hit selects the message and
        /// scrolls it into view. False is returned when there is no collection or no match, and
        /// hint carries whatever the collection reported.
        /// </summary>
        protected override bool ExecuteSearchCommand(SearchPattern pattern, bool searchBackwards, out string hint)
        {
            hint = null;
            if (Messages != null)
            {
                LogMessageViewModel message = Messages.SearchNextMessage(SelectedMessage, pattern, searchBackwards, out hint);
                if (message != null)
                {
                    SelectedMessage = message;
                    OnScrollMessageIntoView(false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The notifications are raised even without a collection, so the counts then read 0 and
        /// ShowAllSessions reads true.
        /// </summary>
        protected override void ApplyViewFilter()
        {
            Messages?.UpdateViewFilter(FilterProducts, ShowErrors, ShowWarnings, ShowMessages);
            OnMessageCountsChanged();
            OnPropertyChanged(nameof(ShowAllSessions));
        }

        public LogMessageViewModel SelectedMessage
        {
            get => selectedMessage;

            set
            {
                selectedMessage = value;
                OnPropertyChanged(nameof(SelectedMessage));
            }
        }

        public bool ShowDetailsPanel
        {
            get => showDetailsPanel;

            set
            {
                showDetailsPanel = value;
                OnPropertyChanged(nameof(ShowDetailsPanel));
            }
        }

        /// <summary>
        /// Nullable and supplied by the collection, and true when none is loaded.
        /// </summary>
        public bool? ShowAllSessions => Messages != null ? Messages.ShowAllSessions : true;

        public int ProductCount => Messages?.ProductCount ?? 0;

        public int ErrorCount => Messages?.ErrorCount ?? 0;

        public int WarningCount => Messages?.WarningCount ?? 0;

        public int MessagesCount => Messages?.MessagesCount ?? 0;

        public ColumnConfiguration ShowSessionColumn => showSessionColumn;

        public ColumnConfiguration MessageNumberColumn => messageNumberColumn;

        public ColumnConfiguration ProductNameColumn => productNameColumn;

        public ColumnConfiguration ProcessIdColumn => processIdColumn;

        public ColumnConfiguration SeverityColumn => severityColumn;

        public ColumnConfiguration ModuleNameColumn => moduleNameColumn;

        public ColumnConfiguration DateColumn => dateColumn;

        public ColumnConfiguration TimeStampColumn => timeStampColumn;

        public ColumnConfiguration MessageTextColumn => messageTextColumn;

        public ColumnConfiguration MainModuleNumberColumn => mainModuleNumberColumn;

        public ColumnConfiguration SubmoduleNumberColumn => submoduleNumberColumn;

        public ColumnConfiguration MessageCodeColumn => messageCodeColumn;

        public ColumnConfiguration ThreadIdColumn => threadIdColumn;

        /// <summary>
        /// Each read of this property returns a new RelayCommand.
        /// </summary>
        public ICommand CopyMessagesCommand => new RelayCommand(ExecuteCopyMessagesCommand, CanExecuteCopyMessagesCommand);

        /// <summary>
        /// The local messages here is the command parameter, not the field. A list parameter has
        /// its LogMessageViewModel entries sorted by MessageNumber, so the clipboard follows
        /// message order rather than selection order. Any other parameter copies only the selected
        /// message. Nothing is copied when the text is empty, and a clipboard exception is traced
        /// and swallowed.
        /// </summary>
        private void ExecuteCopyMessagesCommand(object obj)
        {
            var builder = new System.Text.StringBuilder();

            if (obj is System.Collections.IList messages)
            {
                var logMessageViewModels = messages.OfType<LogMessageViewModel>().ToList();
                logMessageViewModels.Sort((LogMessageViewModel lhs, LogMessageViewModel rhs) => lhs.MessageNumber.CompareTo(rhs.MessageNumber));
                foreach (var message in logMessageViewModels)
                {
                    message.GetClipboardText(builder);
                }
            }
            else
            {
                SelectedMessage?.GetClipboardText(builder);
            }

            if (builder.Length > 0)
            {
                try
                {
                    Clipboard.SetData(DataFormats.UnicodeText, builder.ToString());
                }
                catch (Exception exception)
                {
                    DialogService.Trace.ExceptionIgnored(exception);
                }
            }
        }

        private bool CanExecuteCopyMessagesCommand(object obj)
        {
            return SelectedMessage != null;
        }

        public ICommand ShowMessageCommand => new RelayCommand(ExecuteShowMessageCommand, CanExecuteShowMessageCommand);

        /// <summary>
        /// The selected message is wrapped in a DialogMessageProxy before the dialog is shown.
        /// </summary>
        private void ExecuteShowMessageCommand(object obj)
        {
            if (SelectedMessage != null)
            {
                showMessageDialog.ShowDialog(new DialogMessageProxy(SelectedMessage), DialogService);
            }
        }

        private bool CanExecuteShowMessageCommand(object obj)
        {
            return SelectedMessage != null;
        }

        public ICommand ToggleShowAllSessionsCommand => new RelayCommand(ExecuteToggleShowAllSessionsCommand);

        private void ExecuteToggleShowAllSessionsCommand(object obj)
        {
            Messages?.ToggleShowAllSessions();
            OnPropertyChanged(nameof(ShowAllSessions));
        }

        public ICommand RestartUpdateCommand => new RelayCommand(ExecuteRestartUpdateCommand);

        /// <summary>
        /// Turning observation back on also clears IsStalled, which resumes live updates after a
        /// stall.
        /// </summary>
        private void ExecuteRestartUpdateCommand(object obj)
        {
            ObserveSessions = true;
        }
        #region IColumnsConfigurations Members

        /// <summary>
        /// Serves the same thirteen keys as ColumnKeys, and returns null for any other key.
        /// </summary>
        public ColumnConfiguration GetConfiguration(string key)
        {
            switch (key)
            {
                case "ShowSession":
                    return showSessionColumn;

                case "MessageNumber":
                    return messageNumberColumn;

                case "ProductName":
                    return productNameColumn;

                case "ProcessId":
                    return processIdColumn;

                case "ModuleName":
                    return moduleNameColumn;

                case "Severity":
                    return severityColumn;

                case "Date":
                    return dateColumn;

                case "TimeStamp":
                    return timeStampColumn;

                case "MessageText":
                    return messageTextColumn;

                case "MainModuleNumber":
                    return mainModuleNumberColumn;

                case "SubmoduleNumber":
                    return submoduleNumberColumn;

                case "MessageCode":
                    return messageCodeColumn;

                case "ThreadId":
                    return threadIdColumn;

                default:
                    return null;
            }
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Observation is stopped first, which also drops the buffer. The collection is then
        /// disposed, and ClearMessages cancels and disposes both workers before a final
        /// DisposeMessages runs.
        /// </summary>
        public void Dispose()
        {
            StopObserving();
            DisposeMessages();
            ClearMessages();
            DisposeMessages();
        }

        /// <summary>
        /// Works on the field directly, so the collection's Host is not cleared and no
        /// PropertyChanged is raised. Callers that need the binding updated assign Messages
        /// afterwards.
        /// </summary>
        private void DisposeMessages()
        {
            if (messages != null)
            {
                messages.Dispose();
                messages = null;
            }
        }

        #endregion

        #region ILogMessageViewModelCollectionHost

        /// <summary>
        /// Called by the collection when its filter must be reapplied. The file position of the
        /// selection is saved so MessageWorkerCompleted can reselect that message after filtering.
        /// The filter worker then takes the collection out of Messages.
        /// </summary>
        void ILogMessageViewModelCollectionHost.StartViewFilterWorker()
        {
            if (Messages != null)
            {
                originalSelectedMessageFilePos = SelectedMessage == null ? uint.MaxValue : SelectedMessage.FilePos;
                StartWorkOnMessages(new FilterMessagesWoker(this));
            }
        }

        /// <summary>
        /// Only the ShowAllSessions binding needs refreshing after a session filter change.
        /// </summary>
        void ILogMessageViewModelCollectionHost.SessionFilterChanged()
        {
            OnPropertyChanged(nameof(ShowAllSessions));
        }

        #endregion
    }
}
