/*
 * Builds a three-step firmware wizard on top of WizardWindow: mode selection, archive selection
 * and update selection. The constructor creates each view model around its pane, adds the steps in
 * order and routes PropertyChanged from the three view models into one handler. That handler
 * passes repair-mode changes to caller-supplied delegates and on to the selection control. It also
 * turns a chosen archive version into a full path for SelectedArchiveSetterFunctor. The remaining
 * members forward archive name and browse functor to a general settings pane that is kept outside
 * the wizard's pane list.
 */
using System;
using System.Windows;
using torneTec.Common.HelpAccess;
using torneTec.Common.Wizard;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.BasicControls.ViewModels;
using System.ComponentModel;
using System.IO;
namespace torneTec.PlatformManagement.BasicControls.Controls
{
   /// <summary>
   /// Wizard for updating or repairing the firmware.
   /// </summary>
   public class UpdateFirmwareWizard : WizardWindow
   {
      /// <summary>
      /// Caller-owned repair-mode state: the wizard holds no copy, it writes through this delegate
      /// and reads back through GetRepairMode.
      /// </summary>
      private Action<bool> SetRepairMode;
      private Func<bool> GetRepairMode;
      /// <summary>
      /// Receives the combined archive path; while null, archive selections are not passed on.
      /// </summary>
      private Action<string> _selectedArchiveSetterFunctor = null;
      private Controls.UpdateFirmware.UpdateFirmwareControlViewModel _selectionControlModel;
      private UpdateModeSelectionViewModel _modeSelectionModel;
      private ArchiveSelectionViewModel _archiveSelectionModel;

      /// <summary>
      /// Backs GetSelectedArchive, SetSelectedArchive, CurrentArchive and BrowseFunctor; it is
      /// never passed to AddWizardPane, so it is not shown as a step.
      /// </summary>
      private FirmwareWizardGeneralSettingsPane firmwareWizardGeneralSettingsPane = new FirmwareWizardGeneralSettingsPane();
      private FirmwareWizardModeSelectionPane _firmwareWizardModeSelectionPane = new FirmwareWizardModeSelectionPane();
      private FirmwareWizardArchiveSelectionPane _firmwareWizardArchiveSelectionPane = new FirmwareWizardArchiveSelectionPane();
      private FirmwareWizardUpdateSelectionPane _firmwareWizardUpdateSelectionPane = new FirmwareWizardUpdateSelectionPane(); 

      public UpdateFirmwareWizard(Action<bool> IsRepairModeSetter, Func<bool> IsRepairModeGetter, bool handleUpdateCommand)
      {
         // Set on the selection control before its view model is built around it.
         _firmwareWizardUpdateSelectionPane.SelectionControl.HandleUpdateCommand = handleUpdateCommand;
         ModeSelectionModel = new UpdateModeSelectionViewModel(_firmwareWizardModeSelectionPane);
         ArchiveSelectionModel = new ArchiveSelectionViewModel(_firmwareWizardArchiveSelectionPane);
         // Assigning through the property setter also sets SelectionControl.DataContext and
         // subscribes Model_PropertyChanged.
         SelectionControlModel = new Controls.UpdateFirmware.UpdateFirmwareControlViewModel(_firmwareWizardUpdateSelectionPane.SelectionControl);
         WizardCaption = "Update Firmware Wizard";

         SetRepairMode = IsRepairModeSetter;
         GetRepairMode = IsRepairModeGetter;
         // The order of the AddWizardPane calls is the step order; the first one added supplies
         // the initially displayed content.
         AddWizardPane(ModeSelectionModel);
         AddWizardPane(ArchiveSelectionModel);
         AddWizardPane(_firmwareWizardUpdateSelectionPane);
         WizardCaptionsColumn.Width = new GridLength(200);
         Width = MinWidth = 770;
         Height = MinHeight = 400;
         // Ok mode hides Cancel and labels the finish button "Close".
         Mode = WizardOperationMode.Ok;

         ModeSelectionModel.PropertyChanged += Model_PropertyChanged;
         ArchiveSelectionModel.PropertyChanged += Model_PropertyChanged;
         SelectionControlModel.PropertyChanged += Model_PropertyChanged;
      }

      private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Only these two property names are acted on; every other change notification is ignored.
         switch (e.PropertyName)
         {
            case "IsRepairModeSelected":
            {
               // if repair mode triggered from mode selection control
               var modeSelectionModel = sender as UpdateModeSelectionViewModel;
               // Only the mode selection view model drives repair mode; another sender raising the
               // same name is ignored.
               if (modeSelectionModel != null)
               {
                  SetRepairMode(modeSelectionModel.IsRepairModeSelected);
                  // The mode is read back through the getter, so the control follows whatever the
                  // caller's store holds after the setter ran.
                  SelectionControl.SetMode(GetRepairMode());
               }
            }
               break;
            // Both the archive pane model and the selection control model raise this name; the
            // sender's type decides which one is read.
            case "SelectedArchiveVersion":
            {//if selection is from archive selection pane
               var archiveSelectionModelSender = sender as ArchiveSelectionViewModel;
               if (archiveSelectionModelSender != null)
               {
                  // A cleared selection reports nothing, so the receiver keeps the last path it
                  // got.
                  if (archiveSelectionModelSender.SelectedArchiveVersion != null)
                  {
                     // Path.Combine joins folder and file, e.g. Path "fw" and FileName "pkg.zip"
                     // give "fw\pkg.zip" on Windows; a rooted FileName is returned on its own.
                     string archivePath = Path.Combine(archiveSelectionModelSender.SelectedArchiveVersion.Path,
                                                       archiveSelectionModelSender.SelectedArchiveVersion.FileName);
                     if (SelectedArchiveSetterFunctor != null)
                     {
                        SelectedArchiveSetterFunctor(archivePath);
                     }
                  }
               }
               else
               {
                  //if selection is from selection control pane
                  var selectionControlModelSender = sender as Controls.UpdateFirmware.UpdateFirmwareControlViewModel;
                  if (selectionControlModelSender != null)
                  {
                     if (selectionControlModelSender.SelectedArchiveVersion != null)
                     {
                        string archivePath = Path.Combine(selectionControlModelSender.SelectedArchiveVersion.Path,
                                                  selectionControlModelSender.SelectedArchiveVersion.FileName);
                        if (SelectedArchiveSetterFunctor != null)
                        {
                           SelectedArchiveSetterFunctor(archivePath);
                        }
                     }
                  }
               }
            }
               break;
         }
      }

      /// <summary>
      /// Gets or sets the selected archive setter functor.
      /// </summary>
      /// <value>
      /// The selected archive setter functor.
      /// </value>
      public Action<string> SelectedArchiveSetterFunctor
      {
         get { return _selectedArchiveSetterFunctor; }
         set { _selectedArchiveSetterFunctor = value; }
      }

      public Controls.UpdateFirmware.UpdateFirmwareControlViewModel SelectionControlModel
      {
         get { return _selectionControlModel; }
         // The old model is unsubscribed before the swap so it no longer drives the wizard;
         // DataContext is updated even when the new value is null.
         set
         {
            if (_selectionControlModel != null)
            {
               _selectionControlModel.PropertyChanged -= Model_PropertyChanged;
            }
            _selectionControlModel = value;
            SelectionControl.DataContext = _selectionControlModel;
            if (_selectionControlModel != null)
            {
               _selectionControlModel.PropertyChanged += Model_PropertyChanged;
            }
         }
      }

      public UpdateModeSelectionViewModel ModeSelectionModel
      {
         get { return _modeSelectionModel; }
         private set { _modeSelectionModel = value; }
      }

      public ArchiveSelectionViewModel ArchiveSelectionModel
      {
         get { return _archiveSelectionModel; }
         private set { _archiveSelectionModel = value; }
      }

      #region Former interface

      /// <summary>
      /// Returns null if the general settings pane field is null.
      /// </summary>
      public string GetSelectedArchive()
      {
         string result = null;
         if (firmwareWizardGeneralSettingsPane != null)
         {
            result = firmwareWizardGeneralSettingsPane.CurrentArchiveName;
         }
         return result;
      }

      public void SetSelectedArchive(string archive)
      {
         if (firmwareWizardGeneralSettingsPane != null)
         {
            firmwareWizardGeneralSettingsPane.CurrentArchiveName = archive;
         }
      }

      /// <summary>
      /// Convert.ToBoolean turns an unset (null) IsChecked into false, so an indeterminate checkbox
      /// means normal update mode.
      /// </summary>
      private void firmwareWizardGeneralSettingsPane_OperationModeChanged(object sender, EventArgs e)
      {
         SetRepairMode(Convert.ToBoolean(firmwareWizardGeneralSettingsPane.RepairMode.IsChecked));
         SelectionControl.SetMode(GetRepairMode());
      }

      public Func<String> BrowseFunctor
      {
         get
         {
            // The general settings pane is checked first, so the archive model's functor is
            // returned only when that field is null.
            if (firmwareWizardGeneralSettingsPane != null)
            {
               return (firmwareWizardGeneralSettingsPane.BrowseFunctor);
            }
            else if (ArchiveSelectionModel != null)
            {
               return ArchiveSelectionModel.BrowseFunctor;
            }
            else
            {
               return null;
            }
         }
         set
         {
            // The general pane is updated only when it already has a functor; the archive model
            // receives the value whenever it exists.
            if (firmwareWizardGeneralSettingsPane.BrowseFunctor != null)
            {
               firmwareWizardGeneralSettingsPane.BrowseFunctor = value;
            }

            if (ArchiveSelectionModel != null)
            {
               ArchiveSelectionModel.BrowseFunctor = value;
            }
         }
      }

      public string CurrentArchive
      {
         get
         {
            // Unlike GetSelectedArchive, this accessor does not check the pane for null.
            return firmwareWizardGeneralSettingsPane.CurrentArchiveName;
         }
         set
         {
            firmwareWizardGeneralSettingsPane.CurrentArchiveName = value;
         }
      }

      public Controls.UpdateFirmware.UpdateFirmwareControl SelectionControl
      {
         // This is the same instance the update pane exposes; SelectionControlModel sets its
         // DataContext.
         get { return _firmwareWizardUpdateSelectionPane.SelectionControl; }
      }

      #endregion
   }
}
