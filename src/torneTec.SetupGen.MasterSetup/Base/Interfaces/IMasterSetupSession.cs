using torneTec.SetupGen.MasterSetup.Base.Enums;

using torneTec.SetupGen.MasterSetup.Core.Interfaces;

namespace torneTec.SetupGen.MasterSetup.Base.Interfaces
{

  /// <summary>
  /// This Interface is used by the developer to provide
  /// mandatory functions needed within the MasterSetupSession
  /// </summary>
  public interface IMasterSetupSession
  {
    IDsInstallSession InstallSession { get; set; }

    string LogFileTempMasterSetup { get; set; }

    string LocalInstalledApplicationFullName { get; }

    string InstallSessionDataFile { get; }

    string MsDataDir { get; }

    bool IsInitialized { get; }

    bool RunPostInstall { get; set; }

    InstallStateEnum SessionState { get; set; }

    /// <summary>
    /// The returned number is likely used as the exit code; its meaning is set by the
    /// implementation.
    /// </summary>
    int StartUp( );

    bool MasterSetupMain( );

    bool MasterSetupMaintenanceRun( );
    
    /// <summary>
    /// The state chooses the install, modify, repair or uninstall path; the result tells whether it
    /// succeeded.
    /// </summary>
    bool DoInstall( InstallStateEnum state );

    bool IsExclusive { get; }

    bool CanUninstallMasterSetupAtFinish { get; }

    bool UninstallBootStrapperIncomplete { get; set; }

    bool CanShutDownMachineAtFinish {get; }
    
    bool UninstallMasterSetup();

    bool GetDvdRoot();

    void TriggerRaiseInstallSessionLoaded();

    void TriggerRaiseInstallSessionLoadedCancelled();

    /// <summary>
    /// Picks the products to act on without a user, using the unattended data for the given state.
    /// </summary>
    void SelectProductsByUnattendedData( InstallStateEnum sessionState );

    /// <summary>
    /// Removes the ARP entry of the release.
    /// </summary>
    /// <remarks>
    /// You need to implement this method!
    /// </remarks>
    bool RemoveReleaseArp( );
  }

}
