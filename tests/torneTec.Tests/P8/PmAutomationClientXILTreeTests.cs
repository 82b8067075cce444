using System.IO;
using torneTec.Tests.P2;
using Xunit;

namespace torneTec.Tests.P8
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
                Directory.CreateDirectory(Path.Combine(run.Home, "Implementation"));
                File.WriteAllText(Path.Combine(run.Home, "Implementation", "Bench.imf"), "<Manifest><NetTestbenchImplementation VendorName=\"Simulation Vendor\" ProductName=\"Simulated Bench\" ProductVersion=\"1.0\" XilVersion=\"2.0.1\" /></Manifest>");
                File.WriteAllText(Path.Combine(run.Home, "model.xml"), "<Model><Task Name=\"Periodic\" Period=\"0.01\" /><Variable Name=\"Model Root/Speed\" Type=\"Float\" Value=\"0\" Slope=\"2\" Task=\"Periodic\" /></Model>");
                File.WriteAllText(Path.Combine(run.Home, "port.xml"), "<MAPortConfiguration><ModelFile>model.xml</ModelFile></MAPortConfiguration>");

                var result = run.Run("PmAutomationClient.exe", "xil-register Implementation 1.0 xil-configure XILAPIMAPort port.xml tree menu 30");

                Assert.Equal(1, result.ExitCode);
                Assert.Contains("Registered: XILAPIMAPort\nInterface XILAPIMAPort\n  ProcessorBoard ProcessorBoard\n    XILAPISimulation port.xml\n", result.Output.Replace("\r", string.Empty));
                Assert.Contains("menu failed: The menu command 30 is disabled.", result.Output);
            }
        }
    }
}
