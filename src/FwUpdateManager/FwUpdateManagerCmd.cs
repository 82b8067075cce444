using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using ProcessorState = torneTec.PlatformManagement.Automation.ProcessorState;
using ApplicationState = torneTec.PlatformManagement.FwUpdateManager.EngineApplicationStates;


namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Exposes the CLI interface of the FwUpdateManager.
    /// </summary>
    public partial class FwUpdateManager : IFwUpdateManager, IDisposable, IFwUpdateManagerCmdTool
    {
        /// <summary>
        /// This common function is to be called if an operator tries to start an update on an instance of this class (parameter processId).
        /// The common platform object list (parameter updatePlatforms) is checked to determine whether any platform has a
        /// running application. If such an application is found it must be in instance or freeze mode and is either stopped
        /// (no dialog to user), just checked (dialog to user) or not checked at all.
        /// </summary>
        /// <param name="processId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="affectedPlatforms">Gets affected platform candidates.</param>
        /// <param name="detectFlashApplOnly">Detect special flash application only (DS1104, DS1006, DS1103). This is used to avoid a second prompt if a platform is running routinary control application.</param>
        /// <returns>True if a running application was detected.</returns>
        internal bool PlatformRunningApplicationCheck(uint processId, out List<torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObjectBase> affectedPlatforms, bool detectFlashApplOnly)
        {
            affectedPlatforms = new List<torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObjectBase>();
            bool runningAppl = false;

            PlatformConnectionData Pfcd = Pfcds[processId];

            IPlatformInformation g = (IPlatformInformation)Pfcd.Platform;
            string platformType = string.Empty;
            Pfcd.PlatformConnectionInfo.TryGetValue("PlatformType", out platformType);

            if (g != null)
            {
                // Legacy platform types are checked through the processor state. All other types
                // are checked through the real-time applications of the parent platform.
                // platformType must be non-null here, otherwise Equals throws before the try
                // block.
                if (platformType.Equals("DS1103") || platformType.Equals("DS1104") || platformType.Equals("DS1005") || platformType.Equals("DS1006") || platformType.Equals("MABX"))
                {
                    if (platformType.Equals("DS1006"))
                    {
                        if (g.HasPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.PiDs1006NodeNumber))
                        {
                            // Get complete MC node list.
                            affectedPlatforms = DS1006MCNodePlatformsGet(Pfcd.Platform);
                        }
                        else // platform only. no affected platforms.
                        {
                            affectedPlatforms.Add(g as IPlatformObjectBase);
                        }
                    }
                    else // Non DS1006.
                    {
                        affectedPlatforms.Add(g as IPlatformObjectBase);
                    }

                    try // Processing one or more platforms.
                    {
                        for (int i = 0; i < affectedPlatforms.Count; i++)
                        {
                            ProcessorState processorState = (ProcessorState)(affectedPlatforms[i] as IPlatformInformation).GetPlatformInformation(PlatformInformation.PiPlatformApplicationState);

                            // In flash-only mode every affected platform is stopped and reported
                            // as running, whatever its state. An unknown processor state counts as
                            // running, to be conservative.
                            if (detectFlashApplOnly)
                            {
                                runningAppl = true;
                                (affectedPlatforms[i] as INonControllableRTApplicationSupportingPlatform).StopRtp();
                            }
                            else
                            {
                                if (processorState != ProcessorState.PsRun && processorState != ProcessorState.PsUnknown)
                                    continue;

                                runningAppl = true;
                                break;
                            }
                        }
                    }
                    catch
                    {
                        runningAppl = true;
                    }
                }
                else // "New" platforms.
                {
                    runningAppl = false;

                    try
                    {
                        foreach (var rtApp in (Pfcd.ParentPlatform as IRTApplicationSupportingPlatform).RTApplications)
                        {
                            var castApp = rtApp as IControllableRealTimeApplication;
                            if (castApp != null)
                            {
                                if (castApp.State == ApplicationState.AsRunningApplication || castApp.State == ApplicationState.AsStarting || castApp.State == ApplicationState.AsOnlineDataExchanging || castApp.State == ApplicationState.AsHalted)
                                {
                                    runningAppl = true;
                                }
                                else if (castApp.State == ApplicationState.AsRtpKeepActive || castApp.State == ApplicationState.AsStouchBooted)
                                {
                                    Pfcd.SmartIfPlatformFlashApplStopped = true;
                                    runningAppl = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                        runningAppl = true;
                    }
                }
            }

            return runningAppl;
        }

        /// <summary>
        /// BackgroundWorker synchronizing wait.
        /// Note: It is not expected that the background worker takes more than 10 minutes.
        /// </summary>
        /// <param name="bw">Background worker to wait for.</param>
        /// <returns>True if a timeout occurred.</returns>
        private bool BackgroundWorkerWait(BackgroundWorker bw)
        {
            Stopwatch bwWaitStopwatch = new Stopwatch();
            bwWaitStopwatch.Start();
            bool bwWaitTimeout = false;

            do
            {
                Thread.Sleep(250);
                // TimeSpan.Minutes is the minutes component (0..59), not the total, so the timeout
                // fires once more than 10 whole minutes have passed. After 60 minutes the
                // component wraps to 0, but the limit is reached long before that.
                if (bwWaitStopwatch.Elapsed.Minutes > 10)
                {
                    bwWaitTimeout = true;
                }
            } while (bw.IsBusy == true && bwWaitTimeout == false);

            return bwWaitTimeout;
        }

        /// <summary>
        /// Common error message display.
        /// </summary>
        /// <param name="msg">Message to display.</param>
        private void ShowErrorMessage(torneTec.Common.MessageHandler.BaseMessage msg)
        {
            if (CurrentInstance.MsgWrp != null)
            {
                var context = CurrentInstance.MsgWrp.CreateContext(msg);
                var result = context.Show();
                context.Dispose();
            }

            // This pumps Windows messages for about 0.5 s so the dialog closes and the UI repaints
            // before processing continues.
            for (int i = 0; i < 5; i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The function encapsulates the main steps for update server processes of the firmware updater.
        /// Also progress reporter updates are processed.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="FwIndex">Index of the firmware update element used for progress reports.</param>
        /// <param name="FwUpdateElement">Firmware update element used for progress reports.</param>
        private void FwUpdateManagerStartSCALEXIOUpdateProcess(uint ProcessId, int FwIndex, IFwUpdateElement FwUpdateElement)
        {
            BackgroundWorker bw = new BackgroundWorker();
            BackgroundWorker bw2 = new BackgroundWorker();

            bool cancelProgressReporter = false;

            PlatformConnectionData Pfcd = Pfcds[ProcessId];

            // ExecFirst makes the whole server start sequence run only once per process instance.
            // Later calls return without doing anything.
            if (Pfcd.ExecFirst == false)
            {
                Pfcd.ExecFirst = true;

                bw.DoWork += delegate (object o, DoWorkEventArgs args)
                {
                    uint extractErrorCode;
                    bool goldenCodeArchiveFlagLocal;
                    bool extractOverwriteFlagLocal;
                    // The first extraction pulls FIRMWARE.zip out of the archive and saves it as
                    // FW.zip in the data directory. The second unpacks that FW.zip in place, so
                    // the order of these two calls must be kept.
                    FwArchiveHandler.ZipExtract(ProcessId, false, false, false, false, Pfcd.ArchiveFilenameAbsolute, Pfcd.FWDataDirectoryAbsolute, null, "FIRMWARE.zip", out extractErrorCode, out goldenCodeArchiveFlagLocal, out extractOverwriteFlagLocal, "FW.zip");
                    FwArchiveHandler.ZipExtract(ProcessId, false, false, false, false, Path.Combine(Pfcd.FWDataDirectoryAbsolute, "FW.zip"), Pfcd.FWDataDirectoryAbsolute, null, null, out extractErrorCode, out goldenCodeArchiveFlagLocal, out extractOverwriteFlagLocal, null);
                };
                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Starting final archive extraction."));
                bw.RunWorkerAsync();

                bw2.DoWork += delegate (object o, DoWorkEventArgs args)
                {
                    uint progressCounter = 1;
                    do
                    {
                        // The counter stops at 2500, so the reported value climbs about once every
                        // 3 seconds and caps at 2500/30 + 0.5 = 83.8, truncated to 83. The bar
                        // never reaches 100 here. Uint division happens first: 45/30 = 1, plus 0.5
                        // = 1.5, then (uint) gives 1.
                        FwUpdateManagerProgressReport(ProcessId, FwIndex, FwUpdateElement, (uint)(progressCounter / 30 + 0.5), false);
                        Application.DoEvents();
                        Thread.Sleep(100);

                        if(progressCounter < 2500)
                        {
                            progressCounter++;
                        }

                    } while (!cancelProgressReporter);
                };
                bw2.RunWorkerAsync();

                String updateServerFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                if (updateServerFolder.StartsWith(@"file:\"))
                {
                    updateServerFolder = updateServerFolder.Split(new string[] { @"file:\" }, StringSplitOptions.None)[1];
                }

                try
                {
                    fw_update_manager_update_server_process_start((uint)ProcessId, Pfcd.FWDataDirectoryAbsolute);
                }
                catch
                {
                    Pfcd.GUIUpdateCancelFlag = true;
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Could not start update server. Terminating update process."));
                    cancelProgressReporter = true;
                    // The extraction and the progress worker are stopped before throwing, and a
                    // final report with the finished flag is sent. This keeps the UI progress from
                    // being left mid-way. Errors during this cleanup are ignored so the original
                    // failure still propagates.
                    BackgroundWorkerWait(bw);
                    try
                    {
                        BackgroundWorkerWait(bw2);
                        FwUpdateManagerProgressReport(ProcessId, FwIndex, FwUpdateElement, 0, true);
                    }
                    catch
                    {
                        // No catch handling: Keep going.
                    }
                    throw new Exception();
                }

                uint updateServerId;

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Connecting to update server."));
                Pfcd.BaseFwUpdater.fw_updater_cmd_server_start(Pfcd.updateServerPort.ToString(), out updateServerId);
                Pfcd.UpdateServerId = updateServerId;

                // 0xffffffff is the invalid-id result from server start. From here on the update
                // server process is running, so the failure paths also terminate it.
                if (updateServerId == 0xffffffff)
                {
                    Pfcd.GUIUpdateCancelFlag = true;
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Could not establish connection to update server. Terminating update process."));
                    cancelProgressReporter = true;
                    BackgroundWorkerWait(bw);
                    try
                    {
                        BackgroundWorkerWait(bw2);
                        FwUpdateManagerProgressReport(ProcessId, FwIndex, FwUpdateElement, 0, true);
                        fw_update_manager_server_process_terminate((uint)ProcessId, true);
                    }
                    catch
                    {
                        // No catch handling: Keep going.
                    }
                    throw new Exception();
                }

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Initializing update server."));
                Pfcd.BaseFwUpdater.fw_updater_cmd_server_init(updateServerId, Pfcd.FWDataDirectoryAbsolute, updateServerFolder);

                String clientName = string.Empty;
                Pfcd.PlatformConnectionInfo.TryGetValue("NetClient", out clientName);

                uint updateFileType;
                uint inventoryFileType;
                uint platformCount;
                uint ioModuleInSpecialModeFlag = 0;

                // In golden-code mode the inventory read uses flag 2 and the update uses
                // replacement flag 1. Golden code takes priority over customFirmwarePreserve (flag
                // 2).
                if (Pfcd.goldenCodeArchiveFlag == true)
                {
                    ioModuleInSpecialModeFlag = 2;
                }

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Getting platform inventory."));
                Pfcd.BaseFwUpdater.fw_updater_cmd_inventory_read(updateServerId, ioModuleInSpecialModeFlag, Pfcd.FWDataDirectoryAbsolute, "TESTFILE_Update.xml", clientName, out updateFileType, out inventoryFileType, out platformCount);

                string cmdListIndexString = String.Empty;

                // One character per inventory platform, in index order: "1" means the platform is
                // planned for update. For example, 3 platforms with planned indices {0,2} give
                // "101". Any extra parameter is appended after these digits.
                for (uint i = 0; i < platformCount; i++)
                {
                    if (Pfcd.PlannedCmdListIndexList.Contains(i))
                    {
                        cmdListIndexString += "1";
                    }
                    else
                    {
                        cmdListIndexString += "0";
                    }
                }

                // This compares against string.Empty only; a null SelectedUpdateCommandParameter
                // passes the check, and concatenating null adds nothing.
                if (Pfcd.SelectedUpdateCommandParameter != string.Empty)
                {
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Adding additional update process parameter: " + Pfcd.SelectedUpdateCommandParameter));
                    cmdListIndexString += Pfcd.SelectedUpdateCommandParameter;
                }

                Stopwatch bwWaitStopwatch = new Stopwatch();
                bwWaitStopwatch.Start();
                bool bwWaitTimeout = false;

                do
                {
                    Thread.Sleep(250);
                    // This loop repeats BackgroundWorkerWait inline so it can set
                    // cancelProgressReporter right after the extraction ends or times out. The
                    // progress reporter therefore keeps running through the server start, init and
                    // inventory read.
                    if (bwWaitStopwatch.Elapsed.Minutes > 10)
                    {
                        bwWaitTimeout = true;
                    }
                } while (bw.IsBusy == true && bwWaitTimeout == false);
                cancelProgressReporter = true;

                if (bwWaitTimeout == true)
                {
                    Pfcd.GUIUpdateCancelFlag = true;
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Timeout during final archive extraction."));
                    try
                    {
                        BackgroundWorkerWait(bw2);
                        FwUpdateManagerProgressReport(ProcessId, FwIndex, FwUpdateElement, 0, true);
                        fw_update_manager_server_process_terminate((uint)ProcessId, true);
                    }
                    catch
                    {
                        // No catch handling: Keep going.
                    }
                    throw new Exception();
                }

                uint replacementFlag;
                replacementFlag = 0;

                if (Pfcd.goldenCodeArchiveFlag)
                {
                    replacementFlag = 1;
                }
                else if (Pfcd.customFirmwarePreserve)
                {
                    replacementFlag = 2;
                }

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Update process parameter: " + cmdListIndexString + ", " + replacementFlag.ToString()));
                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Update process data directory: " + Pfcd.FWDataDirectoryAbsolute));
                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Update process client name: " + clientName));
                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Starting update."));
                Pfcd.BaseFwUpdater.fw_updater_cmd_update_selected(updateServerId, replacementFlag, Pfcd.FWDataDirectoryAbsolute, "TESTFILE_Update.xml", clientName, cmdListIndexString);
            }
        }

        /// <summary>
        /// The function implements the spinning busy indication sequence for the DOS command tool.
        /// </summary>
        /// <param name="OutputText">Output text displayed in front of progress indicator.</param>
        /// <param name="ProgressState">State of progress indicator at entry and exit.</param>
        private void FwUpdateManagerDOSBusyIndication(string OutputText, ref uint ProgressState)
        {
            // On an interactive console, twelve states form a cycle in which each dot count is
            // printed twice, so the animation advances every second call. Redirected output gets a
            // fixed line instead, with no state change.
            if (Console.IsOutputRedirected == false)
            {
                if (ProgressState == 0)
                {
                    Console.Write("\r{0} .      ", OutputText);
                    ProgressState = 1;
                }
                else if (ProgressState == 1)
                {
                    Console.Write("\r{0} .      ", OutputText);
                    ProgressState = 2;
                }
                else if (ProgressState == 2)
                {
                    Console.Write("\r{0} ..     ", OutputText);
                    ProgressState = 3;
                }
                else if (ProgressState == 3)
                {
                    Console.Write("\r{0} ..     ", OutputText);
                    ProgressState = 4;
                }
                else if (ProgressState == 4)
                {
                    Console.Write("\r{0} ...    ", OutputText);
                    ProgressState = 5;
                }
                else if (ProgressState == 5)
                {
                    Console.Write("\r{0} ...    ", OutputText);
                    ProgressState = 6;
                }
                else if (ProgressState == 6)
                {
                    Console.Write("\r{0} ....   ", OutputText);
                    ProgressState = 7;
                }
                else if (ProgressState == 7)
                {
                    Console.Write("\r{0} ....   ", OutputText);
                    ProgressState = 8;
                }
                else if (ProgressState == 8)
                {
                    Console.Write("\r{0} .....  ", OutputText);
                    ProgressState = 9;
                }
                else if (ProgressState == 9)
                {
                    Console.Write("\r{0} .....  ", OutputText);
                    ProgressState = 10;
                }
                else if (ProgressState == 10)
                {
                    Console.Write("\r{0} ...... ", OutputText);
                    ProgressState = 11;
                }
                else if (ProgressState == 11)
                {
                    Console.Write("\r{0} ...... ", OutputText);
                    ProgressState = 0;
                }
            }
            else
            {
                Console.Write("\r{0} ...    ", OutputText);
            }
        }

        /// <summary>
        /// The function implements the busy sequence call between the different GUI busy indication sequences.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="OutputText">Output text displayed in front of progress indicator.</param>
        /// <param name="CurrentState">Target variable state of progress indicator at entry and exit.</param>
        internal void FwUpdateManagerGuiReootWaitBusyIndication(uint ProcessId, string OutputText, int CurrentState)
        {
            PlatformConnectionData Pfcd = Pfcds[ProcessId];
            if (CurrentState == 0)
            {
                Pfcd.MessageListener(OutputText + " .");
            }
            if (CurrentState == 1)
            {
                Pfcd.MessageListener(OutputText + " ..");
            }
            if (CurrentState == 2)
            {
                Pfcd.MessageListener(OutputText + " ...");
            }
            if (CurrentState == 3)
            {
                Pfcd.MessageListener(OutputText + " ....");
            }
            if (CurrentState == 4)
            {
                Pfcd.MessageListener(OutputText + " .....");
            }
        }

        /// <summary>
        /// The function implements the state machine to wait for the reboot of a particular platform.
        /// The reboot shall not take longer than TimeoutInMinutes for a specific platform.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="IPAddress">Client name string used for request.</param>
        /// <param name="TimeoutInMinutes">Maximum duration of platform reboot.</param>
        private void FwUpdateManagerSCALEXIORebootWaitHelper(uint ProcessId, string IPAddress, uint TimeoutInMinutes)
        {
            PlatformConnectionData Pfcd = Pfcds[ProcessId];


            uint hostConnectionStatus;

            // Status 0 means the host is not yet decided, so the loop polls it every 250 ms. It
            // has no timeout, so the child worker stays busy until the status changes. Status 2
            // means the platform must reboot; any other value ends the wait without a reboot wait.
            do
            {
                Thread.Sleep(250);
                UInt32 rebootWaitTimeoutPhaseDetectedLocal;
                Pfcd.BaseFwUpdater.fw_updater_cmd_host_connection_status_get(Pfcd.UpdateServerId, IPAddress, 0, out hostConnectionStatus, out rebootWaitTimeoutPhaseDetectedLocal);
            } while (hostConnectionStatus == 0);

            // Platform needs reboot. Wait for reboot to complete.
            if (hostConnectionStatus == 2)
            {
                if (FwUpdateManagerCommandsInternal.PlatformWaitForReboot(ProcessId, TimeoutInMinutes) != 0)
                {
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Timeout occurred during wait for reboot."));
                    Pfcd.SCALEXIORebootWaitTimeoutOccurred = true;
                    CommonUtils.FwManagerSCALEXIOIgnoreNewVersionCheck(Pfcd);
                }
            }
        }

        /// <summary>
        /// The function encapsulates the complete platform (host and all modules or at least ECU) reboot waiting sequence.
        /// The DS1006 platform reboot wait is implemented in a separate function.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="userInfo">UserInfo information string that might have been returned by the previously called finalize command.</param>
        /// <param name="UserAcknowledgeRequired">Flag determines whether a user acknowledge shall be printed in error case.</param>
        private void FwUpdateManagerSCALEXIORebootWait(uint ProcessId, string userInfo, bool UserAcknowledgeRequired)
        {
            string ClientName = string.Empty;
            BackgroundWorker bwParent = new BackgroundWorker();
            BackgroundWorker bwChild = new BackgroundWorker();
            bool cancelProgressReporter = false;
            UInt32 consoleStateBusy = 0;

            PlatformConnectionData Pfcd = Pfcds[ProcessId];

            #region Increment progress counter due to no more messages to come.
            if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
            {
                // Process all pending events.
                Application.DoEvents();
                Pfcd.CurrentFwUpdateElementProgress = 100;
                Pfcd.CurrentFwUpdateElementMessage = @"OK.";
                // Progress is reported as 99 twice, together with "OK.", and then messages are
                // pumped. This lets the GUI show a finished element before the reboot wait begins,
                // because no further messages arrive.
                Pfcd.CmdGuidProgressListener(Pfcd.CurrentFwUpdateElement.Guid, 99);
                Pfcd.MessageListener(@"OK.");
                Pfcd.CmdGuidProgressListener(Pfcd.CurrentFwUpdateElement.Guid, 99);
                Pfcd.MessageListener(@"OK.");
                // Wait for progress update.
                Thread.Sleep(117);
                Application.DoEvents();
            }
            #endregion

            var displayNames = CurrentInstance.AffectedPlatformNamesGet(ProcessId);

            using (var sh = new torneTec.PlatformManagement.Foundation.Utils.TransactionHelper(CurrentInstance.GlobalPmCoordinator.FeatureManager as torneTec.InterfaceDefinitions.PlatformManagement.ITransactionState, torneTec.InterfaceDefinitions.PlatformManagement.TransactionType.Scheduler))
            {
                var transactions = sh.GetConflictingTransactions(displayNames as IEnumerable<string>, null);


                // Safely close even if transaction ended end "somebody" else.

                bool startedTransaction = false;
                // First() throws on an empty sequence, which means no conflicting transaction
                // exists. Only in that case is a transaction started here. It is finished later
                // only if it was started here, so a transaction owned by the scheduler or another
                // instance is never closed.
                try
                {
                    var dummy = transactions.First();
                }
                catch
                {
                    // No transaction currently running.
                    // Emulate a transaction.
                    sh.StartTransaction(displayNames as IEnumerable<string>, null);
                    startedTransaction = true;
                }

                Thread.Sleep(250);

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Reboot preparation: Disconnecting platform ..."));
                FwUpdateManagerCmdListSCALEXIORebootPrepare(ProcessId);
                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("... finished."));

                for (int i = 0; i < 5; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                // This disables the reboot-wait timeout elsewhere while this method runs its own
                // timing. It is re-enabled after the loop.
                Pfcd.SCALEXIORebootWaitTimeoutDisable = true;
                Pfcd.SCALEXIORebootWaitTimeoutOccurred = false;


                if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Pfcd.CmdGuidProgressListener(Pfcd.CurrentFwUpdateElement.Guid, 99);
                    // Process id 0 is used here rather than ProcessId.
                    CurrentInstance.FwUpdateManagerGuiReootWaitBusyIndication(0, "Waiting for reboot", 2);
                }

                Pfcd.SCALEXIORebootWaitTerminate = false;

                Pfcd.PlatformConnectionInfo.TryGetValue("NetClient", out ClientName);

                // Wait for termination of SCALEXIO reboot wait parent/child process.
                bwChild.DoWork += delegate (object o, DoWorkEventArgs args)
                {
                    FwUpdateManagerSCALEXIORebootWaitHelper(ProcessId, ClientName, Pfcd.SCALEXIORebootWaitDuration);
                    Thread.Sleep(250);
                };
                bwChild.RunWorkerAsync();

                // Show progress message.
                if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
                {
                    CurrentInstance.msgWrp.Submit(new Messages.PlatformRebootGui(CommonUtils.FwManagerPlatformTypeToStringConvert(Pfcd.PlatformConnectionInfo)));
                }
                else
                {
                    // Give the user a well meaning countdown.
                    if (UserAcknowledgeRequired == true && Pfcd.SCALEXIOUpdateSequenceFailed == false && Pfcd.SCALEXIORebootWaitDuration != 0 && Pfcd.SCALEXIOIgnoreNewVersionCheck == false)
                    {
                        if (Pfcd.RebootDialog != null)
                        {
                            if (userInfo != null)
                            {
                                Pfcd.RebootDialog(userInfo);
                            }
                        }
                    }

                    bwParent.DoWork += delegate (object o, DoWorkEventArgs args)
                    {
                        do
                        {
                            FwUpdateManagerDOSBusyIndication("Waiting for reboot", ref consoleStateBusy);
                            Thread.Sleep(200);
                        } while (!cancelProgressReporter);
                        Console.Write("\r{0} ... done.         ", "Waiting for reboot");
                        Console.WriteLine();
                    };
                    bwParent.RunWorkerAsync();
                }

                for (int i = 0; i < 5; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("Waiting for reboot ..."));

                #region Reboot state machine.
                Stopwatch rebootWaitStopwatch = new Stopwatch();
                rebootWaitStopwatch.Start();
                int rebootWaitState = 0;
                int rebootWaitSlowDown = 0;
                bool rebootWaitTimeout = false;

                // The loop ends when the child worker returns, meaning a reboot was detected or
                // skipped, or when the elapsed whole minutes reach SCALEXIORebootWaitDuration.
                // With a duration of 0 it times out on the first pass. The child worker is not
                // stopped on timeout.
                while (bwChild.IsBusy == true && rebootWaitTimeout == false)
                {
                    #region Indicate busy waiting, alternative GUI or command line.
                    if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
                    {
                        // The GUI dots advance on every third pass, about 0.7 s at 233 ms each,
                        // and cycle through states 0..4.
                        rebootWaitSlowDown++;
                        if (rebootWaitSlowDown == 3)
                        {
                            rebootWaitSlowDown = 0;
                            rebootWaitState++;
                            if (rebootWaitState == 5)
                            {
                                rebootWaitState = 0;
                            }
                        }
                        FwUpdateManagerGuiReootWaitBusyIndication(ProcessId, "Waiting for reboot", rebootWaitState);
                    }
                    #endregion
                    Application.DoEvents();
                    Thread.Sleep(233);
                    Application.DoEvents();

                    // Post reboot connect needs valid Pfcd.SCALEXIORebootWaitDuration (Needed for new styled Ds1007).
                    // In GUI mode a user input box is active also needs processing of messages (do NOT change).
                    if (rebootWaitStopwatch.Elapsed.Minutes >= Pfcd.SCALEXIORebootWaitDuration)
                    {
                        cancelProgressReporter = true;

                        rebootWaitTimeout = true;

                        Pfcd.SCALEXIORebootWaitTerminate = true;
                        Pfcd.SCALEXIORebootWaitTimeoutOccurred = true;

                        try
                        {
                            CommonUtils.FwManagerSCALEXIOIgnoreNewVersionCheck(Pfcd);
                        }
                        catch
                        {
                            // No catch handling: Regardless of the result, continue operation..
                        }

                        if (globalExecutionMode == FwUpdateManagerExecutionMode.Interactive)
                        {
                            Pfcd.OverallResult = false;
                        }
                        // This short pause lets the console progress worker print its "done" line
                        // before the timeout message.
                        Thread.Sleep(1500);
                    }
                }
                if (rebootWaitTimeout == false)
                {
                    LogFileHelper.LogFileWrite(new Messages.InfoOutputToLog("... reboot detected."));
                }

                Pfcd.SCALEXIORebootWaitTimeoutDisable = false;

                if (Pfcd.SCALEXIORebootWaitTimeoutOccurred == true)
                {
                    if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
                    {
                        CurrentInstance.msgWrp.Submit(new Messages.PlatformRebootDetectError(CommonUtils.FwManagerPlatformTypeToStringConvert(Pfcd.PlatformConnectionInfo)));
                    }
                    else
                    {
                        Console.WriteLine();
                        Console.WriteLine("Could not detect platform reboot. Firmware update might be incomplete.");
                    }
                }

                rebootWaitState = 0;
                rebootWaitSlowDown = 0;
                // Ten more animated passes, about 2.3 s, let the platform settle and keep the GUI
                // responsive before the transaction is released.
                for (int i = 0; i < 10; i++)
                {
                    #region Clear with "normal" busy indication GUI or command line.
                    if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
                    {
                        rebootWaitSlowDown++;
                        if (rebootWaitSlowDown == 3)
                        {
                            rebootWaitSlowDown = 0;
                            rebootWaitState++;
                            if (rebootWaitState == 5)
                            {
                                rebootWaitState = 0;
                            }
                        }
                        FwUpdateManagerGuiReootWaitBusyIndication(ProcessId, "Waiting for reboot", rebootWaitState);
                    }
                    #endregion
                    Application.DoEvents();
                    Thread.Sleep(233);
                    Application.DoEvents();
                }
                #endregion

                // Transaction only started if no conficting transactions exist such as the Scheduler or another instance of FwManager.
                if (startedTransaction)
                {
                    sh.FinishTransaction(displayNames as IEnumerable<string>, null);
                }

                Pfcd.SCALEXIORebootWaitTimeoutDisable = false;
            }


            // Switch busy indication off.
            if (globalExecutionMode == FwUpdateManagerExecutionMode.GUI)
            {
                Cursor.Current = Cursors.Default;
            }
            // This stops the console progress worker in case the loop did not set the flag, for
            // example after a detected reboot.
            cancelProgressReporter = true;

        }

        /// <summary>
        /// The function encapsulates the DS1006 platform reboot waiting sequence.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        private void FwUpdateManagerPlatformRebootWait(uint ProcessId)
        {
            // Wait for termination of stuff.
            int waitCounter;



            PlatformConnectionData Pfcd = Pfcds[ProcessId];

            // A pause of about 4 s with message pumping before a new CLib access is opened for the
            // DS1006.
            for (waitCounter = 0; waitCounter < 20; waitCounter++)
            {
                Application.DoEvents();
                Thread.Sleep(200);
            }

            // Establish new CLib access for operation.
            try
            {
                clibAccessInit(ProcessId);

                IPlatformInformation platformObjectInfo = Pfcd.Platform as IPlatformInformation;
                torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType usedConnectionType;
                int portId = (int)platformObjectInfo.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.PiDs1006RemoteHostRhPort);
                usedConnectionType = (torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType)platformObjectInfo.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.PiDs1006RemoteHostAccessPortIndex);

                torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.IClibPlatformInfo clibPlatformInfo = null;

                clibPlatformInfo = CurrentInstance.GlobalClibAccess.GetPlatformInfo(portId);

                // The platform access is disposed before the CLib management is removed.
                // clibAccessRemove also runs on every failure path.
                using (CurrentInstance.GlobalClibAccess.CreatePlatformAccess(clibPlatformInfo))
                {
                    FwUpdateManagerCmdListRebootWait(ProcessId, portId, usedConnectionType);
                }

                clibAccessRemove();
            }
            catch
            {
                LogFileHelper.LogFileWrite(new Messages.ErrorOutputToLogView("Error during stop of DS1006 application."));
                clibAccessRemove();
            }
        }

        /// <summary>
        /// The function establishes the connection to the platform via the CLIB. This step is needed for several operations related to platform IO or stopping operation.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        private void clibAccessInit(uint ProcessId)
        {
            PlatformConnectionData Pfcd = Pfcds[ProcessId];

            torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.IClibAccessManagement globalClibAccess = new torneTec.Common.ClibAccessWrapper.DsCClibAccessWrapperFactory().Create();

            CurrentInstance.GlobalClibAccess = globalClibAccess as torneTec.Common.ClibAccessWrapper.DsCClibAccessManagementWrapper;

            // The connection type depends on whether the platform is reached over the network; the
            // same client name is used either way.
            if (Pfcd.NetConnectionFlag == true)
            {
                CurrentInstance.GlobalClibAccess.Initialize("FwMgrCmd", FwEnumValues.ctRemote);
            }
            else
            {
                CurrentInstance.GlobalClibAccess.Initialize("FwMgrCmd", FwEnumValues.ctLocal);
            }
        }

        private void clibAccessRemove()
        {
            (CurrentInstance.GlobalClibAccess as IDisposable)?.Dispose();

            CurrentInstance.GlobalClibAccess = null;
        }

        /// <summary>
        /// Local wrapper function to extract version information from an archive file name string.
        /// </summary>
        /// <param name="platformTypeString">Platform type as enumeration value cast to string.</param>
        /// <param name="archiveTypeString">Archive type as enumeration value cast to string.</param>
        /// <param name="archiveFileName">Archive file name to extract information from.</param>
        private string versionFromArchiveFileNameGet(string platformTypeString, string archiveTypeString, string archiveFileName)
        {
            // Smart IF internal platform type overwrite needed for MN process.
            if (platformTypeString.Equals(FwEnumValues.PtMn.ToString()))
            {
                platformTypeString = "DS1403";
            }

            string archiveVersion;

            try
            {
                archiveVersion = Path.GetFileName(archiveFileName);
                // The version is the text between "<platform><archiveType>" and ".arc". For
                // "DS1403FW1.2.arc" with "DS1403" and "FW" this gives "1.2". A name without the
                // prefix causes an index error, which returns an empty string.
                archiveVersion = archiveVersion.Split(new String[] { platformTypeString + archiveTypeString }, StringSplitOptions.None)[1];
                archiveVersion = archiveVersion.Split(new String[] { ".arc" }, StringSplitOptions.None)[0];
            }
            catch
            {
                archiveVersion = "";
            }

            return archiveVersion;
        }

        /// <summary>
        /// Local wrapper function to get the update command time-out value.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="TimeoutValue">Query result time out value for firmware update command.</param>
        private void FwUpdateManagerCmdTimeoutValueGet(uint ProcessId, ref uint TimeoutValue)
        {
            try
            {
                PlatformConnectionData PfCd = Pfcds[ProcessId];
                IBaseFwUpdaterWrapper lFwu = PfCd.BaseFwUpdater;
                uint l_FwProc = PfCd.BaseFwProcessId;
                // On failure, TimeoutValue keeps the caller's value because it is passed by ref.
                lFwu.fw_updater_cmd_timeoutvalue_get(l_FwProc, out TimeoutValue);
            }
            catch
            {
                // No catch handling: Operation failed. Return anyway.
            }
        }

        /// <summary>
        /// Local wrapper function to get the common configuration parameter.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="CommonValue">Query result common value.</param>
        private void FwUpdateManagerCmdCommonValueGet(uint ProcessId, ref uint CommonValue)
        {
            try
            {
                PlatformConnectionData PfCd = Pfcds[ProcessId];
                IBaseFwUpdaterWrapper lFwu = PfCd.BaseFwUpdater;
                uint l_FwProc = PfCd.BaseFwProcessId;
                lFwu.fw_updater_cmd_commonvalue_get(l_FwProc, out CommonValue);
            }
            catch
            {
                // No catch handling: Operation failed. Return anyway.
            }
        }

        /// <summary>
        /// Local wrapper function to handle reboot preparation.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        private void FwUpdateManagerCmdListSCALEXIORebootPrepare(uint ProcessId)
        {
            PlatformConnectionData PfCd = Pfcds[ProcessId];

            FwUpdateManagerCmdListSCALEXIOUpdateFinishWait(ProcessId);

            // Finalize can only run after the update has finished. The 2 s pause that follows
            // gives the platform time before the reboot wait starts.
            PfCd.BaseFwUpdater.fw_updater_cmd_update_finalize(PfCd.UpdateServerId, 0);
            // Reboot lib specific.
            Thread.Sleep(2000);
        }

        /// <summary>
        /// Local wrapper function to evaluate the finalize command result.
        /// </summary>
        /// <param name="ProcessId">Identifies a particular FwManager instance variable set.</param>
        /// <param name="UserInformation">Query result user information response string.</param>
        private void FwUpdateManagerCmdListFinalize(uint ProcessId, out string UserInformation)
        {
            try
            {
                PlatformConnectionData PfCd = Pfcds[ProcessId];
                IBaseFwUpdaterWrapper userIfFwu = PfCd.BaseFwUpdater;
                UserInformation = string.Empty;

                uint l_FwProc;

                bool finalizeFailureFlag;

                bool overallResult = PfCd.OverallResult;
                if (PfCd.GUIUpdateCancelFlag == true)
                {
                    overallResult = false;
                }

                if (PfCd.GUIUpdateCancelFlag == false)
                {
                    // Finalize info is requested only when the update was not cancelled; on cancel
                    // UserInformation stays empty. Any exception here makes UserInformation null
                    // instead, so callers must handle both null and empty.
                    userIfFwu.fw_updater_cmd_finalize_info_get(PfCd.PlatformConnectionInfo, globalExecutionMode, Pfcds[ProcessId].CMDDArray, Pfcds[ProcessId].OutputMessagesMemory, PfCd.mabxBaseBoardInGoldenCodeFlag, PfCd.mabxIOModuleInGoldenCodeFlag, PfCd.mabxIOModuleInGoldenCodeDueToPLDErrorFlag, PfCd.InventoryConsistencyError, PfCd.SCALEXIORebootWaitDuration, PfCd.InventoryIncomplete, PfCd.BootFirmwareCorrupt, overallResult, out UserInformation, out finalizeFailureFlag, out l_FwProc);
                }

                // The golden-code flags are cleared whether or not finalize info was read, so they
                // never carry over into the next update run of this instance.
                PfCd.mabxBaseBoardInGoldenCodeFlag = false;
                PfCd.mabxIOModuleInGoldenCodeFlag = false;
                PfCd.mabxIOModuleInGoldenCodeDueToPLDErrorFlag = false;
            }
            catch
            {
                UserInformation = null;
                // No catch handling: Operation failed. Return anyway.
            }
        }
    }
}
