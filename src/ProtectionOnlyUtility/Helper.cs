/*
 * Checks whether the current process runs as a Windows administrator, and restarts a Windows
 * service by stopping and starting it again, reporting any failure as false instead of throwing.
 */
using System;
using System.Security.Principal;
using System.ServiceProcess;

namespace ProtectionOnlyUtility
{
    class Helper
    {
        internal static bool checkForAdminRights()
        {
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return pricipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        internal static bool RestartCodemeterService()
        {
            string serviceName = "CodeMeter.exe";
            try
            {
                ServiceController sc = new ServiceController(serviceName);
                TimeSpan timeout = TimeSpan.FromSeconds(10);
                sc.Stop();
                // Each wait allows up to 10 seconds, and a timeout throws, so a slow stop or start
                // also ends in false.
                sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception)
            {
               return false;
            }
            return true;
        }
    }
}
