/*
 * Hosts a MessageBrowserControl inside a WPF window whose DataContext is the dialog view model,
 * and keeps the button row, focus and context help in step with that view model. The constructor
 * puts the browser into the grid and hands it to the view model, so the view model's help command
 * can forward to it. Once the window handle exists, the title bar, context help and button-row
 * layout are wired up. After loading, focus moves to a visible default button or into the browser,
 * and on close the browser's message filter is cleared.
 */
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace torneTec.Common.MessageHandler.BrowserDialog
{
  internal partial class MessageBrowserDialogWindow : Window
  {
    private readonly MessageBrowserControl messageBrowser;


    private MessageBrowserDialogViewModel ViewModel
    {
      get { return (MessageBrowserDialogViewModel)DataContext; }
    }


    private ManageMessageDialogService DialogService
    {
      get { return messageBrowser.DialogService; }
    }


    internal MessageBrowserDialogWindow(ManageMessageDialogService service,
      MessageBrowserDialogViewModel viewModel)
    {
      InitializeComponent();
      messageBrowser = new MessageBrowserControl(service);
      Grid.SetColumnSpan(messageBrowser, 3);
      browserGrid.Children.Add(messageBrowser);
      // Until this assignment CanExecuteHelpCommand reports false, because it requires a non-null
      // MessageBrowser before it asks the browser's own help command.
      viewModel.MessageBrowser = messageBrowser;
      DataContext = viewModel;
      Loaded += OnLoaded;
      Closed += OnClosed;
    }


    internal MessageBrowserControl MessageBrowser
    {
      get { return messageBrowser; }
    }


    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      // Show gives the nonmodal dialog the tool-window style, so only other styles, as set by
      // ShowModal, get the title-bar fix and the close-on-destroy handler.
      if (WindowStyle != WindowStyle.ToolWindow)
      {
        DialogHelper.FixDialogTitleBar(this, true, false);

        // Ensure that the dialog does not block the shutdown of the application.
        DialogHelper.SetCloseOnDestroyHandler(this);
      }

      DialogHelper.SetContextHelpHandler(this, OpenContextHelp);

      MessageBrowserDialogViewModel viewModel = ViewModel;
      AdaptButtonRowLayout(viewModel);
      // The layout is applied once here and again whenever IsHelpAvailable or ShowCloseButton
      // raises PropertyChanged.
      viewModel.PropertyChanged += ViewModelOnPropertyChanged;
    }


    /// <summary>
    /// Tries hit-test help first, then the view model's help command, and falls back to a fixed
    /// help context when that command cannot run.
    /// </summary>
    private void OpenContextHelp()
    {
      if (Utilities.Help.OpenHitTestHelp(DialogService))
        return;

      ICommand command = ViewModel.HelpCommand;
      if (command.CanExecute(null))
        command.Execute(null);
      else
        Utilities.Help.OpenHelp(DialogService, "MessageDialogImpl.MessageBrowserDialog");
    }


    private void ViewModelOnPropertyChanged(object sender,
      System.ComponentModel.PropertyChangedEventArgs args)
    {
      if (args.PropertyName == "IsHelpAvailable" || args.PropertyName == "ShowCloseButton")
        AdaptButtonRowLayout(ViewModel);
    }


    /// <summary>
    /// Adapts the visibility of the button row according to current properties.
    /// </summary>
    private void AdaptButtonRowLayout(MessageBrowserDialogViewModel viewModel)
    {
      // The row collapses to zero pixels when neither Help nor Close is shown; otherwise it sizes
      // to its content.
      if (viewModel.IsHelpAvailable || viewModel.ShowCloseButton)
        buttonRow.Height = new GridLength(1, GridUnitType.Auto);
      else
        buttonRow.Height = new GridLength(0, GridUnitType.Pixel);
    }


    private void OnLoaded(object sender, RoutedEventArgs args)
    {
      // Focus setup is queued at background priority so that it runs after the loaded window's
      // pending layout and render work.
      Activate();

      // Restore the keyboard focus as if the dialog was shown as a child window in
      // a separate thread.
      Dispatcher.BeginInvoke(DispatcherPriority.Background,
        new DispatcherOperationCallback(InitializeFocus), null);
    }


    private object InitializeFocus(object dummy)
    {
      // Hide the placeholder text box.
      dummyTextBox.Visibility = Visibility.Hidden;
      DependencyObject focusScope = FocusManager.GetFocusScope(this);
      if (focusScope != null)
      {
        // The first visible default button found in the visual tree gets focus. If there is none,
        // the browser picks its own element, and without a focus scope nothing is changed.
        foreach (Button element in
          DialogHelper.FindVisualChildren<Button>(this))
        {
          if (element.IsVisible && element.IsDefault)
          {
            FocusManager.SetFocusedElement(focusScope, element);
            return null;
          }
        }

        // Reaches here if the dialog has no default button.
        messageBrowser.InitializeFocusedElement();
      }

      return null;
    }


    private void OnClosed(object sender, EventArgs args)
    {
      // This also runs when ShowModal suppresses the dialog, because that path closes the window
      // without showing it.
      messageBrowser.ClearMessageFilter();
    }
  }
}
