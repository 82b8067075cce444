/*
 * Backs the firmware-wizard pane that hosts an update-firmware control: it creates that control's
 * view model and passes each non-null archive version selected there, as a combined
 * folder-and-file path, to a host-supplied setter callback. SetMode passes the repair flag
 * straight to the control.
 */
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  using System.ComponentModel;
  using System.IO;
  using System.Windows;

  public sealed class ComponentSelectionViewModel : WPFWizardPaneModel
  {
    private FirmwareWizardComponentSelectionPane _view;
    private UpdateFirmwareControlViewModel _updateFirmwareControlModel;
    private Action<string> _selectedArchiveSetterFunctor;

    public ComponentSelectionViewModel( FirmwareWizardComponentSelectionPane view )
      : base(view)
    {
      _view = view;

      UpdateFirmwareControlModel = new UpdateFirmwareControlViewModel( view.UpdateFirmwareCtrl );
      // The handler is attached at construction, so selections made before
      // SelectedArchiveSetterFunctor is set are dropped, not queued.
      UpdateFirmwareControlModel.PropertyChanged += Model_PropertyChanged;
    }

    public UpdateFirmwareControlViewModel UpdateFirmwareControlModel
    {
      get
      {
        return _updateFirmwareControlModel;
      }

      private set
      {
        _updateFirmwareControlModel = value;
      }
    }

    private void Model_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      switch (e.PropertyName)
      {
        case "SelectedArchiveVersion":
          UpdateFirmwareControlViewModel model = sender as UpdateFirmwareControlViewModel;
          if (null != model)
          {
            // A cleared selection is not forwarded, so the setter keeps the last path it received.
            if (null != model.SelectedArchiveVersion)
            {
              // E.g. Path "D:\fw" and FileName "v2.zip" yield "D:\fw\v2.zip".
              string selectedArchive = Path.Combine( model.SelectedArchiveVersion.Path, model.SelectedArchiveVersion.FileName );

              if (null != SelectedArchiveSetterFunctor)
              {
                SelectedArchiveSetterFunctor( selectedArchive );
              }
            }
          }
          break;
      }
    }

    public Action<string> SelectedArchiveSetterFunctor
    {
      get
      {
        return _selectedArchiveSetterFunctor;
      }

      set
      {
        _selectedArchiveSetterFunctor = value;
      }
    }

    public UpdateFirmwareControl UpdateControl
    {
      get
      {
        return _view.UpdateFirmwareCtrl;
      }
    }

    public override string CaptionString
    {
      get
      {
        return Resources.IDS_FIRMWARE_SELECTION_PANE;
      }
    }

    public override int HelpID
    {
      get
      {
        return Convert.ToInt32( PlatformManagementHelpIDs.IDS_HELP_FIRMWARE_SELECTION_DIALOG );
      }
    }

    public void SetMode( bool repair )
    {
      UpdateControl.SetMode( repair );
    }
  }
}
