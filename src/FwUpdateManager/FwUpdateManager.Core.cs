using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FwUpdateManagerInterface;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.FwUpdateManager.Messages;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The core of the engine: its state (one PlatformConnectionData a command list, its index
    /// the ProcessId), the instance that the static helpers reach, and the life of a command list:
    /// create, load (the other pieces), start, poll, result, finalize.
    /// </summary>
    public partial class FwUpdateManager
    {
        /// <summary>The inventory a load asks the updater for.</summary>
        internal enum InventoryUpdateMode
        {
            GetCurrentInventoy,
            GetNewInventory,
        }

        /// <summary>The platform still reports the update mode after an update.</summary>
        internal class PlatformInUpdateModeException : PfHandlingPfInUpdateModeException
        {
        }

        private IMessageWrapper msgWrp;

        /// <summary>The elements that the last start of each command list ran, as they were then (the summary).</summary>
        private readonly Dictionary<uint, List<Dictionary<string, object>>> lastRun = new Dictionary<uint, List<Dictionary<string, object>>>();


        public FwUpdateManager()
        {
            CurrentInstance = this;
            Pfcds = new PlatformDataStorage();
            globalExecutionMode = FwUpdateManagerExecutionMode.TLK;
        }

        /// <summary>The engine that the static helpers (archive handler, commands) work for.</summary>
        internal static FwUpdateManager CurrentInstance { get; private set; }

        /// <summary>The command lists, by ProcessId.</summary>
        internal PlatformDataStorage Pfcds { get; }

        /// <summary>
        /// The message wrapper of a host that shows dialogs (the GUI); null for the command-line
        /// tool, which gets each failure as its exception.
        /// </summary>
        public IMessageWrapper MsgWrp
        {
            get { return msgWrp; }
            set { msgWrp = value; }
        }

        /// <summary>The host that drives the engine.</summary>
        public FwUpdateManagerExecutionMode ExecutionMode
        {
            get { return globalExecutionMode; }
            set { globalExecutionMode = value; }
        }

        internal FwUpdateManagerExecutionMode globalExecutionMode;

        /// <summary>The platform management of the host, where it hands one in (transactions).</summary>
        public IPlatformManagementCoordinator GlobalPmCoordinator { get; set; }

        internal torneTec.Common.ClibAccessWrapper.DsCClibAccessManagementWrapper GlobalClibAccess { get; set; }

        internal bool SCALEXIO32BitArchiveMode { get; set; }

        /// <summary>The folder the archives are extracted into.</summary>
        internal string TempPath => Path.Combine(Path.GetTempPath(), "torneTec", "FwUpdateManager");

        #region command list life

        public void FwUpdateManagerCmdListCmdProgressListenerSet(uint ProcessId, ProgressListenerDelegate CmdProgressListener)
        {
            Pfcds[ProcessId].CmdProgressListener = CmdProgressListener;
        }

        public void FwUpdateManagerCmdListMessageListenerSet(uint ProcessId, MessageListenerDelegate MessageListener)
        {
            Pfcds[ProcessId].MessageListener = MessageListener;
        }

        public void FwUpdateManagerCmdListUserRebootDialogSet(uint ProcessId, UserRebootDialogDelegate RebootDialog)
        {
            Pfcds[ProcessId].RebootDialog = RebootDialog;
        }

        public void FwUpdateManagerCmdListUserYesNoDialogSet(uint ProcessId, UserYesNoDialogDelegate YesNoDialog)
        {
            Pfcds[ProcessId].YesNoDialog = YesNoDialog;
        }

        /// <summary>
        /// Plans the elements a start runs: the command list indexes given, or all (null). False
        /// where an index is not in the command list.
        /// </summary>
        public bool FwUpdateManagerCmdListStartPrepare(uint ProcessId, List<uint> CmdListIndexList)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            if (data.CMDDArray == null || (CmdListIndexList != null && CmdListIndexList.Any(index => index >= data.CMDDArray.Count)))
            {
                return false;
            }
            data.CmdListIndexList = CmdListIndexList;
            data.PlannedCmdListIndexList = CmdListIndexList ?? Enumerable.Range(0, data.CMDDArray.Count).Select(index => (uint)index).ToList();
            return true;
        }

        public void FwUpdateManagerCmdListStart(uint ProcessId, FWCommand Command, FWCommandModifier CommandModifier)
        {
            CmdListStart(ProcessId, Command, CommandModifier, null);
        }

        public void FwUpdateManagerCmdListStart(uint ProcessId, FWCommand Command, FWCommandModifier CommandModifier, uint CmdListIndex)
        {
            CmdListStart(ProcessId, Command, CommandModifier, CmdListIndex);
        }

        private void CmdListStart(uint ProcessId, FWCommand Command, FWCommandModifier CommandModifier, uint? CmdListIndex)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            data.Command = Command;
            data.CommandModifier = CommandModifier;
            data.DosToolSilentMode = (CommandModifier & FWCommandModifier.eFW_CMD_MOD_SILENT) != 0;
            data.customFirmwarePreserve = (CommandModifier & FWCommandModifier.eFW_CMD_MOD_OVERWRITE_CUSTOM) == 0 && data.customFirmwarePresent;
            if (CmdListIndex.HasValue)
            {
                data.PlannedCmdListIndexList = new List<uint> { CmdListIndex.Value };
            }
            else if (data.PlannedCmdListIndexList == null)
            {
                data.PlannedCmdListIndexList = Enumerable.Range(0, data.CMDDArray.Count).Select(index => (uint)index).ToList();
            }
            data.CmdListExecuteState = 1;
            data.updateSequenceStarted = true;
            data.CmdListThread = new Thread(() => CmdListExecute(ProcessId)) { IsBackground = true };
            data.CmdListThread.Start();
        }

        public void FwUpdateManagerCmdListStatusGet(uint ProcessId, ref FWCommandState CommandState)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            CommandState = data.CmdListExecuteState == 1 ? FWCommandState.eFW_CMD_RUNNING : FWCommandState.eFW_CMD_NOT_RUNNING;
        }

        /// <summary>
        /// The result of the last start: success, the number of elements updated (0: nothing was
        /// changed) and the user information of the updater's finalization.
        /// </summary>
        public void FwUpdateManagerCmdListOverallResultGet(uint ProcessId, out bool IsOverallResultSuccess, out uint ReturnCode, out string UserInfo)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            IsOverallResultSuccess = data.OverallResult && !data.UpdateSequenceFailed;
            ReturnCode = data.ElementsUpdated;
            UserInfo = null;
            if (data.OutputMessagesMemory != null)
            {
                data.OutputMessagesMemory.TryGetValue("USER_INFO", out UserInfo);
            }
        }

        /// <summary>True where the update may go on: no application runs on the platform, or it was stopped.</summary>
        public bool FwUpdateManagerCmdListApplStopCheck(uint ProcessId)
        {
            return FwUpdateManagerCmdListApplStopCheck(ProcessId, null, null);
        }

        /// <summary>
        /// Checks for applications that run on the platform. Where one runs, the user is asked
        /// (guiMessage through the message wrapper, dosMessage through the yes/no dialog) whether
        /// it may be stopped; false where it may not.
        /// </summary>
        internal bool FwUpdateManagerCmdListApplStopCheck(uint ProcessId, BaseMessage guiMessage, BaseMessage dosMessage)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            List<IPlatformObjectBase> affectedPlatforms;
            bool running;
            try
            {
                running = data.Platform != null && PlatformRunningApplicationCheck(ProcessId, out affectedPlatforms, false);
            }
            catch (Exception)
            {
                running = false;
            }
            if (!running)
            {
                return true;
            }
            LogFileHelper.LogFileWrite(new InfoOutputToLog("An application runs on the platform."));
            if (data.YesNoDialog != null && !data.DosToolSilentMode)
            {
                return data.YesNoDialog("An application runs on the platform. It is stopped for the update. Continue?");
            }
            return data.DosToolSilentMode;
        }

        public void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList)
        {
            bool corrupt;
            List<string> log;
            UpdateInfoGenerate(ProcessId, InfoType, out AbortFlag, out corrupt, out FwStringListList, out FwDictionaryList, out log);
        }

        public void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out bool CorruptBootFirmware, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList)
        {
            List<string> log;
            UpdateInfoGenerate(ProcessId, InfoType, out AbortFlag, out CorruptBootFirmware, out FwStringListList, out FwDictionaryList, out log);
        }

        public void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList, out List<string> LogOutput)
        {
            bool corrupt;
            UpdateInfoGenerate(ProcessId, InfoType, out AbortFlag, out corrupt, out FwStringListList, out FwDictionaryList, out LogOutput);
        }

        public void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out bool CorruptBootFirmware, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList, out List<string> LogOutput)
        {
            UpdateInfoGenerate(ProcessId, InfoType, out AbortFlag, out CorruptBootFirmware, out FwStringListList, out FwDictionaryList, out LogOutput);
        }

        /// <summary>True where the platform booted its fallback (golden code) firmware.</summary>
        public bool FwUpdateManagerGoldenCodeModeActive(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            return data.mabxBaseBoardInGoldenCodeFlag || data.mabxIOModuleInGoldenCodeFlag;
        }

        /// <summary>
        /// Restores the boot firmware of a board that the platform management can't reach: the
        /// archive that the command list loaded (the -f archive or the installed one) is loaded for
        /// the board that the address, net client or serial number names, and all its components
        /// are programmed.
        /// </summary>
        public void FwUpdateManagerCmdBfwRestore(uint ProcessId, string PlatformType, string BoardType, string PortAddress, string NetClient, string SerialNumber)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            data.RestoreBfwMode = true;
            data.CmdListExecuteState = 1;
            data.OverallResult = false;
            data.CmdListThread = new Thread(() =>
            {
                try
                {
                    string archive = data.ArchiveFilenameAbsolute;
                    data.PlatformConnectionInfo = new Dictionary<string, string> { { "PlatformType", PlatformType }, { "BoardName", BoardType ?? PlatformType } };
                    if (!string.IsNullOrEmpty(NetClient)) data.PlatformConnectionInfo.Add("NetClient", NetClient);
                    if (!string.IsNullOrEmpty(PortAddress)) data.PlatformConnectionInfo.Add("PhsBusAddress", PortAddress);
                    if (!string.IsNullOrEmpty(SerialNumber)) data.PlatformConnectionInfo.Add("SerialNumber", SerialNumber);
                    List<Dictionary<string, object>> parameters;
                    IBaseFwUpdaterWrapper updater;
                    string relative, absolute;
                    FwArchiveHandler.Init(TempPath);
                    FwArchiveHandler.ArchiveExtract(ProcessId, data.PlatformConnectionInfo, archive, archive, out parameters, out updater, out relative, out absolute);
                    data.FWParamDArray = parameters;
                    data.BaseFwUpdater = updater;
                    data.FWDataDirectoryAbsolute = absolute;
                    bool changed;
                    fw_update_manager_cmd_list_inventory_load(ProcessId, InventoryUpdateMode.GetCurrentInventoy, 0, out changed);
                    bool incomplete;
                    fw_update_manager_cmd_list_refresh(ProcessId, CmdListRefreshMode.CreateNewCmdList, out incomplete);
                    data.PlannedCmdListIndexList = Enumerable.Range(0, data.CMDDArray.Count).Select(index => (uint)index).ToList();
                    data.Command = FWCommand.eFW_CMD_PROGRAM_SELECTED;
                    data.CommandModifier = FWCommandModifier.FORCE_ACTION_ON_SKIPPED_ELEMENTS;
                    data.CmdListExecuteState = 1;
                    CmdListExecute(ProcessId);
                }
                catch (Exception exception)
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Restoring the boot firmware failed: " + exception.Message));
                    data.OverallResult = false;
                    data.UpdateSequenceFailed = true;
                }
                finally
                {
                    data.CmdListExecuteState = 0;
                }
            }) { IsBackground = true };
            data.CmdListThread.Start();
        }

        public void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive)
        {
            bool unsupported;
            string release;
            FwUpdateManagerInstalledArchivesInfoGet(platformType, out InstalledArchives, out PreferredInstalledArchive, out unsupported, out release);
        }

        public void Dispose()
        {
            for (uint index = 0; ; index++)
            {
                PlatformConnectionData data;
                try
                {
                    data = Pfcds[index];
                }
                catch (ArgumentOutOfRangeException)
                {
                    break;
                }
                if (data?.BaseFwUpdater != null && data.UpdateServerId != 0)
                {
                    try
                    {
                        data.BaseFwUpdater.fw_updater_cmd_server_cleanup(data.UpdateServerId);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            FwArchiveHandler.Cleanup();
            if (CurrentInstance == this)
            {
                CurrentInstance = null;
            }
        }

        #endregion

        #region command list execution

        /// <summary>Maps a tool command to the firmware command of the condition check.</summary>
        private static FWCommand FirmwareCommandGet(FWCommand command)
        {
            switch (command)
            {
                case FWCommand.eFW_CMD_UPDATE_SELECTED:
                    return FWCommand.FW_UPDATE;
                case FWCommand.eFW_CMD_PROGRAM_SELECTED:
                    return FWCommand.FW_PROGRAM;
                case FWCommand.eFW_CMD_REPAIR_SELECTED:
                    return FWCommand.FW_REPAIR;
                default:
                    return command;
            }
        }

        /// <summary>
        /// Runs the planned elements of the command list whose condition holds, in their update
        /// order, through the updater (one element after the other), reports their progress and
        /// records each result (CMD_EXECUTION_RESULT OK or FAILED).
        /// </summary>
        private void CmdListExecute(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            data.ElementsUpdated = 0;
            data.OverallResult = true;
            data.UpdateSequenceFailed = false;
            data.OutputMessagesMemory = new Dictionary<string, string>();
            FWCommand command = FirmwareCommandGet(data.Command);
            lastRun[ProcessId] = new List<Dictionary<string, object>>();
            LogFileHelper.LogFileWrite(new InfoOutputToLog("Platform update start (" + data.Command + ") ..."));
            try
            {
                List<int> order = Enumerable.Range(0, data.CMDDArray.Count).OrderBy(index => UpdateOrderGet(data.CMDDArray[index])).ToList();
                foreach (int index in order)
                {
                    if (!data.PlannedCmdListIndexList.Contains((uint)index))
                    {
                        continue;
                    }
                    string archiveCommand, infoMessage, archiveCommandKey;
                    string[] archiveCommandParams;
                    bool fwUpdateFlag, fwCmdTrigger, hwcIdTrigger, ctrlCmdTrigger;
                    fw_update_manager_cmd_condition_check(ProcessId, data.CMDDArray, index, command, data.CommandModifier, out archiveCommand, out archiveCommandParams, out infoMessage, out archiveCommandKey, out fwUpdateFlag, out fwCmdTrigger, out hwcIdTrigger, out ctrlCmdTrigger);
                    if (!(fwCmdTrigger || ctrlCmdTrigger))
                    {
                        continue;
                    }
                    data.CmdListExecuteIndex = index;
                    data.MessageListener?.Invoke(infoMessage);
                    LogFileHelper.LogFileWrite(new InfoOutputToLog(infoMessage + " (" + archiveCommand + " " + string.Join(" ", archiveCommandParams ?? new string[0]) + ")"));
                    bool success = CmdListElementExecute(ProcessId, index);
                    data.CMDDArray[index].Remove("CMD_EXECUTION_RESULT");
                    data.CMDDArray[index].Add("CMD_EXECUTION_RESULT", success ? "OK" : "FAILED");
                    lastRun[ProcessId].Add(new Dictionary<string, object>(data.CMDDArray[index]));
                    if (success)
                    {
                        data.ElementsUpdated++;
                    }
                    else
                    {
                        data.OverallResult = false;
                        data.UpdateSequenceFailed = true;
                        break;
                    }
                }
                data.VersionInfoOnHwChanged = data.ElementsUpdated > 0;
            }
            catch (Exception exception)
            {
                LogFileHelper.LogFileWrite(new InfoOutputToLog("Platform update failed: " + exception.Message));
                data.OverallResult = false;
                data.UpdateSequenceFailed = true;
            }
            finally
            {
                data.CmdListExecuteState = 0;
            }
        }

        private static int UpdateOrderGet(Dictionary<string, object> cmd)
        {
            object value;
            int order;
            return cmd.TryGetValue("FW_UPDATE_ORDER", out value) && int.TryParse(value.ToString(), out order) ? order : int.MaxValue;
        }

        /// <summary>
        /// Flashes one element: the updater gets the selection string over the inventory's
        /// elements (1 for the element to flash) and is polled until it is done; progress goes to
        /// the progress listener. False on an updater error or time-out.
        /// </summary>
        private bool CmdListElementExecute(uint ProcessId, int index)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            object value;
            int inventoryIndex = data.CMDDArray[index].TryGetValue("INVENTORY_INDEX", out value) ? Convert.ToInt32(value) : -1;
            if (inventoryIndex < 0)
            {
                return false;
            }
            string selection = new string(Enumerable.Range(0, data.InventoryList.Count).Select(i => i == inventoryIndex ? '1' : '0').ToArray());
            uint replacementFlag = data.goldenCodeArchiveFlag ? 1u : (data.customFirmwarePreserve ? 2u : 0u);
            string netClient;
            data.PlatformConnectionInfo.TryGetValue("NetClient", out netClient);
            uint timeout = 0;
            FwUpdateManagerCmdTimeoutValueGet(ProcessId, ref timeout);
            if (timeout == 0)
            {
                timeout = 600;
            }
            if (uint.MaxValue == data.BaseFwUpdater.fw_updater_cmd_update_selected(data.UpdateServerId, replacementFlag, data.FWDataDirectoryAbsolute, "TESTFILE_Update.xml", netClient ?? string.Empty, selection))
            {
                return false;
            }
            Stopwatch watch = Stopwatch.StartNew();
            uint state, progress, lastProgress = uint.MaxValue;
            do
            {
                Thread.Sleep(100);
                data.BaseFwUpdater.fw_updater_cmd_update_status_get(data.UpdateServerId, 0, out state, out progress);
                if (progress != lastProgress)
                {
                    data.CmdProgressListener?.Invoke((uint)index, progress);
                    lastProgress = progress;
                }
                if (watch.Elapsed.TotalSeconds > timeout)
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Time-out during the update of element " + index + "."));
                    return false;
                }
            }
            while (state == 1);
            if (state == 0 && lastProgress != 100)
            {
                data.CmdProgressListener?.Invoke((uint)index, 100);
            }
            return state == 0;
        }

        /// <summary>
        /// Ends the update on the updater's side (finalization and its user information); the
        /// update server of the command list stays for the inventory reload.
        /// </summary>
        private void FwUpdateManagerCmdFinalize(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            if (data.BaseFwUpdater == null || !data.updateSequenceStarted)
            {
                return;
            }
            data.BaseFwUpdater.fw_updater_cmd_update_finalize(data.UpdateServerId, 0);
            string userInformation;
            FwUpdateManagerCmdListFinalize(ProcessId, out userInformation);
            if (!string.IsNullOrEmpty(userInformation))
            {
                data.OutputMessagesMemory = data.OutputMessagesMemory ?? new Dictionary<string, string>();
                data.OutputMessagesMemory["USER_INFO"] = userInformation;
            }
        }

        /// <summary>
        /// Whether the platform must be rebooted after the elements that ran (an element of the
        /// archive with REBOOT_REQUIRED TRUE that ran OK); PlatformName is then the text the
        /// reboot dialog shows.
        /// </summary>
        private void FwUpdateManagerCmdListInventoryRefreshPrepare(uint ProcessId, out string PlatformName, out bool FlagRebootWaitPending, out bool FlagRebootWaitLaterPending)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            FlagRebootWaitLaterPending = false;
            FlagRebootWaitPending = data.CMDDArray != null && data.CMDDArray.Any(cmd =>
            {
                object result, reboot;
                return cmd.TryGetValue("CMD_EXECUTION_RESULT", out result) && "OK".Equals(result)
                    && cmd.TryGetValue("REBOOT_REQUIRED", out reboot) && "TRUE".Equals(reboot);
            });
            string name;
            if (!data.PlatformConnectionInfo.TryGetValue("PlatformName", out name))
            {
                name = CommonUtils.FwManagerPlatformTypeToStringConvert(data.PlatformConnectionInfo);
            }
            PlatformName = FlagRebootWaitPending ? "Platform " + name + " must be rebooted: switch it off and on again to activate the new firmware." : null;
        }

        /// <summary>Writes the messages of the command list's elements (MESSAGE_TEXT) to the log.</summary>
        private void FwUpdateManagerCmdMessagesToLogTransfer(uint ProcessId, ushort MaxCount)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            int count = 0;
            foreach (var cmd in data.CMDDArray ?? new List<Dictionary<string, object>>())
            {
                object text;
                if (cmd.TryGetValue("MESSAGE_TEXT", out text) && count++ < MaxCount)
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog(text.ToString()));
                }
            }
        }

        /// <summary>Reports the progress of the element FwIndex (final: the element is done).</summary>
        private void FwUpdateManagerProgressReport(uint ProcessId, int FwIndex, IFwUpdateElement FwUpdateElement, uint Progress, bool Final)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            if (Progress > 100)
            {
                Progress = 100;
            }
            data.CurrentFwUpdateElementProgress = Progress;
            if (Progress != data.CurrentFwUpdateElementProgressOld || Final)
            {
                data.CurrentFwUpdateElementProgressOld = Progress;
                data.CmdProgressListener?.Invoke((uint)FwIndex, Progress);
                if (FwUpdateElement != null)
                {
                    data.CmdGuidProgressListener?.Invoke(FwUpdateElement.Guid, Progress);
                }
            }
        }

        #endregion

        #region inventory

        /// <summary>
        /// Reads the platform's inventory through the updater (starting its update server on the
        /// first call) into the command list's InventoryList. InventoryChanged: the versions
        /// differ from the inventory read before. 0 on success.
        /// </summary>
        private uint fw_update_manager_cmd_list_inventory_load(uint ProcessId, InventoryUpdateMode Mode, uint InventoryMode, out bool InventoryChanged)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            InventoryChanged = false;
            if (data.BaseFwUpdater == null)
            {
                throw new BaseFwUpdaterDLLException();
            }
            if (data.UpdateServerId == 0)
            {
                fw_update_manager_update_server_process_start(ProcessId, data.FWDataDirectoryAbsolute);
            }
            if (data.defaultArchiveFlag || data.internalBaseFwUpdaterMode)
            {
                // The archive handler hands the board to the updater of another archive only: the
                // updater taken from a default archive (a SCALEXIO's internal one too) learns it here.
                data.BaseFwUpdater.fw_updater_cmd_board_type_check_ok(data.PlatformConnectionInfo);
            }
            List<Dictionary<string, string>> inventory;
            fw_update_manager_cmd_list_inventory_evaluate(ProcessId, InventoryMode, out inventory);
            var inventoryList = inventory.Select((element, index) =>
            {
                var entry = element.ToDictionary(pair => pair.Key, pair => (object)pair.Value);
                entry["INVENTORY_INDEX"] = int.Parse(element["FW_DISPLAY_ORDER"]);
                return entry;
            }).ToList();
            if (data.InventoryList != null)
            {
                InventoryChanged = data.InventoryList.Count != inventoryList.Count
                    || data.InventoryList.Zip(inventoryList, (a, b) => Equals(a["ARC_VERSION"], b["ARC_VERSION"])).Any(same => !same);
            }
            data.InventoryList = inventoryList;
            GoldenCodeStateRead(ProcessId);
            return 0;
        }

        /// <summary>
        /// Whether a PHS board (reached through the Clib access, by its net client or bus address)
        /// booted its fallback firmware (boot state PHS_BOOT_GOLDEN_CODE).
        /// </summary>
        private void GoldenCodeStateRead(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            data.mabxBaseBoardInGoldenCodeFlag = false;
            string netClient, busAddress;
            bool network = data.PlatformConnectionInfo.TryGetValue("NetClient", out netClient) && !string.IsNullOrEmpty(netClient) && netClient != "0.0.0.0";
            if (!network && !data.PlatformConnectionInfo.TryGetValue("PhsBusAddress", out busAddress))
            {
                return;
            }
            try
            {
                using (var clibAccess = new torneTec.Common.ClibAccessWrapper.DsCClibAccessWrapperFactory().Create() as torneTec.Common.ClibAccessWrapper.DsCClibAccessManagementWrapper)
                {
                    clibAccess.Initialize("FwMgrCmd", network ? ConnectionType.Network : ConnectionType.Bus);
                    int boardIndex = network ? clibAccess.RegisterNetClient(netClient) : Convert.ToInt32(data.PlatformConnectionInfo["PhsBusAddress"]);
                    using (IClibPlatformAccess access = clibAccess.CreatePlatformAccess(clibAccess.GetPlatformInfo(boardIndex)))
                    {
                        data.mabxBaseBoardInGoldenCodeFlag = access.GetBootState() == (uint)BootState.PHS_BOOT_GOLDEN_CODE;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the updater's server for the command list (the updater in this process: its
        /// server_start gives the id) and hands it the extracted archive.
        /// </summary>
        private void fw_update_manager_update_server_process_start(uint ProcessId, string DataDirectory)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            uint serverId;
            data.BaseFwUpdater.fw_updater_cmd_server_start(data.updateServerPort.ToString(), out serverId);
            if (serverId == uint.MaxValue)
            {
                throw new ArcHandlingUpdateServerCommunicationException();
            }
            data.UpdateServerId = serverId;
            data.BaseFwProcessId = serverId;
            data.BaseFwUpdater.fw_updater_cmd_server_init(serverId, DataDirectory, Path.GetDirectoryName(typeof(FwUpdateManager).Assembly.Location));
            data.FirstUpdateServerStartCall = 1;
        }

        private void fw_update_manager_server_process_terminate(uint ProcessId, bool Force)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            if (data.UpdateServerId != 0)
            {
                data.BaseFwUpdater.fw_updater_cmd_server_cleanup(data.UpdateServerId);
                data.UpdateServerId = 0;
            }
        }

        /// <summary>
        /// The rows of an update info, one list a column, then the base product of each row and
        /// its sort key: view (archive and/or hardware version and description), the elements an
        /// update (newer in the archive), program (differing) or repair (equal) would run, or all
        /// (ELEMENTSALL; ALLCOMPONENTS with an index column), as hardware version, archive version
        /// and description; after a run the summary (previous, new and expected version, result,
        /// description). AbortFlag: the archive is partial, it holds no firmware for an element of
        /// the platform (VERSION "--").
        /// </summary>
        private void UpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out bool CorruptBootFirmware, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList, out List<string> LogOutput)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            AbortFlag = data.CMDDArray != null && data.CMDDArray.Any(cmd => Text(cmd, "VERSION", "--") == "--");
            CorruptBootFirmware = data.BootFirmwareCorrupt;
            LogOutput = new List<string>(data.notSupportedHardwareUserInfoMessages ?? new List<string>());
            FwDictionaryList = new List<Dictionary<string, string>>();
            var rows = new List<string[]>();
            var baseProducts = new List<string>();
            var keys = new List<string>();
            // The summaries after a run: of the elements that ran (DIFFELEMENTS), or of all (SINGLECOMPONENT, the one chosen is shown).
            bool summary = InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTS
                || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTS || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_DIFFELEMENTS;
            List<Dictionary<string, object>> run;
            if (!lastRun.TryGetValue(ProcessId, out run))
            {
                run = new List<Dictionary<string, object>>();
            }
            List<Dictionary<string, object>> cmds = summary ? run : data.CMDDArray ?? new List<Dictionary<string, object>>();
            for (int index = 0; index < cmds.Count; index++)
            {
                Dictionary<string, object> cmd = cmds[index];
                string hw = Text(cmd, "INVENTORY_VERSION", "---");
                string arc = Text(cmd, "VERSION", "--");
                string desc = Text(cmd, "DESCRIPTION_TEXT_SYSTEM", Text(cmd, "FW_TYPE", string.Empty));
                string result = Text(cmd, "CMD_EXECUTION_RESULT", string.Empty);
                int? compare = null;
                try
                {
                    compare = FwUpdateCmdList.VersionStringCompare(arc, hw, false);
                }
                catch (FormatException)
                {
                }
                string[] row;
                switch (InfoType)
                {
                    case FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE_AND_HARDWARE:
                        row = new[] { arc, hw, desc };
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE:
                        row = new[] { arc, desc };
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_HARDWARE:
                        row = new[] { hw, desc };
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ALLCOMPONENTS:
                    case FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_ALLCOMPONENTS:
                        row = new[] { hw, arc, desc, "(" + (index + 1) + ")" };
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ELEMENTS:
                        row = compare > 0 ? new[] { hw, arc, desc } : null;
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTSALL:
                        row = compare != 0 ? new[] { hw, arc, desc } : null;
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL:
                        row = compare == 0 ? new[] { hw, arc, desc } : null;
                        break;
                    case FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL:
                        row = new[] { hw, arc, desc };
                        break;
                    default:
                        // The summary: an element's version before the run, on the hardware now (as reloaded), expected, and its result.
                        Dictionary<string, object> now = (data.CMDDArray ?? cmds).FirstOrDefault(c => SameFirmware(c, cmd)) ?? cmd;
                        Dictionary<string, object> ran = run.FirstOrDefault(c => SameFirmware(c, cmd));
                        result = ran == null ? "--" : Text(ran, "CMD_EXECUTION_RESULT", string.Empty) == "FAILED" ? "Failed" : "OK";
                        row = new[] { ran == null ? hw : Text(ran, "INVENTORY_VERSION", hw), Text(now, "INVENTORY_VERSION", hw), arc, result, desc };
                        break;
                }
                if (row == null)
                {
                    continue;
                }
                rows.Add(row);
                baseProducts.Add(Text(cmd, "FW_GROUP_ID", string.Empty));
                keys.Add(index.ToString());
                FwDictionaryList.Add(cmd.ToDictionary(pair => pair.Key, pair => pair.Value?.ToString()));
            }
            int columns = InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_HARDWARE ? 2
                : InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ALLCOMPONENTS || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_ALLCOMPONENTS ? 4
                : InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE_AND_HARDWARE || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ELEMENTS
                  || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTSALL || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL
                  || InfoType == FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL ? 3 : 5;
            FwStringListList = Enumerable.Range(0, columns).Select(column => rows.Select(row => row[column]).ToList()).ToList();
            FwStringListList.Add(baseProducts);
            FwStringListList.Add(keys);
        }

        private static bool SameFirmware(Dictionary<string, object> a, Dictionary<string, object> b)
        {
            return Equals(a.ContainsKey("FW_TYPE") ? a["FW_TYPE"] : null, b.ContainsKey("FW_TYPE") ? b["FW_TYPE"] : null);
        }

        private static string Text(Dictionary<string, object> cmd, string key, string fallback)
        {
            object value;
            return cmd.TryGetValue(key, out value) && value != null ? value.ToString() : fallback;
        }

        #endregion

        #region platforms and other tools

        /// <summary>
        /// Throws where another firmware manager works on the platforms: a second FwManagerCmd
        /// (TLK) or the firmware manager GUI; false where none runs.
        /// </summary>
        private bool FwManagerInstanceCheck(bool WithDialog, IMessageWrapper MessageWrapper)
        {
            int own = Process.GetCurrentProcess().Id;
            foreach (string name in new[] { "FwManagerCmd", "FirmwareManager" })
            {
                Process[] others = Process.GetProcesses().Where(process => process.Id != own && ProgramNameGet(process) == name).ToArray();
                if (others.Length > 0)
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog(name + " is running (process " + others[0].Id + ")."));
                    if (name == "FwManagerCmd")
                    {
                        throw new CommonFwManagerCmdInstanceRunningException();
                    }
                    throw new CommonFwManagerGuiInstanceRunningException();
                }
            }
            return false;
        }

        /// <summary>
        /// The program a process runs: its process name, or for a process of the Mono runtime the
        /// .exe that it runs (from its command line in /proc).
        /// </summary>
        private static string ProgramNameGet(Process process)
        {
            return torneTec.SetupGen.Helpers.Processes.DsParentProcess.NamedAfterProgram(process)?.ProcessName;
        }

        /// <summary>The names of the platforms an update of the command list's platform touches.</summary>
        internal List<string> AffectedPlatformNamesGet(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            var names = new List<string>();
            if (data.ParentPlatform != null)
            {
                names.Add(data.ParentPlatform.PoName);
            }
            if (data.Platform != null && !names.Contains(data.Platform.PoName))
            {
                names.Add(data.Platform.PoName);
            }
            return names;
        }

        /// <summary>The member boards of a DS1006 multi-core node platform: the platform itself here.</summary>
        private List<IPlatformObjectBase> DS1006MCNodePlatformsGet(IPlatformObjectBase Platform)
        {
            return new List<IPlatformObjectBase> { Platform };
        }

        /// <summary>Waits until the board reports a booted firmware again (boot state 10); SCALEXIO units wait in their updater.</summary>
        private void FwUpdateManagerCmdListRebootWait(uint ProcessId, int PortId, ConnectionType UsedConnectionType)
        {
            IClibPlatformAccess access = GlobalClibAccess?.CreatePlatformAccess(GlobalClibAccess.GetPlatformInfo(PortId), string.Empty);
            if (access != null && !WaitForHardwareCheckLoop(access, 60000))
            {
                LogFileHelper.LogFileWrite(new InfoOutputToLog("Timeout occurred during wait for reboot."));
            }
        }

        /// <summary>Waits until the SCALEXIO updater has ended its update.</summary>
        private void FwUpdateManagerCmdListSCALEXIOUpdateFinishWait(uint ProcessId)
        {
            PlatformConnectionData data = Pfcds[ProcessId];
            uint state, progress;
            do
            {
                Thread.Sleep(250);
                data.BaseFwUpdater.fw_updater_cmd_update_status_get(data.UpdateServerId, 0, out state, out progress);
            }
            while (state == 1);
        }

        #endregion

        #region installed archives

        /// <summary>The release of an installation root folder: its last part ("C:/.../2026-A/FwArchives" gives "2026-A").</summary>
        private static string ReleaseFromRootDirectoryGet(string RootDirectory)
        {
            string trimmed = RootDirectory.TrimEnd('/', '\\');
            DirectoryInfo folder = new DirectoryInfo(trimmed);
            return folder.Parent != null && folder.Name.IndexOf("FwArchive", StringComparison.OrdinalIgnoreCase) >= 0 ? folder.Parent.Name : folder.Name;
        }

        /// <summary>The properties of an installed archive as the archive lists show them.</summary>
        private static Dictionary<string, string> ArchiveInfoCreate(string DisplayName, string Release, string Description, string InstallationDate, string Version, string RootDirectory, string FileName, bool Valid, bool BelongsToActiveRcpHil)
        {
            return new Dictionary<string, string>
            {
                { "DISPLAY_NAME", DisplayName },
                { "TORNETEC_RELEASE", Release },
                { "DESCRIPTION", Description },
                { "INSTALLATION_DATE", InstallationDate },
                { "VERSION", Version },
                { "ROOT_DIRECTORY", RootDirectory },
                { "FILENAME", FileName },
                { "VALID", Valid ? "TRUE" : "FALSE" },
                { "BELONGS_TO_ACTIVE_RCP_HIL", BelongsToActiveRcpHil ? "TRUE" : "FALSE" },
            };
        }

        private static void ArchiveInfoCopy(Dictionary<string, string> Source, out Dictionary<string, string> Copy)
        {
            Copy = new Dictionary<string, string>(Source);
        }

        #endregion
    }
}
