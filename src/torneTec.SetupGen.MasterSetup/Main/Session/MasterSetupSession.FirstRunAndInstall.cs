/*
 * Runs the first-run start-up checks and the main install sequence of the master setup session.
 * MasterSetupFirstRun initializes entities, default input and compatibility flags, rejects
 * unsupported update-setup configurations, can load an unattended ini file and then marks features
 * with fixed target directories. DoInstall either runs pre-installations (plain Install) or saves
 * the session, then runs the product installations and saves the session again. It raises the step
 * and end events, and on every exit cleans temporary config files, the repair node and an empty
 * registry key. On the success path it can uninstall older master setups and run post-install
 * commands; FindBlockedPathsBySelection and SwitchLogFolder are helpers for target-path checks and
 * log relocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.DsFileVersion;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.LogFiles;
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.Helpers.Repair;
using Microsoft.Win32;
using CommandLine;
using Tornetec.SetupGen.Logging;
using System.IO;
using Environment = System.Environment;
using Application = System.Windows.Application;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Properties = torneTec.SetupGen.MasterSetup.Base.Properties;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        /// <summary>
        /// Moves the log files written under the temp folder "torneTecMasterSetup" to the session's
        /// final logging directory and makes that directory the current log path. Without an
        /// install session, or when the final directory is null or empty, it returns and the logs
        /// stay in temp.
        /// </summary>
        private void SwitchLogFolder()
        {
            if (InstallSession == null)
            {
                return;
            }

            string finalDir = InstallSession.GetFinalMsLoggingDir();
            if (string.IsNullOrEmpty(finalDir))
            {
                return;
            }
            // Move files from %temp%\torneTecMasterSetup 
            InstallSession.InstallSessionFinalLogDir = finalDir;
            string srcDir = Path.Combine(Path.GetTempPath(), "torneTecMasterSetup");
            // The final directory is stored on the session before the move, and CurrentLogPath is
            // switched only after the files have been moved, so later log writes go to the new
            // folder.
            DsLogFile.MoveLogFiles(srcDir, InstallSession.InstallSessionFinalLogDir);
            DsBasicInformation.CurrentLogPath = InstallSession.InstallSessionFinalLogDir;
            // Only the extra log-path registration is guarded. An exception there is written as a
            // trace message and swallowed, so the moved logs and the new CurrentLogPath stay in
            // effect.
            try
            {
                if (!string.IsNullOrEmpty(MsCmdLineStates.Logfolder))
                {
                    // Runs only when a log folder was passed on the command line; the session's
                    // execution time is passed along with both folders.
                    DsLogFile.AddLogfilePath(InstallSession.InstallSessionFinalLogDir, MsCmdLineStates.Logfolder, InstallSession.ExecutionTime);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogTraceMessage(ex.Message);
            }
        }

        /// <summary>
        /// Runs its start-up steps in a fixed order and returns false at the first step that fails.
        /// Each later step relies on the earlier ones, for example the DVD configuration read
        /// through InstallSession.
        /// </summary>
        private bool MasterSetupFirstRun()
        {
            // finished is overwritten by each step. A failed step returns at once, so the value
            // returned at the end is always true.
            bool finished = true;

            Logger.Instance.LogTraceMessage(Properties.Resources.Statustext_Initializing);
            Console.WriteLine(Properties.Resources.Statustext_Initializing);

            //
            // Init entities
            //
            finished = InitEntitiesFirstRun();
            Logger.Instance.LogTraceMessage("Initializing torneTec Setup");
            if (!finished)
            {
                string msg = "Could not initialize torneTec Setup! torneTec Setup aborts.";
                Logger.Instance.LogErrorMessage(msg);
                return false;
            }

            // The assignment inside the following condition stores each step's result in finished
            // and tests it in one expression.
            Logger.Instance.LogTraceMessage("Initializing default input data");
            //
            // Set initial master setup input
            //
            if (!(finished = PrepareInitialUserInput()))
            {
                Logger.Instance.LogErrorMessage("Could not Initialize default input data! torneTec Setup aborts.");
                return false;
            }

            Logger.Instance.LogTraceMessage("Initializing compatibility flags");
            if (!(finished = SetCompatibilityFlags()))
            {
                Logger.Instance.LogErrorMessage("Could not Initialize compatibility flags! torneTec Setup aborts.");
                return false;
            }

            // Check File DVDInfo.xml for <UpdateSetup> and more than 1 BootStrapper Setup available
            // This is not supported! Show Message and abort
            if (InstallSession.DsReleaseDvd.DsReleaseDvDConfig.UpdateSetup)
            {
                // An update setup may carry only one MSI/bootstrapper setup. For example, with two
                // entries in MsiSetups the message reads "Found 2 setups in DVDInfo.xml..." and
                // first-run fails.
                if (InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups.Count > 1)
                {
                    string msg = string.Format("Found {0} setups in DVDInfo.xml.\nSetup of type <UpdateSetup> is only allowed for DL Packages with 1 single BootStrapper Setup!",
                        InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MsiSetups.Count);
                    Logger.Instance.LogErrorMessage(msg);
                    // The dialog is shown only when a WPF application exists and is marshalled
                    // through the dispatcher. Without a UI the error goes only to the log.
                    if (DsUiDispatcher.HasApplication)
                    {
                        DsUiDispatcher.Invoke(() =>
                            DsModernDialog.ShowMessage(msg, Properties.Resources.torneTec_Setup, System.Windows.MessageBoxButton.OK, false));
                    }
                    return false;
                }
            }

            // Applies only to installing an update setup. A non-empty key name from
            // FindNewerGrVersionInstalled means a newer version is present, so the run aborts
            // after logging the formatted resource message, which receives the key name twice.
            if (MsCmdLineStates.Install && InstallSession.DsReleaseDvd.DsReleaseDvDConfig.UpdateSetup)
            {
                var update_rootkey = FindNewerGrVersionInstalled();
                if (!string.IsNullOrEmpty(update_rootkey))
                {
                    string message = string.Format(Properties.Resources.MasterSetupSession_MasterSetupFirstRun_, update_rootkey, update_rootkey);
                    Logger.Instance.LogErrorMessage(message);
                    return false;
                }
            }


            //
            // Check if cmd-line informs to unattended processing
            // If so, load unattended Master Setup ini-File
            //
            if (!string.IsNullOrWhiteSpace(MsCmdLineStates.LoadFileName))
            {
                // A load file given on the command line must be read successfully; otherwise
                // first-run fails.
                Logger.Instance.LogTraceMessage(Properties.Resources.Reading_unattended_configuration_file);
                Console.WriteLine(Properties.Resources.Reading_unattended_configuration_file);
                finished = ReadMasterSetupUnattendedIniFile(MsCmdLineStates.LoadFileName);
                if (!finished)
                {
                    Logger.Instance.LogErrorMessage("Could not initialize configuration data! torneTec Setup aborts.");
                    return false;
                }

                // Products are selected from the loaded data only in unattended mode. The two
                // recorded-data flags below are set whenever a load file was read, unattended or
                // not.
                if (MsCmdLineStates.Unattended)
                {
                    SelectProductsByUnattendedData(SessionState);
                }
                UseRecordedDataProductSetSelection = true;   // loaded from config file
                UseRecordedDataRunIm = true;
            }

            // Set target dirs
            SetFixedTargetDir();
            // Marks feature target directories as fixed before returning true.
            return finished;
        }

        /// <summary>
        /// Returns, keyed by product set instance UiName, the target directories that already exist
        /// and are not empty. Only products that do not force their target dir are checked, and
        /// only those whose bootstrapper ARP entry exists while its registry key does not. An empty
        /// dictionary means nothing blocks the selection.
        /// </summary>
        public Dictionary<string, List<string>> FindBlockedPathsBySelection(IEnumerable<DsProductSet> objProductSets)
        {
            Dictionary<string, List<string>> problematicInstallations = new Dictionary<string, List<string>>();

            //all product set instances in installation state
            var psInstances = new List<DsProductSetInstance>();

            // In the filter below, && binds tighter than ||. An instance is taken when its UI
            // action state is Unchanged, or when it is UninstallAndInstall and its default action
            // state is Install.
            Logger.Instance.LogTraceMessage("Searching existing target paths");
            //get all selected product set instances
            psInstances.AddRange(objProductSets
                .SelectMany(dsProductSet => dsProductSet.DsProductSetInstances, (dsProductSet, pi) => new { dsProductSet, pi })

                .Where((d) => d.pi.UiActionState.Equals(InstallationActionStateEnum.Unchanged) ||
                              d.pi.UiActionState.Equals(InstallationActionStateEnum.UninstallAndInstall)
                              && d.pi.UiActionDefaultState.Equals(InstallationActionStateEnum.Install)
                ).Select((d) => d.pi));


            // Test, if path exists for product set instances to be installed
            // if yes, take uipath, otherwise use default targetdir (Products are installed there)
            Dictionary<string, DsUIProduct> pathToProduct = new Dictionary<string, DsUIProduct>();
            foreach (var psInstance in psInstances)
            {
                foreach (DsUIProduct p in psInstance.Products)
                {
                    Logger.Instance.LogTraceMessage(string.Format("UiName: {0}: CpForceTargetdir {1}", p.UiName, p.CpForceTargetdir));
                    // Products without an entry for TransformedMpc in BootStrapperArpEntries are
                    // skipped, so the indexer in the third condition cannot throw a missing-key
                    // error.
                    if (!p.CpForceTargetdir && BootStrapperArpEntries.ContainsKey(p.TransformedMpc) && !BootStrapperArpEntries[p.TransformedMpc].RegKeyExists)
                    {
                        string path = p.UiPath;
                        // An empty UiPath is rebuilt from the global target dir for the bit size.
                        // For example, UiSubFolder "App" with postfix "_2" and bit size "x64"
                        // gives GlobalTargetDirX64\App_2. Any bit size other than exactly "x64"
                        // uses the x86 directory.
                        if (string.IsNullOrEmpty(path))
                        {
                            if (p.UiBitSize.Equals("x64"))
                            {
                                path = Path.Combine(DsBasicInformation.GlobalTargetDirX64, p.UiSubFolder + psInstance.UiInstancePathPostfix);
                            }
                            else
                            {
                                path = Path.Combine(DsBasicInformation.GlobalTargetDirX86, p.UiSubFolder + psInstance.UiInstancePathPostfix);
                            }
                        }
                        pathToProduct[path] = p;

                        // A folder blocks only if it exists and holds at least one top-level file
                        // or subfolder. An existing empty folder is not reported, and Any stops at
                        // the first entry found.
                        if (Directory.Exists(path) && Directory.EnumerateFileSystemEntries(path, "*",SearchOption.TopDirectoryOnly).Any())
                        {
                            // Lists are created on first use per UiName. Instances sharing a
                            // UiName share one list, and a path resolved by several products is
                            // added once per product.
                            if (!problematicInstallations.ContainsKey(psInstance.UiName))
                            {
                                problematicInstallations[psInstance.UiName] = new List<string>();
                            }
                            problematicInstallations[psInstance.UiName].Add(path);
                        }
                    }
                }
            }

            return problematicInstallations;
        }

        /// <summary>
        /// Sets FixedTargetDir on every product feature of every product set instance whose main
        /// product code matches a product setup on the DVD. It becomes true exactly when that
        /// setup's DefaultTargetBaseDir is non-empty; features with no matching setup keep their
        /// current value.
        /// </summary>
        private void SetFixedTargetDir()
        {
            foreach (var psDefinition in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
            {
                foreach (var curProdSetInstance in psDefinition.DsProductSetInstances)
                {
                    foreach (var feat in curProdSetInstance.DsProductFeatures)
                    {
                        // All DVD setup pairs are scanned for each feature and compared with
                        // Equals on the key; if several keys matched, the last match would decide.
                        foreach (var dsProductPair in InstallSession.DsReleaseDvd.DsProductSetupsOnDvd)
                        {
                            if (dsProductPair.Key.Equals(feat.MainProductCode))
                            {
                                feat.FixedTargetDir = !string.IsNullOrEmpty(dsProductPair.Value.SetupInfoXml.DefaultTargetBaseDir);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one install sequence for the given state and returns false on any failure, after
        /// raising the end event and counting the error. The finally block cleans up on every exit.
        /// The update uninstall, global log entry, success event, backup check and post-install
        /// commands run only when the try block completes.
        /// </summary>
        public bool DoInstall(InstallStateEnum state)
        {
            bool finished = true;
            Logger.Instance.LogTraceMessage("MsInstallState is: " + state.ToString());

            // The list is recreated on every call, so instances recorded by a previous run are
            // never reverted again.
            DeselectedPsInstances = new List<DsProductSetInstance>();


            // The event is raised with true before any work starts.
            RaiseInstallationSequenceDisableAbort(new ValueEventArgs(true));

            try
            {
                // Run Pre-Installation
                Instance.SessionState = state;

                // Run preinstallation
                if (InstallStateEnum.Install == state && !MsCmdLineStates.Configonly)
                {
                    // Pre-installations run only for a plain Install outside config-only mode.
                    // Their failure ends the sequence as Failure before any product is installed.
                    RaiseInstallationStepChangedBase(new ValueEventArgs(Properties.Resources.Running_preinstallations));
                    Console.WriteLine(Properties.Resources.Running_preinstallations);
                    if (!PerformPreInstallations())
                    {
                        Logger.Instance.LogErrorMessage("Error performing Pre Installations! torneTec Setup aborts.");
                        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
                        DsErrorState.IncrementErrorCount();
                        return false;
                    }
                }
                else if (InstallStateEnum.Repair != state && InstallStateEnum.Uninstall != state && !MsCmdLineStates.Configonly)
                {
                    // Reached for states other than Install, Repair and Uninstall outside
                    // config-only mode. In Modify, instances that are installed but deselected are
                    // set to InstalledAndSelected for the save below. They are remembered in
                    // DeselectedPsInstances and set back to InstalledAndNotSelected right after a
                    // successful save.
                    if (state == InstallStateEnum.Modify)
                    {
                        foreach (var psDefinition in InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                        {
                            foreach (var psInstance in psDefinition.DsProductSetInstances)
                            {
                                if (psInstance.SelectionState == SelectionStateEnum.InstalledAndNotSelected)
                                {
                                    Logger.Instance.LogTraceMessage("DeselectedPsInstances: Temporary before save: set " + psInstance.UiName + " (" + psInstance.InstanceId + ") to SelectionState: SelectionStateEnum.InstalledAndSelected");
                                    DeselectedPsInstances.Add(psInstance);
                                    psInstance.SelectionState = SelectionStateEnum.InstalledAndSelected;
                                }
                            }
                        }
                    }

                    // Serialize session
                    var allOk = SerializeInstallSession();
                    if (!allOk)
                    {
                        Logger.Instance.LogErrorMessage("Could not serialize install session! torneTec Setup aborts.");
                        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
                        DsErrorState.IncrementErrorCount();
                        return false;
                    }

                    if (state == InstallStateEnum.Modify)
                    {
                        foreach (var psInstance in DeselectedPsInstances)
                        {
                            Logger.Instance.LogTraceMessage("DeselectedPsInstances: Revert after save: " + psInstance.UiName + " (" + psInstance.InstanceId + ") to SelectionState = SelectionStateEnum.InstalledAndNotSelected");
                            psInstance.SelectionState = SelectionStateEnum.InstalledAndNotSelected;
                        }
                    }
                }

                // 3. Do all selected installations
                string statusText = Properties.Resources.Statustext_Running_installations;
                Logger.Instance.LogTraceMessage(statusText);
                Console.WriteLine(statusText);
                RaiseInstallationStepChangedBase(new ValueEventArgs(statusText));
                // The repair node exists only during a repair outside config-only mode; the
                // finally block removes it.
                if (InstallStateEnum.Repair == state && !MsCmdLineStates.Configonly)
                {
                    RepairOptimization.CreateRepairNode();
                }
                // The installation result is kept and checked only after the session has been
                // refreshed and saved again, so the saved state reflects a failed installation
                // too.
                bool installOk = PerformProductInstallations(state);
                if (InstallStateEnum.Repair != state && InstallStateEnum.Uninstall != state && !MsCmdLineStates.Configonly)
                {
                    // When the run was aborted during Modify, the recorded instances are set to
                    // InstalledAndSelected again before the selection state is refreshed.
                    if (GetAbortedFlag() > 0 && state == InstallStateEnum.Modify)
                    {
                        foreach (var psfxh in DeselectedPsInstances)
                        {
                            Logger.Instance.LogTraceMessage("DeselectedPsInstances: Revert after Aborted " + psfxh.UiName + " (" + psfxh.InstanceId + ")");
                            psfxh.SelectionState = SelectionStateEnum.InstalledAndSelected;
                        }
                    }

                    // Refresh selection state
                    RefreshSelectionStateAfterInstall();

                    //
                    // Serialize session
                    //
                    finished = SerializeInstallSession();
                    // A failed second save ends the sequence as Error, not Failure, and still
                    // writes a global log entry with the final log directory.
                    if (!finished)
                    {
                        Logger.Instance.LogErrorMessage("Error serializing install session! torneTec Setup aborts.");
                        DsErrorState.IncrementErrorCount();
                        RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Error));
                        DsGlobalLog.CreateGlobalLogEntry(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '),
                            Properties.Resources.torneTec_Setup, SessionState.ToString(), InstallSession.InstallSessionFinalLogDir);
                        return false;
                    }
                }

                // Reached for every state. A failed installation ends the sequence as Failure and
                // writes the global log entry.
                if (!installOk)
                {
                    RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Failure));
                    DsErrorState.IncrementErrorCount();
                    DsGlobalLog.CreateGlobalLogEntry(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '),
                        Properties.Resources.torneTec_Setup, SessionState.ToString(), InstallSession.InstallSessionFinalLogDir);
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception in the sequence is logged with its stack trace, counted and
                // reported as Error.
                Logger.Instance.LogErrorMessage("Error calling installations! Reason: " + e.Message);
                Logger.Instance.LogErrorMessage(e.StackTrace);
                DsErrorState.IncrementErrorCount();
                RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Error));
                DsGlobalLog.CreateGlobalLogEntry(InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '),
                    Properties.Resources.torneTec_Setup, SessionState.ToString(), InstallSession.InstallSessionFinalLogDir);
                return false;
            }
            finally
            {
                // remove *_config.xml files from Tmp
                Filesystem.DeleteFilesByExtensionName(MsDataDir, "*_config.xml");
                // Called on every exit, including early returns and runs that never created a
                // repair node.
                RepairOptimization.RemoveRepairNode();
                // The 64-bit registry view of HKLM is opened writable. The master setup key is
                // deleted only when it exists and has neither subkeys nor values.
                using (RegistryKey view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey existSubKey = view64.OpenSubKey("SOFTWARE\\torneTec\\torneTec Master Setup", true))
                    {
                        if (existSubKey != null && existSubKey.SubKeyCount == 0 && existSubKey.ValueCount < 1)
                        {
                            // Delete empty subkey
                            view64.DeleteSubKey("SOFTWARE\\torneTec\\torneTec Master Setup");
                        }
                    }
                }
            }
            // Older master setups are removed only for an update setup whose session state is
            // still Install after the installations ran.
            if (InstallSession.DsReleaseDvd.DsReleaseDvDConfig.UpdateSetup && Instance.SessionState == InstallStateEnum.Install)
            {
                Logger.Instance.LogInfoMessage(Properties.Resources.MasterSetupSession_DoInstall_Removing_previous_versions___);

                // call updatesetup process
                RaiseInstallationStepChangedBase(new ValueEventArgs(Properties.Resources.MasterSetupSession_DoInstall_Removing_previous_versions___));
                UninstallOldVersions();
            }

            Console.WriteLine(Properties.Resources.Installation_ended);
            DsGlobalLog.CreateGlobalLogEntry(
                InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' '),
                Properties.Resources.torneTec_Setup, SessionState.ToString(),
                InstallSession.InstallSessionFinalLogDir);
            // Success is raised even for a cancelled session; in that case the aborted event
            // follows after the backup folder check.
            RaiseInstallationSequenceEndedBase(new ValueEventArgs(FinishStateEnum.Success));

            // Backup folder check
            BackupFolderCheck();

            // if Master Setup session was cancelled, call event
            if (SessionState == InstallStateEnum.CancelledUser || SessionState == InstallStateEnum.CancelledError)
            {
                RaiseInstallationSequenceAborted();
            }

            // Counts bootstrapper sessions whose installation was skipped. Post-install commands
            // run only when none was skipped, RunPostInstall is set and the session was not
            // cancelled.
            int bsSessionCount = InstallSession.DsBootStrapperSessions.Count(curBsSession => curBsSession.InstallSkipped);
            if (RunPostInstall &&
                SessionState != InstallStateEnum.CancelledUser &&
                SessionState != InstallStateEnum.CancelledError &&
                bsSessionCount == 0)
            {
                PerformPostInstallCommands();
            }

            // A failed save has already returned false, so every path that reaches here returns
            // true.
            return finished;
        }

        /// <summary>
        /// Uninstalls every older master setup found in the ARP entries by running its bootstrapper
        /// executable through the cascaded uninstall. Entries with an empty uninstall string, or
        /// one that does not contain the bootstrapper name, are skipped with a trace. A non-zero
        /// exit code is only logged as a warning, and the loop goes on with the next entry.
        /// </summary>
        private void UninstallOldVersions()
        {
            string bstrapToken = "torneTec.MasterSetup.exe";
            Dictionary<string, ArpEntry> oldSetups = FindOldMasterSetupInstallations();
            Logger.Instance.LogTraceMessage($"Number of old installations found: {oldSetups.Count}");
            foreach (var curSetup in oldSetups)
            {
                Logger.Instance.LogTraceMessage("Uninstalling " + curSetup.Value.RegistryKeyName + "...");
                string uninstallString = curSetup.Value.UninstallString;
                if (string.IsNullOrWhiteSpace(uninstallString))
                {
                    Logger.Instance.LogTraceMessage("Uninstall string is null or empty! Setup: " + curSetup.Value.RegistryKeyName + " - ignoring");
                    continue;
                }
                uninstallString = uninstallString.TrimStart();
                // The search is case-insensitive and finds the first occurrence. Leading
                // whitespace was trimmed first, so a path that starts the string gives a clean
                // prefix.
                int bstrapIndex = uninstallString.IndexOf(bstrapToken, StringComparison.OrdinalIgnoreCase);
                if (bstrapIndex < 0)
                {
                    Logger.Instance.LogTraceMessage("Could not find " + bstrapToken + " in uninstall string: " + uninstallString + " of Setup: " + curSetup.Value.RegistryKeyName + " - ignoring");
                    continue;
                }
                // The executable path is cut right after the bootstrapper name and its original
                // arguments are dropped; e.g. "C:\x\torneTec.MasterSetup.exe /foo" becomes
                // "C:\x\torneTec.MasterSetup.exe".
                string exePath = uninstallString.Substring(0, bstrapIndex + bstrapToken.Length);
                // An exit code of 0 counts as success; any other value is reported but does not
                // stop the loop.
                int res = RunMasterSetupCascadedUninstall(exePath);

                #region ERROR HANDLING
                if (res != 0)
                {
                    Logger.Instance.LogWarningMessage($"Could not uninstall {curSetup.Value.RegistryKeyName}: Return value was {res}.");
                }
                else
                {
                    Logger.Instance.LogTraceMessage("Uninstalling " + curSetup.Value.RegistryKeyName + " successfully finished.");
                }
                string msPath = string.Empty;
                // The log location is built under the common application data folder as
                // torneTec\<registry key name>\torneTecMasterSetup.
                string msLogPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                try
                {
                    msPath = Path.Combine(msLogPath, "torneTec", curSetup.Value.RegistryKeyName, "torneTecMasterSetup");
                }
                catch (Exception)
                {
                    // If combining the path throws, for example because the key name has
                    // characters not allowed in paths, the common application data folder itself
                    // is reported.
                    msPath = msLogPath;
                }
                // Only the path is logged; the log files there are not read.
                Logger.Instance.LogTraceMessage("See Master Setup logfile for details: <" + msPath + ">");
                #endregion
            }
        }
    }
}
