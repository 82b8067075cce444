/*
 * Hosts the modal message dialog. It adds a message browser control to the grid and sizes the rows
 * and the window for a collapsed or expanded details pane, then resizes whenever the view model's
 * ExpandDetails changes. Settings read before showing are applied to the browser when the window
 * source is initialized. On close, the browser's current settings replace the service's default
 * settings and the read settings are dropped. After loading, a background dispatcher pass moves
 * focus to the first visible default button.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageDialog
{
    /// <summary>
    /// Interaction logic for MessageDialogWindow.xaml
    /// </summary>
    internal partial class MessageDialogWindow
    {
        /// <summary>
        /// Layout sizes in device-independent pixels: the window height without details, the width,
        /// the details button row and the initial browser row.
        /// </summary>
        private const double DialogBaseHeight = 200;
        private const double DialogWidth = 500;
        private const double DetailsButtonHeight = 34;
        private const double BrowserHeight = 246;
        private const double MinimalBrowserHeight = DetailsButtonHeight;

        private readonly MessageBrowserControl messageBrowser;
        /// <summary>
        /// Row heights remembered across expand and collapse toggles so each toggle restores the
        /// previous size; the initial values serve the first expansion.
        /// </summary>
        private double messageRowHeight = 116;
        private double browserRowHeight = BrowserHeight;
        /// <summary>
        /// Null until ReadSettings runs and reset to null on close; ApplySettings then falls back
        /// to the service's default settings.
        /// </summary>
        private MessageDialogSettings settings;

        private MessageDialogViewModel ViewModel
        {
            // Null until ShowModal of the dialog assigns the view model as DataContext; OnClosed
            // checks for that case.
            get { return (MessageDialogViewModel)DataContext; }
        }

        private ManageMessageDialogService DialogService
        {
            get { return messageBrowser.DialogService; }
        }

        internal MessageDialogWindow(ManageMessageDialogService service)
        {
            InitializeComponent();

            messageBrowser = new MessageBrowserControl(service);
            Grid.SetRow(messageBrowser, 1);
            messageBrowser.Margin = new Thickness(12, 0, 12, 12);
            browserGrid.Children.Add(messageBrowser);

            Loaded += OnLoaded;
            Closed += OnClosed;
        }

        internal MessageBrowserControl MessageBrowser
        {
            get { return messageBrowser; }
        }

        internal void ReadSettings(IReadSettings reader, string section)
        {
            // Each call replaces earlier settings; the values only reach the browser later, in
            // ApplySettings during OnSourceInitialized.
            settings = new MessageDialogSettings();
            settings.Read(reader, section);
        }

        internal void WriteSettings(IWriteSettings writer, string section)
        {
            // Nothing is written before ReadSettings has run or after the window has closed,
            // because OnClosed clears the field.
            if (settings != null)
            {
                settings.Save(writer, section);
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            MessageDialogViewModel viewModel = ViewModel;
            DialogHelper.FixDialogTitleBar(this, false, !viewModel.HasCancelCommand);
            DialogHelper.SetCloseOnDestroyHandler(this);
            DialogHelper.SetContextHelpHandler(this, OpenContextHelp);
            if (viewModel.HasDetails)
            {
                AdaptLayoutForDetails(viewModel, true);
            }
            else
            {
                // Without details, the browser is hidden, the message row takes all the space and
                // the window keeps the base height.
                messageBrowser.Visibility = Visibility.Collapsed;
                messageRow.Height = new GridLength(1, GridUnitType.Star);
                detailsRow.Height = new GridLength(0);
                Height = DialogBaseHeight;
            }

            Width = DialogWidth;
            viewModel.PropertyChanged += ViewModelOnPropertyChanged;
            ApplySettings(viewModel);
        }

        private void OpenContextHelp()
        {
            // Fallback order: hit-test help first, then the view model's help command, then the
            // visible browser's context help, and finally the general help topic of the dialog.
            if (!Utilities.Help.OpenHitTestHelp(DialogService))
            {
                ICommand helpCommand = ViewModel.HelpCommand;
                if (helpCommand.CanExecute(null))
                {
                    helpCommand.Execute(null);
                }
                else if (messageBrowser.Visibility == Visibility.Visible && MessageBrowser.CanShowContextHelp())
                {
                    MessageBrowser.ShowContextHelp();
                }
                else
                {
                    Utilities.Help.OpenHelp(DialogService, "MessageDialogImpl.MessageDialog");
                }
            }
        }

        private void ApplySettings(MessageDialogViewModel viewModel)
        {
            if (viewModel.HasDetails)
            {
                // Settings read for this window take priority; otherwise the service's default
                // settings, which each dialog's OnClosed replaces, are used. If both are null, the
                // browser keeps its current state.
                MessageDialogSettings dialogSettings = settings ?? viewModel.MessageDialogService.DefaultMessageDialogSettings;
                if (dialogSettings != null)
                {
                    MessageBrowser.SetSettings(dialogSettings.Browser);
                }
            }
        }

        /// <summary>
        /// On a toggle, it first records the current height of the row being given up, so the
        /// window grows or shrinks by that amount and a later toggle restores it. The initial call
        /// uses the constants instead.
        /// </summary>
        private void AdaptLayoutForDetails(MessageDialogViewModel viewModel, bool initial = false)
        {
            if (viewModel.ExpandDetails)
            {
                if (!initial)
                {
                    messageRowHeight = messageRow.ActualHeight;
                }
                messageRow.Height = new GridLength(messageRowHeight, GridUnitType.Pixel);
                detailsRow.Height = new GridLength(1, GridUnitType.Star);

                messageBrowser.Visibility = Visibility.Visible;
                browserRow.Height = new GridLength(1, GridUnitType.Star);

                if (initial)
                {
                    // Initial expanded sizes: MinHeight 200 + 34 + 34 = 268 and Height 200 + 34 +
                    // 246 = 480.
                    MinHeight = DialogBaseHeight + DetailsButtonHeight + MinimalBrowserHeight;
                    Height = DialogBaseHeight + DetailsButtonHeight + BrowserHeight;
                }
                else
                {
                    // Example: a collapsed window of 234 with a remembered browser row of 246
                    // grows to 480, and MinHeight becomes 268.
                    double target = ActualHeight;
                    MinHeight = target + DetailsButtonHeight;
                    Height = target + browserRowHeight; // + DetailsButtonHeight: is contained within message row
                }
            }
            else
            {
                if (!initial)
                {
                    // Stored before the row is zeroed so the next expansion can add the same
                    // height back.
                    browserRowHeight = browserRow.ActualHeight;
                }
                messageBrowser.Visibility = Visibility.Collapsed;
                messageRow.Height = new GridLength(1, GridUnitType.Star); // occupy the whole dialog
                detailsRow.Height = new GridLength(1, GridUnitType.Auto);
                browserRow.Height = new GridLength(0);

                // Collapsed minimum: 200 + 34 = 234.
                MinHeight = DialogBaseHeight + DetailsButtonHeight;
                if (initial)
                {
                    Height = DialogBaseHeight + DetailsButtonHeight;
                }
                else
                {
                    // Example: an expanded window of 480 with a browser row of 246 shrinks back to
                    // 234.
                    Height = ActualHeight - browserRowHeight;
                }
            }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only ExpandDetails changes resize the window, and only when details exist; otherwise
            // OnSourceInitialized fixed the rows for good.
            if (args.PropertyName == "ExpandDetails")
            {
                MessageDialogViewModel viewModel = ViewModel;
                if (viewModel.HasDetails)
                {
                    AdaptLayoutForDetails(viewModel);
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            Activate();
            // Queued at background priority so focus is set after the pending layout and rendering
            // work of the loaded window.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(InitializeFocus), null);
        }

        /// <summary>
        /// Hides the placeholder text box, then gives logical focus within the window's focus scope
        /// to the first visible button marked IsDefault, if any.
        /// </summary>
        private object InitializeFocus(object dummy)
        {
            // we can't move focus to our Windows FocusManager -> we move it to a scope
            // where we have a visual parent 
            dummyTextBox.Visibility = Visibility.Hidden;
            DependencyObject focusScope = FocusManager.GetFocusScope(this);
            if (focusScope != null)
            {
                foreach (Button visualChild in DialogHelper.FindVisualChildren<Button>(this))
                {
                    if (visualChild.IsVisible && visualChild.IsDefault)
                    {
                        FocusManager.SetFocusedElement(focusScope, visualChild);
                        break;
                    }
                }
            }

            return null;
        }

        private void OnClosed(object sender, EventArgs args)
        {
            // The filter is cleared on every close, including when the window was closed without
            // being shown.
            MessageBrowser.ClearMessageFilter();

            MessageDialogViewModel viewModel = ViewModel; // may be null when not shown yet
            if (viewModel != null)
            {
                // A fresh settings object is stored even without details, so such a dialog resets
                // the service defaults to unfilled browser settings.
                MessageDialogSettings newSettings = new MessageDialogSettings();
                if (viewModel.HasDetails)
                {
                    MessageBrowser.GetSettings(newSettings.Browser);
                }
                settings = null; // cleanup memory
                viewModel.MessageDialogService.DefaultMessageDialogSettings = newSettings.Copy();
            }
            else
            {
                settings = null; // cleanup memory
            }
        }
    }
}
