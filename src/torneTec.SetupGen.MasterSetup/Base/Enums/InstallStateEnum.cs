namespace torneTec.SetupGen.MasterSetup.Base.Enums
{
  /// <summary>
  /// Basic Enum for the Progress State of the installation
  /// used for Reboot-determination
  /// </summary>
  public enum InstallStateEnum
  {
    /// <summary>
    /// defines an install
    /// </summary>
    Install,
    /// <summary>
    /// defines a modification
    /// </summary>
    Modify,
    /// <summary>
    /// defines a repair
    /// </summary>
    Repair,      
    /// <summary>
    /// defines a uninstallation
    /// </summary>
    Uninstall,
    /// <summary>
    /// defines a cancelling by the user
    /// </summary>
    CancelledUser,
    /// <summary>
    /// defines a cancelling by a failure
    /// </summary>
    CancelledError,
    /// <summary>
    /// defines no state
    /// </summary>
    Undefined,
    /// <summary>
    /// defines a restart
    /// </summary>
    Restart,
    // the same states under the names that the dialogs use
    Default = Install,
    None = Install,
    New = Install,
    INSTALL = Install,
    CHANGE = Modify,
    Modification = Modify,
    UPDATE = Modify,
    REPAIR = Repair,
    Repairing = Repair,
    REMOVE = Uninstall,
    UnInstall = Uninstall,
    Uninstallation = Uninstall,
    CanceledUser = CancelledUser,
    CanceledError = CancelledError,
    Unknown = Undefined,
    // the Welcome page's choices (Install, Modify, Repair, Remove)
    GoodInstall = Install,
    AdditionalInstall = Modify,
    AdditionalUpdate = Repair,
    AdditionalUninstall = Uninstall,
    /// <summary>
    /// states of the dialogs that the engine does not set
    /// </summary>
    Cancelled = Restart + 1,
    FirstStart,
    Backup,
    Restore,
    BrokenSetup,
    NewRepair,
    NewUpdate,
    FileLister,
    ExclusiveUninstall,
    UpdateProductSets,
    RepairService,
    Upgrade
  }
}
