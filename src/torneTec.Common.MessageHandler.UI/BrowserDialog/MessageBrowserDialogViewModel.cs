using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Tracing;
using torneTec.Common.MessageHandler.Utilities;
using System;
using System.Windows.Input;

namespace torneTec.Common.MessageHandler.BrowserDialog
{
  /// <summary>
  /// Supports the functionality of the message browser dialog that is
  /// not provided by the <see cref="MessageBrowserControl"/>.
  /// </summary>
  internal class MessageBrowserDialogViewModel : ViewModel
  {
    private readonly ManageMessageDialogService service;
    /// <summary>
    /// Null means not set by the caller, so OnShowing can pick a default that depends on the mode.
    /// </summary>
    private bool? showCloseButton;
    private bool isHelpAvailable;


    /// <summary>
    /// See also <see cref="CloseCommand"/>.
    /// </summary>
    private void Close()
    {
      // Requesting close is executed by the host because the command is
      // executed after retrieving the dialog services window control
      // and closing the window makes this control invalid.
      if (CloseDialog != null)
        CloseDialog();
    }


    internal MessageBrowserDialogViewModel(ManageMessageDialogService service)
    {
      this.service = service;
      // The initial value comes from the service and can be changed per dialog afterwards.
      IsHelpAvailable = service.IsHelpAvailable;
    }


    /// <summary>
    /// Provides access to the dialog service's properties.
    /// </summary>
    internal ManageMessageDialogService MessageDialogService
    {
      get { return service; }
    }


    /// <summary>
    /// Provides access to the data trace writer.
    /// </summary>
    internal TraceWriterAdapter Trace
    {
      get { return MessageDialogService.Trace; }
    }


    /// <summary>
    /// Remembers the message browser part.
    /// </summary>
    internal MessageBrowserControl MessageBrowser { get; set; }


    /// <summary>
    /// Initializes the showCloseButton property with the default value if not
    /// available yet. This method must be called before the dialog is shown.
    /// </summary>
    internal void OnShowing(bool isModal)
    {
      // By default a modal dialog shows the close button and a nonmodal one hides it. A value set
      // explicitly is kept across shows.
      if (showCloseButton == null)
        ShowCloseButton = isModal;
    }


    public bool IsHelpAvailable
    {
      get { return isHelpAvailable; }
      set
      {
        isHelpAvailable = value;
        OnPropertyChanged("IsHelpAvailable");
      }
    }


    public bool ShowCloseButton
    {
      // An unset value reads as false.
      get { return showCloseButton != null && (bool)showCloseButton; }
      set
      {
        showCloseButton = value;
        OnPropertyChanged("ShowCloseButton");
      }
    }


    /// <summary>
    /// The command whose execution closes the dialog.
    /// </summary>
    public ICommand CloseCommand
    {
      get
      {
        // Each get returns a new command instance.
        return new RelayCommand(obj => { Close(); });
      }
    }


    /// <summary>
    /// Requesting close is executed by the host because the command is
    /// executed after retrieving the dialog services dialog control
    /// and closing the window makes this control invalid.
    /// </summary>
    internal Action CloseDialog { get; set; }


    public ICommand HelpCommand
    {
      get
      {
        return new RelayCommand(ExecuteHelpCommand, CanExecuteHelpCommand);
      }
    }


    private void ExecuteHelpCommand(object obj)
    {
      // This checks again because Execute can be called without a prior CanExecute.
      if (CanExecuteHelpCommand(null))
        MessageBrowser.HelpCommand.Execute(null);
    }


    private bool CanExecuteHelpCommand(object obj)
    {
      // MessageBrowser is null until the window's constructor assigns it.
      return IsHelpAvailable && MessageBrowser != null
        && MessageBrowser.HelpCommand.CanExecute(null);
    }


    internal bool MustSuppressModalDialog()
    {
      // Only modal display is suppressed. Show does not check this.
      return service.DisplayMode == DisplayMode.Silent;
    }
  }
}
