/*
 * Keeps ten on/off switches for the container overview, one per shown field, each a
 * BoolPropertyViewModel that starts at true. The constructor builds the items, collects them in a
 * list, loads their values from the ContainerOverview_*_Visible entries of Settings.Default, and
 * hooks the settings' SettingsSaving event so the values are copied back on every save. The reset
 * command restores only the ContainerOverview_ settings to their defaults and reloads the items
 * from them, so what the view shows always follows the stored settings.
 */
using torneTec.InstallationManager.ViewModels;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  /// <summary>
  /// View model for controling the view of the ContainerOverview.
  /// </summary>
  public class ContainerVisibilityViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Holds the same ten instances as the named properties, in constructor order, so a view can
    /// iterate them instead of binding each property by name.
    /// </summary>
    private readonly List<BoolPropertyViewModel> propertyItems = new List<BoolPropertyViewModel>();

    /// <summary>
    /// The items must exist before LoadSettings runs, because it assigns to their Value; the true
    /// passed here is only a fallback that LoadSettings overwrites.
    /// </summary>
    public ContainerVisibilityViewModel()
    {
      Name = new BoolPropertyViewModel(nameof(Name), true, "Name");
      propertyItems.Add(Name);

      SerialNumber = new BoolPropertyViewModel(nameof(SerialNumber), true, "Serial Number");
      propertyItems.Add(SerialNumber);

      CmContainerType = new BoolPropertyViewModel(nameof(CmContainerType), true, "CmContainer Type");
      propertyItems.Add(CmContainerType);

      WibuKeyId = new BoolPropertyViewModel(nameof(WibuKeyId), true, "WibuKey ID");
      propertyItems.Add(WibuKeyId);

      Location = new BoolPropertyViewModel(nameof(Location), true, "Location");
      propertyItems.Add(Location);

      Version = new BoolPropertyViewModel(nameof(Version), true, "Version");
      propertyItems.Add(Version);

      FirmwareUpdate = new BoolPropertyViewModel(nameof(FirmwareUpdate), true, "Firmware Update");
      propertyItems.Add(FirmwareUpdate);

      Info = new BoolPropertyViewModel(nameof(Info), true, "Info");
      propertyItems.Add(Info);

      ServerAddress = new BoolPropertyViewModel(nameof(ServerAddress), true, "Server Address");
      propertyItems.Add(ServerAddress);

      ServerName = new BoolPropertyViewModel(nameof(ServerName), true, "Server Name");
      propertyItems.Add(ServerName);

      ResetCommand = new DelegateCommand(Reset);

      // If reading one setting throws, the catch logs it and that item and all items after it keep
      // their initial true, while earlier items keep their loaded values.
      LoadSettings();

      // Copies the current choices back into Settings.Default just before they are written to disk.
      Settings.Default.SettingsSaving += (sender, e) => SaveSettings();
    }

    public BoolPropertyViewModel Name { get; }
    public BoolPropertyViewModel SerialNumber { get; }
    public BoolPropertyViewModel CmContainerType { get; }
    public BoolPropertyViewModel WibuKeyId { get; }
    public BoolPropertyViewModel Location { get; }
    public BoolPropertyViewModel Version { get; }
    public BoolPropertyViewModel FirmwareUpdate { get; }
    public BoolPropertyViewModel Info { get; }
    public BoolPropertyViewModel ServerAddress { get; }
    public BoolPropertyViewModel ServerName { get; }

    /// <summary>
    /// Returns the field itself rather than a copy, so changes a caller makes to the list change
    /// this view model's list.
    /// </summary>
    public List<BoolPropertyViewModel> PropertyItems => propertyItems;

    public ICommand ResetCommand { get; }
    /// <summary>
    /// Constant true: this view model always offers its reset command.
    /// </summary>
    public bool SupportsResetCommand => true;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Copies each stored flag into its item's Value, one line per item, in the same order as the
    /// constructor.
    /// </summary>
    private void LoadSettings()
    {
      try
      {
        Name.Value = Settings.Default.ContainerOverview_Name_Visible;
        SerialNumber.Value = Settings.Default.ContainerOverview_SerialNumber_Visible;
        CmContainerType.Value = Settings.Default.ContainerOverview_CmContainerType_Visible;
        WibuKeyId.Value = Settings.Default.ContainerOverview_WibuKeyId_Visible;
        Location.Value = Settings.Default.ContainerOverview_Location_Visible;
        Version.Value = Settings.Default.ContainerOverview_Version_Visible;
        FirmwareUpdate.Value = Settings.Default.ContainerOverview_FirmwareUpdate_Visible;
        Info.Value = Settings.Default.ContainerOverview_Info_Visible;
        ServerAddress.Value = Settings.Default.ContainerOverview_ServerAddress_Visible;
        ServerName.Value = Settings.Default.ContainerOverview_ServerName_Visible;
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "LoadSettings");
      }
    }

    /// <summary>
    /// Runs from the SettingsSaving handler; because the exception is logged and not rethrown, the
    /// save still goes ahead with whatever values were copied before the failure.
    /// </summary>
    private void SaveSettings()
    {
      try
      {
        Settings.Default.ContainerOverview_Name_Visible = Name.Value;
        Settings.Default.ContainerOverview_SerialNumber_Visible = SerialNumber.Value;
        Settings.Default.ContainerOverview_CmContainerType_Visible = CmContainerType.Value;
        Settings.Default.ContainerOverview_WibuKeyId_Visible = WibuKeyId.Value;
        Settings.Default.ContainerOverview_Location_Visible = Location.Value;
        Settings.Default.ContainerOverview_Version_Visible = Version.Value;
        Settings.Default.ContainerOverview_FirmwareUpdate_Visible = FirmwareUpdate.Value;
        Settings.Default.ContainerOverview_Info_Visible = Info.Value;
        Settings.Default.ContainerOverview_ServerAddress_Visible = ServerAddress.Value;
        Settings.Default.ContainerOverview_ServerName_Visible = ServerName.Value;
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "SaveSettings");
      }
    }

    /// <summary>
    /// Restores the defaults of the ContainerOverview settings only, before these ten items are
    /// reloaded.
    /// </summary>
    private void Reset()
    {
      Settings.Default.ResetToDefaults("ContainerOverview_");

      // The items hold their own copies of the values, so without this reload the view would keep
      // showing the old choices even though the settings were reset.
      LoadSettings();
    }

    /// <summary>
    /// With CallerMemberName, a call from inside a property setter passes that property's name
    /// without spelling it out.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
