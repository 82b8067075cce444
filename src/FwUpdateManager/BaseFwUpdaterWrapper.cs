/*
 * Loads a firmware archive's updater assembly and exposes its fw_updater_cmd_* functions through
 * IBaseFwUpdaterWrapper. The constructor indexes the public static methods of the assembly's
 * exported types by name, and each interface method then goes through Call, which invokes the
 * matching method by reflection. Out parameters are passed as placeholder values in the argument
 * array. The wrapper reads them back from the array that Call returns, where index 0 is the return
 * value and index i+1 is argument i. A function the assembly lacks only fails when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The updater of a firmware archive (its BaseFwUpdater*.dll): the fw_updater_cmd_* functions
    /// that read a board's firmware inventory and flash the archive's components.
    /// </summary>
    public interface IBaseFwUpdaterWrapper
    {
        bool fw_updater_cmd_version_check_ok(uint Version);
        void fw_updater_cmd_host_version_set(uint Major, uint Minor);
        bool fw_updater_cmd_board_type_check_ok(Dictionary<string, string> PlatformConnectionInfo);
        void fw_updater_cmd_archive_parameters_default_init(Dictionary<string, string> PlatformConnectionInfo, List<Dictionary<string, object>> FWParamDArray);
        uint fw_updater_cmd_server_start(string Port, out uint ServerId);
        uint fw_updater_cmd_server_init(uint ServerId, string DataDirectory, string ServerFolder);
        uint fw_updater_cmd_server_cleanup(uint ServerId);
        uint fw_updater_cmd_inventory_read(uint ServerId, uint InventoryMode, string DataDirectory, string DescriptionFile, string NetClient, out uint NumberOfEntries, out uint EntriesPerGroup, out uint NumberOfGroups);
        uint fw_updater_cmd_inventory_entry_get(uint ServerId, uint EntryIndex, out string EntryTag, out uint AccessMode);
        uint fw_updater_cmd_update_selected(uint ServerId, uint ReplacementFlag, string DataDirectory, string DescriptionFile, string NetClient, string SelectedElements);
        uint fw_updater_cmd_update_status_get(uint ServerId, uint Query, out uint OperationState, out uint PercentageProgress);
        uint fw_updater_cmd_update_finalize(uint ServerId, uint Mode);
        uint fw_updater_cmd_host_connection_status_get(uint ServerId, string IPAddress, uint Mode, out uint HostConnectionStatus, out uint RebootWaitTimeoutPhaseDetected);
        uint fw_updater_cmd_timeoutvalue_get(uint ServerId, out uint TimeoutValue);
        uint fw_updater_cmd_commonvalue_get(uint ServerId, out uint CommonValue);
        uint fw_updater_cmd_finalize_info_get(Dictionary<string, string> PlatformConnectionInfo, FwUpdateManagerExecutionMode ExecutionMode, List<Dictionary<string, object>> CMDDArray, Dictionary<string, string> OutputMessagesMemory, bool MabxBaseBoardInGoldenCode, bool MabxIOModuleInGoldenCode, bool MabxIOModuleInGoldenCodeDueToPLDError, bool InventoryConsistencyError, uint RebootWaitDuration, bool InventoryIncomplete, bool BootFirmwareCorrupt, bool OverallResult, out string UserInformation, out bool FinalizeFailure, out uint ProcessId);
    }

    /// <summary>
    /// Binds the fw_updater_cmd_* functions of an archive's updater DLL. The updater is a
    /// managed assembly whose public static class exports them; each call is handed on by
    /// reflection. An empty path (a default archive) names the updater beside the engine,
    /// BaseFwUpdater.dll.
    /// </summary>
    public class BaseFwUpdaterWrapper : IBaseFwUpdaterWrapper
    {
        /// <summary>
        /// Methods are keyed by exact, case-sensitive name. If the assembly has several public
        /// static methods of one name (overloads, or the same name in two exported types), the one
        /// enumerated last is kept.
        /// </summary>
        private readonly Dictionary<string, MethodInfo> functions = new Dictionary<string, MethodInfo>();

        public BaseFwUpdaterWrapper(string DllPath)
        {
            // A null or empty path falls back to BaseFwUpdater.dll in the directory of this
            // wrapper's own assembly, not the process's working directory.
            if (string.IsNullOrEmpty(DllPath))
            {
                DllPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(BaseFwUpdaterWrapper).Assembly.Location), "BaseFwUpdater.dll");
            }
            // Assembly.LoadFrom loads the file into the process. Every public static method of
            // every exported type is scanned, and only those with the fw_updater_cmd_ prefix are
            // kept.
            foreach (MethodInfo method in Assembly.LoadFrom(DllPath).GetExportedTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                if (method.Name.StartsWith("fw_updater_cmd_"))
                    functions[method.Name] = method;
            }
            // An assembly that exports no such function is rejected here. One that exports only
            // some of them still loads, and a missing one throws later in Call.
            if (functions.Count == 0)
            {
                throw new BaseFwUpdaterLoadErrorException();
            }
        }

        private object[] Call(string name, params object[] args)
        {
            MethodInfo method;
            // The lookup uses the interface method's nameof, so renaming an interface method
            // breaks its binding to the updater's function of the old name.
            if (!functions.TryGetValue(name, out method))
            {
                throw new BaseFwUpdaterDLLException();
            }
            // Static methods take a null target. Invoke writes the values of ref and out
            // parameters back into args, which is how the out values reach the caller.
            object result = method.Invoke(null, args);
            // The returned array puts the result first and shifts every argument up by one. For
            // server_start(Port, 0u) it is {status, Port, ServerId}, so ServerId is r[2].
            return new[] { result }.Concat(args).ToArray();
        }

        /// <summary>
        /// The cast assumes the updater's function returns bool; a boxed value of another type
        /// throws InvalidCastException here.
        /// </summary>
        public bool fw_updater_cmd_version_check_ok(uint Version) => (bool)Call(nameof(fw_updater_cmd_version_check_ok), Version)[0];

        /// <summary>
        /// Void functions return null from Invoke, and the result array is discarded.
        /// </summary>
        public void fw_updater_cmd_host_version_set(uint Major, uint Minor) => Call(nameof(fw_updater_cmd_host_version_set), Major, Minor);

        public bool fw_updater_cmd_board_type_check_ok(Dictionary<string, string> PlatformConnectionInfo) => (bool)Call(nameof(fw_updater_cmd_board_type_check_ok), PlatformConnectionInfo)[0];

        public void fw_updater_cmd_archive_parameters_default_init(Dictionary<string, string> PlatformConnectionInfo, List<Dictionary<string, object>> FWParamDArray) => Call(nameof(fw_updater_cmd_archive_parameters_default_init), PlatformConnectionInfo, FWParamDArray);

        public uint fw_updater_cmd_server_start(string Port, out uint ServerId)
        {
            // 0u only fills the out parameter's slot; the value the function writes back is read
            // from r[2].
            object[] r = Call(nameof(fw_updater_cmd_server_start), Port, 0u);
            ServerId = (uint)r[2];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_server_init(uint ServerId, string DataDirectory, string ServerFolder) => (uint)Call(nameof(fw_updater_cmd_server_init), ServerId, DataDirectory, ServerFolder)[0];

        public uint fw_updater_cmd_server_cleanup(uint ServerId) => (uint)Call(nameof(fw_updater_cmd_server_cleanup), ServerId)[0];

        public uint fw_updater_cmd_inventory_read(uint ServerId, uint InventoryMode, string DataDirectory, string DescriptionFile, string NetClient, out uint NumberOfEntries, out uint EntriesPerGroup, out uint NumberOfGroups)
        {
            // Arguments 5 to 7 are the out counts, so after the shift they come back as r[6] to
            // r[8].
            object[] r = Call(nameof(fw_updater_cmd_inventory_read), ServerId, InventoryMode, DataDirectory, DescriptionFile, NetClient, 0u, 0u, 0u);
            NumberOfEntries = (uint)r[6];
            EntriesPerGroup = (uint)r[7];
            NumberOfGroups = (uint)r[8];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_inventory_entry_get(uint ServerId, uint EntryIndex, out string EntryTag, out uint AccessMode)
        {
            // null reserves the slot of the out string EntryTag. AccessMode is argument 3 and
            // comes back as r[4].
            object[] r = Call(nameof(fw_updater_cmd_inventory_entry_get), ServerId, EntryIndex, null, 0u);
            EntryTag = (string)r[3];
            AccessMode = (uint)r[4];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_update_selected(uint ServerId, uint ReplacementFlag, string DataDirectory, string DescriptionFile, string NetClient, string SelectedElements) => (uint)Call(nameof(fw_updater_cmd_update_selected), ServerId, ReplacementFlag, DataDirectory, DescriptionFile, NetClient, SelectedElements)[0];

        public uint fw_updater_cmd_update_status_get(uint ServerId, uint Query, out uint OperationState, out uint PercentageProgress)
        {
            // OperationState and PercentageProgress are arguments 2 and 3, read back as r[3] and
            // r[4].
            object[] r = Call(nameof(fw_updater_cmd_update_status_get), ServerId, Query, 0u, 0u);
            OperationState = (uint)r[3];
            PercentageProgress = (uint)r[4];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_update_finalize(uint ServerId, uint Mode) => (uint)Call(nameof(fw_updater_cmd_update_finalize), ServerId, Mode)[0];

        public uint fw_updater_cmd_host_connection_status_get(uint ServerId, string IPAddress, uint Mode, out uint HostConnectionStatus, out uint RebootWaitTimeoutPhaseDetected)
        {
            // IPAddress and Mode precede the two out values, so those come back at r[4] and r[5].
            object[] r = Call(nameof(fw_updater_cmd_host_connection_status_get), ServerId, IPAddress, Mode, 0u, 0u);
            HostConnectionStatus = (uint)r[4];
            RebootWaitTimeoutPhaseDetected = (uint)r[5];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_timeoutvalue_get(uint ServerId, out uint TimeoutValue)
        {
            // TimeoutValue is argument 1 and is read back as r[2]; fw_updater_cmd_commonvalue_get
            // below follows the same layout.
            object[] r = Call(nameof(fw_updater_cmd_timeoutvalue_get), ServerId, 0u);
            TimeoutValue = (uint)r[2];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_commonvalue_get(uint ServerId, out uint CommonValue)
        {
            object[] r = Call(nameof(fw_updater_cmd_commonvalue_get), ServerId, 0u);
            CommonValue = (uint)r[2];
            return (uint)r[0];
        }

        public uint fw_updater_cmd_finalize_info_get(Dictionary<string, string> PlatformConnectionInfo, FwUpdateManagerExecutionMode ExecutionMode, List<Dictionary<string, object>> CMDDArray, Dictionary<string, string> OutputMessagesMemory, bool MabxBaseBoardInGoldenCode, bool MabxIOModuleInGoldenCode, bool MabxIOModuleInGoldenCodeDueToPLDError, bool InventoryConsistencyError, uint RebootWaitDuration, bool InventoryIncomplete, bool BootFirmwareCorrupt, bool OverallResult, out string UserInformation, out bool FinalizeFailure, out uint ProcessId)
        {
            // ExecutionMode is handed over as its int value. The three trailing placeholders are
            // arguments 12 to 14 (UserInformation, FinalizeFailure, ProcessId) and come back at
            // r[13] to r[15].
            object[] r = Call(nameof(fw_updater_cmd_finalize_info_get), PlatformConnectionInfo, (int)ExecutionMode, CMDDArray, OutputMessagesMemory, MabxBaseBoardInGoldenCode, MabxIOModuleInGoldenCode, MabxIOModuleInGoldenCodeDueToPLDError, InventoryConsistencyError, RebootWaitDuration, InventoryIncomplete, BootFirmwareCorrupt, OverallResult, null, false, 0u);
            UserInformation = (string)r[13];
            FinalizeFailure = (bool)r[14];
            ProcessId = (uint)r[15];
            return (uint)r[0];
        }
    }
}
