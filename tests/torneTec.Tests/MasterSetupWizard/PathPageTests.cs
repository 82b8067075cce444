using System.IO;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.DataTypeAttributes;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupWizard
{
    /// <summary>
    /// 053's Path page: the folder chosen in the disk space detail dialog is checked as its OK
    /// callback (DiskSpaceDetailCommand) checks it: the path rules, write access, no other
    /// installation in it.
    /// </summary>
    [Collection("MasterSetup")]
    public class PathPageTests
    {
        [Fact]
        public void ChosenFolder_IsCheckedAsTheDialogsOkDoes()
        {
            using (var fixture = new MasterSetupFixture())
            {
                string chosen = Path.Combine(fixture.Layout.Root, "Tools");
                var valid = new IsValidGlobalInstallPath();
                Assert.True(valid.IsValid(chosen), valid.ErrorMessage); // a rooted path of this machine
                Assert.True(ReadWriteAccess.CheckWriteAccess(chosen));
                Assert.False(OtherInstallations.FindDSInstallationInPath(chosen));

                Assert.False(valid.IsValid("Tools"));
                Assert.Equal("The specified root does not exist.", valid.ErrorMessage); // relative
                Assert.False(valid.IsValid(Path.Combine(fixture.Layout.Root, "Temp", "Tools")));
                Assert.Equal("The path contains invalid words.", valid.ErrorMessage);

                string key = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + ReleaseLayout.ToolMpc.ToString("B").ToUpper();
                using (RegistryKey tool = Registry.LocalMachine.CreateSubKey(key))
                {
                    tool.SetValue("Publisher", "torneTec");
                    tool.SetValue("InstallLocation", fixture.Layout.Root);
                }

                Assert.True(OtherInstallations.FindDSInstallationInPath(chosen)); // part of another installation
            }
        }
    }
}
