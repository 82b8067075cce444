/*
 * Drives the closing phases of a Master Setup run for a session whose InstallSession is already
 * loaded. A test pass walks the bootstrapper sessions, reports progress through events and calls
 * the matching Generate... method for each product. PerformPostInstallCommands asks for or
 * schedules a shutdown or reboot and sets the CanShutDownMachineAtFinish, UserReboot and
 * CanUninstallMasterSetupAtFinish flags. UninstallMasterSetup reads the first two of those flags
 * to choose how to remove the local copy, so it gives the intended result only after the
 * post-install step has run. CheckRunningPrograms loads an executable list and, with the two
 * private Ask helpers, gets conflicting programs closed before setup continues.
 */
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Base.Release;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.InstallationManager;
using torneTec.SetupGen.MasterSetup.Helper.Registry;
using torneTec.SetupGen.MasterSetup.Helper.RunningPrograms;
using Tornetec.SetupGen.Logging;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Error = torneTec.SetupGen.MasterSetup.Helper.Errors.DsErrorState;
using Message = torneTec.SetupGen.MasterSetup.Base.Properties.Resources;
using Path = System.IO.Path;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
  using InstallationManager = torneTec.SetupGen.MasterSetup.Helper.InstallationManager.InstallationManager;
  /// <summary>
  /// This Class Holds the Master Setup Session
  /// used to read, write CmdLine Parameters
  /// used to control Master Setup Execution state
  /// </summary>
  public partial class MasterSetupSession : MsEvents, IMasterSetupSession
  {
    /// <summary>
    /// Test Session.
    /// </summary>
    /// <returns>0 = success, 1 = error, 2 = file not found</returns>
    internal int TestPerformBootStrapper()
    {
      // assume success
      int retVal = 0;
      // Returns 1 when the session list is null or empty, 2 on FileNotFoundException, 1 on any
      // other exception, and 0 otherwise, including when the user cancels partway through the
      // loop.
      Logger.Instance.LogTraceMessage("Performing BootStrapper.");
      try
      {
        if (InstallSession.DsBootStrapperSessions == null)
        {
          Logger.Instance.LogErrorMessage("No DsBootStrapperSessions found.");
          return 1;
        }

        if (InstallSession.DsBootStrapperSessions.Count < 1)
        {
          Logger.Instance.LogErrorMessage("DsBootStrapperSessions are empty.");
          return 1;
        }

        // Any abort flag already set when this pass starts is raised to 2, which marks a cancel
        // that arrived after execution began.
        if (GetAbortedFlag() > 0)
        {
          SetAbortedFlag(2); // Flag BootStrapper cancelled after execution has been started
        }

        // Installation/Analyzing/Testing Progress
        int actProduct = 0;
        foreach (DsBootStrapperSession session in InstallSession.DsBootStrapperSessions)
        {
          // Analyzing|Installing|Repairing|Uninstalling|Modifying {0}/{1}...
          string displayName = ((DsSetupBase)InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode]).SetupInfoXml.DisplayName;
          // A user cancel is checked before each product, so the current product is skipped. The
          // method returns 0 without raising the sequence-ended or reboot events.
          if (SessionState == InstallStateEnum.CancelledUser)
          {
            Logger.Instance.LogWarningMessage("Installation aborted by user.");
            return 0;
          }

          actProduct++;
          // True is passed only when the session count equals actProduct + 1. With 3 sessions,
          // that is only the second product; the first and third products get false.
          if (InstallSession.DsBootStrapperSessions.Count().CompareTo(actProduct + 1) == 0)
          {
            RaiseInstallationSequenceDisableAbort(new ValueEventArgs(true));
          }
          else
          {
            RaiseInstallationSequenceDisableAbort(new ValueEventArgs(false));
          }

          // Any action that the switch does not name, including None, keeps the "Analyzing" label.
          string action = "Analyzing";
          switch (session.BsInstallAction)
          {
            case BsInstallActionEnum.Install:
              action = "Installing";
              break;
            case BsInstallActionEnum.Modify:
              action = "Modifying";
              break;
            case BsInstallActionEnum.Repair:
              action = "Repairing";
              break;
            case BsInstallActionEnum.Uninstall:
              action = "Uninstalling";
              break;
          }

          // update status bar prefix Status: and add current progress to head of string
          string installationStep = string.Format("TEST_{0} {1} ({2}/{3})", action, displayName, actProduct, InstallSession.DsBootStrapperSessions.Count);
          // Produces a status text such as "TEST_Installing Foo (2/3)" for the second of three
          // sessions.
          RaiseInstallationStepChangedBase(new ValueEventArgs(installationStep));
          Logger.Instance.LogTraceMessage(string.Format("{0} BsInstallAction: {1}", session.MainProductCode, session.BsInstallAction));

          // A session with no action still shows its status line and waits the same 5 seconds as
          // the other products before moving on.
          if (BsInstallActionEnum.None == session.BsInstallAction)
          {
            Thread.Sleep(5000);
            continue;
          }

          if (session.BsInstallAction == BsInstallActionEnum.Install)
          {
            string logmsg = "Start install of: " + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].ProductSubFolderDvd;
            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].GenerateBootStrapperArgumentLineInstall(MsCmdLineStates.Logfolder);
            Logger.Instance.LogTraceMessage(logmsg);
            Console.WriteLine(logmsg);
          }
          else if (BsInstallActionEnum.Modify == session.BsInstallAction)
          {
            string logmsg = "Start modify of: " + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].ProductSubFolderDvd;
            // The ARP entry is opened by the instance GUID in braces format, upper-cased. The
            // Modify, Repair and Uninstall branches all need its UninstallString.
            ArpMainEntry arpMainEntry = new ArpMainEntry(session.InstanceGuid.ToString("B").ToUpper());
            if (string.IsNullOrEmpty(arpMainEntry.UninstallString))
            {
              Logger.Instance.LogWarningMessage("No ARP Uninstall String found for Modify <" + session.InstanceGuid.ToString("B").ToUpper() + ">");
              // Skipping here also skips the 5-second pause at the end of the loop body, so a
              // product without an ARP entry is passed over at once.
              continue;
            }

            // Modify and Repair pass both the ARP uninstall string and the instance GUID.
            // Uninstall passes only the uninstall string.
            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].GenerateBootStrapperArgumentLineModify(arpMainEntry.UninstallString, session.InstanceGuid, MsCmdLineStates.Logfolder);
            Logger.Instance.LogTraceMessage(logmsg);
            Console.WriteLine(logmsg);
          }
          else if (BsInstallActionEnum.Repair == session.BsInstallAction)
          {
            string logmsg = "Start repair of: " + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].ProductSubFolderDvd;
            ArpMainEntry arpMainEntry = new ArpMainEntry(session.InstanceGuid.ToString("B").ToUpper());
            if (string.IsNullOrEmpty(arpMainEntry.UninstallString))
            {
              Logger.Instance.LogWarningMessage("No ARP Uninstall String found for Repair: <" + session.InstanceGuid.ToString("B").ToUpper() + ">");
              continue;
            }

            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].GenerateBootStrapperArgumentLineRepair(arpMainEntry.UninstallString, session.InstanceGuid, MsCmdLineStates.Logfolder);
            Logger.Instance.LogTraceMessage(logmsg);
            Console.WriteLine(logmsg);
          }
          else if (BsInstallActionEnum.Uninstall == session.BsInstallAction)
          {
            string logmsg = "Start uninstall of: " + InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].ProductSubFolderDvd;
            ArpMainEntry arpMainEntry = new ArpMainEntry(session.InstanceGuid.ToString("B").ToUpper());
            if (string.IsNullOrEmpty(arpMainEntry.UninstallString))
            {
              Logger.Instance.LogWarningMessage("No ARP Uninstall String found for Uninstall <" + session.InstanceGuid.ToString("B").ToUpper() + ">");
              continue;
            }

            InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[session.MainProductCode].GenerateBootStrapperArgumentLineUninstall(arpMainEntry.UninstallString, MsCmdLineStates.Logfolder);
            Logger.Instance.LogTraceMessage(logmsg);
            Console.WriteLine(logmsg);
          }

          // The fixed 5-second pause after each handled product paces the progress shown through
          // the step-changed events.
          Thread.Sleep(5000);
        }
        RaiseInstallationStepChangedBase(new ValueEventArgs(Message.MasterSetupSession_PerformBootStrapper_torneTec_Setup_has_finished_));
        // Any positive result from the pending-reboot check raises the reboot-required event
        // before the sequence is reported as a success.
        int rebootCheck = RebootRequired.CheckIsPreviousRebootRequiredEx();
        if (rebootCheck > 0)
        {
          RaiseInstallationRebootRequired();
        }
        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Success));
      }
      catch (FileNotFoundException ex)
      {
        Logger.Instance.LogErrorMessage(string.Format("Could not run Setup! Reason: {0}", ex));
        return 2;
      }
      catch (Exception ex)
      {
        Logger.Instance.LogErrorMessage(string.Format("Could not run Setup! Reason: {0}", ex));
        return 1;
      }

      return retVal;
    }

    #region Methods: PerformPostInstallCommands
    /// <summary>
    /// Perform Setup and Shutdown Action which occur after setup has finished.
    /// </summary>
    public void PerformPostInstallCommands()
    {
      // Nothing is done for config-only or test runs, or when no ready install session exists.
      if (MsCmdLineStates.Configonly || MsCmdLineStates.Test || InstallSession == null || !InstallSession.Ready)
      {
        return;
      }

      Logger.Instance.LogTraceMessage("Performing PerformPostInstallCommands.");
      // The shutdown branch handles a shutdown requested through the global user input. The else
      // branch only reacts to a pending reboot.
      if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished)
      {
        if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager)
        {
          // The installation manager is not started here. A RunOnce key is written for it instead,
          // since the machine is about to shut down.
          InstallationManager.CreateInstallationManagerRunOnceKey();
        }

        // Cancel is the default, so an interactive run with no UI application falls through to the
        // discard branch and clears the shutdown request.
        var messageBoxResult = (int)MessageBoxResult.Cancel;
        if (MsCmdLineStates.Unattended)
        {
          // Do this action without asking when starting with /unattended
          messageBoxResult = (int)MessageBoxResult.OK;
        }
        else
        {
          if (DsUiDispatcher.HasApplication)
          {
            // The dialog is shown on the UI thread through the dispatcher, and its result is
            // compared as an int.
            messageBoxResult = (int)DsUiDispatcher.Invoke(() => DsModernDialog.ShowMessage(59, Message.MasterSetupSession_PerformPostInstallCommands_Shutdown_counter));
          }
        }

        // The local Master Setup may be removed at finish only after an uninstall in which every
        // bootstrapper completed. The same rule is repeated in the reboot branch below.
        if (InstallStateEnum.Uninstall == SessionState && !UninstallBootStrapperIncomplete)
        {
          CanUninstallMasterSetupAtFinish = true;
        }

        if ((int)MessageBoxResult.OK == messageBoxResult)
        {
          InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = true;
          Logger.Instance.LogTraceMessage("User confirmed shutdown or timer timeout reached.");
          Logger.Instance.LogTraceMessage("Prepare Shutting down...");
          // CanShutDownMachineAtFinish later makes UninstallMasterSetup mark its files for
          // deletion after reboot instead of starting the removal batch.
          CanShutDownMachineAtFinish = true;

          if (DsUiDispatcher.HasApplication)
          {
            // Shutting down the UI dispatcher ends the application loop, which lets the shutdown
            // proceed.
            DsUiDispatcher.Shutdown();
          }
        }
        else
        {
          Logger.Instance.LogTraceMessage("User discarded shutdown.");
          InstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = false;
        }
      }
      else
      {
        // query and remark if reboot is required
        int rebootCheck = RebootRequired.CheckIsPreviousRebootRequiredEx();
        // A result of 0 means no reboot is pending, so the installation manager GUI can be started
        // right away.
        if (rebootCheck == 0)
        {
          if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager)
          {
            InstallationManager.StartInstallationManagerGui();
          }
        }
        else
        {
          if (InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager)
          {
            InstallationManager.CreateInstallationManagerRunOnceKey();
          }

          string rebootMsg = Message.To_finish_the_torneTec_Setup__you_need_to_restart_your_computer_;
          string rebootmsgLogHint = Message.User_needs_to_reboot_computer_before_continuing;
          // A result of 2 selects the messages that tell the user to restart as admin. Any other
          // positive value uses the plain restart text.
          if (2 == rebootCheck)
          {
            rebootMsg = Message.To_finish_the_torneTec_Setup__you_need_to_restart_your_computer_as_admin;
            rebootmsgLogHint = Message.User_needs_to_reboot_computer_before_continuing_as_admin;
          }

          if (!MsCmdLineStates.Unattended)
          {
            Logger.Instance.LogTraceMessage("Ask user for reboot.");
            var messageBoxResult = (int)MessageBoxResult.Cancel;
            if (DsUiDispatcher.HasApplication)
            {
              // The reboot question uses OK/Cancel. With no UI application the result stays Cancel
              // and the warning is only logged.
              messageBoxResult = (int)DsUiDispatcher.Invoke(() => DsModernDialog.ShowMessage(rebootMsg, Message.torneTec_Setup, MessageBoxButton.OKCancel, false));
            }

            if (messageBoxResult == (int)MessageBoxResult.OK)
            {
              Logger.Instance.LogTraceMessage("User confirmed reboot.");
              Logger.Instance.LogTraceMessage("preparing for reboot when installation dialog was closed.");
              RaiseInstallationUserWantsReboot();
              // UserReboot, like CanShutDownMachineAtFinish, makes UninstallMasterSetup defer file
              // deletion until the reboot.
              UserReboot = true;
            }
            else
            {
              // user discarded reboot do something to log
              Logger.Instance.LogWarningMessage(rebootmsgLogHint);
            }
          }
          else
          {
            Logger.Instance.LogWarningMessage(rebootmsgLogHint);
            // In unattended mode the reboot is automatic unless --noreboot was given. Either way
            // the hint is logged as a warning first.
            if (MsCmdLineStates.NoReboot)
            {
              Logger.Instance.LogWarningMessage("Reboot discarded by commandline option --noreboot!");
              // no reboot
            }
            else
            {
              // if no restart ist discaded perform auto restart after selection back window has been closed
              Logger.Instance.LogTraceMessage("Performing automatic Reboot after installation.");
              RaiseInstallationUserWantsReboot();
              UserReboot = true;
            }
          }
        }

        if (InstallStateEnum.Uninstall == SessionState && !UninstallBootStrapperIncomplete)
        {
          CanUninstallMasterSetupAtFinish = true;
        }
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// query the Windows registry for the uninstallation information
    /// a particular MSI. Get the Path for the us further. Concatenate the
    /// path to a delivered DvD path form the install session
    /// May throw exception (MsExceptionsConverter, IndexOutOfRangeException)
    /// </summary>
    /// <param name="mpc">main product code <GUID></param>
    /// <returns>String containing the Path of the product</returns>
    public string QueryDvdFolderNameByMpc(Guid mpc)
    {
      // FindIndex returns the first setup whose MainProductCode matches, so with duplicate entries
      // only the first one's DvdFolder is used.
      int idx =
        InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups.FindIndex(
          e => e.MainProductCode.Equals(mpc));
      if (idx < 0)
      {
        // An unknown code gives an index below zero. It is reported as an IndexOutOfRangeException
        // rather than returning null.
        throw new
            IndexOutOfRangeException($"Unknown MAINPRODUCTCODE: {mpc}! User Input data not found in <" +
                                     "DsReleaseDvd.DsReleaseDvDConfig.MsiSetups> for: " + mpc);
      }

      return InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups[idx].DvdFolder;
    }

    /// <summary>
    /// Remove the Release APR entry from registry.
    /// ! May throw exception RegistryKeyNotFoundException
    /// </summary>
    /// <returns></returns>
    public bool RemoveReleaseArp()
    {
      Logger.Instance.LogTraceMessage("Removing Release ARP: " + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId);
      // The ARP entry to remove is identified only by the DvdId of the release DVD config.
      return ReleaseArp.RemoveReleaseDvdArp(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId);
    }

    /// <summary>
    /// Remove local copy of Master Setup in our application data folder.
    /// may throw an Exception (SecurityException, UnauthorizedAccessException,
    /// PathTooLongException, IOException, ArgumentNullException, ArgumentException
    /// </summary>
    /// <returns></returns>
    public bool UninstallMasterSetup()
    {
      // Returns false without deleting anything when either location check fails. Otherwise it
      // returns true, and exceptions from file work outside the deferred-delete try block reach
      // the caller.
      bool retVal = true;

      // Both trailing backslashes and the platform separator are trimmed, so "C:\X\" and "C:\X"
      // compare as equal ignoring case.
      string runningDir = AppDomain.CurrentDomain.BaseDirectory;
      // remove possible trails
      runningDir = runningDir.TrimEnd(new char[]
      {
        '\\', Path.DirectorySeparatorChar
      });

      // remove possible trails
      string installationDir = InstallSession.MasterSetupTargetDir.TrimEnd(new char[]
      {
        '\\', Path.DirectorySeparatorChar
      });

      // did we call same folder as we installed?
      if (!runningDir.Equals(installationDir, StringComparison.OrdinalIgnoreCase))
      {
        // The check ensures this removal only deletes the folder this Master Setup was installed
        // to, not a copy run from elsewhere.
        Logger.Instance.LogErrorMessage(
          "Executable path of calling torneTec Master Setup <" + runningDir +
          "> does not match stored MasterSetupTargetDir: <" + installationDir + ">");
        Error.IncrementErrorCount();
        return false;
      }

      // did we call same dvdId as we installed?
      if (-1 ==
          runningDir.IndexOf(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId,
            StringComparison.OrdinalIgnoreCase))
      {
        // As a second guard, the running path must also contain the DvdId of the loaded release,
        // compared ignoring case.
        Logger.Instance.LogErrorMessage(
          "Executable path of calling torneTec Master Setup <" + runningDir +
          "> does not contain correct DvdId: <" + InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId + ">");
        Error.IncrementErrorCount();
        return false;
      }

      // The removal batch is placed in the parent folder, outside the directory it deletes, so it
      // can remove that directory and then itself.
      DirectoryInfo directoryInfo = new DirectoryInfo(runningDir);

      // delete a removal batch file left over from a previous run
      string removalBatFilePath = directoryInfo.Parent.FullName + @"\ClearUpdSPACEMasterSetup.bat";
      // A stale batch from an earlier run is deleted before either removal path continues.
      if (System.IO.File.Exists(removalBatFilePath))
      {
        System.IO.File.Delete(removalBatFilePath);
      }

      if (CanShutDownMachineAtFinish || UserReboot)
      {
        // remark for deletion after reboot
        Logger.Instance.LogTraceMessage("Remark local installed Master Setup files for deletion after reboot: <" +
                                        directoryInfo.FullName + ">");
        try
        {
          // When a shutdown or reboot is coming, deletion is deferred to the reboot. A failure
          // here is only logged and does not change the true return value.
          Filesystem.DeleteDirectoryRecursiveAfterReboot(directoryInfo, true);
        }
        catch (Exception e)
        {
          // Catch Exception. Only Log Exception.
          Logger.Instance.LogWarningMessage(e.Message);
          // ignore error when trying to delete files.
        }
      }
      else
      {
        // create small batch file to remove local Master Setup recursively after finish
        // percent signs are doubled so batch does not expand them as variables
        string batchDirPath = directoryInfo.FullName.Replace("%", "%%");
        // The path used by the batch's own del line is escaped the same way. The file itself is
        // still created and started from the unescaped path.
        string batchFilePath = removalBatFilePath.Replace("%", "%%");
        using (StreamWriter sw = System.IO.File.CreateText(removalBatFilePath))
        {
          // Moves the batch's working directory up two levels before anything else runs.
          sw.WriteLine("cd..\\..");
          sw.WriteLine("@echo off"); // no command echo visible
          // The first delay gives this process time to exit before the first rd attempt.
          sw.WriteLine("timeout /T 4");
          sw.WriteLine("set /a count=0");
          sw.WriteLine(":Repeat");
          sw.WriteLine("timeout /T 2");
          sw.WriteLine("rd /S /Q \"" + batchDirPath + "\"");
          sw.WriteLine("set /a count=%count% + 1");
          // The retry loop runs at most 120 times, with about 2 seconds per try plus the rd, so it
          // stops after roughly four minutes even if the folder stays locked.
          sw.WriteLine("if \"%count%\" == \"120\" goto exit");
          sw.WriteLine("if exist \"" + batchDirPath + "\" goto Repeat");
          sw.WriteLine(":exit");
          // The batch deletes itself last, whether or not the directory removal succeeded.
          sw.WriteLine("del /F \"" + batchFilePath + "\"");
        }

        Process removalBatProcess = new Process();
        removalBatProcess.StartInfo.FileName = removalBatFilePath;
        removalBatProcess.StartInfo.CreateNoWindow = true;
        removalBatProcess.StartInfo.UseShellExecute = false;
        Logger.Instance.LogTraceMessage("Removing local Master Setup files");
        // The process is started without a window and not waited for, so removal continues after
        // this method returns true.
        removalBatProcess.Start();
      }
      return retVal;
    }

    /// <summary>
    /// Check Executable List and check that no one is running.
    /// </summary>
    /// <returns></returns>
    public bool CheckRunningPrograms()
    {
      // Returns false when the list file is missing, when the GUI programs stay open in unattended
      // mode or the user cancels, and when GUI-less processes cannot be ended.
      Logger.Instance.LogTraceMessage("Check running programs start");

      // assume success
      bool result = true;

      // use singleton
      if (!System.IO.File.Exists(ExecutableListFile))
      {
        // The same text is logged and shown, and the dialog also offers the current log path.
        StringBuilder errorMessage = new StringBuilder();
        errorMessage.AppendLine("File not found: <" + ExecutableListFile + ">");
        errorMessage.AppendLine();
        errorMessage.AppendLine(Message.Msg_See_log_file_for_details_);
        Logger.Instance.LogErrorMessage(errorMessage.ToString());
        // show dialog.
        if (!MsCmdLineStates.Unattended && DsUiDispatcher.HasApplication)
        {
          DsUiDispatcher.Invoke(() => DsModernDialog.ShowMessage(errorMessage.ToString(), DsBasicInformation.CurrentLogPath, Message.torneTec_Setup, MessageBoxButton.OK));
        }

        Error.IncrementErrorCount();
        return false;
      }

      // The manager is a shared singleton, so the conflict lists read below are whatever its
      // ReadListOfExecutables call filled in.
      RunningProgramsManager runningProgsMgr = RunningProgramsManager.Instance;
      try
      {
        // A failed read does not return at once. Result is set false and the conflict checks below
        // still run.
        runningProgsMgr.ReadListOfExecutables(ExecutableListFile);
      }
      catch (Exception e)
      {
        {
          Logger.Instance.LogErrorMessage(e.Message);
          Error.IncrementErrorCount();
          StringBuilder errorMessage = new StringBuilder();
          errorMessage.AppendLine("File cannot be loaded:");
          errorMessage.AppendLine(ExecutableListFile);
          errorMessage.AppendLine();
          errorMessage.AppendLine("torneTec Setup aborts!");
          Logger.Instance.LogErrorMessage(errorMessage.ToString());
          // show dialog.
          if (!MsCmdLineStates.Unattended && DsUiDispatcher.HasApplication)
          {
            DsUiDispatcher.Invoke(() => DsModernDialog.ShowMessage(errorMessage.ToString(), Message.torneTec_Setup, MessageBoxButton.OK, false));
          }
        }
        Error.IncrementErrorCount();
        result = false;
      }

      // In unattended mode, open GUI programs cannot be confirmed by a user, so they always fail
      // the check after being logged.
      if (runningProgsMgr.ConflictingGuiPrograms.Any())
      {
        // prepare logging
        foreach (string guiPrg in runningProgsMgr.ConflictingGuiPrograms)
        {
          Logger.Instance.LogWarningMessage("Close the following program first: " + guiPrg);
        }

        if (!MsCmdLineStates.Unattended)
        {
          result = AskCloseRunningPrograms(runningProgsMgr);
        }
        else
        {
          result = false;
        }
      }

      // The GUI-less pass only runs when the GUI programs are no longer blocking.
      if (result)
      {
        while (runningProgsMgr.ConflictingGuiLessPrograms.Any())
        {
          // do not hard kill. send close request first
          result = runningProgsMgr.KillConflictingGuilessPrograms();
          // If processes remain after the first close request, the code waits 4 seconds and sends
          // one more request before asking the user.
          if (runningProgsMgr.ConflictingGuiLessPrograms.Any())
          {
            // wait a short moment it might be shutting down
            Thread.Sleep(4000);
            // retry to send close request
            result = runningProgsMgr.KillConflictingGuilessPrograms();
          }

          // process might be hanging. ask to kill.
          if (runningProgsMgr.ConflictingGuiLessPrograms.Any())
          {
            // Interactively, OK in the terminate dialog starts another round of close requests,
            // and Cancel leaves the loop. Unattended runs can only give up.
            if (!MsCmdLineStates.Unattended)
            {
              if (!AskTerminateGuilessPrograms(runningProgsMgr))
              {
                break;
              }
            }
            else
            {
              // in unattended mode setup can only abort
              result = false;
              break;
            }
          }
        }
      }

      Logger.Instance.LogTraceMessage("Check running programs end");
      return result;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Asks the User to close the conflicting running programs.
    /// </summary>
    /// <param name="runningProgsMgr"></param>
    /// <returns>false if the user clicked Cancel otherwise true</returns>
    private bool AskCloseRunningPrograms(RunningProgramsManager runningProgsMgr)
    {
      // assume success
      bool result = true;

      // Build message
      var elemMessage = new StringBuilder();
      // The program list is built once before the loop, so the dialog keeps listing the programs
      // that were open when it was first shown.
      elemMessage.Append(Message.MasterSetupSession_AskCloseRunningPrograms_Close_the_following_programs_first_);
      elemMessage.AppendLine();
      elemMessage.AppendLine();
      foreach (string program in runningProgsMgr.ConflictingGuiPrograms)
      {
        elemMessage.AppendLine(program);
      }

      // The dialog is repeated every 4 seconds for as long as the manager still reports
      // conflicting GUI programs. An empty list on entry returns true without showing anything.
      while (runningProgsMgr.ConflictingGuiPrograms.Any())
      {
        var messageBoxResult = MessageBoxResult.Cancel;
        // Without a current WPF application the result stays Cancel, so the method returns false
        // at once.
        if (Application.Current != null)
        {
          messageBoxResult = Application.Current.Dispatcher.Invoke(() => DsModernDialog.ShowMessage(elemMessage.ToString(), Message.torneTec_Setup, MessageBoxButton.OKCancel, false));
        }
        if (messageBoxResult == MessageBoxResult.Cancel)
        {
          result = false;
          break;
        }

        // wait  4 seconds
        Thread.Sleep(4000);
      }

      return result;
    }

    /// <summary>
    /// Ask to Terminate Running GUI less programs
    /// </summary>
    /// <param name="runningProgsMgr"></param>
    /// <returns>true = continue, false = user cancelled</returns>
    private bool AskTerminateGuilessPrograms(RunningProgramsManager runningProgsMgr)
    {
      // assume success
      bool result = true;
      // Build message
      var elemMessage = new StringBuilder();
      elemMessage.Append(Message.MasterSetupSession_AskTerminateRunningProcesses);
      elemMessage.AppendLine();
      elemMessage.AppendLine();
      foreach (string program in runningProgsMgr.ConflictingGuiLessPrograms)
      {
        elemMessage.AppendLine(program);
      }
      // The list is logged before the hint is appended, so the log holds only the header and
      // program names.
      Logger.Instance.LogWarningMessage(elemMessage.ToString());

      elemMessage.AppendLine();
      elemMessage.AppendLine(Message.MasterSetupSession_AskTerminateRunningProcesses_Hint);
      // With no GUI-less conflicts left, no dialog is shown and true is returned.
      if (runningProgsMgr.ConflictingGuiLessPrograms.Any())
      {
        var messageBoxResult = MessageBoxResult.Cancel;
        if (Application.Current != null)
        {
          messageBoxResult = Application.Current.Dispatcher.Invoke(() => DsModernDialog.ShowMessage(elemMessage.ToString(), Message.torneTec_Setup,
                                                                                                    MessageBoxButton.OKCancel, false));
        }
        // Cancel, or having no current application, returns false, which ends the termination loop
        // in CheckRunningPrograms.
        if (messageBoxResult == MessageBoxResult.Cancel)
        {
          result = false;
        }
      }

      return result;
    }
    #endregion
  }
}
