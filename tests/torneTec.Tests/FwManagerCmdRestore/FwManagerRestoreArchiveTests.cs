/*
 * Checks that "-rb" restores boot firmware from the archive named with "-f", even when a default
 * archive with a higher version sits in the test binaries' directory.
 */
using System;
using System.IO;
using torneTec.Tests.FwManagerCmdJobs;
using torneTec.Tests.PhsBoardsAndFirmware;
using Xunit;

namespace torneTec.Tests.FwManagerCmdRestore
{
    /// <summary>FwManagerCmd -rb restores the boot firmware from the archive of the run (-f), not from the default archive beside the program.</summary>
    [Collection("FwManagerCmd")]
    public class FwManagerRestoreArchiveTests
    {
        [Fact]
        public void RestoreProgramsTheArchiveOfTheRun()
        {
            // The default archive lives outside the run's Home, so it is not removed with the run.
            string defaultArchive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MABXFwArchiveDefault1.0.0.arc");
            using (var run = new FwManagerCmdRun())
            {
                try
                {
                    run.AddMicroAutoBox("Box", "10.0.0.7");
                    string archive = run.MakeArchive();
                    // The default copy is raised to 1.3.0 so a restore taken from it would show up
                    // on the board.
                    FwManagerCmdPartialArchiveAndRestoreTests.CopyArchive(Path.Combine(run.Home, archive), defaultArchive, description => description.Replace(">1.2.0<", ">1.3.0<"));
                    var restored = run.Run("-rb -pt MABX -ip 10.0.0.7 -si -f " + archive);
                    Assert.DoesNotContain("failed", restored.Output);
                    // 1.2.0 is the run archive's version, not the default archive's 1.3.0.
                    Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
                }
                finally
                {
                    // The finally block deletes the default archive even after a failed assertion,
                    // so it cannot affect later runs.
                    File.Delete(defaultArchive);
                }
            }
        }
    }
}
