using System;
using System.Runtime.InteropServices;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Helpers.SystemRestart
{
    /// <summary>
    /// Shuts the machine down or restarts it at once (the Windows API); where that API isn't there
    /// (Mono on Linux) nothing happens and the failure is logged.
    /// </summary>
    public static class WindowsController
    {
        private const uint ShutdownReasonPlanned = 0x80000000;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InitiateSystemShutdownEx(string machineName, string message, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, uint reason);

        public static bool InitiateSystemShutdownNow() => Initiate(false);

        public static bool InitiateSystemRebootNow() => Initiate(true);

        private static bool Initiate(bool reboot)
        {
            try
            {
                if (InitiateSystemShutdownEx(null, null, 0, true, reboot, ShutdownReasonPlanned))
                {
                    return true;
                }

                Logger.Instance.LogErrorMessage("System {0} failed: error {1}", reboot ? "restart" : "shutdown", Marshal.GetLastWin32Error());
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                Logger.Instance.LogErrorMessage("System {0} failed: {1}", reboot ? "restart" : "shutdown", e.Message);
            }

            return false;
        }
    }
}
