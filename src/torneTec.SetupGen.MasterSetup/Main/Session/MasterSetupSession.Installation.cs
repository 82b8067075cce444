/*
 * Runs the installation phase of a master setup session. It prepares the bootstrapper sessions for
 * the requested state, writes a config file for each session and runs them one after another,
 * raising progress, abort-disable, reboot and end events along the way. Pre-installation copies
 * the running setup's own folder to a target directory, creates the release uninstall entry,
 * serializes the session to XML and copies an executable list. An "AbortedMasterSetup" DWORD under
 * the release's Uninstall registry key carries state between runs: it is read and reset before the
 * sessions run, and set when a session is skipped or running programs block. The selection state
 * of product set instances decides which product sets count as selected, and is fixed after
 * install.
 */
using torneTec.SetupGen.CoreReference;
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Base.Properties;
using torneTec.SetupGen.MasterSetup.Base.Release;
using torneTec.SetupGen.MasterSetup.Base.StartupSetup;
using torneTec.SetupGen.MasterSetup.Core.Custom;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Internationalization;
using torneTec.SetupGen.MasterSetup.Core.Serialization;
using torneTec.SetupGen.MasterSetup.Helper.Containers;
using torneTec.SetupGen.MasterSetup.Helper.Custom;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.InstallAction;
using torneTec.SetupGen.MasterSetup.Helper.XmlConversion;
using Tornetec.SetupGen.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
  /// <summary>
  /// Internal helper class, holding all mastersetup session data required by MasterSetup.
  /// </summary>
  public partial class MasterSetupSession : MsEvents, IMasterSetupSession
  {
    /// <summary>
    /// Performs the product installations for the given state.
    /// </summary>
    /// <param name="state">Process state <see cref="InstallStateEnum"/></param>
    private bool PerformProductInstallations(InstallStateEnum state)
    {
      // noError collects failures from individual sessions: a skipped session or a nonzero
      // bootstrapper result clears it and the loop goes on, while a failed preparation, missing
      // session data or a config write error returns false at once.
      bool noError = true;

      // Default, Modify and Uninstall share the install/modify preparation; repair preparation is
      // chosen by the SessionState property, and any other case skips preparation and goes
      // straight to the session checks.
      if ((state == InstallStateEnum.Default) || (InstallStateEnum.Modify == state) || (InstallStateEnum.Uninstall == state))
      {
        if (!PrepareBootStrapperInstallModify())
        {
          Logger.Instance.LogErrorMessage($"Error preparing BootStrapper ({state}).");
          return false;
        }
      }
      else if (InstallStateEnum.Repair == SessionState)
      {
        if (!PrepareBootStrapperRepair())
        {
          Logger.Instance.LogErrorMessage($"Error preparing BootStrapper ({state}).");
          return false;
        }
      }

      // After preparation at least one bootstrapper session must exist; a null or empty list ends
      // with false before any event is raised.
      if (InstallSession.DsBootStrapperSessions == null)
      {
        Logger.Instance.LogErrorMessage($"No DsBootStrapperSessions data found ({state}).");
        return false;
      }

      if (InstallSession.DsBootStrapperSessions.Count < 1)
      {
        Logger.Instance.LogErrorMessage($"DsBootStrapperSessions data are empty ({state}).");
        return false;
      }

      // Old *_config.xml files are removed before each session writes a fresh one, so no config
      // from an earlier run is left behind.
      if (!ClearBsConfigFiles())
      {
        Logger.Instance.LogErrorMessage("Could not clear old configuration files!");
        return false;
      }

      // Set FirstRun state in InputData
      InitUserInputFirstRun(true);

      // Only Default and Modify require at least one selected product set; uninstall and repair go
      // on without a selection.
      if ((Instance.SessionState == InstallStateEnum.Default) || (InstallStateEnum.Modify == Instance.SessionState))
      {
        //Init ProductSets for installations
        List<DsProductSet> dsProductSetsSelected = GetSelectedProductSets();
        if (dsProductSetsSelected.Count == 0)
        {
          Logger.Instance.LogErrorMessage("No ProductSet selected!");
          return false;
        }
      }

      int curBsSessionCount = 0;

      // refresh install action for installation
      foreach (DsBootStrapperSession curBsSession in InstallSession.DsBootStrapperSessions)
      {
        // This first pass refreshes every session with true before the progress total is counted,
        // so CountForProgress reflects the refreshed action; each session is refreshed again with
        // false just before it runs.
        curBsSession.RefreshInstallAction(true);
      }

      // Get total number of sessions
      int totalBsSessionsCount = InstallSession.DsBootStrapperSessions.Count(curBsSession => curBsSession.CountForProgress);

      // The total counts sessions flagged CountForProgress, while curBsSessionCount counts
      // sessions whose action is not NoAction, so the two numbers are worked out independently.
      Logger.Instance.LogTraceMessage(string.Format("Forecast of BootStrapper sessions count: {0}", totalBsSessionsCount));

      // The abort flag left by an earlier run is captured and then reset to 0, so only this run
      // can set it again; the captured value is passed to every PerformBootStrapper call.
      bool aborted = false;
      if (GetAbortedFlag() > 0)
      {
        aborted = true;
        SetAbortedFlag(0);
      }

      Logger.Instance.LogTraceMessage(string.Format("MasterSetupSession.Instance.SessionState: {0}", Instance.SessionState));
      Logger.Instance.LogTraceMessage("Begin performing BootStrapper.");

      foreach (DsBootStrapperSession curBsSession in InstallSession.DsBootStrapperSessions)
      {
        Logger.Instance.LogTraceMessage($"################################## Start curBsSession.InstanceGuid: {curBsSession.InstanceGuid} ##################################");
        curBsSession.RefreshInstallAction(false);
        Logger.Instance.LogTraceMessage($"curBsSession.BsInstallAction: {curBsSession.BsInstallAction}");
        Logger.Instance.LogTraceMessage($"curBsSession.NotOnMedia: {curBsSession.NotOnMedia}");

        // Example: with a total of 3 and a second session that has NoAction, the messages read
        // 1/3, then "Analyzing...", then 2/3.
        if (curBsSession.BsInstallAction != BsInstallActionEnum.NoAction)
          curBsSessionCount += 1;

        // Running programs are checked again before every session; if they block, the abort flag
        // is set to 2 and the method returns false without raising the end events below. The extra
        // warnings are logged only in interactive mode.
        if (!CheckRunningPrograms())
        {
          Logger.Instance.LogErrorMessage("CheckRunningPrograms found running programs that must be closed before running installations!");
          if (!MsCmdLineStates.Unattended)
          {
            Logger.Instance.LogWarningMessage("User discarded closing running programs!");
            Logger.Instance.LogWarningMessage("torneTec Setup aborts!");
          }
          SetAbortedFlag(2);
          return false;
        }
        // A user cancel noticed between sessions returns true straight away, so the remaining
        // sessions and the closing events are skipped.
        if (SessionState == InstallStateEnum.CancelledUser)
        {
          Logger.Instance.LogWarningMessage("Installation aborted by user.");
          return true;
        }

        // Abort is disabled once the counter equals the forecast total, since CompareTo returns 0
        // only on equality; e.g. a total of 3 and a counter of 3 gives true, and any earlier
        // session gives false.
        RaiseInstallationSequenceDisableAbort((totalBsSessionsCount.CompareTo(curBsSessionCount) == 0) ? new ValueEventArgs(true) : new ValueEventArgs(false));

        // NoAction, or any action not listed below, keeps the "Analyzing" text.
        string installActionString = "Analyzing";
        switch (curBsSession.BsInstallAction)
        {
          case BsInstallActionEnum.Install:
            installActionString = "Installing";
            break;
          case BsInstallActionEnum.Modify:
            installActionString = "Modifying";
            break;
          case BsInstallActionEnum.Repair:
            installActionString = "Repairing";
            break;
          case BsInstallActionEnum.Uninstall:
            installActionString = "Uninstalling";
            break;
        }

        // The step message stays "Analyzing..." for NoAction sessions; otherwise it reads e.g.
        // "Installing <display name> (2/3)".
        string message = "Analyzing...";
        string mainProductName = InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[curBsSession.MainProductCode].SetupInfoXml.DisplayName;
        if (curBsSession.BsInstallAction != BsInstallActionEnum.NoAction)
        {
          message = $"{installActionString} {mainProductName} ({curBsSessionCount}/{totalBsSessionsCount})";
        }

        RaiseInstallationStepChangedBase(new ValueEventArgs(message));
        Logger.Instance.LogTraceMessage($"====================== {message} ======================");

        // Without a Dvdroot command-line value, a Modify action cannot run during a full
        // uninstall: the session is marked skipped, the overall result becomes false, the abort
        // flag is set to 2 and the loop moves on to the next session.
        if (string.IsNullOrEmpty(MsCmdLineStates.Dvdroot) && InstallStateEnum.Uninstall == Instance.SessionState && curBsSession.BsInstallAction == BsInstallActionEnum.Modify)
        {
          Logger.Instance.LogErrorMessage($"Skipping PerformBootStrapper for <{mainProductName}>: MainProductCode: <{curBsSession.MainProductCode}>, Instance Guid: <{curBsSession.InstanceGuid}>, BsInstallAction: {curBsSession.BsInstallAction}");
          Logger.Instance.LogErrorMessage("Installation source media is required to uninstall the features of <" + mainProductName + ">. Start torneTec Setup from installation source of <" + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ') + "> containing <" + mainProductName + "> and select Uninstall in welcome dialog.");
          Logger.Instance.LogErrorMessage("Uninstall of " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ') + " incomplete!");
          curBsSession.InstallSkipped = true;
          noError = false;
          SetAbortedFlag(2);
          continue;
        }

        // A Modify session whose source is not on the current media is handled the same way,
        // whatever the session state.
        if (curBsSession.NotOnMedia && (curBsSession.BsInstallAction == BsInstallActionEnum.Modify))
        {
          Logger.Instance.LogErrorMessage($"Skipping PerformBootStrapper for <{mainProductName}>: MainProductCode: <{curBsSession.MainProductCode}>, Instance Guid: <{curBsSession.InstanceGuid}>, BsInstallAction: {curBsSession.BsInstallAction}");
          Logger.Instance.LogErrorMessage("Installation source is not on media <" + MsCmdLineStates.Dvdroot + "> to uninstall the features of <" + mainProductName + ">. Start torneTec Setup from merged installation source of <" + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ') + "> containing <" + mainProductName + "> and select Uninstall in welcome dialog.");
          Logger.Instance.LogErrorMessage("Uninstall of " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ') + " incomplete!");
          curBsSession.InstallSkipped = true;
          noError = false;
          SetAbortedFlag(2);
          continue;
        }

        // The config file goes into MsDataDir, built from the user input and the DVD data; a write
        // failure stops the whole sequence with false and leaves later sessions unrun.
        if (!curBsSession.WriteBsConfigFile(InstallSession.DsUserInputProducts, InstallSession.DsReleaseDvd, MsDataDir))
        {
          Logger.Instance.LogErrorMessage("Error writing BS config files.");
          return false;
        }

        Logger.Instance.LogTraceMessage($"Calling PerformBootStrapper for <{mainProductName}>: MainProductCode: <{curBsSession.MainProductCode}>, Instance Guid: <{curBsSession.InstanceGuid}>, BsInstallAction: {curBsSession.BsInstallAction}");
        // A nonzero result counts as failure; it is stored in InstallActionResult, which
        // CollectFailedProductSets filters on afterwards.
        var bsResult = PerformBootStrapper(curBsSession, aborted);
        if (bsResult != 0)
        {
          noError = false;
        }

        curBsSession.InstallActionResult = bsResult;

        Logger.Instance.LogTraceMessage("Finished performing BootStrapper.");
      }

      // Because the flag was reset before the loop, a nonzero value here was set during this
      // uninstall run, and it triggers AbortInstall.
      if (SessionState == InstallStateEnum.Uninstall && GetAbortedFlag() > 0)
      {
        AbortInstall();
      }

      RaiseInstallationStepChangedBase(new ValueEventArgs(Resources.MasterSetupSession_PerformBootStrapper_torneTec_Setup_has_finished_));

      // The reboot check runs whether or not errors occurred.
      if (RebootRequired.CheckIsPreviousRebootRequiredEx() > 0)
      {
        RaiseInstallationRebootRequired();
      }

      // On error the error count rises once, every affected product set is logged with a repair
      // hint and an Error end event is raised; the aborted event is added only for Uninstall, or
      // for Repair when StartupAbortedState is set. On success this method raises no end event.
      if (!noError)
      {
        Logger.Instance.LogErrorMessage("Error calling installations!");
        DsErrorState.IncrementErrorCount();

        foreach (string errorSetName in CollectFailedProductSets())
        {
          Logger.Instance.LogErrorMessage($"BootStrapper error for {InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()}: {errorSetName}");
          Logger.Instance.LogErrorMessage($"It is recommended to repair {InstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular.ToLower()}: {errorSetName}");
        }

        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Error));

        if (state == InstallStateEnum.Uninstall || (state == InstallStateEnum.Repair && StartupAbortedState))
        {
          RaiseInstallationSequenceAborted();
        }
      }

      return noError;
    }

    /// <summary>
    /// Backup folder check routine, called in internal installation conclusion.
    /// </summary>
    private void BackupFolderCheck()
    {
      // Resetting the list means it is empty when no backup file exists.
      BackupFolders = new List<string>();
      Logger.Instance.LogTraceMessage("Checking backup folders.");

      if (File.Exists(BackupFolderFile))
      {
        // The file is read as UTF-8 lines; blank lines are dropped and duplicates removed, keeping
        // the first occurrence of each in file order.
        var backedUpFolders = File.ReadAllLines(BackupFolderFile, System.Text.Encoding.UTF8);
        BackupFolders = new List<string>(backedUpFolders);
        BackupFolders = BackupFolders.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();
      }

      // The folder text is always logged; the scrollable dialog appears only in interactive mode,
      // without shutdown after setup, and when a UI application exists, and it is invoked on the
      // UI dispatcher.
      if (BackupFolders?.Count > 0)
      {
        System.Text.StringBuilder foldersText = new System.Text.StringBuilder();
        foldersText.AppendLine(Resources.MasterSetupSession_BackupFolderCheck_1);
        foldersText.AppendLine(Resources.MasterSetupSession_BackupFolderCheck_2);
        foldersText.AppendLine();
        foldersText.AppendLine(Resources.MasterSetupSession_BackupFolderCheck_3);
        foldersText.AppendLine();

        foreach (string folder in BackupFolders)
        {
          foldersText.AppendLine(folder);
        }

        foldersText.AppendLine();
        foldersText.AppendLine();
        foldersText.AppendLine(Resources.MasterSetupSession_BackupFolderCheck_4);
        foldersText.AppendLine(Resources.MasterSetupSession_BackupFolderCheck_5);

        Logger.Instance.LogInfoMessage(foldersText.ToString());

        if (!MsCmdLineStates.Unattended && !InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished && DsUiDispatcher.HasApplication)
        {
          DsUiDispatcher.Invoke(() => DsModernDialog.ShowMessageScrollable(foldersText.ToString(), Resources.torneTec_Setup, MessageBoxButton.OK));
        }
      }

      // The file is deleted after reporting so the folders are listed only once; its attributes
      // are set to Normal first so a read-only file can be deleted.
      if (File.Exists(BackupFolderFile))
      {
        File.SetAttributes(BackupFolderFile, FileAttributes.Normal);
        File.Delete(BackupFolderFile);
      }
    }
    /// <summary>
    /// Returns a list of all failed products (for repair purposes).
    /// </summary>
    private List<string> CollectFailedProductSets()
    {
      // For each failed session, every selected product set that has a feature with the same
      // MainProductCode adds its UiName. Example: two failed sessions that both map to set "A"
      // give "A" once after Distinct.
      List<string> failedProducts = new List<string>();

      // every failedBootStrapperSession will only fail due to only one featurepart
      var failedBootStrapperSessions = InstallSession.DsBootStrapperSessions.Where(failedBootStrapperSession => failedBootStrapperSession.InstallActionResult != 0);

      foreach (DsBootStrapperSession failedBootStrapperSession in failedBootStrapperSessions)
      {
        // The selected sets are recomputed, and logged, once per failed session.
        foreach (DsProductSet productSet in GetSelectedProductSets())
        {
          // search for every product feature included in the failed BootStrapperSession and search for maps it to the product set to find out if the product set is affected
          foreach (DsProductFeature productFeature in productSet.DsProductFeatures)
          {
            if (productFeature.MainProductCode.Equals(failedBootStrapperSession.MainProductCode))
            {
              failedProducts.Add(productSet.UiName);
            }
          }
        }
      }

      return failedProducts.Distinct().ToList();
    }

    /// <summary>
    /// Complete failure handling.
    /// </summary>
    public bool DoFailure()
    {
      // Raises the preparing step, disables abort, counts an error and ends with a Failure state;
      // it always returns false so callers can return its result directly.
      RaiseInstallationStepChangedBase(new ValueEventArgs(Resources.MasterSetupSession_DoInstall_Preparing_installations___));
      RaiseInstallationSequenceDisableAbort(new ValueEventArgs(true));
      DsErrorState.IncrementErrorCount();
      RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
      return false;
    }

    /// <summary>
    /// MasterSetup pre-installation conclusion.
    /// </summary>
    private bool PerformPreInstallations()
    {
      // The order matters: the target directory must exist, InstallSessionDataFile is set before
      // SerializeInstallSession uses it, and the setup copy and release uninstall entry must both
      // succeed before the session is serialized. The serialization result does not change the
      // return value.
      bool noError = true;

      noError = CreateTargetMasterSetupDir(InstallSession.MasterSetupTargetDir);
      if (!noError)
      {
        return false;
      }

      InstallSessionDataFile = Path.Combine(InstallSession.MasterSetupTargetDir, "InstallSessionData.xml");
      RaiseInstallationStepChangedBase(new ValueEventArgs(Resources.MasterSetupSession_PerformPreInstallations_Installing_torneTec_Setup_Software___));
      Logger.Instance.LogTraceMessage(Resources.Installing_torneTec_Setup);
      Console.WriteLine(Resources.Installing_torneTec_Setup);
      // The source of the copy is the base directory of the running application.
      DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

      noError = InstallMasterSetup(info.FullName, InstallSession.MasterSetupTargetDir);
      if (!noError)
      {
        Logger.Instance.LogErrorMessage("Could not perform first installation of torneTec Master Setup.");
        return false;
      }

      noError = ReleaseArp.CreateReleaseDvdArp(InstallSession);
      if (!noError)
      {
        Logger.Instance.LogErrorMessage("Could not install torneTec Installation Manager.");
        return false;
      }

      SerializeInstallSession();

      // The executable list is copied over any existing copy; a previous target is set to Normal
      // first so a read-only file can still be overwritten.
      if (File.Exists(ExecutableListFile))
      {
        var targetFile = Path.Combine(InstallSession.MasterSetupTargetDir, "ExecutableList.xml");
        if (File.Exists(targetFile))
        {
          File.SetAttributes(targetFile, FileAttributes.Normal);
        }

        File.Copy(ExecutableListFile, targetFile, true);
      }

      return noError;
    }

    /// <summary>
    /// An existing directory is accepted as is; any exception while creating it is logged and
    /// turned into false.
    /// </summary>
    private bool CreateTargetMasterSetupDir(string targetDir)
    {
      bool noError = true;
      Logger.Instance.LogTraceMessage("Creating Master Setup targetdir: <" + targetDir + ">");

      try
      {
        DirectoryInfo dir = new DirectoryInfo(targetDir);
        if (!dir.Exists)
        {
          dir.Create();
        }
      }
      catch (Exception exp)
      {
        Logger.Instance.LogErrorMessage("Creating Master Setup targetdir: <" + targetDir + "> Reason " + exp.Message);
        noError = false;
      }

      return noError;
    }


    /// <summary>
    /// The source must exist, otherwise the method returns false without counting an error. The
    /// target is passed to DeleteDirectoryRecursive, created again if absent and filled by a
    /// recursive copy; every exception is logged, counted and turned into false.
    /// </summary>
    private bool InstallMasterSetup(string sourceDir, string targetDir)
    {
      bool noError = true;

      try
      {
        if (!Directory.Exists(sourceDir))
        {
          Logger.Instance.LogErrorMessage("Source directory does not exists: <" + sourceDir + ">");
          return false;
        }

        Filesystem.DeleteDirectoryRecursive(new DirectoryInfo(targetDir));

        // Create the target dir if not existing
        if (!Directory.Exists(targetDir))
        {
          Directory.CreateDirectory(targetDir);
        }

        Filesystem.DirectoryCopy(sourceDir, targetDir, true);
        
        // delete file setup.exe from old SetupGen version, which has to run in administrator context
        // this changes the administrator rights for the target dir and leads to permission problems in user
        // context later
        string setupExe = Path.Combine(targetDir, "Setup.exe");
        if (File.Exists(setupExe))
        {
          File.SetAttributes(setupExe, FileAttributes.Normal);
          File.Delete(setupExe);
        }
      }
      catch (DirectoryNotFoundException curException)
      {
        Logger.Instance.LogErrorMessage(curException.Message);
        DsErrorState.IncrementErrorCount();
        noError = false;
      }
      catch (Exception curException)
      {
        Logger.Instance.LogErrorMessage(curException.Message);
        DsErrorState.IncrementErrorCount();
        noError = false;
      }

      return noError;
    }

    /// <summary>
    /// Sets the aborted flag.
    /// </summary>
    /// <param name="aborted">The aborted flag.</param>
    private void SetAbortedFlag(int aborted)
    {
      // The flag is written as a DWORD under the release's subkey, named by DvdId, in the HKLM
      // Uninstall key; if either key is missing nothing is written. This code writes 0 to reset
      // and 2 when sessions are skipped or blocked.
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall", true))
      {
        if (key != null)
        {
          using (RegistryKey productKey = key.OpenSubKey(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId, true))
          {
            if (productKey != null)
            {
              Logger.Instance.LogTraceMessage(string.Format("Setting AbortedMasterSetup to {0}", aborted));
              productKey.SetValue("AbortedMasterSetup", aborted, RegistryValueKind.DWord);
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets value of aborted flag key.
    /// </summary>
    /// <returns>The aborted valued from registry</returns>
    public int GetAbortedFlag()
    {
      // A missing value returns the default 0; a missing key, a value that is not an int or any
      // other exception also ends in the catch and yields 0.
      int aborted = 0;
      try
      {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall", false))
        {
          using (RegistryKey productKey = key.OpenSubKey(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId))
          {
            aborted = (int)productKey.GetValue("AbortedMasterSetup", aborted);
          }
        }
      }
      catch (Exception)
      {
        return 0;
      }

      return aborted;

    }

    /// <summary>
    /// Applies the product selection after install.
    /// </summary>
    internal void RefreshSelectionStateAfterInstall()
    {
      // For every instance of every product set definition, PartiallySelected becomes NotSelected
      // and Selected becomes SelectedFixed; other states stay unchanged, and each change is passed
      // on to the features. SelectedFixed still counts as selected in GetSelectedProductSets.
      Logger.Instance.LogTraceMessage("Perform RefreshSelectionStateAfterInstall");
      foreach (DsProductSetInstance instance in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.SelectMany((DsProductSet curProductSet) => curProductSet.DsProductSetInstances))
      {
        if (SelectionStateEnum.PartiallySelected == instance.SelectionState)
        {
          instance.SelectionState = SelectionStateEnum.NotSelected;
          instance.PropagateSelectionStateToProductFeatures();
        }
        else if (SelectionStateEnum.Selected == instance.SelectionState)
        {
          instance.SelectionState = SelectionStateEnum.SelectedFixed;
          instance.PropagateSelectionStateToProductFeatures();
        }
      }
    }

    /// <summary>
    /// Intialises the entities
    /// </summary>
    internal bool InitEntitiesFirstRun()
    {
      try
      {
        // The DVD root is the parent of the application's base directory, e.g. base directory
        // X\Setup gives root X; InitialDvdRoot is set before the session is constructed.
        DirectoryInfo directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

        if (directory.Parent != null)
        {
          DsBasicInformation.InitialDvdRoot = directory.Parent.FullName;
          InstallSession = new DsInstallSession();
          // sort data on DVD root entry
          InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.Sort();

          SwitchLogFolder();
          DsBasicInformation.DvdUiNameConverted = InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ');
          IsInitialized = true;
        }
        else
        {
          // A base directory without a parent throws, and the catch below turns that into an error
          // count, IsInitialized false and a false result.
          throw new DirectoryNotFoundException("DVD Root directory not found!");
        }
      }
      catch (Exception curException)
      {
        DsErrorState.IncrementErrorCount();
        IsInitialized = false;
        Logger.Instance.LogErrorMessage("Could not initialize session Data! Reason: " + curException.Message);
        return false;
      }
      return IsInitialized;
    }

    /// <summary>
    /// Serializes the installation session.
    /// </summary>
    internal bool SerializeInstallSession()
    {
      // Uses InstallSessionDataFile, which PerformPreInstallations sets inside the target
      // directory.
      return SerializeInstallSession(InstallSessionDataFile);
    }

    /// <summary>
    /// Serializes the installation session.
    /// </summary>
    /// <param name="file">The serialization file.</param>
    internal bool SerializeInstallSession(string file)
    {
      Logger.Instance.LogTraceMessage("Serializing installsession.");
      return DsEntitySerialization.SerializeEntity<DsInstallSession>(file, InstallSession);
    }

    /// <summary>
    /// Clears all bootstrapper files.
    /// </summary>
    internal bool ClearBsConfigFiles()
    {
      try
      {
        Logger.Instance.LogTraceMessage("Clear up old BS config files.");
        // Removes every file matching *_config.xml in MsDataDir; any exception is logged and
        // reported as false.
        Filesystem.DeleteFilesByExtensionName(MsDataDir, "*_config.xml");
      }
      catch (Exception curException)
      {
        Logger.Instance.LogErrorMessage(curException.Message);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Gets the selected product sets.
    /// </summary>
    private List<DsProductSet> GetSelectedProductSets()
    {
      // A product set is added once if any of its instances is Selected or SelectedFixed; the
      // break stops a set with several selected instances from being added twice, and the order
      // follows the definition list sorted during first-run initialization.
      List<DsProductSet> productSetsToInstall = new List<DsProductSet>();
      foreach (DsProductSet curProductSet in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
      {
        foreach (DsProductSetInstance curProductSetInstance in curProductSet.DsProductSetInstances)
        {
          if ((SelectionStateEnum.Selected == curProductSetInstance.SelectionState) ||
              (SelectionStateEnum.SelectedFixed == curProductSetInstance.SelectionState))
          {
            productSetsToInstall.Add(curProductSet);
            Logger.Instance.LogTraceMessage($"Added set with UniqueProductSetName: <{curProductSet.UniqueProductSetName}>, InstanceId: <{curProductSetInstance.InstanceId}>, SelectionState: {curProductSetInstance.SelectionState}");
            break;
          }
        }
      }

      return productSetsToInstall;
    }
  }
}
