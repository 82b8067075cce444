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
    Restart
  }
}
