using System.IO;
using torneTec.Tests.CmdLoaderVeos;
using Xunit;

namespace torneTec.Tests.XilMAPortPlatform
{
    /// <summary>
    /// The automation client example's XIL verbs (job 8), started as a user starts it, on a manifest
    /// folder, port configuration and model of the simulated bench made in its home folder.
    /// </summary>
    public class PmAutomationClientXILTests
    {
        /// <summary>The manifest folder "Implementation", the model and the port configuration "port.xml" of the simulated bench, in the home folder.</summary>
        internal static void WriteBench(string home)
        {
            Directory.CreateDirectory(Path.Combine(home, "Implementation"));
            File.WriteAllText(Path.Combine(home, "Implementation", "Bench.imf"), "<Manifest><NetTestbenchImplementation VendorName=\"Simulation Vendor\" ProductName=\"Simulated Bench\" ProductVersion=\"1.0\" XilVersion=\"2.0.1\" /></Manifest>");
            File.WriteAllText(Path.Combine(home, "model.xml"), "<Model><Task Name=\"Periodic\" Period=\"0.01\" /><Variable Name=\"Model Root/Speed\" Type=\"Float\" Value=\"0\" Slope=\"2\" Task=\"Periodic\" /></Model>");
            File.WriteAllText(Path.Combine(home, "port.xml"), "<MAPortConfiguration><ModelFile>model.xml</ModelFile></MAPortConfiguration>");
        }

        [Fact]
        public void XILVerbs_RegisterConfigureStartStopAndDisconnectTheMAPort()
        {
            using (var run = new CmdLoaderRun())
            {
                WriteBench(run.Home);

                var result = run.Run("PmAutomationClient.exe", "xil-implementations Implementation xil-register Implementation 1.0 xil-configure XILAPIMAPort port.xml xil-state xil-start xil-state xil-stop xil-state xil-disconnect XILAPIMAPort xil-state");

                Assert.Equal(0, result.ExitCode);
                Assert.Equal("Simulation Vendor\tSimulated Bench\t1.0\t2.0.1\nRegistered: XILAPIMAPort\nSimulationStopped\nSimulationStarted\nSimulationStopped\nDisconnected\n", result.StandardOutput.Replace("\r", string.Empty));
            }
        }
    }
}
