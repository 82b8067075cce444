namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Names the firmware groups (boards, I/O units) of one inventory by their tree path and unit
    /// ID: "ROOT\bDS1401 base board" with "ID: 0" gives "ROOT\bDS1401 base board\aID: 0\a", so
    /// two units of one name stay apart; the tools show the path without "ROOT\b" and the ID.
    /// </summary>
    internal class IOUnitNameGenerator
    {
        internal string NameGenerate(string GroupName, string UnitId)
        {
            return GroupName + "\x07" + UnitId + "\x07";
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
