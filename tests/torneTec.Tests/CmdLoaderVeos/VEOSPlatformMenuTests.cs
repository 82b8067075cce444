using Xunit;

namespace torneTec.Tests.CmdLoaderVeos
{
    /// <summary>
    /// 067's platform tree and node menu (job 9), out of process: the automation client example's
    /// tree and menu verbs on a VEOS platform over the kernel stand-in.
    /// </summary>
    public class VEOSPlatformMenuTests
    {
        [Fact]
        public void TreeShowsTheVpusAndTheMenuControlsTheSimulation()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                var result = run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1 load VEOS app.osa tree menu PauseOfflineApplication state menu StepOfflineApplication state menu StartOfflineApplication state menu StopOfflineApplication state menu PauseOfflineApplication");

                Assert.Equal(1, result.ExitCode);
                Assert.Contains("ProcessorBoard VEOS\n    ProcessingUnit VEOS\n      VEcuVPU Ctrl\n      VPU Plant\n    OfflineSimulation app\nPaused\nPaused\nRunning\nStopped\nmenu failed: The menu command PauseOfflineApplication is disabled.", result.Output.Replace("\r", string.Empty));
                Assert.Equal("Stopped", run.KernelState());
            }
        }
    }
}
