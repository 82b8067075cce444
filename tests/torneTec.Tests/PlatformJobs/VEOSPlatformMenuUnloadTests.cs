using torneTec.Tests.CmdLoaderVeos;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// 067's node menu commands that ask before they act (Unload, Reload), clicked through the
    /// automation client example, which has no window: the user's confirmation reaches the platform.
    /// </summary>
    public class VEOSPlatformMenuUnloadTests
    {
        [Fact]
        public void ReloadAndUnload_ActOnTheConfirmedQuestion()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                var result = run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1 load VEOS app.osa pause state menu ReloadOfflineApplicationInit state menu UnloadOfflineApplication state");

                Assert.Equal(0, result.ExitCode);
                Assert.Contains("Registered: VEOS\nPaused\nRunning\nUnloaded\n", result.Output.Replace("\r", string.Empty));
                Assert.Equal("Unloaded", run.KernelState());
            }
        }
    }
}
