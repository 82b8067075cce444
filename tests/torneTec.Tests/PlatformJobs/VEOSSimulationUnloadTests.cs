using System.Linq;
using torneTec.Tests.CmdLoaderVeos;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// The VEOS platform's unload through the automation client example, in a start that finds the
    /// platform in the recent hardware: the application is gone when the call returns, as the
    /// kernel stand-in's unload event has been delivered by then.
    /// </summary>
    public class VEOSSimulationUnloadTests
    {
        [Fact]
        public void Unload_TheApplicationIsGoneWhenTheCallReturns()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                var rounds = string.Concat(Enumerable.Repeat(" load VEOS app.osa wait 0.1 unload state", 20));

                Assert.Equal(0, run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1").ExitCode);
                var result = run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1" + rounds);

                Assert.Contains("Registered: VEOS\n" + string.Concat(Enumerable.Repeat("Unloaded\n", 20)), result.Output.Replace("\r", string.Empty));
                Assert.Equal(0, result.ExitCode);
            }
        }
    }
}
