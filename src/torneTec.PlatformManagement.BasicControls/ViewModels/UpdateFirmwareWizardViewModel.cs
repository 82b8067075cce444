using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware;
using torneTec.PlatformManagement.BasicControls.Extensions;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.PlatformManagement.BasicControls.Views;
using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  /// <summary>
  /// Session model of the update firmware wizard.
  /// </summary>
  public sealed class UpdateFirmwareWizardViewModel : DisposableClass, INotifyPropertyChanged
  {
    private WizardWindow _view;
    private Func<string, bool> _warnUserFunctor;
    private Action<bool> _setRepairMode;
    private Func<bool> _getRepairMode;
    private Func<int> _getUpdateProgress;
    private Func<int> _getUpdateSubProgress;
    private Func<string> _getUpdateStatus;
    private UpdateModeSelectionViewModel _modeSelectionModel;
    private ArchiveSelectionViewModel _archiveSelectionModel;
    private ComponentSelectionViewModel _componentSelectionModel;
    private Action<IEnumerable<FirmwareItem>, Action<IEnumerable<FirmwareItem>>> _updateFunctor;
    private Func<string> _browseFunctor;
    private Func<string, Action<IEnumerable<FirmwareItem>>, bool> _refreshArchiveFunctor;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateFirmwareWizardViewModel"/> class.
    /// </summary>
    /// <param name="view">Firmware wizard dialog.</param>
    public UpdateFirmwareWizardViewModel(WizardWindow view, Action<bool> IsRepairModeSetter, Func<bool> IsRepairModeGetter, Func<int> updateProgressGetter, Func<int> updateSubProgressGetter, Func<string> updateStatusGetter)
    {
      _view = view;

      // create needed models
      ModeSelectionModel = new UpdateModeSelectionViewModel(new FirmwareWizardModeSelectionPane());
      ArchiveSelectionModel = new ArchiveSelectionViewModel(new FirmwareWizardArchiveSelectionPane());
      ComponentSelectionModel = new ComponentSelectionViewModel(new FirmwareWizardComponentSelectionPane());

      // Initial size equals the minimum, so the dialog opens at 770 x 400 and can be enlarged but
      // never shrunk below that.
      _view.WizardCaptionsColumn.Width = new GridLength(200);
      _view.Width = _view.MinWidth = 770;
      _view.Height = _view.MinHeight = 400;
      _view.Mode = WizardOperationMode.Ok;
      _view.WizardCaption = "Update Firmware Wizard";

      // Panes are indexed in the order they are added. _view_ActivePaneChanging relies on the
      // component selection pane being index 2, so keep this order.
      _view.AddWizardPane(ModeSelectionModel);
      _view.AddWizardPane(ArchiveSelectionModel);
      _view.AddWizardPane(ComponentSelectionModel);

      // register UpdateFirmware command on window
      var updateFirmwareBinding = new CommandBinding(
        AppCommands.UpdateFirmware,
        this.UpdateFirmwareExecuted,
        this.UpdateFirmwareCanExecute);

      _view.CommandBindings.Add(updateFirmwareBinding);

      SetRepairMode = IsRepairModeSetter;
      GetRepairMode = IsRepairModeGetter;

      GetUpdateProgress = updateProgressGetter;
      GetUpdateSubProgress = updateSubProgressGetter;
      GetUpdateStatus = updateStatusGetter;

      // This runs before the PropertyChanged subscription below, so seeding the pane from the
      // external state does not call SetRepairMode back. The getter must be non-null here, because
      // it is invoked immediately.
      ModeSelectionModel.IsRepairModeSelected = GetRepairMode();

      ModeSelectionModel.PropertyChanged += Model_PropertyChanged;

      ArchiveSelectionModel.PropertyChanged += Model_PropertyChanged;
      // The pane calls this wrapper rather than BrowseFunctor directly, so every browse also
      // refreshes the component tree.
      ArchiveSelectionModel.BrowseFunctor = BrowseForArchiveAndRefresh;

      // Monitor pane changing for special cases
      _view.ActivePaneChanging += _view_ActivePaneChanging;
      _view.ActivePaneChanged += _view_ActivePaneChanged;
    }

    private void _view_ActivePaneChanged(object sender, PaneChangeEventArgs e)
    {
    }

    /// <summary>
    /// Blocks entering the component pane until the currently chosen archive source has a
    /// selection: an installed version when installation is selected, otherwise a file path.
    /// Navigation is cancelled even when no WarnUserFunctor is set, and the user then gets no
    /// message.
    /// </summary>
    private void _view_ActivePaneChanging(object sender, PaneChangingEventArgs e)
    {
      // NewIndex is 2 and no archive selected
      if (e.NewIndex == 2)
      {
        // Check state of archive selection
        if ((ArchiveSelectionModel.IsInstallationSelected && ArchiveSelectionModel.SelectedArchiveVersion == null) ||
          (!ArchiveSelectionModel.IsInstallationSelected && string.IsNullOrEmpty(ArchiveSelectionModel.SelectedArchiveFile)))
        {
          // Warn user
          if (WarnUserFunctor != null)
          {
            if (ArchiveSelectionModel.IsInstallationSelected)
            {
              WarnUserFunctor("NoInstalledArchiveSelected");
            }
            else
            {
              WarnUserFunctor("NoArchiveFileSelected");
            }
          }

          // Cancel navigation
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Executed handler for the custom firmware update command.
    /// </summary>
    /// <param name="sender">The originator of message.</param>
    /// <param name="e">The routed event arguments.</param>
    private void UpdateFirmwareExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      // Execute background task
      // Find out necessity of sub progress
      var cursor = _view.Cursor;
      // The finally restores the cursor and re-enables the wizard even when building or showing
      // the progress window throws.
      try
      {
        _view.IsEnabled = false;
        _view.Cursor = Cursors.Wait;
        // Sub progress is shown only when more than one item is selected. With zero or one item,
        // only overall progress appears.
        var missingItemsCount = ComponentSelectionModel.UpdateFirmwareControlModel.GetSelectedFirmwareItems().Count();
        ProgressWindow progressWindow = new ProgressWindow() { Owner = _view, WindowStartupLocation = WindowStartupLocation.CenterOwner };
        var progressModel = new ProgressWindowModel(progressWindow);
        progressModel.IsSubProgressEnabled = missingItemsCount > 1;
        progressModel.BackgroundTask = ObserveFirmwareOperation;
        progressModel.WindowTitle = "Performing firmware update...";
        // ShowDialog blocks until the progress window closes, so the wizard stays disabled for the
        // whole update.
        progressWindow.ShowDialog();
      }
      finally
      {
        _view.Cursor = cursor;
        _view.IsEnabled = true;
      }
    }

    /// <summary>
    /// This functor calls the update functor and observes the progress. It handles the cross thread logic!
    /// </summary>
    /// <remarks>Needed to call on different thread than GUI.</remarks>
    /// <param name="progressFunctor">Functor to refresh progress.</param>
    private bool ObserveFirmwareOperation(Action<double, Tuple<double, string>> progressFunctor)
    {
      // Start installation -> async. through GUI dispatcher
      var operation = _view.Dispatcher.BeginInvoke(new Func<bool>(StartFirmwareUpdate));
      // Observe progress
      Stopwatch watch = new Stopwatch();
      watch.Start();
      // This runs off the GUI thread. StartFirmwareUpdate is queued on the dispatcher with
      // BeginInvoke so this loop can keep polling. The loop stops once progress reaches 100 or the
      // dispatched operation is no longer pending or executing, for example completed or aborted.
      // Each pass waits at least 200 ms before polling again.
      int progressValue = 0;
      // Progress in platform management is coded as int, 100 is the value for finished
      while (progressValue < 100 &&
        (operation.Status == DispatcherOperationStatus.Pending ||
        operation.Status == DispatcherOperationStatus.Executing))
      {
        // The three progress getters are called from this background thread, not the GUI thread.
        progressValue = GetUpdateProgress();
        // Retrieve sub progress value
        double subProgressValue = GetUpdateSubProgress();
        // Retrieve sub progress status (if sub progress present)
        string status = GetUpdateStatus();
        progressFunctor(progressValue, new Tuple<double, string>(subProgressValue, status));
        // Define refresh intervals
        watch.Restart();
        // Should at least run 200ms until next check
        while (watch.ElapsedMilliseconds < 200)
        { }
      }
      // Equals with a boxed true gives false for a null or non-bool Result, so any operation that
      // has not produced true counts as failure.
      watch.Stop();
      // Wait until the dispatched operation has finished, so its result is available.
      operation.Wait();

      // Retrieve return value of update
      return Equals(operation.Result, true);
    }

    /// <summary>
    /// CanExecute handler for the custom firmware update command.
    /// </summary>
    /// <param name="sender">The originator of message.</param>
    /// <param name="e">The routed event arguments.</param>
    private void UpdateFirmwareCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // The button state is recomputed before every query, so CanExecute reflects the current
      // component selection.
      ComponentSelectionModel.UpdateControl.UpdateUpdateButtonState();
      e.CanExecute = ComponentSelectionModel.UpdateControl.IsFirmwareUpdateEnabled;
    }

    /// <summary>
    /// Handler for changed of IsRepairModeSelected property.
    /// </summary>
    /// <param name="sender">Sender of the call.</param>
    /// <param name="e">EventArgs from the sender.</param>
    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // This handler is shared by the mode and archive panes. Only the property name picks the
      // branch, and each branch checks the sender type.
      switch (e.PropertyName)
      {
        case "IsRepairModeSelected":
          {
            if (sender is UpdateModeSelectionViewModel modeSelectionModel)
            {
              // Inform user
              SetRepairMode(modeSelectionModel.IsRepairModeSelected);
              ComponentSelectionModel.SetMode(modeSelectionModel.IsRepairModeSelected);
            }
            break;
          }
        case "SelectedArchiveVersion":
          {
            // Refresh component tree
            if (sender is ArchiveSelectionViewModel modeSelectionModel && modeSelectionModel.SelectedArchiveVersion != null)
            {
              // Path.Combine throws on a null Path or FileName. The emptiness check only catches
              // both parts being empty.
              string path = Path.Combine(modeSelectionModel.SelectedArchiveVersion.Path, modeSelectionModel.SelectedArchiveVersion.FileName);
              if (!string.IsNullOrEmpty(path) && RefreshArchiveFunctor != null)
              {
                RefreshArchiveFunctor(path, ComponentSelectionModel.UpdateFirmwareControlModel.SetFirmwareTree);
              }
            }
            break;
          }
        // Switching the archive source re-reads the tree from the newly chosen source. If that
        // source has no selection yet, nothing is refreshed and the tree keeps its previous
        // contents.
        case "IsInstallationSelected":
          {
            // Refresh component tree
            if (sender is ArchiveSelectionViewModel modeSelectionModel && RefreshArchiveFunctor != null)
            {
              if (modeSelectionModel.IsInstallationSelected)
              {
                if (modeSelectionModel.SelectedArchiveVersion != null)
                {
                  string path = Path.Combine(modeSelectionModel.SelectedArchiveVersion.Path, modeSelectionModel.SelectedArchiveVersion.FileName);
                  if (!string.IsNullOrEmpty(path))
                  {
                    RefreshArchiveFunctor(path, ComponentSelectionModel.UpdateFirmwareControlModel.SetFirmwareTree);
                  }
                }
              }
              else
              {
                string path = modeSelectionModel.SelectedArchiveFile;
                if (!string.IsNullOrEmpty(path))
                {
                  RefreshArchiveFunctor(path, ComponentSelectionModel.UpdateFirmwareControlModel.SetFirmwareTree);
                }
              }
            }
            break;
          }
      }
    }

    /// <summary>
    /// Gets or sets the warn user functor.
    /// </summary>
    public Func<string, bool> WarnUserFunctor
    {
      get
      {
        return _warnUserFunctor;
      }
      set
      {
        _warnUserFunctor = value;
      }
    }

    /// <summary>
    /// Gets or sets the new repair mode setting.
    /// </summary>
    /// <value>The new repair mode.</value>
    public Action<bool> SetRepairMode
    {
      get
      {
        return _setRepairMode;
      }
      private set
      {
        _setRepairMode = value;
      }
    }

    /// <summary>
    /// Gets or sets the functor that has to deliver the repair mode setting.
    /// </summary>
    /// <value>The repair mode.</value>
    public Func<bool> GetRepairMode
    {
      get
      {
        return _getRepairMode;
      }
      set
      {
        _getRepairMode = value;
      }
    }

    /// <summary>
    /// Gets or sets the get update progress.
    /// </summary>
    /// <value>The get update progress.</value>
    public Func<int> GetUpdateProgress
    {
      get
      {
        return _getUpdateProgress;
      }
      set
      {
        _getUpdateProgress = value;
      }
    }

    /// <summary>
    /// Gets or sets the get update subprogress.
    /// </summary>
    /// <value>The get update sub progress.</value>
    public Func<int> GetUpdateSubProgress
    {
      get
      {
        return _getUpdateSubProgress;
      }
      set
      {
        _getUpdateSubProgress = value;
      }
    }

    /// <summary>
    /// Gets or sets the get update status.
    /// </summary>
    /// <value>The get update status.</value>
    public Func<string> GetUpdateStatus
    {
      get
      {
        return _getUpdateStatus;
      }
      set
      {
        _getUpdateStatus = value;
      }
    }
    /// <summary>
    /// Gets or sets the firmware wizard model.
    /// </summary>
    /// <value>The firmware wizard model.</value>
    public UpdateModeSelectionViewModel ModeSelectionModel
    {
      get
      {
        return _modeSelectionModel;
      }
      private set
      {
        _modeSelectionModel = value;
      }
    }

    /// <summary>
    /// Gets or sets the firmware wizard model.
    /// </summary>
    /// <value>The firmware wizard model.</value>
    public ArchiveSelectionViewModel ArchiveSelectionModel
    {
      get
      {
        return _archiveSelectionModel;
      }
      private set
      {
        _archiveSelectionModel = value;
      }
    }

    /// <summary>
    /// Gets or sets the firmware wizard model.
    /// </summary>
    /// <value>The firmware wizard model.</value>
    public ComponentSelectionViewModel ComponentSelectionModel
    {
      get
      {
        return _componentSelectionModel;
      }
      private set
      {
        _componentSelectionModel = value;
      }
    }
    /// <summary>
    /// Receives the items to update and a callback that replaces the displayed tree. Without it,
    /// StartFirmwareUpdate starts nothing and returns false.
    /// </summary>
    public Action<IEnumerable<FirmwareItem>, Action<IEnumerable<FirmwareItem>>> UpdateFunctor
    {
      get
      {
        return _updateFunctor;
      }
      set
      {
        _updateFunctor = value;
      }
    }

    /// <summary>
    /// Returns the browsed path, or empty when no BrowseFunctor is set, or null when
    /// RefreshArchiveFunctor rejects it. This keeps a rejected archive distinguishable from an
    /// empty result.
    /// </summary>
    private string BrowseForArchiveAndRefresh()
    {
      string result = string.Empty;

      // Browse for new archive
      if (BrowseFunctor != null)
      {
        result = BrowseFunctor();
      }

      // Refresh tree view to trigger validation -> switching to archive selection would cause a delayed trigger
      if (RefreshArchiveFunctor != null)
      {
        // The refresh also runs when the result is empty.
        if (!RefreshArchiveFunctor(result, ComponentSelectionModel.UpdateFirmwareControlModel.SetFirmwareTree))
        {
          // Set result to null if file preview fails, file version is also interesting.. -> Check each time new selection happens
          result = null;
        }
      }
      return result;
    }

    public Func<string> BrowseFunctor
    {
      get
      {
        return _browseFunctor;
      }
      set
      {
        _browseFunctor = value;
      }
    }

    /// <summary>
    /// Gets a path and the callback that replaces the tree, and returns false when the archive
    /// cannot be previewed.
    /// </summary>
    public Func<string, Action<IEnumerable<FirmwareItem>>, bool> RefreshArchiveFunctor
    {
      get
      {
        return _refreshArchiveFunctor;
      }
      set
      {
        _refreshArchiveFunctor = value;
      }
    }

    /// <summary>
    /// Starts firmware update concurrent to GUI.
    /// </summary>
    /// <returns><c>true</c> if all operation succeeded, <c>false</c> otherwise.</returns>
    public bool UpdateFirmware()
    {
      // Start installation -> sync. through GUI dispatcher
      return _view.Dispatcher.Invoke(new Func<bool>(StartFirmwareUpdate));
    }

    /// <summary>
    /// Starts firmware update.
    /// </summary>
    /// <returns><c>true</c> if all operation succeeded, <c>false</c> otherwise.</returns>
    internal bool StartFirmwareUpdate()
    {
      // The result is true whenever UpdateFunctor is set, since the functor's own outcome is not
      // inspected. It only tells whether an update was started.
      bool bResult = false;

      // Reset update status
      var flatItems = new List<FirmwareItem>();
      // Statuses of items at every level are cleared first, even when no UpdateFunctor is set, so
      // results from an earlier run disappear.
      foreach (var firmwareItem in ComponentSelectionModel.UpdateControl.FirmwareTree)
      {
        flatItems.AddRange(firmwareItem.AllItems);
      }

      foreach (var item in flatItems)
      {
        item.SetUpdateStatus(string.Empty);
      }

      if (UpdateFunctor != null)
      {
        // Flatten component tree
        var flatComponents = new List<FirmwareItem>();
        foreach (var firmwareItem in ComponentSelectionModel.UpdateControl.FirmwareTree)
        {
          flatComponents.AddRange(firmwareItem.AllItems);
        }
        // Only select updateable ones
        var updateableItems = flatComponents.FindAll(z => z.Update);
        // Only items marked Update are passed, which may be none. SetFirmwareTree is handed over
        // so the functor can replace the displayed tree.
        UpdateFunctor(updateableItems, SetFirmwareTree);
        bResult = true;
      }
      return bResult;
    }

    /// <summary>
    /// Sets the firmware tree.
    /// </summary>
    /// <param name="fwTree">The firmware tree.</param>
    public void SetFirmwareTree(IEnumerable<FirmwareItem> fwTree)
    {
      ComponentSelectionModel.UpdateControl.FirmwareTree = fwTree;
    }

    /// <summary>
    /// Triggers the property changed event.
    /// </summary>
    /// <param name="propertyName">The name of the property.</param>
    public void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Occurs when a property has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Resets the wizard window.
    /// </summary>
    private void ResetWizardWindow()
    {
      // remove command bindings
      _view.CommandBindings.Clear();

      // remove all wizard panes from view
      _view.RemoveAllPanes();

      // Remove binding
      _view.DataContext = null;

      // Any handler that still reaches _view after this throws, so this must come last in the
      // window teardown.
      _view = null;
    }

    /// <summary>
    /// Frees managed resources.
    /// </summary>
    /// <param name="disposing"><c>True</c> to dispose threaded class, when call of user, otherwise it will be <c>False</c> when destructors release resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Handlers are detached before the panes are disposed, and the window is reset before the
      // pane models are disposed, so no notification reaches a disposed model.
      SetRepairMode = null;
      GetRepairMode = null;
      UpdateFunctor = null;

      // unregister repair mode setter
      ModeSelectionModel.PropertyChanged -= Model_PropertyChanged;
      ArchiveSelectionModel.PropertyChanged -= Model_PropertyChanged;

      ResetWizardWindow();
      ModeSelectionModel.Dispose();
      ModeSelectionModel = null;
      ArchiveSelectionModel.Dispose();
      ArchiveSelectionModel = null;
      ComponentSelectionModel.Dispose();
      ComponentSelectionModel = null;
      base.Dispose(disposing);
    }
  }
}
