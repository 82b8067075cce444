/*
 * Checks that "-rb -pa" restores only the bus board at the given port address, and fails when no
 * board sits there. Two DS1005 boards share the same firmware and differ only in bus index.
 */
using System.IO;
using torneTec.Tests.FwManagerCmdJobs;
using torneTec.Tests.PhsBoardsAndFirmware;
using Xunit;

namespace torneTec.Tests.FwManagerCmdRestore
{
    /// <summary>FwManagerCmd -rb -pa restores the simulated bus board at that address (BusIndex × 0x10), and refuses an address with no board.</summary>
    [Collection("FwManagerCmd")]
    public class FwManagerRestoreBusAddressTests
    {
        [Fact]
        public void RestoreByPortAddressProgramsTheBoardAtTheAddress()
        {
            using (var run = new FwManagerCmdRun())
            {
                const string firmware = "<Firmware Type=\"BASE_FW\" Version=\"1.0.0\"/><Firmware Type=\"IO_FPGA\" Version=\"3.0.0\"/>";
                // Boards b0 and b1 sit at bus index 0 and 1, both starting at base firmware 1.0.0.
                File.WriteAllText(run.HardwareFile, "<SimulatedHardware><Board Type=\"DS1005\" Name=\"b0\" BusIndex=\"0\">" + firmware + "</Board><Board Type=\"DS1005\" Name=\"b1\" BusIndex=\"1\">" + firmware + "</Board></SimulatedHardware>");
                // The made archive is retyped to DS1005 and saved as Boot.arc in Home, the name
                // passed with "-f".
                FwManagerCmdPartialArchiveAndRestoreTests.CopyArchive(Path.Combine(run.Home, run.MakeArchive("DS1005")), Path.Combine(run.Home, "Boot.arc"), description => description.Replace(">MABX<", ">DS1005<"));
                // Address 0x10 is bus index 1 times 0x10, so only b1 is restored.
                run.Run("-rb -pt DS1005 -pa 0x10 -si -f Boot.arc");
                Assert.Equal("1.0.0", run.VersionOnBoard("b0", "BASE_FW"));
                Assert.Equal("1.2.0", run.VersionOnBoard("b1", "BASE_FW"));
                // 0x70 maps to bus index 7, where no board sits: exit 1, and b0 stays untouched.
                Assert.Equal(1, run.Run("-rb -pt DS1005 -pa 0x70 -si -f Boot.arc").ExitCode);
                Assert.Equal("1.0.0", run.VersionOnBoard("b0", "BASE_FW"));
            }
        }
    }
}
