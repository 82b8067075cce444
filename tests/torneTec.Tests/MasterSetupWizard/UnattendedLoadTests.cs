using System.IO;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupWizard
{
    /// <summary>
    /// 053's unattended path (--install --load, started as App.OnStartup starts it; on Mono through
    /// the MasterSetupEngine host): a configuration that names no product set, or selects none, is refused with
    /// the program's exit code.
    /// </summary>
    [Collection("MasterSetup")]
    public class UnattendedLoadTests
    {
        [Fact]
        public void Load_RefusesAConfigurationWithoutProductSetsOrWithNoneSelected()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                string ini = layout.WriteIni(Path.Combine(layout.Root, "target"), tool: false);
                var (noneExitCode, noneOutput) = layout.RunSetup("--install", "--load", ini);
                Assert.Equal(3, noneExitCode); // session not loaded
                Assert.Contains("Not loaded: No selected product set found in configuration file", noneOutput);

                File.WriteAllText(ini, File.ReadAllText(ini).Replace("[productset_selection]\nTool=FALSE\nDocs=FALSE\n", string.Empty));
                var (emptyExitCode, emptyOutput) = layout.RunSetup("--install", "--load", ini);
                Assert.Equal(3, emptyExitCode);
                Assert.Contains("Not loaded: Invalid number of product sets in configuration file", emptyOutput);
                Assert.Null(layout.InstalledFeatures("torneTec Docs"));
            }
        }
    }
}
