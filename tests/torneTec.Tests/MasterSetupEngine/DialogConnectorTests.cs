/*
 * Runs the dialog connector of a freshly loaded MasterSetupFixture session through the queries a
 * wizard makes: set order and dependencies, licences a selection requires, search, the summary and
 * the checks on the global installation path. Each test builds its own fixture in a using block
 * and disposes it at the end. Tests in the same xUnit collection, "MasterSetup", do not run in
 * parallel. Any registry state a test needs is written before the fixture is created.
 */
using System.Linq;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.Tests.ProductBootstrapper;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 004: what the wizard asks of the dialog connector on a loaded first-run session.
    /// </summary>
    [Collection("MasterSetup")]
    public class DialogConnectorTests
    {
        [Fact]
        public void ProductSets_SelectionFollowsDependenciesLicencesAndSearch()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var connector = fixture.Connector;
                Assert.Equal(InstallStateEnum.Install, connector.RunMode);
                Assert.Equal(new[] { "Docs", "Tool" }, connector.ProductSets.Select(s => s.UniqueProductSetName)); // by name
                // UiIdent reads as set name, '#', instance index, as Tool#0 names the Tool set's
                // first instance below.
                Assert.Equal("Docs#0", connector.GetProductSetDependency("Tool").Single().UiIdent);
                Assert.True(connector.HasProductSetDependency("Tool", out DsProductSet parent));
                Assert.Equal("Docs", parent.UniqueProductSetName);
                Assert.False(connector.HasProductSetDependency("Docs", out _));

                Assert.False(connector.HasProductSetDependencyInstall("Docs"));
                Assert.Empty(connector.FilterRequiredEulas());
                // With the sets ordered by name, Last() is Tool; selecting its first instance
                // pulls in Docs as a dependency and Tool's licence.
                connector.ProductSets.Last().DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Install;
                Assert.True(connector.HasProductSetDependencyInstall("Docs"));
                Assert.Equal("ToolLicense", connector.FilterRequiredEulas().Single().UniqueEulaName);

                Assert.Equal("Docs", connector.GetProductSetDetailsSearchResult("DOCUMENTATION").Single().UniqueProductSetName);
                // An empty search text finds nothing, not every set.
                Assert.Empty(connector.GetProductSetDetailsSearchResult(string.Empty));
                Assert.Same(connector.ProductSets.Last().DsProductSetInstances[0], connector.GetProductSetInstanceDetailsByUiIdent("Tool#0"));
            }
        }

        [Fact]
        public void Summary_ListsTheSetsToInstallTheirOtherReleasesAndTheSpaceTheyNeed()
        {
            // The Tool product is installed already, for another release.
            using (var tool = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + ReleaseLayout.ToolMpc.ToString("B").ToUpper()))
            {
                // The key is written and closed before the fixture exists, so the session sees
                // Tool as installed when it loads.
                tool.SetValue("RefCount#" + BootstrapperMachine.Core, 1, RegistryValueKind.DWord);
                tool.SetValue("ReferencedReleases", "Release 1");
            }

            using (var fixture = new MasterSetupFixture())
            {
                var connector = fixture.Connector;
                connector.ProductSets.Last().DsProductSetInstances[0].UiActionState = InstallationActionStateEnum.Install;
                Assert.Equal(new[] { "Release 1" }, connector.ReferencedReleases);

                // Only the volumes flagged IsRequired are kept; here that is a single volume, "/".
                var disk = connector.GetDiskSpace(fixture.Layout.ProgramFiles).Where(d => d.IsRequired).ToList();
                Assert.Equal("/", disk.Single().Volume);
                Assert.Equal(120, disk.Single().RequiredMb); // the Tool set's products go to the install drive

                string summary = connector.Summary;
                Assert.Contains("Product Sets to install:\n    torneTec Tool\n", summary);
                Assert.Contains("Product Sets that this release references too:\n    torneTec Tool (Release 1)\n", summary);
                Assert.DoesNotContain("torneTec Documentation", summary);
                // The volume line is tab-separated: the volume, the size with one decimal place,
                // then an opening parenthesis.
                Assert.Contains("/\t120.0 MB\t(", summary);
            }
        }

        [Fact]
        public void GlobalInstallationPath_IsRefusedWithItsReason()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var connector = fixture.Connector;
                string error(string path)
                {
                    connector.GlobalInstallationPath = path;
                    connector.ResetInvalidTargetDir();
                    return connector.GetErrors("GlobalInstallationPath").Cast<string>().SingleOrDefault();
                }

                Assert.Equal("Mounted drives are not allowed.", error(@"\??\Volume{0815}\torneTec"));
                // a Windows drive path: this machine has no drive C:
                Assert.Equal("The specified root does not exist.", error(@"C:\Program Files\torneTec"));
                Assert.Equal(fixture.Layout.ProgramFiles, connector.GlobalInstallationPath); // reset to the default

                string link = System.IO.Path.Combine(fixture.Layout.Root, "Link");
                // WaitForExit makes sure the link exists before the path check runs.
                System.Diagnostics.Process.Start("ln", "-s \"" + fixture.Layout.CommonFilesX86 + "\" \"" + link + "\"").WaitForExit();
                error(link); // a reparse point that passes the other checks
                // No message is asserted for the link, but the path is still reset to the default.
                Assert.Equal(fixture.Layout.ProgramFiles, connector.GlobalInstallationPath);

                fixture.Session.SessionState = InstallStateEnum.Modify;
                // C: would also fail the root check, yet the maintenance-mode message is the one
                // returned once the session is in Modify.
                Assert.Equal("The installation path cannot be changed in maintenance mode.", error(@"C:\Other"));
            }
        }
    }
}
