/*
 * Declares the contract between the engine and its hosts: IFwUpdateManager for a command-list
 * session, IFwUpdateManagerCmdTool for the command-line tool's extra calls, the enums that shape a
 * command, and the callback delegates in a separate namespace. A session is keyed by the ProcessId
 * that FwUpdateManagerCmdListCreate hands out, and every other per-session call takes it back.
 * UpdateFirmwareProvider follows this order: create, set the listeners, load the archive and
 * inventory, generate update info, prepare, start, poll the status until it is not running, reload
 * the inventory, and read the overall result. The provider holds an IFwUpdateManager and casts it
 * to IFwUpdateManagerCmdTool to load an archive or generate info.
 */
using System;
using System.Collections.Generic;
using FwUpdateManagerInterface;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The firmware update engine as its hosts (the firmware manager tools, the coordinator's
    /// update feature) see it: a command-list session per platform (ProcessId), loaded from an
    /// archive and the platform's inventory, started and polled.
    /// </summary>
    public interface IFwUpdateManager
    {
        /// <summary>
        /// The provider creates a fresh engine and session for each platform that it updates or
        /// lists.
        /// </summary>
        void FwUpdateManagerCmdListCreate(out uint ProcessId);
        /// <summary>
        /// The provider's listener counts each change of CmdListIndex as one more finished
        /// component. With 3 components, index 1 at 40% gives (1*100+40)/3 = 46% overall.
        /// </summary>
        void FwUpdateManagerCmdListCmdProgressListenerSet(uint ProcessId, ProgressListenerDelegate CmdProgressListener);
        void FwUpdateManagerCmdListMessageListenerSet(uint ProcessId, MessageListenerDelegate MessageListener);
        void FwUpdateManagerCmdListUserRebootDialogSet(uint ProcessId, UserRebootDialogDelegate RebootDialog);
        /// <summary>
        /// When this returns false, the provider stops without starting. It passes either the
        /// chosen indexes or null when it wants every component that the command takes.
        /// </summary>
        bool FwUpdateManagerCmdListStartPrepare(uint ProcessId, List<uint> CmdListIndexList);
        void FwUpdateManagerCmdListStart(uint ProcessId, FWCommand Command, FWCommandModifier CommandModifier);
        void FwUpdateManagerCmdListStart(uint ProcessId, FWCommand Command, FWCommandModifier CommandModifier, uint CmdListIndex);
        /// <summary>
        /// The state is passed by ref, not out. The provider sets eFW_CMD_RUNNING first and then
        /// polls every 200 ms until it reads another state.
        /// </summary>
        void FwUpdateManagerCmdListStatusGet(uint ProcessId, ref FWCommandState CommandState);
        /// <summary>
        /// The provider reads this only after polling ends, and it uses only
        /// IsOverallResultSuccess.
        /// </summary>
        void FwUpdateManagerCmdListOverallResultGet(uint ProcessId, out bool IsOverallResultSuccess, out uint ReturnCode, out string UserInfo);
        bool FwUpdateManagerCmdListApplStopCheck(uint ProcessId);
        void FwUpdateManagerCmdListInventoryReload(uint ProcessId);
        void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive);
    }

    /// <summary>
    /// What the command-line tool needs beyond <see cref="IFwUpdateManager"/>.
    /// </summary>
    public interface IFwUpdateManagerCmdTool
    {
        void FwUpdateManagerCmdListUserYesNoDialogSet(uint ProcessId, UserYesNoDialogDelegate YesNoDialog);
        /// <summary>
        /// The provider passes null for FwArchiveFilename when its current archive name is empty.
        /// It also passes null as PlatformTypeName and ignores SelectedArchiveFilename.
        /// </summary>
        bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObject ParentPlatform, IEnumerable<IPlatformObjectBase> SelectedMpMembers, string FwArchiveFilename, out string SelectedArchiveFilename, string PlatformTypeName);
        bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObject ParentPlatform, IEnumerable<IPlatformObjectBase> SelectedMpMembers, string FwArchiveFilename, uint InventoryMode, out string SelectedArchiveFilename, string PlatformTypeName);
        void FwUpdateManagerCmdListReset(uint ProcessId);
        void FwUpdateManagerArchiveSupportedPlatformTypeNamesGet(out List<string> PlatformTypeNames);
        /// <summary>
        /// The overloads differ only in the extra outputs CorruptBootFirmware and LogOutput. The
        /// provider reads only the string lists and treats the last list as the components' command
        /// list indexes.
        /// </summary>
        void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList);
        void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out bool CorruptBootFirmware, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList);
        void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList, out List<string> LogOutput);
        void FwUpdateManagerCmdListUpdateInfoGenerate(uint ProcessId, FWUpdateInfoType InfoType, out bool AbortFlag, out bool CorruptBootFirmware, out List<List<string>> FwStringListList, out List<Dictionary<string, string>> FwDictionaryList, out List<string> LogOutput);
        bool FwUpdateManagerGoldenCodeModeActive(uint ProcessId);
        void FwUpdateManagerCmdBfwRestore(uint ProcessId, string PlatformType, string BoardType, string PortAddress, string NetClient, string SerialNumber);
    }

    /// <summary>The firmware commands of a command list.</summary>
    public enum FWCommand
    {
        /// <summary>
        /// FW_VERIFY is 0, and each value after it counts up by one to eFW_CMD_REPAIR_SELECTED at
        /// 6. The provider starts only the two *_SELECTED commands, once StartPrepare has chosen
        /// the elements.
        /// </summary>
        FW_VERIFY,
        FW_UPDATE,
        FW_PROGRAM,
        FW_REPAIR,
        eFW_CMD_UPDATE_SELECTED,
        eFW_CMD_PROGRAM_SELECTED,
        eFW_CMD_REPAIR_SELECTED,
    }

    /// <summary>How a command runs (combined as flags).</summary>
    [Flags]
    public enum FWCommandModifier
    {
        eFW_CMD_MOD_NONE = 0,
        eFW_CMD_MOD_SILENT = 1,
        eFW_CMD_MOD_EXCLUSIVE_LOCK = 2,
        /// <summary>
        /// This combination is 3. SILENT_REBOOT (4) and OVERWRITE_CUSTOM (8) use bits of their own,
        /// so SILENT | SILENT_REBOOT is 5.
        /// </summary>
        eFW_CMD_MOD_SILENT_EXCLUSIVE_LOCK = eFW_CMD_MOD_SILENT | eFW_CMD_MOD_EXCLUSIVE_LOCK,
        eFW_CMD_MOD_SILENT_REBOOT = 4,
        eFW_CMD_MOD_OVERWRITE_CUSTOM = 8,
        /// <summary>
        /// This alias has value 2, the same bit as eFW_CMD_MOD_EXCLUSIVE_LOCK, so a flag test for
        /// either name is true for both.
        /// </summary>
        FORCE_ACTION_ON_SKIPPED_ELEMENTS = eFW_CMD_MOD_EXCLUSIVE_LOCK,
    }

    /// <summary>Whether a started command list still runs.</summary>
    public enum FWCommandState
    {
        /// <summary>
        /// A default FWCommandState is 0, which is eFW_CMD_NOT_RUNNING.
        /// </summary>
        eFW_CMD_NOT_RUNNING,
        eFW_CMD_RUNNING,
    }

    /// <summary>Which rows an update info lists.</summary>
    public enum FWUpdateInfoType
    {
        /// <summary>
        /// The provider lists every row with UPDATE_ALLCOMPONENTS. An index that also appears under
        /// UPDATE_ELEMENTS marks the component updateable, and one under REPAIR_DIFFELEMENTSALL
        /// marks it repairable.
        /// </summary>
        eFW_UPDATE_INFO_UPDATE_ELEMENTS,
        eFW_UPDATE_INFO_UPDATE_DIFFELEMENTS,
        eFW_UPDATE_INFO_UPDATE_ALLCOMPONENTS,
        eFW_UPDATE_INFO_PROGRAM_SINGLECOMPONENT,
        eFW_UPDATE_INFO_PROGRAM_ALLCOMPONENTS,
        eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTS,
        eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTSALL,
        eFW_UPDATE_INFO_REPAIR_DIFFELEMENTS,
        eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL,
        eFW_UPDATE_INFO_REPAIR_ELEMENTSALL,
        eFW_UPDATE_INFO_VIEW_ARCHIVE,
        eFW_UPDATE_INFO_VIEW_HARDWARE,
        eFW_UPDATE_INFO_VIEW_ARCHIVE_AND_HARDWARE,
    }

    /// <summary>How a command list is refreshed from the inventory.</summary>
    public enum CmdListRefreshMode
    {
        CreateNewCmdList,
        AddNewVersionInfo,
    }

    /// <summary>The host that drives the engine.</summary>
    public enum FwUpdateManagerExecutionMode
    {
        GUI,
        TLK,
        Interactive,
        ExecuteFrameworkFwUpdate,
        EXTARCMODE_DEFAULT,
    }
}

namespace FwUpdateManagerInterface
{
    /// <summary>Progress of the command list element at CmdListIndex, in percent.</summary>
    public delegate void ProgressListenerDelegate(uint CmdListIndex, uint CmdProgress);
    /// <summary>
    /// These callbacks key an element by its Guid, the same value as IFwUpdateElement.Guid, rather
    /// than by its command list index.
    /// </summary>
    public delegate void GuidProgressListenerDelegate(Guid Id, uint CmdProgress);
    public delegate void StatusListenerDelegate(Guid Id, string Status);
    public delegate void MessageListenerDelegate(string Message);
    public delegate void UserRebootDialogDelegate(string UserInfo);
    /// <summary>
    /// This is the only callback that returns the host's answer. It is set through
    /// IFwUpdateManagerCmdTool, not IFwUpdateManager.
    /// </summary>
    public delegate bool UserYesNoDialogDelegate(string UserInfo);
}
