/*
 * Holds a bounded, filtered list or tree of messages for a WPF browser view, and exposes the
 * commands bound to it. AddMessages queues matching messages in timestamp order under a lock and
 * asks the view, through the updateView callback, to refresh. The view then calls UpdateMessages,
 * which drains the queue. It either appends the messages to the current collection or, through
 * RefreshCollection, builds a new one when the size limit would be passed, the display style
 * changed or a filter changed. Each replacement of Messages also replaces the ICollectionView and
 * raises the count notifications; user settings flow in and out through ApplyUserSettings and
 * GetUserSettings.
 */
namespace torneTec.Common.MessageHandler.MessageBrowser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using Utilities;

    class MessageBrowserViewModel : MessageListViewModel, IColumnConfigurations
    {
        #region flavoured messages

        /// <summary>
        /// The choice between the pass-all predicate and the severity predicate is fixed here, when
        /// the collection is created. A later switch to or from showing everything therefore needs
        /// a rebuild that creates a new collection.
        /// </summary>
        static MessageViewModelCollection CreateMessagesCollection(Boolean isTreeViewStyle, Predicate<MessageViewModel> viewFilter)
        {
            var collection = isTreeViewStyle ? (MessageViewModelCollection)new MessageViewModelTreeViewCollection() : new MessageViewModelListViewCollection();

            collection.SetViewFilter(viewFilter);

            return collection;
        }

        #endregion

        #region Properties

        readonly IShowMessageDialog showMessageDialog;
        /// <summary>
        /// Each column name matches a string in ColumnKeys and a MessageViewModel property name
        /// that GetConfiguration resolves.
        /// </summary>
        readonly ColumnConfiguration severityColumn = new ColumnConfiguration("Severity", 0, false);
        readonly ColumnConfiguration moduleNameColumn = new ColumnConfiguration("ModuleName", 1, true);
        readonly ColumnConfiguration dateColumn = new ColumnConfiguration("Date", -1, true);
        readonly ColumnConfiguration timeStampColumn = new ColumnConfiguration("TimeStamp", 2, true);
        readonly ColumnConfiguration messageTextColumn = new ColumnConfiguration("MessageText", 3, false);
        readonly ColumnConfiguration titleColumn = new ColumnConfiguration("Title", -1, false);
        readonly ColumnConfiguration categoryColumn = new ColumnConfiguration("Category", -1, false);
        readonly ColumnConfiguration mainModuleNumberColumn = new ColumnConfiguration("MainModuleNumber", -1, true);
        readonly ColumnConfiguration submoduleNumberColumn = new ColumnConfiguration("SubmoduleNumber", -1, true);
        readonly ColumnConfiguration messageCodeColumn = new ColumnConfiguration("MessageCode", -1, true);

        /// <summary>
        /// Lists the same ten keys that GetConfiguration resolves. MessageBrowserSettings hands
        /// this list to its base class as its column set.
        /// </summary>
        internal static String[] ColumnKeys { get; } = new String[]
        {
            "Severity",
            "ModuleName",
            "TimeStamp",
            "MessageText",
            "Title",
            "Category",
            "MainModuleNumber",
            "SubmoduleNumber",
            "MessageCode",
            "Date"
        };

        /// <summary>
        /// Set while UpdateMessages runs. A nested call then only asks for another update, and
        /// ClearMessages does nothing.
        /// </summary>
        bool inUpdate;
        /// <summary>
        /// Requests a full rebuild on the next UpdateMessages instead of an append.
        /// </summary>
        bool refreshCollection;
        readonly Action updateView;
        readonly Action<bool> scrollMessageIntoView;
        /// <summary>
        /// Guards pendingMessages and pendingMessagesCount, which AddMessages fills and
        /// UpdateMessages swaps out.
        /// </summary>
        readonly Object pendingMessagesLock = new Object();
        LinkedList<IMessage> pendingMessages = new LinkedList<IMessage>();
        /// <summary>
        /// Mirrors the queue length, so HasMessages can read it without taking the lock.
        /// </summary>
        Int32 pendingMessagesCount;
        MessageViewModelCollection messages;
        ICollectionView messagesView;
        MessageViewModel selectedMessage;
        Boolean treeViewStyle;
        Boolean showMessageCount;
        Boolean isHelpAvailable;

        /// <summary>
        /// The backing fields for help and tree style are set before Messages, so the first
        /// collection is built with the service's initial view style. Assigning Messages also
        /// creates the view and raises the count notifications.
        /// </summary>
        internal MessageBrowserViewModel(ManageMessageDialogService service, IShowMessageDialog showMessageDialog, Action updateView, Action<bool> scrollMessageIntoView)
        {
            this.DialogService = service;
            this.showMessageDialog = showMessageDialog;
            this.isHelpAvailable = service.IsHelpAvailable;
            this.treeViewStyle = service.ViewStyle == MessageBrowserViewStyle.Tree;
            this.showMessageCount = false;
            this.updateView = updateView;
            this.scrollMessageIntoView = scrollMessageIntoView;
            this.Messages = CreateMessagesCollection(this.TreeViewStyle, this.ViewFilter);
        }

        internal void ResetColumns()
        {
            this.SeverityColumn.Reset();
            this.ModuleNameColumn.Reset();
            this.DateColumn.Reset();
            this.TimeStampColumn.Reset();
            this.MessageTextColumn.Reset();
            this.TitleColumn.Reset();
            this.CategoryColumn.Reset();
            this.MainModuleNumberColumn.Reset();
            this.SubmoduleNumberColumn.Reset();
            this.MessageCodeColumn.Reset();
        }

        /// <summary>
        /// A null setting leaves the current value alone. ShowFilterPanel is applied before the
        /// check, so the severity switches are applied only when the panel ends up shown; otherwise
        /// the stored choices are ignored. A TreeViewStyle that differs from the current one
        /// triggers a rebuild through its setter.
        /// </summary>
        internal void ApplyUserSettings(MessageBrowserSettings settings)
        {
            if (settings.TreeViewStyle.HasValue)
                this.TreeViewStyle = settings.TreeViewStyle.Value;

            if (settings.ShowFilterPanel.HasValue)
                this.ShowFilterPanel = settings.ShowFilterPanel.Value;

            if (this.ShowFilterPanel)
            {
                if (settings.ShowErrors.HasValue)
                    this.ShowErrors = settings.ShowErrors.Value;

                if (settings.ShowWarnings.HasValue)
                    this.ShowWarnings = settings.ShowWarnings.Value;

                if (settings.ShowMessages.HasValue)
                    this.ShowMessages = settings.ShowMessages.Value;
            }
        }

        /// <summary>
        /// Always writes non-null values, so a later Save stores a full severity mask rather than
        /// -1.
        /// </summary>
        internal void GetUserSettings(MessageBrowserSettings settings)
        {
            settings.TreeViewStyle = this.TreeViewStyle;
            settings.ShowFilterPanel = this.ShowFilterPanel;
            settings.ShowErrors = this.ShowErrors;
            settings.ShowWarnings = this.ShowWarnings;
            settings.ShowMessages = this.ShowMessages;
        }

        internal ManageMessageDialogService DialogService { get; }

        /// <summary>
        /// All these properties derive from Messages, so they are re-raised together whenever the
        /// collection or its counts change.
        /// </summary>
        protected override void OnMessageCountsChanged()
        {
            this.OnPropertyChanged(nameof(this.ErrorCount));
            this.OnPropertyChanged(nameof(this.WarningCount));
            this.OnPropertyChanged(nameof(this.AdviceCount));
            this.OnPropertyChanged(nameof(this.InfoCount));
            this.OnPropertyChanged(nameof(this.QuestionCount));
            this.OnPropertyChanged(nameof(this.MessagesCount));
            this.OnPropertyChanged(nameof(this.DeferScrolling));
        }

        /// <summary>
        /// Only marks the rebuild and asks the view for an update; the rebuild itself happens in
        /// the next UpdateMessages.
        /// </summary>
        internal void StartRefreshCollection()
        {
            this.refreshCollection = true;

            this.OnUpdateView();
        }

        void OnUpdateView()
        {
            this.updateView();
        }

        /// <summary>
        /// Must be called back by the view after updateView. A nested call does no work and only
        /// requests another update, so the messages queued meanwhile are picked up afterwards.
        /// </summary>
        internal void UpdateMessages()
        {
            if (this.inUpdate)
            {
                this.OnUpdateView();
                return;
            }

            this.inUpdate = true;
            try
            {
                LinkedList<IMessage> pending;
                lock (this.pendingMessagesLock)
                {
                    // Swaps in a fresh list under the lock, so AddMessages can keep queuing while
                    // the drained list is processed outside the lock.
                    pending = this.pendingMessages;
                    this.pendingMessages = new LinkedList<IMessage>();
                    this.pendingMessagesCount = 0;
                }

                // Turns an append into a trimming rebuild when the total would pass the limit.
                // Example: 990 shown plus 20 pending with a maximum of 1000 gives 1010, so the
                // collection is rebuilt.
                if (!this.refreshCollection && this.Messages.Count + pending.Count > this.DialogService.BrowserConfiguration.MaximalMessageCount)
                    this.refreshCollection = true;

                if (this.refreshCollection)
                {
                    // Cleared before rebuilding, so a refresh requested during the rebuild sets
                    // the flag again and is honoured on the next update.
                    this.refreshCollection = false;

                    this.RefreshCollection(pending);
                }
                else if (pending.Count > 0)
                {
                    this.InternalAddMessages(pending);
                }
            }
            finally
            {
                // Reset in finally, so an exception does not block all later updates.
                this.inUpdate = false;
            }
        }

        /// <summary>
        /// firstNewMessage is the index of the first old message kept. When the limit is passed,
        /// KeptMessageCount messages remain in total, taken from the newest. Example: 900 old, 200
        /// pending, max 1000, kept 500 gives 600, so old 600..899 plus the 200 pending remain. With
        /// 700 pending instead, all old messages go and the 200 oldest pending are dropped.
        /// </summary>
        void RefreshCollection(LinkedList<IMessage> pending)
        {
            var oldMessages = this.Messages;
            // Clearing Messages first drops the view, and with it CanChangeFilter, for the
            // duration of the rebuild.
            this.Messages = null;
            var firstNewMessage = 0;
            var count = oldMessages.Count;
            var pendingCount = pending.Count;
            var maximalMessages = this.DialogService.BrowserConfiguration.MaximalMessageCount;
            if (count + pendingCount > maximalMessages)
            {
                var keptMessages = this.DialogService.BrowserConfiguration.KeptMessageCount;
                if (pendingCount > keptMessages)
                {
                    firstNewMessage = count;
                    while (pendingCount > keptMessages)
                    {
                        // The queue is sorted oldest first by EnqueuePendingMessage, so
                        // RemoveFirst drops the oldest pending messages.
                        pending.RemoveFirst();
                        --pendingCount;
                    }
                }
                else
                {
                    firstNewMessage = count + pendingCount - keptMessages;
                }
            }

            for (var i = 0; i < firstNewMessage; ++i)
                oldMessages.DetachMessage(oldMessages[i]);

            var newMessages = CreateMessagesCollection(this.TreeViewStyle, this.ViewFilter);

            // Records which kept messages were collapsed before ResetViewState and re-adding, so
            // they can be collapsed again afterwards.
            var invisibleMessages = new List<MessageViewModel>();
            for (var i = firstNewMessage; i < count; ++i)
            {
                var m = oldMessages[i];
                if (!m.IsExpanded)
                    invisibleMessages.Add(m);

                oldMessages.DetachMessage(m);
                m.ResetViewState();
                newMessages.AddMessage(m);
            }

            foreach (var m in invisibleMessages)
                m.IsExpanded = false;

            // The kept old messages are added before the pending ones, so the pending messages
            // follow them in the new collection. Null entries are skipped.
            if (pending.Count > 0)
            {
                var service = this.DialogService;
                foreach (var message in pending)
                    if (message != null)
                        newMessages.AddMessage(new MessageViewModel(message, service));
            }

            this.Messages = newMessages;
            // Unless scrolling is fixed, the newest message that passes the filter is selected and
            // scrolled to, scanning backwards from the end.
            if (!this.IsScrollingFixed)
            {
                for (var i = this.Messages.Count - 1; i >= 0; --i)
                {
                    var m = this.Messages[i];
                    if (m.IsVisible)
                    {
                        this.SelectMessage(m, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens the trees depth-first with each parent before its children. A null entry is
        /// skipped together with its subtree.
        /// </summary>
        static IEnumerable<IMessage> GetDescendantMessages(IEnumerable<IMessage> messages)
        {
            foreach (var message in messages)
            {
                if (message == null)
                    continue;

                yield return message;

                foreach (var m in GetDescendantMessages(message.Children))
                    yield return m;
            }
        }

        /// <summary>
        /// When isPredicateChanged is true, every descendant is tested on its own, so a child can
        /// match even when its parent does not. When false, only the given messages are tested. The
        /// view is asked to update only when at least one message was queued.
        /// </summary>
        internal void AddMessages(IEnumerable<IMessage> newMessages, Predicate<IMessage> predicate, Boolean isPredicateChanged = true)
        {
            if (newMessages != null)
            {
                var messagesFound = false;

                lock (this.pendingMessagesLock)
                {
                    foreach (var message in isPredicateChanged ? GetDescendantMessages(newMessages) : newMessages)
                    {
                        if (message == null || !predicate(message))
                            continue;

                        EnqueuePendingMessage(this.pendingMessages, message);
                        messagesFound = true;
                    }

                    this.pendingMessagesCount = this.pendingMessages.Count;
                }

                if (messagesFound)
                    this.OnUpdateView();
            }
        }

        /// <summary>
        /// Keeps the queue in ascending timestamp order, scanning from the newest end. A new
        /// message goes after the last entry that is not newer, so messages with equal timestamps
        /// stay in arrival order. The same reference already queued among the entries scanned is
        /// ignored. Example: timestamps 1, 3, 5 and a new 4 give 1, 3, 4, 5, while a new 0 goes
        /// first.
        /// </summary>
        static void EnqueuePendingMessage(LinkedList<IMessage> pending, IMessage newMessage)
        {
            LinkedListNode<IMessage> insertAfter = null;
            for (var it = pending.Last; it != null; it = it.Previous)
            {
                var current = it.Value;
                if (newMessage == current)
                    return;

                var order = MessageHelper.CompareTimeStamps(newMessage, current);
                if (order >= 0 && insertAfter == null)
                    insertAfter = it;

                // A queued copy of the message has its timestamp, so the scan ends at the first
                // older message.
                if (order > 0)
                    break;
            }

            if (insertAfter == null)
                pending.AddFirst(newMessage);
            else
                pending.AddAfter(insertAfter, newMessage);
        }

        /// <summary>
        /// Used for the plain append path. Unlike RefreshCollection it does not replace Messages,
        /// so it raises the count notifications itself at the end.
        /// </summary>
        void InternalAddMessages(IEnumerable<IMessage> newMessages)
        {
            var service = this.DialogService;
            foreach (var message in newMessages)
            {
                if (message != null)
                    this.Messages.AddMessage(new MessageViewModel(message, service));
            }

            if (!this.IsScrollingFixed)
            {
                for (var i = this.Messages.Count - 1; i >= 0; --i)
                {
                    var m = this.Messages[i];
                    if (m.IsVisible)
                    {
                        this.SelectMessage(m, true);
                        break;
                    }
                }
            }

            this.OnMessageCountsChanged();
        }

        internal Boolean HasMessages
        {
            // The && binds tighter than ||, so this is true when the collection has items or when
            // the queue still has messages not yet drained.
            get { return this.Messages != null && this.Messages.Count > 0 || this.pendingMessagesCount > 0; }
        }

        /// <summary>
        /// Does nothing while UpdateMessages runs. Otherwise it cancels a pending rebuild request,
        /// empties the queue and the collection, resets the collection's counter and asks the view
        /// to update.
        /// </summary>
        internal void ClearMessages()
        {
            if (this.inUpdate)
                return;

            this.refreshCollection = false;
            lock (this.pendingMessagesLock)
            {
                this.pendingMessages.Clear();
                this.pendingMessagesCount = 0;
            }

            if (this.Messages != null)
            {
                this.Messages.Clear();
                this.Messages.ResetMessageCounter();
            }

            this.OnMessageCountsChanged();

            this.OnUpdateView();
        }

        #endregion

        #region help command

        public ICommand HelpCommand
        {
            // Each read of the property creates a new RelayCommand. Help requires the local flag,
            // the service flag and the service's acceptance of the selected message.
            get { return new RelayCommand(this.ExecuteHelpCommand, this.CanExecuteHelpCommand); }
        }

        void ExecuteHelpCommand(Object obj)
        {
            var selectedMessage = this.SelectedMessage;
            if (this.IsHelpAvailable && selectedMessage != null)
                this.DialogService.DoExecuteHelpCommand(selectedMessage.Message);
        }

        Boolean CanExecuteHelpCommand(Object obj)
        {
            var selectedMessage = this.SelectedMessage;
            return this.IsHelpAvailable && selectedMessage != null && this.DialogService.CanExecuteHelpCommand(selectedMessage.Message);
        }

        #endregion

        #region clear all command

        /// <summary>
        /// Enabled only by HasMessages, which also counts queued messages that are not yet shown.
        /// </summary>
        public ICommand ClearMessagesCommand
        {
            get { return new RelayCommand(obj => this.ClearMessages(), obj => this.HasMessages); }
        }

        #endregion

        #region treeview commands

        /// <summary>
        /// Expand and collapse share one toggling executor. Their CanExecute checks differ, so each
        /// is enabled only in the matching expansion state of the selected message.
        /// </summary>
        public ICommand ExpandMessageCommand
        {
            get { return new RelayCommand(this.ExecuteToggleExpandMessageCommand, this.CanExecuteExpandMessageCommand); }
        }

        void ExecuteToggleExpandMessageCommand(object obj)
        {
            var m = this.SelectedMessage;
            if (this.TreeViewStyle && m != null && m.HasChildren)
                m.IsExpanded = !m.IsExpanded;
        }

        bool CanExecuteExpandMessageCommand(object obj)
        {
            var m = this.SelectedMessage;
            return this.TreeViewStyle && m != null && m.HasChildren && !m.IsExpanded;
        }

        public ICommand CollapseMessageCommand
        {
            get { return new RelayCommand(this.ExecuteToggleExpandMessageCommand, this.CanExecuteCollapseMessageCommand); }
        }

        bool CanExecuteCollapseMessageCommand(object obj)
        {
            var m = this.SelectedMessage;
            return this.TreeViewStyle && m != null && m.HasChildren && m.IsExpanded;
        }

        /// <summary>
        /// Has no CanExecute check and does nothing outside tree style or without a selection.
        /// </summary>
        public ICommand ExpandMessageCompleteCommand
        {
            get { return new RelayCommand(this.ExecuteExpandMessageCompleteCommand); }
        }

        void ExecuteExpandMessageCompleteCommand(object obj)
        {
            var m = this.SelectedMessage;
            if (this.TreeViewStyle && m != null)
                this.Messages?.ExpandDescendants(m);
        }


        public ICommand ExpandOrGoToChildMessageCommand
        {
            get { return new RelayCommand(this.ExecuteExpandOrGoToChildMessageCommand); }
        }

        /// <summary>
        /// In tree style a collapsed selection is expanded first. Only an already expanded message,
        /// or any message in list style, moves the selection to the child that the collection
        /// finds.
        /// </summary>
        void ExecuteExpandOrGoToChildMessageCommand(object obj)
        {
            var m = this.SelectedMessage;
            var msgs = this.Messages;
            if (m == null || msgs == null)
                return;

            if (this.TreeViewStyle && !m.IsExpanded)
            {
                m.IsExpanded = true;
                return;
            }

            var child = msgs.FindChildMessage(m);
            if (child != null)
                this.SelectMessage(child);
        }

        public ICommand CollapseOrGoToParentMessageCommand
        {
            get { return new RelayCommand(this.ExecuteCollapseOrGoToParentMessageCommand); }
        }

        /// <summary>
        /// Mirrors the child command: in tree style an expanded selection is collapsed first;
        /// otherwise the selection moves to the parent that the collection finds.
        /// </summary>
        void ExecuteCollapseOrGoToParentMessageCommand(object obj)
        {
            var m = this.SelectedMessage;
            var msgs = this.Messages;
            if (m == null || msgs == null)
                return;

            if (this.TreeViewStyle && m.IsExpanded)
            {
                m.IsExpanded = false;
                return;
            }

            var parent = msgs.FindParentMessage(m);
            if (parent != null)
                this.SelectMessage(parent);
        }

        #endregion

        #region ShowMessage command

        public ICommand ShowMessageCommand
        {
            get { return new RelayCommand(this.ExecuteShowMessageCommand, this.CanExecuteShowMessageCommand); }
        }

        void ExecuteShowMessageCommand(object obj)
        {
            // The selected message is wrapped in a DialogMessageProxy before it goes to the
            // dialog.
            var m = this.SelectedMessage;
            if (this.showMessageDialog != null && m != null)
                this.showMessageDialog.ShowDialog(new DialogMessageProxy(m.Message), this.DialogService);
        }

        bool CanExecuteShowMessageCommand(object obj)
        {
            return this.showMessageDialog != null && this.SelectedMessage != null;
        }

        #endregion

        #region copy message command

        public ICommand CopyMessagesCommand
        {
            get { return new RelayCommand(this.ExecuteCopyMessagesCommand, this.CanExecuteCopyMessagesCommand); }
        }

        /// <summary>
        /// A list parameter copies every MessageViewModel in it, sorted by timestamp, and skips
        /// other items; any other parameter copies only SelectedMessage. A clipboard failure is
        /// traced and swallowed, so the command does not throw.
        /// </summary>
        void ExecuteCopyMessagesCommand(Object obj)
        {
            var clipboardText = new StringBuilder();
            if (obj is System.Collections.IList msgs)
            {
                // all selected items
                // sort messages by timestamp
                var selMessages = msgs.OfType<MessageViewModel>().ToList();
                selMessages.Sort((lhs, rhs) => MessageHelper.CompareTimeStamps(lhs.Message, rhs.Message));
                foreach (var m in selMessages)
                    MessageHelper.GetClipboardText(m.Message, clipboardText);
            }
            else
            {
                // selected item only
                var selMessage = this.SelectedMessage;
                if (selMessage == null)
                    return;

                MessageHelper.GetClipboardText(selMessage.Message, clipboardText);
            }

            if (clipboardText.Length > 0)
            {
                try
                {
                    Clipboard.SetData(DataFormats.UnicodeText, clipboardText.ToString());
                }
                catch(Exception e)
                {
                    this.DialogService.Trace.ExceptionIgnored(e);
                }
            }
        }

        /// <summary>
        /// Checks only SelectedMessage, so the command is disabled without a selection even when a
        /// list is passed.
        /// </summary>
        Boolean CanExecuteCopyMessagesCommand(Object obj)
        {
            return this.SelectedMessage != null;
        }

        #endregion

        #region IMessageListViewModel Members

        /// <summary>
        /// Each column is passed with its own distinct bit. Date takes 0x0200, the bit after
        /// MessageCode's 0x100, although it is listed third.
        /// </summary>
        protected override int VisibleProperties
        {
            get
            {
                var visibleProperties = 0;
                AddVisibleProperty(ref visibleProperties, this.SeverityColumn, 0x01);
                AddVisibleProperty(ref visibleProperties, this.ModuleNameColumn, 0x02);
                AddVisibleProperty(ref visibleProperties, this.DateColumn, 0x0200);
                AddVisibleProperty(ref visibleProperties, this.TimeStampColumn, 0x04);
                AddVisibleProperty(ref visibleProperties, this.MessageTextColumn, 0x08);
                AddVisibleProperty(ref visibleProperties, this.TitleColumn, 0x10);
                AddVisibleProperty(ref visibleProperties, this.CategoryColumn, 0x20);
                AddVisibleProperty(ref visibleProperties, this.MainModuleNumberColumn, 0x40);
                AddVisibleProperty(ref visibleProperties, this.SubmoduleNumberColumn, 0x80);
                AddVisibleProperty(ref visibleProperties, this.MessageCodeColumn, 0x100);
                return visibleProperties;
            }
        }

        protected override Boolean ExecuteSearchCommand(SearchPattern pattern, Boolean searchBackwards, out String hint)
        {
            hint = null;
            if (this.Messages != null)
            {
                // The search starts from the current selection. On success the match is selected
                // and scrolled to; with no collection, the result is false and the hint is null.
                var selectedMessage = this.Messages.SearchNextMessage(this.selectedMessage, pattern, searchBackwards, out hint);
                if (selectedMessage != null)
                {
                    this.SelectMessage(selectedMessage);
                    return true;
                }
            }

            return false;
        }

        public MessageViewModel SelectedMessage
        {
            get { return this.selectedMessage; }
            set
            {
                // Raises the notification even when the value is unchanged.
                this.selectedMessage = value;

                this.OnPropertyChanged(nameof(this.SelectedMessage));
            }
        }

        void SelectMessage(MessageViewModel message, Boolean isLastVisibleMessage = false)
        {
            this.SelectedMessage = message;
            // The flag tells the scroll callback whether this is the automatic selection of the
            // newest visible message.
            this.scrollMessageIntoView(isLastVisibleMessage);
        }

        MessageViewModelCollection Messages
        {
            get { return this.messages; }
            set
            {
                // The old view is released before the new collection is stored. A null collection
                // leaves no view, which also turns CanChangeFilter off.
                this.MessagesView = null;
                this.messages = value;

                if (value != null)
                {
                    // The default view is created per collection instance, and each rebuild
                    // supplies a new collection, so the filter handler is attached once for each
                    // new view.
                    var messagesView = CollectionViewSource.GetDefaultView(value);
                    messagesView.Filter += FilterMessageViewCollection;
                    this.MessagesView = messagesView;
                }

                this.OnMessageCountsChanged();
            }
        }

        public ICollectionView MessagesView
        {
            get { return this.messagesView; }
            private set
            {
                this.messagesView = value;
                this.OnPropertyChanged(nameof(this.MessagesView));

                this.CanChangeFilter = value != null;
            }
        }

        static Boolean FilterMessageViewCollection(Object obj)
        {
            // Hides items that are not MessageViewModel as well as those whose IsVisible is false.
            return obj is MessageViewModel message && message.IsVisible;
        }

        protected override void ApplyViewFilter()
        {
            // Filter changes are applied by a full rebuild, because the collection's predicate is
            // chosen when it is created.
            this.StartRefreshCollection();
        }

        Predicate<MessageViewModel> ViewFilter
        {
            get
            {
                // With all three switches on, the pass-all predicate is used. Otherwise the
                // severity predicate reads the current switches at each call.
                return this.ShowErrors && this.ShowWarnings && this.ShowMessages
                  ? new Predicate<MessageViewModel>(NullViewFilter)
                  : new Predicate<MessageViewModel>(this.MaximalSeverityViewFilter);
            }
        }

        static Boolean NullViewFilter(MessageViewModel messageViewModel)
        {
            return true;
        }

        Boolean MaximalSeverityViewFilter(MessageViewModel message)
        {
            // Warning maps to ShowWarnings; Error, FatalError and ApplicationError map to
            // ShowErrors; any other severity maps to ShowMessages.
            switch (message.MaximalSeverity)
            {
                case Severity.Warning:
                    return this.ShowWarnings;

                case Severity.Error:
                case Severity.FatalError:
                case Severity.ApplicationError:
                    return this.ShowErrors;

                default:
                    return this.ShowMessages;
            }
        }

        #endregion

        #region properties

        public Boolean IsHelpAvailable
        {
            // True only when both the local flag and the service's current value are true. The
            // setter changes only the local flag.
            get { return this.isHelpAvailable && this.DialogService.IsHelpAvailable; }

            set
            {
                this.isHelpAvailable = value;

                this.OnPropertyChanged(nameof(this.IsHelpAvailable));
            }
        }

        public Boolean TreeViewStyle
        {
            get { return this.treeViewStyle; }

            set
            {
                // The collection type depends on this flag, so a change forces a rebuild; setting
                // the same value does nothing.
                if (this.treeViewStyle != value)
                {
                    this.treeViewStyle = value;
                    this.OnPropertyChanged(nameof(this.TreeViewStyle));

                    this.StartRefreshCollection();
                }
            }
        }

        public Boolean ShowMessageCount
        {
            get { return this.showMessageCount; }

            set
            {
                if (this.showMessageCount != value)
                {
                    this.showMessageCount = value;
                    this.OnPropertyChanged(nameof(this.ShowMessageCount));
                    // The counts are re-raised so that bindings displaying them refresh after the
                    // switch.
                    this.OnMessageCountsChanged();
                }
            }
        }

        public Int32 ProductCount
        {
            // Reports 1 whenever a collection exists, even an empty one, and 0 only while Messages
            // is null.
            get { return this.Messages == null ? 0 : 1; }
        }

        public Int32 ErrorCount
        {
            get { return this.Messages == null ? 0 : this.Messages.ErrorCount; }
        }

        public Int32 WarningCount
        {
            get { return this.Messages == null ? 0 : this.Messages.WarningCount; }
        }

        public Int32 AdviceCount
        {
            get { return this.Messages == null ? 0 : this.Messages.AdviceCount; }
        }

        public Int32 InfoCount
        {
            get { return this.Messages == null ? 0 : this.Messages.InfoCount; }
        }

        public Int32 QuestionCount
        {
            get { return this.Messages == null ? 0 : this.Messages.QuestionCount; }
        }

        public Int32 MessagesCount
        {
            get { return this.Messages == null ? 0 : this.Messages.MessagesCount; }
        }

        public Boolean DeferScrolling
        {
            // Becomes true once the collection holds more than DeferScrollingLimit messages; for
            // example, a limit of 500 with 501 messages gives true.
            get { return this.Messages == null ? false : (this.Messages.Count > this.DialogService.BrowserConfiguration.DeferScrollingLimit); }
        }

        public ColumnConfiguration SeverityColumn
        {
            get { return this.severityColumn; }
        }

        public ColumnConfiguration ModuleNameColumn
        {
            get { return this.moduleNameColumn; }
        }

        public ColumnConfiguration DateColumn
        {
            get { return this.dateColumn; }
        }

        public ColumnConfiguration TimeStampColumn
        {
            get { return this.timeStampColumn; }
        }

        public ColumnConfiguration MessageTextColumn
        {
            get { return this.messageTextColumn; }
        }

        public ColumnConfiguration TitleColumn
        {
            get { return this.titleColumn; }
        }

        public ColumnConfiguration CategoryColumn
        {
            get { return this.categoryColumn; }
        }

        public ColumnConfiguration MainModuleNumberColumn
        {
            get { return this.mainModuleNumberColumn; }
        }

        public ColumnConfiguration SubmoduleNumberColumn
        {
            get { return this.submoduleNumberColumn; }
        }

        public ColumnConfiguration MessageCodeColumn
        {
            get { return this.messageCodeColumn; }
        }

        #endregion
        #region IColumnConfigurations Members

        /// <summary>
        /// Keys are MessageViewModel property names, so the key strings and the ColumnKeys entries
        /// agree; an unknown key returns null.
        /// </summary>
        public ColumnConfiguration GetConfiguration(String key)
        {
            switch (key)
            {
                case nameof(MessageViewModel.Severity):
                    return this.severityColumn;
                case nameof(MessageViewModel.ModuleName):
                    return this.moduleNameColumn;
                case nameof(MessageViewModel.Date):
                    return this.dateColumn;
                case nameof(MessageViewModel.TimeStamp):
                    return this.timeStampColumn;
                case nameof(MessageViewModel.MessageText):
                    return this.messageTextColumn;
                case nameof(MessageViewModel.Title):
                    return this.titleColumn;
                case nameof(MessageViewModel.Category):
                    return this.categoryColumn;
                case nameof(MessageViewModel.MainModuleNumber):
                    return this.mainModuleNumberColumn;
                case nameof(MessageViewModel.SubmoduleNumber):
                    return this.submoduleNumberColumn;
                case nameof(MessageViewModel.MessageCode):
                    return this.messageCodeColumn;
                default:
                    return null;
            }
        }

        #endregion
    }
}
