using System.IO;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.SetupRepairAndReboot
{
    /// <summary>
    /// 005 and 088: an unattended repair (--repair --dvdroot --load) from the installed master
    /// setup, through the program's start (the MasterSetupEngine host, as WPF doesn't run here): each product's
    /// bootstrapper is called to repair its installed instance, without the configuration that it
    /// takes only to install or modify.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupRepairTests
    {
        [Fact]
        public void Repair_FromTheInstalledCopyRepairsTheProducts()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                string ini = layout.WriteIni(Path.Combine(layout.Root, "target"), tool: true);
                Assert.Equal(0, layout.RunSetup("--install", "--load", ini).ExitCode);
                string installed = Path.Combine(layout.CommonFilesX86, "torneTec", "Setup", layout.DvdId, "torneTec.MasterSetup.exe");

                var (exitCode, output) = layout.Run(installed, "--repair", "--dvdroot", layout.DvdRoot, "--load", ini);

                Assert.Contains("Loaded: Repair", output);
                Assert.Contains("Finished: Success", output);
                Assert.Equal(0, exitCode);
                Assert.Equal(ProductBootstrapper.BootstrapperMachine.Core, layout.InstalledFeatures("torneTec Tool"));
            }
        }
    }
}
