namespace torneTec.SetupGen.MasterSetup.Base.Enums
{
  /// <summary>
  ///  Basic Enum which will be used with each Setup performing different modes
  /// </summary>
  public enum InstallModeEnum
  {
    /// <summary>
    /// defines a normal install
    /// </summary>
    Install,
    /// <summary>
    /// defines a modification
    /// </summary>
    Modify,
    /// <summary>
    /// defines a maintenance
    /// </summary>
    Repair,
    /// <summary>
    /// defines a uninstall
    /// </summary>
    Uninstall,
    /// <summary>
    /// defines an end-state
    /// </summary>
    Complete,
    /// <summary>
    /// defines a configuration (set mode)
    /// </summary>
    Configurate,
    /// <summary>
    /// defines JUST maintenance mode which can be modify &amp; repaire
    /// </summary>
    Maintenance,
    /// <summary>
    /// defines a restart (it is needed for 7.1 repair if no reboot was requested)
    /// </summary>
    Restart,
    /// <summary>
    /// defines a support status
    /// </summary>
    Support,
    // the same modes under the names that the dialogs use
    New = Install,
    Update = Modify,
    Remove = Uninstall,
    Configure = Configurate,
    /// <summary>
    /// modes of the dialogs that the engine does not set
    /// </summary>
    FileLister,
    Upgrade,
    details
  };
}
