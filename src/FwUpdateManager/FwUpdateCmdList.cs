using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Builds the command list of a platform from its archive's components (FWParamDArray, the
    /// archive's own section first) and its inventory, and compares firmware versions.
    /// </summary>
    internal static class FwUpdateCmdList
    {
        private static readonly Regex versionPattern = new Regex(@"^[\s]*(?<d1>[0-9]+)\.(?<d2>[0-9]+)(\.(?<d3>[0-9]+))?((?<pre1>[abc])(?<pre2>[0-9]+))?([p](?<patch>[0-9]+))?[\s]*$");

        /// <summary>
        /// Splits a version ("4.1.2", "4.1c3", "4.1p2") into major, minor, maintenance,
        /// pre-release letter (a..c, 25 for a release), pre-release number and patch; false where
        /// the text is no version.
        /// </summary>
        internal static bool VersionExtract(string VersionString, out List<int> VersionList)
        {
            VersionList = new List<int>();
            Match match = VersionString == null ? Match.Empty : versionPattern.Match(VersionString);
            if (!match.Success)
            {
                return false;
            }
            Func<string, int, int> group = (name, fallback) => match.Groups[name].Success ? int.Parse(match.Groups[name].Value) : fallback;
            VersionList.Add(group("d1", 0));
            VersionList.Add(group("d2", 0));
            VersionList.Add(group("d3", 0));
            VersionList.Add(match.Groups["pre1"].Success ? match.Groups["pre1"].Value[0] - 'a' : 25);
            VersionList.Add(group("pre2", int.MaxValue));
            VersionList.Add(group("patch", 0));
            return true;
        }

        /// <summary>
        /// 1 where VersionA is newer than VersionB, -1 where older, 0 where equal; with
        /// NumbersOnly only major, minor and maintenance count. FormatException where one is no
        /// version.
        /// </summary>
        internal static int VersionStringCompare(string VersionA, string VersionB, bool NumbersOnly)
        {
            List<int> a, b;
            if (!VersionExtract(VersionA, out a) || !VersionExtract(VersionB, out b))
            {
                throw new FormatException("No version: " + VersionA + ", " + VersionB);
            }
            int parts = NumbersOnly ? 3 : a.Count;
            for (int index = 0; index < parts; index++)
            {
                if (a[index] != b[index])
                {
                    return a[index] > b[index] ? 1 : -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The hardware check of an element: where the archive names the hardware (HWC_ID) that
        /// its firmware is for, the inventory's hardware (INVENTORY_HWC_ID) must be that one.
        /// </summary>
        internal static bool fw_update_manager_cmd_hwc_id_condition_check(Dictionary<string, object> CmdInfo)
        {
            object archiveHwcId, inventoryHwcId;
            if (!CmdInfo.TryGetValue("HWC_ID", out archiveHwcId) || !CmdInfo.TryGetValue("INVENTORY_HWC_ID", out inventoryHwcId))
            {
                return true;
            }
            return archiveHwcId.ToString().Equals(inventoryHwcId.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// One command a firmware element of the inventory, in inventory order: the keys of the
        /// archive's component of the same FW_TYPE (VERSION, UPDATE_CMD, ...), its hardware version
        /// as INVENTORY_VERSION and the inventory's own keys where the archive has none. An element
        /// the archive has no firmware for gets VERSION "--". Archive components whose hardware is
        /// not in the inventory get no command.
        /// </summary>
        internal static void command_list_generate(List<Dictionary<string, object>> CMDDArray, List<Dictionary<string, object>> FWParamDArray, List<Dictionary<string, object>> InventoryList)
        {
            foreach (Dictionary<string, object> element in InventoryList)
            {
                object type;
                element.TryGetValue("FW_TYPE", out type);
                Dictionary<string, object> component = FWParamDArray.Skip(1).FirstOrDefault(c =>
                {
                    object componentType;
                    return c.TryGetValue("FW_TYPE", out componentType) && componentType.ToString().Equals(type?.ToString(), StringComparison.OrdinalIgnoreCase);
                });
                var cmd = component == null ? new Dictionary<string, object> { { "VERSION", "--" } } : new Dictionary<string, object>(component);
                foreach (var pair in element)
                {
                    if (pair.Key == "ARC_VERSION")
                        cmd["INVENTORY_VERSION"] = pair.Value;
                    else if (pair.Key == "HWC_ID")
                        cmd["INVENTORY_HWC_ID"] = pair.Value;
                    else if (!cmd.ContainsKey(pair.Key))
                        cmd.Add(pair.Key, pair.Value);
                }
                CMDDArray.Add(cmd);
            }
        }

        /// <summary>
        /// The elements of the inventory that the archive has no firmware for, as messages for the
        /// user (DS1007 and DS1202).
        /// </summary>
        internal static void command_list_unsupported_elements_check(uint ProcessId, string PlatformType, List<Dictionary<string, object>> CMDDArray, List<Dictionary<string, object>> InventoryList, out List<string> NotSupportedHardwareUserInfoMessages)
        {
            NotSupportedHardwareUserInfoMessages = CMDDArray
                .Where(cmd => "--".Equals(cmd["VERSION"]))
                .Select(cmd => "The archive holds no firmware for " + (cmd.ContainsKey("DESCRIPTION_TEXT_SYSTEM") ? cmd["DESCRIPTION_TEXT_SYSTEM"] : cmd["FW_TYPE"]) + " of the " + PlatformType + " platform.")
                .ToList();
        }

        /// <summary>
        /// Checks the inventory behind the command list: an element whose hardware version could
        /// not be read (0.0.0) leaves the inventory incomplete (the platform is in secured mode).
        /// With KeepResults the results of the last run stay.
        /// </summary>
        internal static void command_list_revise(List<Dictionary<string, object>> CMDDArray, PlatformConnectionData PlatformData, bool KeepResults, out bool InventoryIncomplete)
        {
            InventoryIncomplete = false;
            foreach (Dictionary<string, object> cmd in CMDDArray)
            {
                object version;
                if (!cmd.TryGetValue("INVENTORY_VERSION", out version) || version.ToString() == "0.0.0")
                {
                    InventoryIncomplete = true;
                }
                if (!KeepResults)
                {
                    cmd.Remove("CMD_EXECUTION_RESULT");
                }
            }
        }

        /// <summary>Removes the elements that the archive marks obsolete (FIRMWARE_ELEMENT_TYPE OBSOLETE).</summary>
        internal static void command_list_obsolete_elements_remove(ref List<Dictionary<string, object>> CMDDArray)
        {
            CMDDArray = CMDDArray.Where(cmd =>
            {
                object type;
                return !(cmd.TryGetValue("FIRMWARE_ELEMENT_TYPE", out type) && "OBSOLETE".Equals(type));
            }).ToList();
        }
    }
}
