using System;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.Tests.MS2;
using Xunit;

namespace torneTec.Tests.MS1
{
    /// <summary>
    /// 005: DoInstall runs the bootstrapper (056) of each product of the selected product sets
    /// and reports the steps and the end; the release's Add/Remove-Programs entry; AbortInstall.
    /// The master setup runs from the medium, started through Setup, as the bootstrappers refuse
    /// any other parent.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupInstallTests
    {
        /// <summary>The master setup of the medium installs the Tool set, which needs a feature of the Docs product.</summary>
        private static (int ExitCode, string Output) InstallTool(ReleaseLayout layout)
        {
            layout.AddMasterSetup();
            Environment.SetEnvironmentVariable("MS1_INSTALL_SET", "Tool");
            try
            {
                return layout.RunSetup();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MS1_INSTALL_SET", null);
            }
        }

        [Fact]
        public void DoInstall_RunsTheBootstrappersOfTheSelectedSetAndRecordsTheRelease()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var (exitCode, output) = InstallTool(fixture.Layout);

                Assert.Equal(0, exitCode);
                Assert.Contains("Step: Installing torneTec Tool", output);
                Assert.Contains("Finished: Success", output);
                Assert.Equal(BootstrapperMachine.Core, fixture.Layout.InstalledFeatures("torneTec Tool"));
                Assert.Equal(BootstrapperMachine.Docs, fixture.Layout.InstalledFeatures("torneTec Docs"));

                string key = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + fixture.Layout.DvdId;
                using (RegistryKey arp = Registry.LocalMachine.OpenSubKey(key))
                {
                    Assert.Equal("torneTec Test Release", arp.GetValue("DisplayName"));
                    Assert.EndsWith("torneTec.MasterSetup.exe", (string)arp.GetValue("UninstallString"));
                }

                fixture.Session.AbortInstall();
                Assert.Equal(1, fixture.Session.GetAbortedFlag());
                Assert.Equal(InstallStateEnum.CancelledUser, fixture.Session.SessionState);

                Assert.True(fixture.Session.RemoveReleaseArp());
                Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            }
        }

        [Fact]
        public void DoInstall_ReportsABootstrapperThatFails()
        {
            using (var layout = new ReleaseLayout(toolRefused: true))
            {
                var (exitCode, output) = InstallTool(layout);

                Assert.Equal(2, exitCode);
                Assert.Contains("Error: 100", output); // the Windows Installer refused the Tool package
                Assert.Contains("Finished: Failure", output);
                Assert.Null(layout.InstalledFeatures("torneTec Tool"));
                Assert.Equal(BootstrapperMachine.Docs, layout.InstalledFeatures("torneTec Docs"));
            }
        }
    }
}
