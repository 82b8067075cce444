/*
 * Drives FwManagerCmd end to end against simulated MicroAutoBox boards. Each test builds a fresh
 * FwManagerCmdRun, registers boards and makes an archive in it, runs the program with arguments
 * and a typed answer, then checks the exit code, the console text and the firmware versions left
 * on the simulated board. Exit code 0 means the job succeeded, 1 that it was refused or failed,
 * and 2 that it finished but the board must be power-cycled. Putting every class in the
 * "FwManagerCmd" collection keeps xUnit from running any two of these tests in parallel.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace torneTec.Tests.FwManagerCmdJobs
{
    // FwManagerCmd (022) on the firmware update engine (019, FwUpdateManager.dll) and 051's
    // simulated MicroAutoBox, each job started as a user starts it. One collection: a
    // FwManagerCmd refuses to work while another runs.
    [Collection("FwManagerCmd")]
    public class FwManagerCmdCommandLineTests
    {
        /// <summary>
        /// A help request succeeds with exit 0; an unknown switch gives exit 1.
        /// </summary>
        [Fact]
        public void UsageFullShortAndUnknownSwitch()
        {
            // Each test disposes its run at the end, so nothing it registered carries over to the
            // next test.
            using (var run = new FwManagerCmdRun())
            {
                // "/?" prints the full usage, which includes the -restore_bfw switch.
                var full = run.Run("/?");
                Assert.Equal(0, full.ExitCode);
                Assert.Contains("-restore_bfw", full.Output);
                // "/??" prints a brief usage that leaves -restore_bfw out and points to "/?"
                // instead.
                var brief = run.Run("/??");
                Assert.Equal(0, brief.ExitCode);
                Assert.DoesNotContain("-restore_bfw", brief.Output);
                Assert.Contains("Full usage: FwManagerCmd /?", brief.Output);
                // An unknown switch is named in an error message, followed by the usage text.
                var unknown = run.Run("-x");
                Assert.Equal(1, unknown.ExitCode);
                Assert.Contains("Invalid argument found: -x", unknown.Output);
                Assert.Contains("Usage: FwManagerCmd", unknown.Output);
            }
        }

        /// <summary>
        /// Each row pairs an argument string with the message the option check prints. No board is
        /// registered, so the expected text can only come from the option check and not from a
        /// platform lookup.
        /// </summary>
        [Theory]
        [InlineData("-p -pl Box -se -si", "Options 'select' and 'silent' can not be combined.")]
        [InlineData("-v -v -pl Box", "Option -v was used more than once.")]
        [InlineData("-s -pl Box", "Option 'supportinfo' can not be combined with any other option.")]
        public void OptionsTheCheckRefuses(string arguments, string message)
        {
            using (var run = new FwManagerCmdRun())
            {
                var result = run.Run(arguments);
                Assert.Equal(1, result.ExitCode);
                Assert.Contains(message, result.Output);
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class FwManagerCmdPlatformTests
    {
        [Fact]
        public void ListPicksAPlatformByNumberAndNeedsAnInstalledArchive()
        {
            using (var run = new FwManagerCmdRun())
            {
                // The two boxes are listed in order, so the typed answer "2" picks BoxB.
                run.AddMicroAutoBox("BoxA", "10.0.0.1");
                run.AddMicroAutoBox("BoxB", "10.0.0.2");
                var result = run.Run("-l", "2\n");
                Assert.Contains("The following platforms are registered", result.Output);
                Assert.Contains("(2)", result.Output);
                Assert.Contains("BoxB", result.Output);
                // No archive given and none installed for the update of the one picked.
                Assert.Contains("The firmware archive could not be handled.", result.Output);
                // Exit 1 comes from the missing archive, not from the choice of platform.
                Assert.Equal(1, result.ExitCode);
            }
        }

        [Fact]
        public void PlatformNotRegistered()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                // "-v -ar -hw" asks for archive and hardware versions; "Nope" matches neither
                // registered name.
                var result = run.Run("-v -ar -hw -pl Nope -f " + run.MakeArchive());
                Assert.Equal(1, result.ExitCode);
                Assert.Contains("The platform is not registered.", result.Output);
            }
        }

        [Fact]
        public void SupportInfoFile()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                Assert.Equal(0, run.Run("-s").ExitCode);
                // Single() throws on zero or on several matches, so the run must write exactly one
                // support-info file into Home\tmp.
                string file = Directory.GetFiles(Path.Combine(run.Home, "tmp"), "PlatformManagementSupportInfo_*.txt").Single();
                Assert.Contains("Product: FwManagerCmd", File.ReadAllText(file));
                Assert.Contains("Name=\"Box\"", File.ReadAllText(file));
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class FwUpdateManagerViewAndUpdateTests
    {
        [Fact]
        public void ViewShowsArchiveAndHardwareVersions()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                var result = run.Run("-v -ar -hw -pl Box -f " + run.MakeArchive());
                Assert.Equal(0, result.ExitCode);
                // The columns are component, archive version, then version on the board. The made
                // archive holds base firmware 1.2.0 and FPGA 3.1.0, and a new box carries 1.0.0
                // and 3.0.0.
                Assert.Matches(@"Base board firmware\s+1\.2\.0\s+1\.0\.0", result.Output);
                Assert.Matches(@"I/O FPGA\s+3\.1\.0\s+3\.0\.0", result.Output);
            }
        }

        [Fact]
        public void UpdateAsksAndFlashesTheNewerComponents()
        {
            using (var run = new FwManagerCmdRun())
            {
                // The FPGA already equals the archive's 3.1.0, so only the base board firmware is
                // newer.
                run.AddMicroAutoBox("Box", "10.0.0.1", fpgaVersion: "3.1.0");
                string archive = run.MakeArchive();
                // Answering "n" at the confirmation refuses the update: exit 1, and the board
                // keeps 1.0.0.
                var refused = run.Run("-u -pl Box -f " + archive, "n\n");
                Assert.Equal(1, refused.ExitCode);
                Assert.Contains("Platform Box will be updated with the displayed firmware components.", refused.Output);
                Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));

                // No job switch is given, yet the assertions show an update runs and asks for
                // confirmation, which "y" gives.
                var updated = run.Run("-pl Box -f " + archive, "y\n");
                Assert.Equal(0, updated.ExitCode);
                // Columns after the update are old version, archive version, version read back,
                // and status.
                Assert.Matches(@"Base board firmware\s+1\.0\.0\s+1\.2\.0\s+1\.2\.0\s+OK", updated.Output);
                Assert.Contains("Platform Box has been updated successfully.", updated.Output);
                Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
            }
        }

        [Fact]
        public void ProgramOneSelectedComponent()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                // "-se" asks which component to program; the answer "2" picks the I/O FPGA, as the
                // versions checked below show.
                var result = run.Run("-p -se -pl Box -f " + run.MakeArchive(), "2\n");
                // The FPGA needs a reboot after its update: exit code 2.
                Assert.Equal(2, result.ExitCode);
                Assert.Contains("Switch platform Box off and on again", result.Output);
                Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));
                Assert.Equal("3.1.0", run.VersionOnBoard("Box", "IO_FPGA"));
            }
        }

        [Fact]
        public void RepairProgramsTheEqualComponentsAgain()
        {
            using (var run = new FwManagerCmdRun())
            {
                // The base firmware already equals the archive's 1.2.0, while the FPGA, at 3.0.0,
                // is older than the archive's 3.1.0.
                run.AddMicroAutoBox("Box", "10.0.0.1", "1.2.0", "3.0.0");
                // "-si" skips the confirmation, so no input is given.
                var result = run.Run("-r -si -pl Box -f " + run.MakeArchive());
                Assert.Equal(0, result.ExitCode);
                Assert.Matches(@"Base board firmware\s+1\.2\.0\s+1\.2\.0\s+1\.2\.0\s+OK", result.Output);
                // Repair writes the equal base firmware again but must not raise the FPGA from
                // 3.0.0 to 3.1.0.
                Assert.DoesNotMatch(@"I/O FPGA\s+3\.0\.0\s+3\.1\.0", result.Output);
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class UpdateFirmwareProviderTests
    {
        [Fact]
        public void TheCoordinatorsFeatureUpdatesAPlatformWithEvents()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1", fpgaVersion: "3.1.0");
                // The automation client takes a space-separated command script: refresh, select
                // the platform, then update it from the archive.
                var result = run.RunAutomationClient("refresh select Box firmware-update " + run.MakeArchive());
                Assert.Equal(0, result.ExitCode);
                // Carriage returns are stripped so the expected text, written with "\n", matches
                // CRLF output.
                Assert.Contains("Firmware update started\nUpdating Base board firmware ... 100%\nFirmware update finished", result.Output.Replace("\r", string.Empty));
                Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class FwUpdateManagerArchiveErrorTests
    {
        /// <summary>
        /// The first row makes a MicroAutoBox archive with a bad checksum; the second makes a
        /// well-formed archive for another platform type.
        /// </summary>
        [Theory]
        [InlineData("MABX", true, "The firmware archive is inconsistent: its checksum does not match.")]
        [InlineData("DS1005", false, "The firmware archive does not belong to the platform type.")]
        public void ArchiveIsRefused(string updaterPlatform, bool badCrc, string message)
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                var result = run.Run("-u -si -pl Box -f " + run.MakeArchive(updaterPlatform, badCrc));
                Assert.Equal(1, result.ExitCode);
                Assert.Contains(message, result.Output);
                // A refused archive must leave the board at its starting 1.0.0.
                Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));
            }
        }

        [Fact]
        public void AnotherFwManagerCmdRuns()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                string archive = run.MakeArchive();
                // An empty input string gives the first instance no answer, so it stays at its
                // prompt while the second one starts.
                using (var first = run.Start("-u -pl Box -f " + archive, string.Empty))
                {
                    // The first one waits at its confirmation until its input closes.
                    System.Threading.Thread.Sleep(3000);
                    // This job only views versions and never flashes, yet it is still refused
                    // while the first instance runs.
                    var second = run.Run("-v -ar -hw -pl Box -f " + archive);
                    Assert.Equal(1, second.ExitCode);
                    Assert.Contains("Another FwManagerCmd is running", second.Output);
                    // Finish ends the first instance before its handle is disposed.
                    FwManagerCmdRun.Finish(first);
                }
            }
        }
    }
}
