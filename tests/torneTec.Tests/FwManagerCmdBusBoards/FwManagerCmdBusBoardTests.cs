/*
 * Runs the firmware manager program against simulated bus and network boards. It checks that
 * viewing and updating one platform leaves the other board unchanged, that a cluster platform
 * wrapping a nested board is listed, and that a restore for an unmatched serial number exits with
 * 1 and changes no version. The helpers write the recent-hardware settings outright and derive one
 * archive per platform type from MakeArchive.
 */
using System.IO;
using System.Xml.Linq;
using torneTec.Tests.FwManagerCmdJobs;
using torneTec.Tests.PhsBoardsAndFirmware;
using Xunit;

namespace torneTec.Tests.FwManagerCmdBusBoards
{
    /// <summary>
    /// FwManagerCmd (022) on the engine (019) and 051's PHS boards: the firmware of the bus boards
    /// (each board its own), a MicroLabBox in the platform list, a restore for a serial number
    /// that no board has.
    /// </summary>
    [Collection("FwManagerCmd")]
    public class FwManagerCmdBusBoardTests
    {
        /// <summary>
        /// {0} is the BASE_FW version; IO_FPGA is fixed at 3.0.0 in this template.
        /// </summary>
        internal const string Firmware = "<Firmware Type=\"BASE_FW\" Version=\"{0}\"/><Firmware Type=\"IO_FPGA\" Version=\"3.0.0\"/>";

        /// <summary>FwManagerCmd's recent hardware (as CmdLoader writes it for its own): the platforms given.</summary>
        internal static void RecentHardware(FwManagerCmdRun run, string platforms)
        {
            // A new document overwrites the settings file, so platforms added earlier, including
            // those from AddMicroAutoBox, are dropped. The platforms go in as the text of the
            // Value element, the same shape AddMicroAutoBox parses and writes.
            string settings = Path.Combine(run.Home, "data", "torneTec", "FwManagerCmd", "Settings.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            new XDocument(new XElement("Settings", new XElement("Section", new XAttribute("Name", "RecentHardware"), new XElement("Value", new XAttribute("Name", "Platforms"), "<RecentHardware>" + platforms + "</RecentHardware>")))).Save(settings);
        }

        /// <summary>The run's archive (BASE_FW 1.2.0, IO_FPGA 3.1.0) as TYPE.arc for the platform type.</summary>
        internal static string Archive(FwManagerCmdRun run, string type)
        {
            // MakeArchive names the updater after the type. The copy's description swaps the exact
            // VALUE text MABX for the type, which matches only the PLATFORM_TYPE value.
            string made = Path.Combine(run.Home, run.MakeArchive(type));
            FwManagerCmdPartialArchiveAndRestoreTests.CopyArchive(made, Path.Combine(run.Home, type + ".arc"), description => description.Replace(">MABX<", ">" + type + "<"));
            // MakeArchive always writes the same file name in create mode, which fails on an
            // existing file, so the made archive is removed before the next call.
            File.Delete(made);
            return type + ".arc";
        }

        [Fact]
        public void EachBusBoardIsViewedAndUpdatedByItself()
        {
            using (var run = new FwManagerCmdRun())
            {
                File.WriteAllText(run.HardwareFile, "<SimulatedHardware><Board Type=\"DS1005\" Name=\"b5\" BusIndex=\"0\" SerialNumber=\"555\">" + string.Format(Firmware, "1.1.0")
                    + "</Board><Board Type=\"DS1006\" Name=\"b6\" BusIndex=\"1\">" + string.Format(Firmware, "1.0.0") + "</Board></SimulatedHardware>");
                RecentHardware(run, "<Platform Name=\"ds1005\" Type=\"DS1005\" ConnectionType=\"Bus\" PortAddress=\"1005\" Active=\"true\" /><Platform Name=\"ds1006\" Type=\"DS1006\" ConnectionType=\"Bus\" PortAddress=\"11006\" Active=\"true\" />");
                // Both archives carry BASE_FW 1.2.0 and differ only in platform type.
                string ds1005 = Archive(run, "DS1005"), ds1006 = Archive(run, "DS1006");
                var view = run.Run("-v -ar -hw -pl ds1006 -f " + ds1006);
                Assert.True(view.ExitCode == 0, view.Output);
                Assert.Contains("1.0.0", view.Output);
                // Board b5 holds 1.1.0, so its absence shows the view covered only the ds1006
                // board.
                Assert.DoesNotContain("1.1.0", view.Output);
                run.Run("-p -si -pl ds1006 -f " + ds1006);
                Assert.Equal("1.2.0", run.VersionOnBoard("b6", "BASE_FW"));
                // Updating ds1006 raised b6 to 1.2.0, while b5 stays on 1.1.0.
                Assert.Equal("1.1.0", run.VersionOnBoard("b5", "BASE_FW"));
                // The automation client receives a copy of the same settings and updates the
                // remaining board through its own commands.
                var update = run.RunAutomationClient("refresh select ds1005 firmware-update " + ds1005);
                Assert.True(update.ExitCode == 0, update.Output);
                Assert.Equal("1.2.0", run.VersionOnBoard("b5", "BASE_FW"));
            }
        }

        /// <summary>The only platform, a MicroLabBox, is the one that -l lists and picks.</summary>
        [Fact]
        public void ListShowsARegisteredMicroLabBox()
        {
            using (var run = new FwManagerCmdRun())
            {
                File.WriteAllText(run.HardwareFile, "<SimulatedHardware><Board Type=\"DS1202\" Address=\"10.3.0.1\" Serial=\"ML1\" Name=\"MLBX\">" + string.Format(Firmware, "1.0.0") + "</Board></SimulatedHardware>");
                RecentHardware(run, "<Platform Name=\"MicroLabBox\" Type=\"DS1202CLUSTER\" IPAddress=\"10.3.0.1\" ConnectionType=\"Net\" PortAddress=\"0\" Active=\"true\"><Platform Name=\"MLBX\" Type=\"DS1202\" IPAddress=\"10.3.0.1\" ConnectionType=\"Net\" PortAddress=\"0\" SerialNumber=\"ML1\" Active=\"true\" /></Platform>");
                // The archive is made for DS1202, while the listed platform is the DS1202CLUSTER
                // that wraps the board.
                var list = run.Run("-l -v -ar -hw -f " + Archive(run, "DS1202"));
                Assert.True(list.ExitCode == 0, list.Output);
                Assert.Contains("Platform name: MicroLabBox", list.Output);
            }
        }

        [Fact]
        public void RestoreForASerialNumberOfNoBoardWritesNothing()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("BoxA", "10.0.0.1");
                run.AddMicroAutoBox("BoxB", "10.0.0.2");
                // AddMicroAutoBox gave the boxes serial numbers 4711 and 4712, so 9999 matches
                // neither. The exit code must be 1, and both boards keep 1.0.0.
                Assert.Equal(1, run.Run("-rb -pt MABX -sn 9999 -si -f " + run.MakeArchive()).ExitCode);
                Assert.Equal("1.0.0", run.VersionOnBoard("BoxA", "BASE_FW"));
                Assert.Equal("1.0.0", run.VersionOnBoard("BoxB", "BASE_FW"));
            }
        }
    }
}
