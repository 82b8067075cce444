/*
 * Checks that "-l" lists a MicroLabBox cluster beside a PHS bus board and views only the
 * MicroLabBox's firmware. The simulated hardware and the recently used platform list are written
 * by hand through helpers of the bus-board tests.
 */
using System.IO;
using torneTec.Tests.FwManagerCmdBusBoards;
using torneTec.Tests.FwManagerCmdJobs;
using Xunit;

namespace torneTec.Tests.FwManagerCmdList
{
    /// <summary>FwManagerCmd (022) -l with a registered MicroLabBox (060's DS1202) beside a PHS board.</summary>
    [Collection("FwManagerCmd")]
    public class FwManagerCmdMicroLabBoxListTests
    {
        [Fact]
        public void ListShowsTheMicroLabBoxBesideABusBoardAndViewsItsFirmware()
        {
            using (var run = new FwManagerCmdRun())
            {
                // The bus board carries base firmware 1.1.0 and the DS1202 carries 1.0.0, so the
                // two can be told apart in the output.
                File.WriteAllText(run.HardwareFile, "<SimulatedHardware><Board Type=\"DS1005\" Name=\"b5\" BusIndex=\"0\" SerialNumber=\"555\">" + string.Format(FwManagerCmdBusBoardTests.Firmware, "1.1.0")
                    + "</Board><Board Type=\"DS1202\" Address=\"10.3.0.1\" Serial=\"ML1\" Name=\"MLBX\">" + string.Format(FwManagerCmdBusBoardTests.Firmware, "1.0.0") + "</Board></SimulatedHardware>");
                // The MicroLabBox is registered as a DS1202CLUSTER holding one DS1202 with serial
                // ML1, listed after the bus board.
                FwManagerCmdBusBoardTests.RecentHardware(run, "<Platform Name=\"ds1005\" Type=\"DS1005\" ConnectionType=\"Bus\" PortAddress=\"1005\" Active=\"true\" />"
                    + "<Platform Name=\"MicroLabBox\" Type=\"DS1202CLUSTER\" IPAddress=\"10.3.0.1\" ConnectionType=\"Net\" PortAddress=\"0\" Active=\"true\"><Platform Name=\"MLBX\" Type=\"DS1202\" IPAddress=\"10.3.0.1\" ConnectionType=\"Net\" PortAddress=\"0\" SerialNumber=\"ML1\" Active=\"true\" /></Platform>");
                // The answer "2" picks the second listed platform, the MicroLabBox.
                var view = run.Run("-l -v -ar -hw -f " + FwManagerCmdBusBoardTests.Archive(run, "DS1202"), "2\n");
                Assert.Matches(@"\(2\)\s+MicroLabBox\s+DS1202\s+Network\s+ML1", view.Output);
                // The console output is the failure message, so a wrong exit code shows what the
                // program printed.
                Assert.True(view.ExitCode == 0, view.Output);
                Assert.Matches(@"Base board firmware\s+1\.2\.0\s+1\.0\.0", view.Output);
                // 1.1.0 appears only on the bus board, so finding it would mean the wrong board
                // was read.
                Assert.DoesNotContain("1.1.0", view.Output);
            }
        }
    }
}
