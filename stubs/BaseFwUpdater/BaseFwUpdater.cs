// Stand-in for the native firmware updater of a firmware archive (BaseFwUpdater*.dll, the
// fw_updater_cmd_* exports), which can't load here: a managed assembly with the functions that
// the firmware update engine (019) calls. It reads a board's firmware inventory from the
// simulated-hardware file (stubs/SimulatedHardware: the board's <Firmware> elements) and "flashes"
// by writing the archive's component versions into it. An archive carries it as x64.arc (a zip
// holding <type>BaseFwUpdater.dll), extracted as <type>X64BaseFwUpdater.dll.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace torneTec.Simulation
{
    /// <summary>
    /// The updater's functions. A server (its id from fw_updater_cmd_server_start) holds the
    /// extracted archive, the board's inventory as last read and the state of a running update.
    /// Return value uint.MaxValue is an error, 0 success.
    /// </summary>
    public static class BaseFwUpdater
    {
        /// <summary>The interface version of the updater, which the archive names as UPDATE_DLL_VERSION.</summary>
        public const uint Version = 1;

        /// <summary>The interface version under which 019 loads a SCALEXIO's updater from its default archive (SCALEXIOBaseFwUpdater4.dll).</summary>
        public const uint SCALEXIOVersion = 4;

        private const uint Error = uint.MaxValue;

        private const int EntriesPerElement = 5;

        private static readonly object sync = new object();

        private static readonly Dictionary<uint, Server> servers = new Dictionary<uint, Server>();

        private static Dictionary<string, string> connectionInfo = new Dictionary<string, string>();

        private static uint nextServerId = 1;

        private sealed class Server
        {
            public string DataDirectory;

            public List<string> Entries = new List<string>();

            public List<XElement> Firmware = new List<XElement>();

            public string BoardName;

            /// <summary>0 idle or done, 1 running, 2 failed.</summary>
            public uint State;

            public uint Progress;
        }

        public static bool fw_updater_cmd_version_check_ok(uint version) => version == Version || version == SCALEXIOVersion;

        public static void fw_updater_cmd_host_version_set(uint major, uint minor)
        {
        }

        /// <summary>True where a simulated board of the connection is there and of the platform type.</summary>
        public static bool fw_updater_cmd_board_type_check_ok(Dictionary<string, string> platformConnectionInfo)
        {
            connectionInfo = new Dictionary<string, string>(platformConnectionInfo);
            XElement board = FindBoard(SimulatedHardware.Read(), null);
            return board != null;
        }

        /// <summary>Gives each component of the archive the update command and its parameter (the firmware type) where the archive names none.</summary>
        public static void fw_updater_cmd_archive_parameters_default_init(Dictionary<string, string> platformConnectionInfo, List<Dictionary<string, object>> parameters)
        {
            foreach (Dictionary<string, object> component in parameters.Skip(1))
            {
                object type;
                if (!component.TryGetValue("FW_TYPE", out type))
                    continue;
                if (!component.ContainsKey("UPDATE_CMD"))
                    component["UPDATE_CMD"] = "FLASH";
                if (!component.ContainsKey("UPDATE_CMD_PARAM"))
                    component["UPDATE_CMD_PARAM"] = type;
                if (!component.ContainsKey("DESCRIPTION_TEXT_SYSTEM"))
                    component["DESCRIPTION_TEXT_SYSTEM"] = type;
            }
        }

        public static uint fw_updater_cmd_server_start(string port, out uint serverId)
        {
            lock (sync)
            {
                serverId = nextServerId++;
                servers[serverId] = new Server();
            }
            return 0;
        }

        public static uint fw_updater_cmd_server_init(uint serverId, string dataDirectory, string serverFolder)
        {
            Server server = Get(serverId);
            if (server == null)
                return Error;
            server.DataDirectory = dataDirectory;
            return 0;
        }

        public static uint fw_updater_cmd_server_cleanup(uint serverId)
        {
            lock (sync)
                servers.Remove(serverId);
            return 0;
        }

        /// <summary>
        /// Reads the board's firmware (its Firmware elements: Type, Version, Description, Group;
        /// a SCALEXIO unit's with those of the other units of its cluster, each its unit's group)
        /// into entries of five per element: FW_TYPE, ARC_VERSION (its extra the element id, 0x10 for Custom="true"), FW_GROUP_ID,
        /// DESCRIPTION_TEXT_SYSTEM, FW_UPDATE_ORDER, each "\a KEY \a value \a extra". Net client
        /// 0.0.0.0 (a smart platform's view of archive and hardware) reads the board of the
        /// connection; without one (the offline inventory) it gives the archive's components at
        /// version 0.0.0.
        /// </summary>
        public static uint fw_updater_cmd_inventory_read(uint serverId, uint inventoryMode, string dataDirectory, string descriptionFile, string netClient, out uint numberOfEntries, out uint entriesPerGroup, out uint numberOfGroups)
        {
            numberOfEntries = entriesPerGroup = numberOfGroups = 0;
            Server server = Get(serverId);
            if (server == null)
                return Error;
            List<XElement> firmware, units = new List<XElement>();
            XElement board = FindBoard(SimulatedHardware.Read(), netClient == "0.0.0.0" ? null : netClient);
            if (board == null && netClient == "0.0.0.0")
            {
                firmware = ArchiveComponents(dataDirectory ?? server.DataDirectory)
                    .Select(c => new XElement("Firmware", new XAttribute("Type", c["FW_TYPE"]), new XAttribute("Version", "0.0.0"), new XAttribute("Description", c.ContainsKey("DESCRIPTION_TEXT_SYSTEM") ? c["DESCRIPTION_TEXT_SYSTEM"] : c["FW_TYPE"])))
                    .ToList();
                server.BoardName = null;
            }
            else
            {
                if (board == null)
                {
                    server.State = 2;
                    return Error;
                }
                server.BoardName = (string)board.Attribute("Name");
                units = Units(board).ToList();
                firmware = units.Elements("Firmware").ToList();
            }
            server.Firmware = firmware;
            server.Entries = new List<string>();
            for (int index = 0; index < firmware.Count; index++)
            {
                XElement element = firmware[index];
                string type = (string)element.Attribute("Type");
                server.Entries.Add("\aFW_TYPE\a" + type + "\a");
                server.Entries.Add("\aARC_VERSION\a" + ((string)element.Attribute("Version") ?? "0.0.0") + "\a" + (IsCustom(element) ? 0x10 : 0));
                server.Entries.Add("\aFW_GROUP_ID\aROOT\b" + ((string)element.Attribute("Group") ?? (string)element.Parent?.Attribute("Name") ?? "Board") + "\aID: " + Math.Max(0, units.IndexOf(element.Parent)));
                server.Entries.Add("\aDESCRIPTION_TEXT_SYSTEM\a" + ((string)element.Attribute("Description") ?? type) + "\a");
                server.Entries.Add("\aFW_UPDATE_ORDER\a" + index + "\a");
            }
            server.State = 0;
            numberOfEntries = (uint)server.Entries.Count;
            entriesPerGroup = EntriesPerElement;
            numberOfGroups = (uint)firmware.Count;
            return 0;
        }

        public static uint fw_updater_cmd_inventory_entry_get(uint serverId, uint entryIndex, out string entryTag, out uint accessMode)
        {
            entryTag = null;
            accessMode = 0;
            Server server = Get(serverId);
            if (server == null || entryIndex >= server.Entries.Count)
                return Error;
            entryTag = server.Entries[(int)entryIndex];
            return 0;
        }

        /// <summary>
        /// Starts flashing the inventory elements marked 1 in the selection: each takes the
        /// version of the archive's component of its type, written into the simulated board when
        /// its progress reaches 100 (about a second an element); replacement flag 2 keeps custom firmware.
        /// </summary>
        public static uint fw_updater_cmd_update_selected(uint serverId, uint replacementFlag, string dataDirectory, string descriptionFile, string netClient, string selectedElements)
        {
            Server server = Get(serverId);
            if (server == null || server.BoardName == null || server.State == 1)
                return Error;
            List<Dictionary<string, string>> components = ArchiveComponents(dataDirectory ?? server.DataDirectory);
            var selected = Enumerable.Range(0, Math.Min(selectedElements.Length, server.Firmware.Count)).Where(i => selectedElements[i] == '1' && !(replacementFlag == 2 && IsCustom(server.Firmware[i]))).Select(i => server.Firmware[i]).ToList();
            server.State = 1;
            server.Progress = 0;
            new Thread(() =>
            {
                try
                {
                    foreach (XElement element in selected)
                    {
                        string type = (string)element.Attribute("Type"), unit = (string)element.Parent.Attribute("Name");
                        Dictionary<string, string> component = components.FirstOrDefault(c => string.Equals(c["FW_TYPE"], type, StringComparison.OrdinalIgnoreCase));
                        if (component == null || !component.ContainsKey("VERSION"))
                            throw new InvalidOperationException("The archive holds no firmware for " + type + ".");
                        for (uint progress = 0; progress < 100; progress += 10)
                        {
                            server.Progress = progress;
                            Thread.Sleep(100);
                        }
                        bool written = false;
                        SimulatedHardware.Update(document =>
                        {
                            XElement firmware = document.Root.Elements("Board").Where(b => (string)b.Attribute("Name") == unit && (string)b.Attribute("Plugged") != "false")
                                .Elements("Firmware").FirstOrDefault(f => (string)f.Attribute("Type") == type);
                            if (firmware != null)
                            {
                                firmware.SetAttributeValue("Version", component["VERSION"]);
                                written = true;
                            }
                        });
                        if (!written)
                            throw new InvalidOperationException("The board " + unit + " does not answer.");
                        server.Progress = 100;
                    }
                    server.State = 0;
                }
                catch (Exception)
                {
                    server.State = 2;
                }
            }) { IsBackground = true }.Start();
            return 0;
        }

        /// <summary>Query 0: the state of the update (0 done, 1 running, 2 failed) and its progress in percent.</summary>
        public static uint fw_updater_cmd_update_status_get(uint serverId, uint query, out uint operationState, out uint percentageProgress)
        {
            Server server = Get(serverId);
            operationState = server?.State ?? 2;
            percentageProgress = server?.Progress ?? 0;
            return server == null ? Error : 0;
        }

        public static uint fw_updater_cmd_update_finalize(uint serverId, uint mode) => Get(serverId) == null ? Error : 0;

        /// <summary>1: the board answers (a simulated board needs no reboot wait).</summary>
        public static uint fw_updater_cmd_host_connection_status_get(uint serverId, string ipAddress, uint mode, out uint hostConnectionStatus, out uint rebootWaitTimeoutPhaseDetected)
        {
            hostConnectionStatus = 1;
            rebootWaitTimeoutPhaseDetected = 0;
            return 0;
        }

        /// <summary>The time-out of one element's update in seconds: the archive's UPDATE_TIMEOUT, else 60.</summary>
        public static uint fw_updater_cmd_timeoutvalue_get(uint serverId, out uint timeoutValue)
        {
            timeoutValue = 60;
            Server server = Get(serverId);
            string value;
            if (server?.DataDirectory != null && ArchiveSection(server.DataDirectory).TryGetValue("UPDATE_TIMEOUT", out value))
                uint.TryParse(value, out timeoutValue);
            return 0;
        }

        public static uint fw_updater_cmd_commonvalue_get(uint serverId, out uint commonValue)
        {
            commonValue = 0;
            return 0;
        }

        /// <summary>
        /// The information for the user after an update: where a component that needs a reboot
        /// (REBOOT_REQUIRED TRUE) was updated, the request to switch the platform off and on; else
        /// none.
        /// </summary>
        public static uint fw_updater_cmd_finalize_info_get(Dictionary<string, string> platformConnectionInfo, int executionMode, List<Dictionary<string, object>> commands, Dictionary<string, string> outputMessages, bool mabxBaseBoardInGoldenCode, bool mabxIOModuleInGoldenCode, bool mabxIOModuleInGoldenCodeDueToPLDError, bool inventoryConsistencyError, uint rebootWaitDuration, bool inventoryIncomplete, bool bootFirmwareCorrupt, bool overallResult, out string userInformation, out bool finalizeFailure, out uint processId)
        {
            processId = 0;
            finalizeFailure = !overallResult;
            bool reboot = overallResult && commands.Any(c =>
            {
                object result, required;
                return c.TryGetValue("CMD_EXECUTION_RESULT", out result) && "OK".Equals(result) && c.TryGetValue("REBOOT_REQUIRED", out required) && "TRUE".Equals(required);
            });
            string name;
            platformConnectionInfo.TryGetValue("PlatformName", out name);
            userInformation = reboot ? "Switch platform " + name + " off and on again to activate the new firmware." : null;
            return 0;
        }

        private static Server Get(uint serverId)
        {
            lock (sync)
            {
                Server server;
                return servers.TryGetValue(serverId, out server) ? server : null;
            }
        }

        /// <summary>
        /// The board of the connection: by its address (the net client), serial number (a smart unit's Serial), bus
        /// address (a bus board's BusIndex × 0x10, as FwManagerCmd's -pa gives it, or its Clib
        /// board index, as a registered bus board gives it), name, or else the first board of the
        /// platform type (MABX is a DS1401).
        /// </summary>
        private static XElement FindBoard(XDocument document, string netClient)
        {
            var boards = document.Root.Elements("Board").Where(b => (string)b.Attribute("Plugged") != "false").ToList();
            string value, type;
            connectionInfo.TryGetValue("PlatformType", out type);
            type = type == "MABX" ? "DS1401" : type;
            if (!string.IsNullOrEmpty(netClient) || (connectionInfo.TryGetValue("NetClient", out value) && !string.IsNullOrEmpty(netClient = value)))
                return boards.FirstOrDefault(b => (string)b.Attribute("Address") == netClient);
            if (connectionInfo.TryGetValue("SerialNumber", out value))
                return boards.FirstOrDefault(b => ((string)b.Attribute("SerialNumber") ?? (string)b.Attribute("Serial")) == value);
            if (connectionInfo.TryGetValue("PhsBusAddress", out value))
                return boards.FirstOrDefault(b => b.Attribute("BusIndex") != null && (((int)b.Attribute("BusIndex") * 0x10).ToString() == value || SimulatedHardware.BusBoardIndex(b).ToString() == value) && string.Equals((string)b.Attribute("Type"), type, StringComparison.OrdinalIgnoreCase));
            foreach (string key in new[] { "SubPlatformName", "PlatformName", "BoardName" })
            {
                if (connectionInfo.TryGetValue(key, out value) && boards.Any(b => (string)b.Attribute("Name") == value))
                    return boards.First(b => (string)b.Attribute("Name") == value);
            }
            return boards.FirstOrDefault(b => string.Equals((string)b.Attribute("Type"), type, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The board and, where it is a unit of a cluster (a SCALEXIO system), the other units of its cluster, in their order.</summary>
        private static IEnumerable<XElement> Units(XElement board)
            => board.Attribute("Cluster") == null ? new[] { board } : board.Parent.Elements("Board").Where(b => (string)b.Attribute("Cluster") == (string)board.Attribute("Cluster") && (string)b.Attribute("Plugged") != "false");

        /// <summary>The sections of the archive description: the archive's own first, then one a component.</summary>
        private static List<Dictionary<string, string>> Sections(string dataDirectory)
        {
            string path = Path.Combine(dataDirectory, "FWArchive.xml");
            if (!File.Exists(path))
                return new List<Dictionary<string, string>>();
            return XDocument.Load(path).Root.Elements()
                .Select(section => section.Elements("PARAM").GroupBy(p => (string)p.Attribute("ID")).ToDictionary(g => g.Key, g => (string)g.First().Element("VALUE")))
                .ToList();
        }

        private static Dictionary<string, string> ArchiveSection(string dataDirectory) => Sections(dataDirectory).FirstOrDefault() ?? new Dictionary<string, string>();

        /// <summary>A component marked Custom="true" is custom firmware: an update with replacement flag 2 keeps it.</summary>
        private static bool IsCustom(XElement firmware) => (string)firmware.Attribute("Custom") == "true";

        private static List<Dictionary<string, string>> ArchiveComponents(string dataDirectory) => Sections(dataDirectory).Skip(1).Where(c => c.ContainsKey("FW_TYPE")).ToList();
    }
}
