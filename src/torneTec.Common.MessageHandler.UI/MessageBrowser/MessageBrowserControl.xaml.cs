using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageBrowser
{
    /// <summary>
    /// Interaction logic for MessageBrowserControl.xaml
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMhMessageBrowser))]
    public sealed partial class MessageBrowserControl
        : UserControl,
            IMessageBrowser,
            IMhMessageBrowser,
            IShowMessageDialog
    {
        private const string UserSection = "MessageBrowser";

        private readonly MessageBrowserViewModel viewModel;
        private ScrollViewer? messagesScrollViewer;

        private Predicate<IMessage>? messageFilter;
        private MessageBrowserSettings? userSettings;
        private bool prepareFirstMessage;

        internal MessageBrowserControl(ManageMessageDialogService service)
        {
            viewModel = new MessageBrowserViewModel(
                service,
                this,
                UpdateMessages,
                OnScrollMessageIntoView);
            InitializeComponent();

            messagesGridView.ConnectColumns(viewModel);
            DataContext = viewModel;
            // The ScrollViewer is first looked up right after InitializeComponent. If the template
            // has not produced it yet, the field is null and is looked up again before scrolling,
            // which is why every use goes through ?. .
            messagesScrollViewer = messagesList.GetVisualDescendants().FirstOrDefault(child => child is ScrollViewer) as ScrollViewer;
            // Passing true for handledEventsToo lets this handler still see the drag events of the
            // column header thumbs after the header has marked them handled. That is how resizing
            // can enforce the column's minimum width.
            messagesList.AddHandler(
                Thumb.DragDeltaEvent,
                new DragDeltaEventHandler(OnListViewThumbDragDelta),
                true);

            // This applies the initial TreeViewStyle and ShowMessageCount state before subscribing
            // to PropertyChanged, so the view starts consistent even though no change event has
            // fired yet.
            UpdatePropertyView(nameof(viewModel.TreeViewStyle));
            UpdatePropertyView(nameof(viewModel.ShowMessageCount));
            viewModel.PropertyChanged += OnViewModelOnPropertyChanged;
            Loaded += OnLoaded;
        }

        internal ManageMessageDialogService DialogService => viewModel.DialogService;

        /// <summary>
        /// With true, the list scrolls to the end, deferred through the dispatcher. With false, it
        /// scrolls to the current selection right away.
        /// </summary>
        private void OnScrollMessageIntoView(bool isLastVisibleMessage)
        {
            if (isLastVisibleMessage)
            {
                /* Scroll the last now visible message into view.
                   This has to be done delayed otherwise scrolling will work for the first message only.
                   Use render priority so that the message box and the x-axis is already scrolled properly.
                   - Wrong/no scrolling will occur if data templates are re-used too often, e.g. when scrolling up and down quickly.
                     Most likely this will happen eventually with custom message browsers, e.g. with many error messages
                     and lots of ListViewItemToolTip controls.
                */
                _ = Dispatcher.BeginInvoke(OnScrollLastMessageIntoView, DispatcherPriority.Render);
            }
            else
            {
                messagesList.ScrollIntoView(messagesList.SelectedItem);
                // The layout pass has to finish before FitColumnWidth measures the realized rows.
                // Otherwise the widths are taken from stale containers.
                UpdateLayout(); // This ensures correct horizontal scrolling if wrap mode is used. Is it imortant that the column extension (see below) does this.
                // Note: messagesList.UpdateLayout() has no effect.

                // Size to fit only if visible (e.g. not in a tab that is not coming to front)
                if (viewModel.TreeViewStyle)
                {
                    severityColumn.FitColumnWidth(); // Treeview with expanded/collapsed nodes -> adjust indent, might be larger than header
                }

                messageTextColumn.FitColumnWidth(); // Size column to fit last messages with width from other messages

                // Focus last message in keyboard scroll mode
                if (messagesList.IsKeyboardFocusWithin)
                {
                    (messagesList.ItemContainerGenerator.ContainerFromItem(messagesList.SelectedItem) as ListBoxItem)?.Focus();
                }
            }
        }

        /// <summary>
        /// This runs at Render priority, queued by OnScrollMessageIntoView and by the first time
        /// the control becomes visible.
        /// </summary>
        private void OnScrollLastMessageIntoView()
        {
            messagesScrollViewer ??= messagesList.GetVisualDescendants().FirstOrDefault(child => child is ScrollViewer) as ScrollViewer;
            messagesScrollViewer?.ScrollToEnd();
            UpdateLayout(); // This ensures correct horizontal scrolling if wrap mode is used. Is it imortant that the column extension (see below) does this. 

            // Size to fit only if visible (e.g. not in a tab that is not coming to front)
            if (viewModel.TreeViewStyle)
            {
                severityColumn.FitColumnWidth(); // Treeview with expanded/collapsed nodes -> adjust indent, might be larger than header
            }

            messageTextColumn.FitColumnWidth(); // Size column to fit last messages with width from other messages

            // Update the focused element for the enclosing window
            // We missed it when setting the data context as no messages have been available
            if (prepareFirstMessage)
            {
                prepareFirstMessage = false;
                var scope = FocusManager.GetFocusScope(this);
                // Focus moves to the selected row only if the control itself holds logical focus
                // in its scope. Otherwise the host's focus is left alone.
                if (scope != null && this == FocusManager.GetFocusedElement(scope))
                {
                    FocusSelectedMessage(scope);
                }

                // Messages now exist, so commands such as Copy and Help get their CanExecute state
                // re-queried.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Settings stored by ReadSettings or SetSettings are applied only here, once the visual
        /// tree is loaded. Before loading, they are only kept.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            if (userSettings != null)
            {
                viewModel.ApplyUserSettings(userSettings);
                messagesGridView.ApplyUserSettings(userSettings);
            }

            prepareFirstMessage = true;
            // This handler removes itself on the first call. It performs a single refresh and
            // scroll the first time the control becomes visible after loading.
            IsVisibleChanged += OnIsVisibleChanged;

            // Filter for visible messages as soon as possible
            if (viewModel.ShowErrors && viewModel.ShowWarnings && viewModel.ShowMessages)
            {
                /* Synchronous update
                   - Needs ~1 sec for a few thousand messages (just for filtering)
                   - Never reached for asynchronous update (see else branch)
                   - It does not pay off to divide this into several chunks, even 1 or 2 sec won't make the UI more responsive */
                UpdateMessages();
            }
            else // increases performance when viewing message log
            {
                /* Asynchronous update
                   - Saves the UI time for other things that consume even more time at startup (e.g. time and ASAM validation)
                   - Does not need more time to complete */
                viewModel.StartRefreshCollection();
            }
        }

        /// <summary>
        /// The update is queued at Render priority rather than run inline, so callers such as
        /// SetMessageFilter return before the list is rebuilt.
        /// </summary>
        private void UpdateMessages()
        {
            Dispatcher.BeginInvoke(
                () =>
                {
                    viewModel.UpdateMessages();
                },
                DispatcherPriority.Render);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            IsVisibleChanged -= OnIsVisibleChanged;
            // NewValue is boxed as a bool. The nullable cast keeps a non-bool value from throwing.
            if ((eventArgs.NewValue as bool?) == true)
            {
                viewModel.UpdateMessages();
                OnScrollMessageIntoView(true);
            }
        }

        /// <summary>
        /// This handler fires for any thumb in the list. Only thumbs templated inside a
        /// GridViewColumnHeader whose column is a GridViewColumnEx get the minimum width enforced.
        /// </summary>
        private void OnListViewThumbDragDelta(object sender, DragDeltaEventArgs eventArgs)
        {
            (((eventArgs.OriginalSource as Thumb)?.TemplatedParent as GridViewColumnHeader)?.Column as GridViewColumnEx)?.EnsureMinWidth();
        }

        internal void GetSettings(MessageBrowserSettings settings)
        {
            viewModel.GetUserSettings(settings);
            messagesGridView.GetUserSettings(settings);
        }

        internal void SetSettings(MessageBrowserSettings settings)
        {
            // The incoming settings are copied into a fresh object under UserSection. Later
            // changes by the caller therefore do not alter what OnLoaded applies.
            userSettings = new MessageBrowserSettings(UserSection);
            settings.CopyTo(userSettings);
        }

        private void OnViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            UpdatePropertyView(args.PropertyName);
        }

        private void UpdatePropertyView(string propertyName)
        {
            if (propertyName == nameof(viewModel.TreeViewStyle))
            {
                // ParentMessageChanged is wired only while a filter is active and tree style is
                // on. Unsubscribing first keeps repeated toggles from adding duplicate handlers.
                if (messageFilter != null)
                {
                    DialogService.MessageHandler.ParentMessageChanged -= OnParentMessageChanged;
                    if (viewModel.TreeViewStyle)
                    {
                        DialogService.MessageHandler.ParentMessageChanged += OnParentMessageChanged;
                    }
                }

                severityColumn.FitColumnWidth(); // Treeview with expanded/collapsed nodes -> adjust indent, might be larger than header
            }
        }

        private void ExecuteFitAllColumnsMenuItem(object sender, RoutedEventArgs args)
        {
            messagesGridView?.FitAllColumns();
        }

        private void ExecuteFitColumnWidthMenuItem(object sender, RoutedEventArgs args)
        {
            // This item lives only in the per-header context menu. Its PlacementTarget identifies
            // which column to fit.
            if (sender is MenuItem { Parent: ContextMenu contextMenu })
            {
                if (contextMenu.PlacementTarget is GridViewColumnHeader headerColumn)
                {
                    (headerColumn.Column as GridViewColumnEx)?.FitColumnWidth();
                }
            }
        }

        private void ExecuteResetColumnsMenuItem(object sender, RoutedEventArgs args)
        {
            viewModel.ResetColumns();
            messagesGridView.ResetColums();
        }

        private void OnListViewItemDoubleClick(object sender, MouseButtonEventArgs args)
        {
            // A double-click on a Path, such as the tree expander glyph, or on a bare Grid does
            // not open the message. This keeps expand and collapse clicks from also showing a
            // dialog.
            if (args.OriginalSource is System.Windows.Shapes.Path)
            {
                return;
            }
            if (args.OriginalSource is Grid)
            {
                return;
            }

            if (viewModel.ShowMessageCommand?.CanExecute(null) == true)
            {
                viewModel.ShowMessageCommand.Execute(null);
                // The event is marked handled only when the command actually ran.
                args.Handled = true;
            }
        }

        private void OnContextMenuOpened(object sender, RoutedEventArgs args)
        {
            if (args.OriginalSource is ContextMenu contextMenu)
            {
                // This attaches the help handler to whichever context menu opened, so help can be
                // opened from the menu.
                DialogHelper.SetContextMenuMfcHelpHandler(contextMenu, OpenContextMenuHelp);
            }
        }

        private bool OpenContextMenuHelp()
        {
            // Help for the element under the mouse is tried first. The fixed browser topic is only
            // a fallback.
            bool success = Utilities.Help.OpenHitTestHelp(DialogService);
            if (!success)
            {
                success = Utilities.Help.OpenHelp(DialogService, "MessageDialogImpl.MessageBrowser");
            }

            return success;
        }

        internal bool HasMessages => viewModel.HasMessages;
        internal ICommand HelpCommand => viewModel.HelpCommand;

        internal void InitializeFocusedElement()
        {
            // Save current focus for enclosing window
            /* If the user switches between different tabs (e.g. timing & language or timing & execution in 2023a) no additional OnLoaded event is triggered.
             * Thus, the first control in tab order would be selected when switching to another tab if no focus is saved.
             * That would also change focus in the next tab where a control different from the first control can be selected (consider saving focus, see code above). */
            var scope = FocusManager.GetFocusScope(this);
            // The scope is null when the control is not inside a focus scope, for example when it
            // is used standalone. In that case nothing is saved.
            if (scope != null) // check for standalone usage
            {
                if (!FocusSelectedMessage(scope))
                {
                    // If no row container exists for the selection, for example because it is not
                    // yet generated or nothing is selected, the control itself is remembered as
                    // the focused element.
                    FocusManager.SetFocusedElement(scope, this);
                }
            }
        }

        private bool FocusSelectedMessage(DependencyObject scope)
        {
            bool success = false;
            var selectedMessage = viewModel.SelectedMessage;
            if (selectedMessage != null)
            {
                var itemControl = messagesList.ItemContainerGenerator.ContainerFromItem(selectedMessage) as ListBoxItem;
                if (itemControl != null)
                {
                    // This order ensures the keyboard scroll mode gets the correct focus.
                    FocusManager.SetFocusedElement(scope, itemControl);
                    success = true; // Go on with specific scroll mode focusing.
                }
            }

            return success;
        }

        private void OnMessagesSubmitted(IReadOnlyCollection<IMessage>? newMessages)
        {
            // The field is copied to a local first, so a concurrent SetMessageFilter(null) cannot
            // null it between the check and the use.
            var filter = messageFilter;
            if (filter != null && newMessages != null)
            {
                // isPredicateChanged is false because the same filter is only being applied to
                // newly submitted messages.
                viewModel.AddMessages(newMessages, filter, isPredicateChanged: false);
            }
        }

        private void OnParentMessageChanged(IMessage message, IMessage? oldParent)
        {
            viewModel.StartRefreshCollection();
        }

        /// <summary>
        /// Adds all messages to the view that are not log file messages.
        /// Use this method instead of 'SetMessageFilter' if all messages shall be displayed.
        /// </summary>
        /// <param name="messages">List of IMessage objects to add</param>
        public void AddMessages(IEnumerable<IMessage> messages)
        {
            // Log file messages, those with DialogInfo equal to DialogFormat.LogFile, are always
            // excluded here.
            viewModel.AddMessages(messages, IsNoLogFileMessage, isPredicateChanged: true);
        }

        /// <summary>
        /// Adds messages to the view - if predicate is null, only messages that are not log file messages are added, which is the typical use case.
        /// Use this method instead of 'SetMessageFilter' if only a limited set of messages shall be displayed. 
        /// </summary>
        /// <param name="messages">List of IMessage objects to add</param>
        /// <param name="predicate">A function to decide whether the message shall be added or skipped</param>
        public void AddMessages(IEnumerable<IMessage> messages, Predicate<IMessage>? predicate)
        {
            // A null predicate falls back to the same rule as the one-argument overload.
            predicate ??= IsNoLogFileMessage;
            viewModel.AddMessages(messages, predicate, isPredicateChanged: true);
        }

        /// <summary>
        /// Clears all the messages from the view.
        /// </summary>
        public void ClearMessages()
        {
            viewModel.ClearMessages();
        }

        /// <summary>
        /// Test whether message is not a log file message
        /// </summary>
        /// <param name="message">Message to examine</param>
        /// <returns>True if message is no log file message</returns>
        private static bool IsNoLogFileMessage(IMessage message)
        {
            return message.DialogInfo != DialogFormat.LogFile;
        }

        /// <summary>
        /// Applies the new message filter and updates the displayed messages
        /// </summary>
        /// <param name="filter">The filter associated with the message browser control.</param>
        public void SetMessageFilter(Predicate<IMessage>? filter)
        {
            // All subscriptions are removed before new ones are added. Removing a handler that is
            // not attached does nothing, so calling this repeatedly never stacks handlers.
            messageFilter = null;
            ((IMessageHandler)DialogService.MessageHandler).MessagesSubmitted -= OnMessagesSubmitted;
            DialogService.MessageHandler.ParentMessageChanged -= OnParentMessageChanged;
            if (filter != null)
            {
                messageFilter = filter;
                ((IMessageHandler)DialogService.MessageHandler).MessagesSubmitted += OnMessagesSubmitted;
                // ParentMessageChanged matters only for the tree layout. UpdatePropertyView
                // rewires it when TreeViewStyle changes later.
                if (viewModel.TreeViewStyle)
                {
                    DialogService.MessageHandler.ParentMessageChanged += OnParentMessageChanged;
                }
            }

            // The view is refreshed whether the filter was set or cleared.
            UpdateMessages();
        }

        /// <summary>
        /// Removes the current filter and displays all the messages
        /// </summary>
        public void ClearMessageFilter() => SetMessageFilter(null);

        public void ReadSettings(IReadSettings reader, string section)
        {
            // Read settings into new object so that it can be applied later to all elements of the complete GUI
            var settings = new MessageBrowserSettings(UserSection);
            settings.Read(reader, section);
            userSettings = settings;
        }

        public void WriteSettings(IWriteSettings writer, string section)
        {
            var settings = new MessageBrowserSettings(UserSection);
            GetSettings(settings);
            settings.Save(writer, section);
        }

        /// <summary>
        /// Gets or sets the view style (TreeView with expanded/collapsed nodes or simple list)
        /// </summary>
        public MessageBrowserViewStyle ViewStyle
        {
            // Only two styles exist. Any value other than Tree is stored as list style.
            get => viewModel.TreeViewStyle ? MessageBrowserViewStyle.Tree : MessageBrowserViewStyle.List;
            set => viewModel.TreeViewStyle = value == MessageBrowserViewStyle.Tree;
        }

        /// <summary>
        /// Gets or sets whether help text is available
        /// </summary>
        public bool IsHelpAvailable
        {
            get => viewModel.IsHelpAvailable;
            set => viewModel.IsHelpAvailable = value;
        }

        /// <summary>
        /// Gets or sets whether a icon and text for message count shall be shown
        /// </summary>
        public bool ShowMessageCount
        {
            get => viewModel.ShowMessageCount;
            set => viewModel.ShowMessageCount = value;
        }

        /// <summary>
        /// Gets or sets whether the complete filter panel shall be shown (default: True)
        /// </summary>
        public bool ShowFilterPanel
        {
            get => viewModel.ShowFilterPanel;
            set => viewModel.ShowFilterPanel = value;
        }

        public bool CanShowContextHelp()
        {
            return viewModel.HelpCommand.CanExecute(null);
        }

        public void ShowContextHelp()
        {
            var helpCommand = viewModel.HelpCommand;
            if (helpCommand.CanExecute(null))
            {
                helpCommand.Execute(null);
            }
        }

        public bool CanCopyMessages()
        {
            return viewModel.CopyMessagesCommand.CanExecute(null);
        }

        public void CopyMessages()
        {
            var copyCommand = viewModel.CopyMessagesCommand;
            if (copyCommand.CanExecute(null))
            {
                copyCommand.Execute(messagesList.SelectedItems);
            }
        }

        #region IMessageBrowser
        IColumnConfiguration IMessageBrowser.SeverityColumn => viewModel.SeverityColumn;
        IColumnConfiguration IMessageBrowser.ModuleNameColumn => viewModel.ModuleNameColumn;
        IColumnConfiguration IMessageBrowser.DateColumn => viewModel.DateColumn;
        IColumnConfiguration IMessageBrowser.TimeStampColumn => viewModel.TimeStampColumn;
        IColumnConfiguration IMessageBrowser.MessageTextColumn => viewModel.MessageTextColumn;
        IColumnConfiguration IMessageBrowser.TitleColumn => viewModel.TitleColumn;
        IColumnConfiguration IMessageBrowser.CategoryColumn => viewModel.CategoryColumn;
        IColumnConfiguration IMessageBrowser.MainModuleNumberColumn => viewModel.MainModuleNumberColumn;
        IColumnConfiguration IMessageBrowser.SubmoduleNumberColumn => viewModel.SubmoduleNumberColumn;
        IColumnConfiguration IMessageBrowser.MessageCodeColumn => viewModel.MessageCodeColumn;

        public bool OpenHelp()
        {
            // The order is hit-test help first, then the view model's help command if it can run,
            // then the fixed browser topic.
            bool success = Utilities.Help.OpenHitTestHelp(DialogService);
            if (!success)
            {
                success = CanShowContextHelp();
                if (success)
                {
                    ShowContextHelp();
                }
                else
                {
                    success = Utilities.Help.OpenHelp(DialogService, "MessageDialogImpl.MessageBrowser");
                }
            }

            return success;
        }
        #endregion

        #region IMhMessageBrowser
        void IMhMessageBrowser.AddMessages(IComMessage[] messages)
        {
            // A null array is ignored, and null entries are skipped before their RawMessage is
            // read.
            if (messages != null)
            {
                AddMessages(messages.Where(m => m != null).Select(m => m.RawMessage));
            }
        }

        IMhColumnConfiguration IMhMessageBrowser.ModuleNameColumn => viewModel.ModuleNameColumn;
        IMhColumnConfiguration IMhMessageBrowser.DateColumn => viewModel.DateColumn;
        IMhColumnConfiguration IMhMessageBrowser.TimeStampColumn => viewModel.TimeStampColumn;
        IMhColumnConfiguration IMhMessageBrowser.MessageTextColumn => viewModel.MessageTextColumn;
        IMhColumnConfiguration IMhMessageBrowser.TitleColumn => viewModel.TitleColumn;
        IMhColumnConfiguration IMhMessageBrowser.CategoryColumn => viewModel.CategoryColumn;
        IMhColumnConfiguration IMhMessageBrowser.MainModuleNumberColumn => viewModel.MainModuleNumberColumn;
        IMhColumnConfiguration IMhMessageBrowser.SubmoduleNumberColumn => viewModel.SubmoduleNumberColumn;
        IMhColumnConfiguration IMhMessageBrowser.MessageCodeColumn => viewModel.MessageCodeColumn;
        IMhColumnConfiguration IMhMessageBrowser.SeverityColumn => viewModel.SeverityColumn;
        #endregion

        #region IShowMessageDialog
        void IShowMessageDialog.ShowDialog(IMessage message, ManageMessageDialogService service)
        {
            if (message == null ||
                (service == null))
            {
                return;
            }

            // When the control is not hosted in an HWND, IntPtr.Zero is passed as the owner
            // window.
            var window = PresentationSource.FromDependencyObject(this) as HwndSource;
            var ownerWnd = window == null ? IntPtr.Zero : window.Handle;
            service.DisplayMessages(ownerWnd, message, null, message.ProductName);
        }
        #endregion
    }
}
