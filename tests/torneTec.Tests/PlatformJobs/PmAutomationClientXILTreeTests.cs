using torneTec.Tests.CmdLoaderVeos;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// The automation client example's tree and menu verbs on an XIL MA-Port platform, whose
    /// facade is no BasePlatformNGAutomation: started as a user starts it, on a manifest folder,
    /// port configuration and model of the simulated bench made in its home folder.
    /// </summary>
    public class PmAutomationClientXILTreeTests
    {
        [Fact]
        public void TreeAndMenu_ReachTheXILPlatformBehindItsFacade()
        {
            using (var run = new CmdLoaderRun())
            {
                XilMAPortPlatform.PmAutomationClientXILTests.WriteBench(run.Home);

                var result = run.Run("PmAutomationClient.exe", "xil-register Implementation 1.0 xil-configure XILAPIMAPort port.xml tree menu 30");

                Assert.Equal(1, result.ExitCode);
                Assert.Contains("Registered: XILAPIMAPort\nInterface XILAPIMAPort\n  ProcessorBoard ProcessorBoard\n    XILAPISimulation port.xml\n", result.Output.Replace("\r", string.Empty));
                Assert.Contains("menu failed: The menu command 30 is disabled.", result.Output);
            }
        }
    }
}
