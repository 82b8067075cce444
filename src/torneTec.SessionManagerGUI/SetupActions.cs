using System;
using System.IO;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.Logging;

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// What a setup has the installation manager do after it installed (/ExecuteSetupActions): the manager's data,
  /// config and licence borrowing folders are created (open to everyone) and the machine's installation sets are
  /// read. An action that fails throws; the caller exits with -1.
  /// </summary>
  internal static class SetupActions
  {
    internal static void Execute()
    {
      ApplicationState state = ApplicationState.Instance;
      if (!state.TryGetAppDataPath(out DirectoryInfo dataFolder) || dataFolder == null)
      {
        throw new InvalidOperationException("The installation manager's data folder could not be created.");
      }
      if (!state.TryGetAppDataConfigFolder(out DirectoryInfo _) || !state.TryGetAppDataLicBFolder(out DirectoryInfo _))
      {
        throw new InvalidOperationException("The installation manager's config or LicB folder could not be created in '" + dataFolder.FullName + "'.");
      }
      state.DemandSessionManagerTempFolder();

      InstallationSetServer server = new InstallationSetServer();
      if (!server.Initialize())
      {
        throw new InvalidOperationException("The installation sets could not be read from '" + InstallationSetServer.InstallationSetsFilePath + "'.");
      }
      TraceLogger.LogInfo("Setup actions done: data folder '" + dataFolder.FullName + "'.");
    }
  }
}
