using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.BasicControls.Properties;
using System;
using System.Windows.Input;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  /// <summary>
  /// Model for update mode selection.
  /// </summary>
  public class UpdateModeSelectionViewModel : WPFWizardPaneModel
  {
    private FirmwareWizardModeSelectionPane _view;
    private bool _isRepairModeSelected;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateModeSelectionViewModel"/> class.
    /// </summary>
    /// <param name="view">The view.</param>
    public UpdateModeSelectionViewModel(FirmwareWizardModeSelectionPane view) : base(view)
    {
      _view = view;
      // Bindings in the pane resolve against this model.
      this._view.DataContext = this;

      // register SelectFirmwareUpdateMode command on window
      var selectFirmwareUpdateMode = new CommandBinding(
        AppCommands.SelectFirmwareUpdateMode,
        this.SelectFirmwareUpdateMode_Executed,
        this.SelectFirmwareUpdateMode_CanExecute);

      // The binding is on the pane, so the command is handled only when routed through this pane's
      // element tree.
      _view.CommandBindings.Add(selectFirmwareUpdateMode);
    }


    /// <summary>
    /// Gets the model's caption.
    /// </summary>
    /// <value>
    /// The caption.
    /// </value>
    public override string CaptionString
    {
      get
      {
        return Resources.IDS_FIRMWARE_MODE_PANE;
      }
    }

    /// <summary>
    /// Gets the model's dialog's help id.
    /// </summary>
    /// <value>The help id.</value>
    public override int HelpID
    {
      get
      {
        return Convert.ToInt32(PlatformManagementHelpIDs.IDS_HELP_FIRMWARE_GENERAL_DIALOG);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether repair mode is selected.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is repair mode selected]; otherwise, <c>false</c>.
    /// </value>
    public bool IsRepairModeSelected
    {
      get
      {
        return _isRepairModeSelected;
      }
      set
      {
        // Notifies only on a real change, so reselecting the current mode does not reach the
        // wizard's SetRepairMode.
        if (value != _isRepairModeSelected)
        {
          _isRepairModeSelected = value;
          OnPropertyChanged("IsRepairModeSelected");
        }
      }
    }

    /// <summary>
    /// Can select firmware update mode executed.
    /// </summary>
    /// <param name="sender">Sender of the command</param>
    /// <param name="e">Event arguments contain command parameter.</param>
    private void SelectFirmwareUpdateMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
      // The command is always enabled, and Handled stops the query from routing further up.
      e.Handled = true;
    }

    /// <summary>
    /// Select firmware update mode executed.
    /// </summary>
    /// <param name="sender">Sender of the command</param>
    /// <param name="e">Event arguments contain command parameter.</param>
    private void SelectFirmwareUpdateMode_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      var modeString = e.Parameter as string;
      if (!string.IsNullOrEmpty(modeString))
      {
        // Matching is exact and case-sensitive. Any other non-empty parameter leaves the mode
        // unchanged but is still marked handled.
        switch (modeString)
        {
          case "Update":
            {
              IsRepairModeSelected = false;
              break;
            }
          case "Repair":
            {
              IsRepairModeSelected = true;
              break;
            }
        }
        e.Handled = true;
      }
    }
  }
}
