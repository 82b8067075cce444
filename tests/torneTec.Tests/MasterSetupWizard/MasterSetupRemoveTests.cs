using System.IO;
using Microsoft.Win32;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupWizard
{
    /// <summary>
    /// 053's remove sequence, unattended (--uninstall) through the program's start (the MasterSetupEngine host,
    /// as WPF doesn't run here): the installed master setup removes the products of the release,
    /// then, as App.OnExit does, its own Add/Remove-Programs entry, and writes the batch file that
    /// removes its folder (which needs the Windows shell).
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupRemoveTests
    {
        [Fact]
        public void Uninstall_FromTheInstalledCopyRemovesTheProductsAndTheRelease()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                Assert.Equal(0, layout.RunSetup("--install", "--load", layout.WriteIni(Path.Combine(layout.Root, "target"), tool: true)).ExitCode);
                string installed = Path.Combine(layout.CommonFilesX86, "torneTec", "Setup", layout.DvdId);

                var (exitCode, output) = layout.Run(Path.Combine(installed, "torneTec.MasterSetup.exe"), "--uninstall");

                Assert.Equal(0, exitCode);
                Assert.Contains("Finished: Success", output);
                Assert.Null(layout.InstalledFeatures("torneTec Tool"));
                Assert.Null(layout.InstalledFeatures("torneTec Docs"));
                Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + layout.DvdId));
                Assert.True(File.Exists(Path.Combine(layout.CommonFilesX86, "torneTec", "Setup", "ClearUpdSPACEMasterSetup.bat"))); // its folder's removal, for the Windows shell
            }
        }
    }
}
