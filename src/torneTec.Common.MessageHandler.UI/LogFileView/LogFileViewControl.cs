/*
 * A WPF user control that shows log messages in a list and hands nearly all state and logic to its
 * view model, while offering open, import, export, copy and settings operations to its host.
 * View-model property changes are passed on as ObserveSessionsChanged, and requests to scroll a
 * message into view are handled here. A request for the selected message is handled at once, while
 * a request for the last message is delayed by a timer that restarts on each request. Settings
 * read from the host are held and applied when the control loads. Dispose stops the timer and
 * disposes the view model.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.LogFileView
{
	internal partial class LogFileViewControl: UserControl, ILogFileView, IDisposable, IShowMessageDialog
	{
		public event EventHandler<EventArgs> ObserveSessionsChanged;

		private ManageMessageDialogService DialogService
		{
			get { return viewModel.DialogService; }
		}

		internal LogFileViewControl(ManageMessageDialogService service)
		{
			// The view model gets PostMessageInsertion as its callback, so the insertion actions
			// it hands back run on this control's dispatcher at Background priority, after input
			// and rendering work.
			viewModel = new LogFileViewViewModel(
				service, this, PostMessageInsertion);
			viewModel.PropertyChanged +=
				OnViewModelPropertyChanged;

			InitializeComponent();

			messagesGridView.ConnectColumns(viewModel);

			this.DataContext = viewModel;
			// Found once, right after InitializeComponent. If the template has no ScrollViewer
			// yet, this stays null and the timer tick looks it up again until it is found.
			messagesScrollViewer = WpfHelper.GetVisualDescendants(messagesList)
				.FirstOrDefault(child => child is ScrollViewer) as ScrollViewer;

			// Passing true makes the handler run even for drag events already marked handled, so
			// column-header resize drags reach it whatever the inner controls do with them.
			messagesList.AddHandler(Thumb.DragDeltaEvent,
				new DragDeltaEventHandler(OnListViewThumbDragDelta), true);

			viewModel.ScrollMessageIntoView += OnScrollMessageIntoView;
			this.Loaded += OnLoaded;

			// Each last-message request calls Stop and then Start, so a burst of requests leads to
			// one scroll 500 ms after the last request.
			scrollLastMessageIntoViewTimer.Interval = TimeSpan.FromMilliseconds(500.0);
			scrollLastMessageIntoViewTimer.Tick += OnScrollLastMessageIntoViewTimerTick;
		}

		private readonly DispatcherTimer scrollLastMessageIntoViewTimer =
			new DispatcherTimer(DispatcherPriority.Background);

		private void PostMessageInsertion(Action insertionAction)
		{
			this.Dispatcher.BeginInvoke(
				DispatcherPriority.Background, insertionAction);
		}

		private void OnViewModelPropertyChanged(
			object sender, PropertyChangedEventArgs eventArgs)
		{
			// Only the ObserveSessions change is relayed. The handler is copied to a local so that
			// an unsubscribe between the null check and the call cannot leave it null.
			if (eventArgs.PropertyName == "ObserveSessions")
			{
				var handler = ObserveSessionsChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// userSettings is set only by ReadSettings and is applied here each time Loaded fires,
			// so settings read after loading have no effect until the next Loaded.
			if (userSettings != null)
			{
				// A null value means the setting was not stored, and the view model keeps its
				// current value.
				if (userSettings.ShowFilterPanel != null)
				{
					viewModel.ShowFilterPanel =
						userSettings.ShowFilterPanel.Value;
				}
				if (userSettings.ShowDetailsPanel != null)
				{
					viewModel.ShowDetailsPanel =
						userSettings.ShowDetailsPanel.Value;
				}

				messagesGridView.ApplyUserSettings(userSettings);
			}
		}

		private void OnListViewThumbDragDelta(
			object sender, DragDeltaEventArgs eventArgs)
		{
			// Only a thumb inside a GridViewColumnHeader whose column is a GridViewColumnEx gets
			// its minimum width enforced. Other thumbs, such as scrollbar thumbs, fall through
			// unchanged.
			if (eventArgs.OriginalSource is Thumb thumb)
			{
				if (thumb.TemplatedParent is GridViewColumnHeader header)
				{
					if (header.Column is GridViewColumnEx columnEx)
					{
						columnEx.EnsureMinWidth();
					}
				}
			}
		}

		private void OnScrollMessageIntoView(bool lastMessage)
		{
			// Stopping first cancels any pending last-message scroll, so it cannot override a
			// scroll to the selected message 500 ms later.
			scrollLastMessageIntoViewTimer.Stop();

			if (lastMessage)
			{
				scrollLastMessageIntoViewTimer.Start();
				return;
			}

			var message = viewModel.SelectedMessage;
			if (message != null)
			{
				// Under virtualization the selected row may have no container yet. The code tries
				// the container by item, then by index, and finally asks the virtualizing panel to
				// realize that index. If IndexOf returns -1, nothing happens.
				if (messagesList.ItemContainerGenerator
					.ContainerFromItem(message) is ListBoxItem)
				{
					messagesList.ScrollIntoView(message);
				}
				else
				{
					var messageIndex = viewModel.Messages.IndexOf(message);

					if (messageIndex >= 0)
					{
						if (messagesList.ItemContainerGenerator
							.ContainerFromIndex(messageIndex) is ListBoxItem)
						{
							messagesList.ScrollIntoView(message);
						}
						else
						{
							var vistualizingPanel = WpfHelper.GetVisualDescendants(messagesList)
								.FirstOrDefault(child => child is VirtualizingPanel)
								as VirtualizingPanel;
							if (vistualizingPanel != null)
							{
								vistualizingPanel.BringIndexIntoViewPublic(messageIndex);
							}
						}
					}
				}
			}
		}

		private void OnScrollLastMessageIntoViewTimerTick(
			object sender, EventArgs eventArgs)
		{
			scrollLastMessageIntoViewTimer.Stop();

			// The ScrollViewer lookup is retried here because it may not have existed when the
			// constructor ran.
			messagesScrollViewer ??= WpfHelper.GetVisualDescendants(messagesList)
				.FirstOrDefault(child => child is ScrollViewer) as ScrollViewer;
			if (messagesScrollViewer != null)
			{
				messagesScrollViewer.ScrollToEnd();
			}

			// Forcing layout after ScrollToEnd lets the rows brought into view be measured before
			// the message text column is fitted.
			this.UpdateLayout();
			this.messageTextColumn.FitColumnWidth();
		}

		private void OnListViewItemDoubleClick(
			object sender, MouseButtonEventArgs args)
		{
			ICommand command = viewModel.ShowMessageCommand;
			if (command != null)
			{
				// The command runs only when CanExecute allows it. Marking the event handled stops
				// further processing of the double-click.
				if (command.CanExecute(null))
				{
					viewModel.ShowMessageCommand.Execute(null);
					args.Handled = true;
				}
			}
		}

		private void ExecuteFitAllColumnsMenuItem(
			object sender, RoutedEventArgs args)
		{
			if (messagesGridView != null)
			{
				messagesGridView.FitAllColumns();
			}
		}

		private void ExecuteFitColumnWidthMenuItem(
			object sender, RoutedEventArgs args)
		{
			if (sender is MenuItem)
			{
				// The menu item's parent is the context menu, and its PlacementTarget is the
				// header it opened on, so only that header's column is fitted.
				ContextMenu contextMenu = ((MenuItem)sender).Parent
					as ContextMenu;
				if (contextMenu != null)
				{
					GridViewColumnHeader header =
						contextMenu.PlacementTarget
							as GridViewColumnHeader;
					if (header != null)
					{
						GridViewColumnEx columnEx = header.Column
							as GridViewColumnEx;
						if (columnEx != null)
						{
							columnEx.FitColumnWidth();
						}
					}
				}
			}
		}

		private void ExecuteResetColumnsMenuItem(
			object sender, RoutedEventArgs args)
		{
			viewModel.ResetColumns();
			// Both the view model's column state and the grid view's columns are reset.
			messagesGridView.ResetColums();
		}

		private void OnSelectSessionCheckBoxPreviewMouseDown(
			object sender, MouseButtonEventArgs e)
		{
			var dependencyObject = sender as DependencyObject;
			// PreviewMouseDown runs before the check box handles the click, so the row holding the
			// check box becomes the selected message first.
			var listViewItem = dependencyObject != null
				? WpfHelper.FindAncestor<ListViewItem>(dependencyObject)
				: null;
			if (listViewItem?.DataContext is LogMessageViewModel message)
			{
				messagesList.SelectedItem = message;
			}
		}

		private void OnContextMenuOpened(
			object sender, RoutedEventArgs args)
		{
			var contextMenu = args.OriginalSource as ContextMenu;
			if (contextMenu != null)
			{
				DialogHelper.SetContextMenuMfcHelpHandler(
					contextMenu, OpenHelp);
			}
		}

		public bool ObserveSessions
		{
			get
			{
				return viewModel.ObserveSessions;
			}
			set
			{
				using (new WaitCursor())
				{
					viewModel.ObserveSessions = value;
				}
			}
		}

		public bool ShowFilterPanel
		{
			get
			{
				return viewModel.ShowFilterPanel;
			}
			set
			{
				viewModel.ShowFilterPanel = value;
			}
		}

		public bool ShowDetailsPanel
		{
			get
			{
				return viewModel.ShowDetailsPanel;
			}
			set
			{
				viewModel.ShowDetailsPanel = value;
			}
		}

		public void ClearMessages()
		{
			viewModel.ClearMessages();
		}

		public void OpenLogFiles(string[] fileNames)
		{
			// Every name is checked before any reading starts, so one empty or missing file
			// rejects the whole batch. The argument name is passed as the exception message.
			if (fileNames == null || fileNames.Length == 0)
			{
				throw new ArgumentException("fileNames");
			}
			foreach (string filename in fileNames)
			{
				if (String.IsNullOrEmpty(filename) || !File.Exists(filename))
				{
					throw new ArgumentException("fileNames");
				}
			}

			using (new WaitCursor())
			{
				viewModel.StartReadingLogFiles(fileNames);
			}
		}

		public void ImportXmlFile(string fileName)
		{
			if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
			{
				throw new ArgumentException("fileName");
			}

			using (new WaitCursor())
			{
				viewModel.StartReadingXmlFile(fileName);
			}
		}

		public bool CanExportXmlFile
		{
			get
			{
				return viewModel.CanExportXmlFile;
			}
		}

		public void ExportXmlFile(string fileName)
		{
			// Unlike the open and import paths, no existence check is made, only an empty-name
			// check.
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("File name is void.");
			}

			using (new WaitCursor())
			{
				viewModel.ExportXmlFile(fileName);
			}
		}

		public bool CanExportV3LogFile
		{
			get
			{
				return viewModel.CanExportV3LogFile;
			}
		}

		public void ExportV3LogFile(string fileName)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("File name is void.");
			}

			using (new WaitCursor())
			{
				viewModel.ExportV3LogFile(fileName);
			}
		}

		public void StopObserving()
		{
			// Going through the property applies the wait cursor and the view-model change as a
			// normal set does.
			ObserveSessions = false;
		}

		public bool CanCopyMessages()
		{
			return viewModel.CopyMessagesCommand.CanExecute(null);
		}

		public void CopyMessages()
		{
			var command = viewModel.CopyMessagesCommand;
			if (command.CanExecute(null))
			{
				// CanExecute is asked with null, but Execute receives the list's selected items.
				command.Execute(this.messagesList.SelectedItems);
			}
		}

		/// <summary>
		/// These explicit interface members expose the view model's column configurations without
		/// adding any logic.
		/// </summary>
		IColumnConfiguration ILogFileView.ShowSessionColumn
		{
			get { return viewModel.ShowSessionColumn; }
		}

		IColumnConfiguration ILogFileView.MessageNumberColumn
		{
			get { return viewModel.MessageNumberColumn; }
		}

		IColumnConfiguration ILogFileView.ProductNameColumn
		{
			get { return viewModel.ProductNameColumn; }
		}

		IColumnConfiguration ILogFileView.ProcessIdColumn
		{
			get { return viewModel.ProcessIdColumn; }
		}

		IColumnConfiguration ILogFileView.SeverityColumn
		{
			get { return viewModel.SeverityColumn; }
		}

		IColumnConfiguration ILogFileView.ModuleNameColumn
		{
			get { return viewModel.ModuleNameColumn; }
		}

		IColumnConfiguration ILogFileView.DateColumn
		{
			get { return viewModel.DateColumn; }
		}

		IColumnConfiguration ILogFileView.TimeStampColumn
		{
			get { return viewModel.TimeStampColumn; }
		}

		IColumnConfiguration ILogFileView.MessageTextColumn
		{
			get { return viewModel.MessageTextColumn; }
		}

		IColumnConfiguration ILogFileView.MainModuleNumberColumn
		{
			get { return viewModel.MainModuleNumberColumn; }
		}

		IColumnConfiguration ILogFileView.SubmoduleNumberColumn
		{
			get { return viewModel.SubmoduleNumberColumn; }
		}

		IColumnConfiguration ILogFileView.MessageCodeColumn
		{
			get { return viewModel.MessageCodeColumn; }
		}

		IColumnConfiguration ILogFileView.ThreadIdColumn
		{
			get { return viewModel.ThreadIdColumn; }
		}

		public void ReadSettings(IReadSettings reader, string section)
		{
			// The settings object is stored only here and applied on the next Loaded.
			var settings = new LogFileViewSettings(UserSection);
			settings.Read(reader, section);
			userSettings = settings;
		}

		public void WriteSettings(IWriteSettings writer, string section)
		{
			// The settings are built from the current view model and grid state rather than from
			// userSettings.
			var settings = new LogFileViewSettings(UserSection);
			settings.ShowFilterPanel =
				viewModel.ShowFilterPanel;
			settings.ShowDetailsPanel =
				viewModel.ShowDetailsPanel;
			messagesGridView.GetUserSettings(settings);
			settings.Save(writer, section);
		}

		public void Dispose()
		{
			// The timer is stopped before the view model is disposed, so a pending tick cannot
			// scroll or fit columns afterwards.
			scrollLastMessageIntoViewTimer.Stop();
			viewModel.Dispose();
		}

		public bool OpenHelp()
		{
			// Help found by hit testing comes first, and the fixed topic is opened only when that
			// fails.
			bool helpOpened = Utilities.Help.OpenHitTestHelp(DialogService);
			if (!helpOpened)
			{
				helpOpened = Utilities.Help.OpenHelp(DialogService, "MessageDialogImpl.LogFileView");
			}
			return helpOpened;
		}

		public void ShowDialog(IMessage message, ManageMessageDialogService service)
		{
			if (message != null && service != null)
			{
				// Without an HwndSource the owner handle is IntPtr.Zero. A null message or service
				// shows nothing.
				var hwndSource = PresentationSource.FromDependencyObject(this)
					as HwndSource;
				IntPtr ownerHandle = hwndSource == null
					? IntPtr.Zero
					: hwndSource.Handle;
				service.DisplayMessages(ownerHandle, message, null, message.ProductName);
			}
		}

		private readonly LogFileViewViewModel viewModel;
		private ScrollViewer messagesScrollViewer;
		/// <summary>
		/// Null until ReadSettings runs, and OnLoaded skips applying settings in that case.
		/// </summary>
		private LogFileViewSettings userSettings;

		private const string UserSection = "LogFileView";

	}
}
