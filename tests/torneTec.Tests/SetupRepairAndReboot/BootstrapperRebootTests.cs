/*
 * Installs a package that schedules a reboot, expects result 3010 in the log, and expects the
 * pending-restart value to read 1. A following repair run on the same machine must then stop and
 * report global return -1. The finally block deletes the setup key, so later tests in the
 * MasterSetup collection are not blocked.
 */
using Microsoft.Win32;
using torneTec.SetupGen.Helpers;
using torneTec.Tests.ProductBootstrapper;
using Xunit;

namespace torneTec.Tests.SetupRepairAndReboot
{
    /// <summary>
    /// 056 and 090: a restart that the MSI asks for (3010) is marked in _PendingReboot as a
    /// restart (1), which stops the bootstrapper's next run.
    /// </summary>
    [Collection("MasterSetup")]
    public class BootstrapperRebootTests
    {
        [Fact]
        public void Install_MsiAsksForARestart_MarksItAndTheNextRunIsStopped()
        {
            using (var machine = new BootstrapperMachine("<InstallExecuteSequence Action=\"ScheduleReboot\" />"))
            {
                try
                {
                    // The load file selects the Core features for this install.
                    var install = machine.Run("--install", "--test", "--msisearchpath", machine.Media, "--load", machine.WriteLoadFile(string.Empty, BootstrapperMachine.Core));
                    Assert.Contains("MsiInstallProduct() result: \"3010\"", install.Log);
                    Assert.Equal(1, RebootRequired.CheckIsPreviousRebootRequiredEx());

                    var next = machine.Run("--repair", machine.MainProductCode, "--test", "--msisearchpath", machine.Media);
                    Assert.Contains("requires a restart", next.Log);
                    Assert.Contains("BOOTSTRAPPER_GLOBALRETURN: -1", next.Log);
                }
                finally
                {
                    // Passing false lets the cleanup pass when the install never wrote the key.
                    Registry.LocalMachine.DeleteSubKey(RebootRequired.SetupKey, false);
                }
            }
        }
    }
}
