using System.Collections.Generic;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Names the firmware groups (I/O units, boards) of one inventory: a group name used for a
    /// second unit (another ID) gets its number, "I/O Unit (2)".
    /// </summary>
    internal class IOUnitNameGenerator
    {
        private readonly Dictionary<string, List<string>> unitIds = new Dictionary<string, List<string>>();

        internal string NameGenerate(string GroupName, string UnitId)
        {
            string name = GroupName.Trim();
            List<string> ids;
            if (!unitIds.TryGetValue(name, out ids))
            {
                unitIds[name] = ids = new List<string>();
            }
            if (!ids.Contains(UnitId))
            {
                ids.Add(UnitId);
            }
            int number = ids.IndexOf(UnitId) + 1;
            return number == 1 ? name : name + " (" + number + ")";
        }
    }

    /// <summary>Waits of the command list on the platform.</summary>
    internal static class FwUpdateManagerCommandsInternal
    {
        /// <summary>
        /// Waits until the platform of the command list answers again after its reboot, up to
        /// TimeoutInMinutes; 0 when it does, 1 on time-out.
        /// </summary>
        internal static int PlatformWaitForReboot(uint ProcessId, uint TimeoutInMinutes)
        {
            PlatformConnectionData data = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.Elapsed.TotalMinutes < TimeoutInMinutes)
            {
                if (CommonUtils.FwManagerPlatformPlugState(data.Platform as torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation))
                {
                    return 0;
                }
                System.Threading.Thread.Sleep(500);
            }
            return 1;
        }
    }
}
