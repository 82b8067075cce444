/*
 * Starts the master setup host as a separate process from a temporary release medium and checks
 * its exit code and standard output. The output includes the "Loaded:" state and one "Set:" line
 * per product set. The tests cover a plain first start, replaying an unattended configuration, a
 * release without product setups, a start that bypasses Setup, and an unknown option. In these
 * runs, exit code 0 means loaded, 2 means the install finished with a failure, and 3 means the
 * setup refused to load.
 */
using System;
using System.Diagnostics;
using System.IO;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 005: the master setup started from the release medium (through Setup, as the WPF program
    /// starts the engine): StartUp and MasterSetupMain read the release, find the product sets and
    /// their installations, set the state and raise InstallSessionLoaded.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupStartUpTests
    {
        [Fact]
        public void StartUp_LoadsTheReleaseAndItsProductSets()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                var (exitCode, output) = layout.RunSetup();

                Assert.Equal(0, exitCode);
                // Takes the word after "Loaded: " and parses it as an InstallStateEnum. A name
                // that is not in the enum would make Enum.Parse throw.
                var state = System.Text.RegularExpressions.Regex.Match(output, @"Loaded: (\w+)").Groups[1].Value;
                Assert.Equal(InstallStateEnum.Install, (InstallStateEnum)Enum.Parse(typeof(InstallStateEnum), state));
                Assert.Contains("Set: Tool NotSelected", output);
                Assert.Contains("Set: Docs NotSelected", output);
            }
        }

        [Fact]
        public void StartUp_ReplaysTheChoicesOfALoadedConfiguration()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                // The target directory is a Windows drive path, and the run below expects it to be
                // refused.
                string ini = layout.WriteIni("C:\\torneTec", tool: true);

                var (exitCode, output) = layout.RunSetup("--install", "--load", ini);

                Assert.Contains("Set: Tool Selected", output);
                Assert.Contains("Set: Docs NotSelected", output);
                // A Windows drive path is no rooted path of this machine.
                Assert.Contains("Finished: Failure", output);
                // Selection still succeeds, since Tool shows as selected, so the failure is
                // reported as 2 rather than the load failure 3.
                Assert.Equal(2, exitCode);
            }
        }

        [Fact]
        public void StartUp_RefusesAReleaseWithoutProductsOrADirectStart()
        {
            // withSetups false writes an empty MsiSetups element, so the release has no product
            // setups.
            using (var layout = new ReleaseLayout(withSetups: false))
            {
                layout.AddMasterSetup();
                var (exitCode, output) = layout.RunSetup();
                Assert.Equal(3, exitCode);
                Assert.Contains("Not loaded", output);

                // Here mono starts the host directly instead of through the medium's Setup
                // launcher. The expected result is the same refusal code 3.
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(layout.MasterSetupDir, "torneTec.MasterSetup.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process direct = Process.Start(start))
                {
                    // Standard output is read to the end before waiting, so a full pipe buffer
                    // cannot block the child process.
                    direct.StandardOutput.ReadToEnd();
                    direct.WaitForExit();
                    Assert.Equal(3, direct.ExitCode);
                }
            }
        }

        [Fact]
        public void StartUp_RefusesAnUnknownOption()
        {
            using (var layout = new ReleaseLayout())
            {
                layout.AddMasterSetup();
                // "--reinstall" is not one of the parser's options.
                Assert.Equal(3, layout.RunSetup("--reinstall").ExitCode);
            }
        }
    }
}
