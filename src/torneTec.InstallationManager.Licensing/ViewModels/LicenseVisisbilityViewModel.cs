/*
 * Keeps one visibility flag per LicenseOverview column, each a BoolPropertyViewModel whose Value
 * is bound by the view, and ties these flags to Settings.Default. The constructor adds UnitCounter
 * to the inherited items and then loads every flag from its LicenseOverview_*_Visible key.
 * SaveSettings copies the flags back and saves the settings store. It runs both when the process
 * exits and from the finalizer, so the same values can be written twice. Reset asks
 * Settings.Default to reset the LicenseOverview_ keys and then reloads the flags, so the view
 * shows the restored values.
 */
using torneTec.InstallationManager.ViewModels;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using Prism.Commands;
using System;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  /// <summary>
  /// View model for controling the view of the LicenseOverview.
  /// </summary>
  public class LicenseVisisbilityViewModel : LicenseVisisbilityBaseViewModel
  {
    /// <summary>
    /// The base constructor runs first, so its items exist before LoadSettings reads them;
    /// UnitCounter is appended after them in PropertyItems.
    /// </summary>
    public LicenseVisisbilityViewModel()
    {
      UnitCounter = new BoolPropertyViewModel(nameof(UnitCounter), true, "Unit Counter");
      PropertyItems.Add(UnitCounter);

      // Runs after UnitCounter exists, because the last line of LoadSettings dereferences it.
      LoadSettings();

      // The lambda captures this instance and the current AppDomain holds it, so the instance
      // stays reachable until the process exits and the finalizer cannot save any earlier than
      // this handler.
      AppDomain.CurrentDomain.ProcessExit += (sender, args) => SaveSettings();
    }

    /// <summary>
    /// Persists through SaveSettings, which here also calls Settings.Default.Save, when the
    /// instance is finalized.
    /// </summary>
    ~LicenseVisisbilityViewModel()
    {
      // Runs on the finalizer thread, while the settings writes and Save inside SaveSettings sit
      // in a try block that logs any failure instead of letting it escape.
      SaveSettings();
    }

    public BoolPropertyViewModel UnitCounter { get; }


    /// <summary>
    /// One try block: an exception on any key leaves that item and all later ones unchanged.
    /// </summary>
    private void LoadSettings()
    {
      try
      {
        // LicenseName is kept under the LicenseOverview_Name_Visible key.
        LicenseName.Value = Settings.Default.LicenseOverview_Name_Visible;
        Id.Value = Settings.Default.LicenseOverview_Id_Visible;
        Type.Value = Settings.Default.LicenseOverview_Type_Visible;
        CmContainer.Value = Settings.Default.LicenseOverview_CmContainer_Visible;
        CmContainerName.Value = Settings.Default.LicenseOverview_CmContainerName_Visible;
        Location.Value = Settings.Default.LicenseOverview_Location_Visible;
        BorrowType.Value = Settings.Default.LicenseOverview_BorrowType_Visible;
        BorrowExpirationTime.Value = Settings.Default.LicenseOverview_BorrowExpirationTime_Visible;
        BorrowSourceCmContainer.Value = Settings.Default.LicenseOverview_BorrowSourceCmContainer_Visible;
        CmContainerType.Value = Settings.Default.LicenseOverview_CmContainerType_Visible;
        LicenseQuantity.Value = Settings.Default.LicenseOverview_LicenseQuantity_Visible;
        MaintenancePeriodEnd.Value = Settings.Default.LicenseOverview_MaintenancePeriodEnd_Visible;
        UsagePeriodStart.Value = Settings.Default.LicenseOverview_UsagePeriodStart_Visible;
        UsagePeriodEnd.Value = Settings.Default.LicenseOverview_UsagePeriodEnd_Visible;
        UsagePeriod.Value = Settings.Default.LicenseOverview_UsagePeriod_Visible;
        ExpirationTime.Value = Settings.Default.LicenseOverview_ExpirationTime_Visible;
        ServerAddress.Value = Settings.Default.LicenseOverview_ServerAddress_Visible;
        ServerName.Value = Settings.Default.LicenseOverview_ServerName_Visible;
        Accessibility.Value = Settings.Default.LicenseOverview_Accessibility_Visible;
        TicketIdentification.Value = Settings.Default.LicenseOverview_TicketIdentification_Visible;
        ProductCode.Value = Settings.Default.LicenseOverview_ProductCode_Visible;
        LingerTime.Value = Settings.Default.LicenseOverview_LingerTime_Visible;
        // Read last, so a throw on any earlier key leaves UnitCounter at the true given in the
        // constructor, together with every item between that key and this line.
        UnitCounter.Value = Settings.Default.LicenseOverview_UnitCounter_Visible;
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "LoadSettings");
      }
    }

    /// <summary>
    /// Writes every item back under the key that LoadSettings reads it from and ends with Save. An
    /// exception on any assignment skips the remaining assignments and the Save, so nothing reaches
    /// disk on that call, although values set before the throw remain in Settings.Default.
    /// </summary>
    private void SaveSettings()
    {
      try
      {
        // Mirrors LoadSettings: LicenseName goes back under the Name key, and each other item goes
        // under the key that carries its own name.
        Settings.Default.LicenseOverview_Name_Visible = LicenseName.Value;
        Settings.Default.LicenseOverview_Id_Visible = Id.Value;
        Settings.Default.LicenseOverview_Type_Visible = Type.Value;
        Settings.Default.LicenseOverview_CmContainer_Visible = CmContainer.Value;
        Settings.Default.LicenseOverview_CmContainerName_Visible = CmContainerName.Value;
        Settings.Default.LicenseOverview_Location_Visible = Location.Value;
        Settings.Default.LicenseOverview_BorrowType_Visible = BorrowType.Value;
        Settings.Default.LicenseOverview_BorrowExpirationTime_Visible = BorrowExpirationTime.Value;
        Settings.Default.LicenseOverview_BorrowSourceCmContainer_Visible = BorrowSourceCmContainer.Value;
        Settings.Default.LicenseOverview_CmContainerType_Visible = CmContainerType.Value;
        Settings.Default.LicenseOverview_LicenseQuantity_Visible = LicenseQuantity.Value;
        Settings.Default.LicenseOverview_MaintenancePeriodEnd_Visible = MaintenancePeriodEnd.Value;
        Settings.Default.LicenseOverview_UsagePeriodStart_Visible = UsagePeriodStart.Value;
        Settings.Default.LicenseOverview_UsagePeriodEnd_Visible = UsagePeriodEnd.Value;
        Settings.Default.LicenseOverview_UsagePeriod_Visible = UsagePeriod.Value;
        Settings.Default.LicenseOverview_ExpirationTime_Visible = ExpirationTime.Value;
        Settings.Default.LicenseOverview_ServerAddress_Visible = ServerAddress.Value;
        Settings.Default.LicenseOverview_ServerName_Visible = ServerName.Value;
        Settings.Default.LicenseOverview_Accessibility_Visible = Accessibility.Value;
        Settings.Default.LicenseOverview_TicketIdentification_Visible = TicketIdentification.Value;
        Settings.Default.LicenseOverview_ProductCode_Visible = ProductCode.Value;
        Settings.Default.LicenseOverview_LingerTime_Visible = LingerTime.Value;
        Settings.Default.LicenseOverview_UnitCounter_Visible = UnitCounter.Value;

        // Writes all user settings to disk, including any ContainerOverview values copied into
        // Settings.Default earlier.
        Settings.Default.Save();
      }
      catch (Exception e)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "SaveSettings");
      }
    }

    /// <summary>
    /// Restores the defaults of the LicenseOverview column settings only, then reloads the items.
    /// </summary>
    protected override void Reset()
    {
      Settings.Default.ResetToDefaults("LicenseOverview_");

      // Reloading copies the restored values into the items, so bound views update; without it the
      // items would keep the old flags, and a later SaveSettings would write them back over the
      // defaults.
      LoadSettings();
    }
  }
}
