using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.Tests.ProductBootstrapper;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 005: an unattended install (--install --load) through the dialog connector's Start, as the
    /// program starts it: DoInstall runs the bootstrapper (056) of each product of the selected
    /// product sets, reports the steps and the end, installs the master setup and records the
    /// release; the installed copy starts in maintenance mode; AbortInstall. The master setup runs
    /// from the medium, started through Setup, as the bootstrappers refuse any other parent.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupInstallTests
    {
        /// <summary>The master setup of the medium installs the Tool set, which needs a feature of the Docs product.</summary>
        private static (int ExitCode, string Output) InstallTool(ReleaseLayout layout)
        {
            layout.AddMasterSetup();
            return layout.RunSetup("--install", "--load", layout.WriteIni(Path.Combine(layout.Root, "target"), tool: true));
        }

        [Fact]
        public void UnattendedInstall_RunsTheBootstrappersOfTheSelectedSetAndTheInstalledCopyLoadsInMaintenanceMode()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var (exitCode, output) = InstallTool(fixture.Layout);

                Assert.Equal(0, exitCode);
                Assert.Contains("Step: Installing torneTec Tool", output);
                Assert.Contains("Finished: Success", output);
                Assert.Equal(BootstrapperMachine.Core, fixture.Layout.InstalledFeatures("torneTec Tool"));
                Assert.Equal(BootstrapperMachine.Docs, fixture.Layout.InstalledFeatures("torneTec Docs"));

                // The setup log's summary lists the release's configuration.
                string log = File.ReadAllText(Path.Combine(fixture.Layout.CommonFilesX86, "torneTec", "Setup", "Logs", fixture.Layout.DvdId, "torneTec_MasterSetup.log"));
                Assert.Contains("DVDVersion: 2.1.0", log);

                string key = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + fixture.Layout.DvdId;
                using (RegistryKey arp = Registry.LocalMachine.OpenSubKey(key))
                {
                    Assert.Equal("torneTec Test Release", arp.GetValue("DisplayName"));
                    Assert.EndsWith("torneTec.MasterSetup.exe", (string)arp.GetValue("UninstallString"));
                }

                string installed = Path.Combine(fixture.Layout.CommonFilesX86, "torneTec", "Setup", fixture.Layout.DvdId, "torneTec.MasterSetup.exe");
                var (againExitCode, againOutput) = fixture.Layout.Run(installed);
                Assert.Equal(0, againExitCode);
                Assert.Equal(InstallStateEnum.Modify, (InstallStateEnum)Enum.Parse(typeof(InstallStateEnum), Regex.Match(againOutput, @"Loaded: (\w+)").Groups[1].Value));

                fixture.Session.AbortInstall();
                Assert.Equal(1, fixture.Session.GetAbortedFlag());
                Assert.Equal(InstallStateEnum.CancelledUser, fixture.Session.SessionState);

                Assert.True(fixture.Session.RemoveReleaseArp());
                Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            }
        }

        [Fact]
        public void UnattendedInstall_ReportsABootstrapperThatFails()
        {
            using (var layout = new ReleaseLayout(toolRefused: true))
            {
                var (exitCode, output) = InstallTool(layout);

                Assert.Equal(2, exitCode);
                Assert.Contains("Error: " + (-100 & 0xFF), output); // the Windows Installer refused the Tool package
                Assert.Contains("Finished: Failure", output);
                Assert.Null(layout.InstalledFeatures("torneTec Tool"));
                Assert.Equal(BootstrapperMachine.Docs, layout.InstalledFeatures("torneTec Docs"));
            }
        }
    }
}
