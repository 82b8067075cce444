using Xunit;

namespace torneTec.Tests.CmdLoaderVeos
{
    /// <summary>
    /// The automation client example on the VEOS platform: its verbs through the automation
    /// root, and a later start that finds the platform in the recent hardware (job 8).
    /// </summary>
    public class PmAutomationClientTests
    {
        [Fact]
        public void ControlsTheSimulationAndItsTimeOptions()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                var first = run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1 list load VEOS app.osa wait 1 state pause state step state set StopTime 100 set AccelerationFactor 2 options");
                Assert.Equal(0, first.ExitCode);
                Assert.Contains("Registered: VEOS", first.Output);
                Assert.Contains("Running\nPaused\nPaused", first.Output.Replace("\r", string.Empty));
                Assert.Contains("AccelerationFactor=2 BreakAtTime=0 SingleStepTime=0.001 StopTime=100", first.Output);
                Assert.Equal("Paused", run.KernelState());

                var later = run.Run("PmAutomationClient.exe", "refresh select VEOS stop state unload state");
                Assert.Equal(0, later.ExitCode);
                Assert.Contains("Stopped\nUnloaded", later.Output.Replace("\r", string.Empty));
                Assert.Equal("Unloaded", run.KernelState());
            }
        }
    }
}
