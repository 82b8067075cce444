/*
 * Builds a simulated two-unit SCALEXIO cluster, a settings file that lists it as recent hardware,
 * and two firmware archives, then checks what FwManagerCmd shows for the cluster, that the
 * automation client brings every board to the archive versions, and that it refuses an archive of
 * another platform type.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using torneTec.Tests.FwManagerCmdJobs;
using Xunit;

namespace torneTec.Tests.ScalexioFirmware
{
    /// <summary>
    /// The firmware of a SCALEXIO cluster of two units through 019's SCALEXIO path: an archive that
    /// holds FIRMWARE.zip (no updater of its own; the updater comes from the default archive beside
    /// the program), viewed by FwManagerCmd and updated by the automation client; an archive of
    /// another platform type is refused.
    /// </summary>
    [Collection("FwManagerCmd")]
    public class SCALEXIOFirmwareUpdateTests
    {
        [Fact]
        public void ClusterIsViewedAndUpdatedFromItsArchive()
        {
            using (var run = new FwManagerCmdRun())
            {
                // RTPC1 carries boot firmware 1.0.0 and I/O firmware 2.0.0, RTPC2 only boot
                // firmware 1.0.0; both units sit in cluster Rack1.
                new XDocument(new XElement("SimulatedHardware", Unit("RTPC1", "127.0.0.11", Firmware("BOOT_FW", "1.0.0", "Boot firmware"), Firmware("IO_FW", "2.0.0", "I/O firmware")),
                    Unit("RTPC2", "127.0.0.12", Firmware("BOOT_FW", "1.0.0", "Boot firmware")))).Save(run.HardwareFile);
                string settings = Path.Combine(run.Home, "data", "torneTec", "FwManagerCmd", "Settings.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(settings));
                // The cluster entry takes the first unit's address and holds one SCALEXIO child
                // per address, named RTPC1 and RTPC2 from the zero-based index plus one.
                var cluster = new XElement("Platform", new XAttribute("Name", "SCALEXIO"), new XAttribute("Type", "SCALEXIOCLUSTER"), new XAttribute("IPAddress", "127.0.0.11"), new XAttribute("ConnectionType", "Net"), new XAttribute("PortAddress", 0), new XAttribute("Active", true),
                    new[] { "127.0.0.11", "127.0.0.12" }.Select((address, index) => new XElement("Platform", new XAttribute("Name", "RTPC" + (index + 1)), new XAttribute("Type", "SCALEXIO"), new XAttribute("IPAddress", address), new XAttribute("ConnectionType", "Net"), new XAttribute("PortAddress", 0), new XAttribute("Active", true))));
                // The RecentHardware element is stored as unformatted XML text inside the
                // Platforms value, not as nested elements.
                new XDocument(new XElement("Settings", new XElement("Section", new XAttribute("Name", "RecentHardware"), new XElement("Value", new XAttribute("Name", "Platforms"), new XElement("RecentHardware", cluster).ToString(SaveOptions.DisableFormatting))))).Save(settings);
                MakeArchive(run, "SCALEXIO", "SCALEXIOFwArchive5.0.0.arc");
                // The DS1007 archive differs only in its platform type, its file name and the
                // updater name built from the type.
                MakeArchive(run, "DS1007", "DS1007FwArchive5.0.0.arc");

                var view = run.Run("-v -ar -hw -pl SCALEXIO -f SCALEXIOFwArchive5.0.0.arc");
                // Each component line gives the archive version before the version on the board;
                // RTPC2 has no I/O line because its board lacks that firmware.
                Assert.Matches(@"RTPC1:\s+Boot firmware\s+5\.0\.0\s+1\.0\.0\s+I/O firmware\s+5\.1\.0\s+2\.0\.0\s+RTPC2:\s+Boot firmware\s+5\.0\.0\s+1\.0\.0", view.Output);

                var update = run.RunAutomationClient("refresh select SCALEXIO firmware-update SCALEXIOFwArchive5.0.0.arc");
                Assert.True(update.ExitCode == 0, update.Output);
                // Boot firmware is updated once per unit, so exactly two such lines.
                Assert.Equal(2, update.Output.Split('\n').Count(line => line.Trim() == "Updating Boot firmware ... 100%"));
                Assert.Contains("Updating I/O firmware ... 100%", update.Output);
                // After the update each board holds the archive's version of each component it
                // carries.
                Assert.Equal(new[] { "5.0.0", "5.1.0", "5.0.0" }, new[] { run.VersionOnBoard("RTPC1", "BOOT_FW"), run.VersionOnBoard("RTPC1", "IO_FW"), run.VersionOnBoard("RTPC2", "BOOT_FW") });

                var refused = run.RunAutomationClient("refresh select SCALEXIO firmware-update DS1007FwArchive5.0.0.arc");
                Assert.Equal(1, refused.ExitCode);
                // The refusal exits with 1 and reports the platform mismatch exception by name.
                Assert.Contains("ArcHandlingPlatformMismatchException", refused.Output);
            }
        }

        /// <summary>
        /// A board element of the simulated hardware, with the unit name used both as serial and as
        /// name.
        /// </summary>
        private static XElement Unit(string name, string address, params XElement[] firmware)
            => new XElement("Board", new XAttribute("Type", "SCALEXIO"), new XAttribute("Address", address), new XAttribute("Serial", name), new XAttribute("Cluster", "Rack1"), new XAttribute("Name", name), firmware);

        private static XElement Firmware(string type, string version, string description)
            => new XElement("Firmware", new XAttribute("Type", type), new XAttribute("Version", version), new XAttribute("Description", description));

        /// <summary>A SCALEXIO archive of the platform type: FWArchive.xml (BOOT_FW 5.0.0, IO_FW 5.1.0, the CRC check off) and FIRMWARE.zip, stored (empty here: the engine reads only its start and length).</summary>
        private static void MakeArchive(FwManagerCmdRun run, string platformType, string name)
        {
            // The archive header: platform type and file name are what vary between the two
            // archives, and the updater name is built from the platform type.
            var section = new[] { new[] { "VERSION", "4.0.0" }, new[] { "ARCHIVE_CHECKSUM", "0x14011005" }, new[] { "PLATFORM_TYPE", platformType }, new[] { "ARCHIVE_FILENAME", name }, new[] { "UPDATE_DLL_FILENAME", platformType + "BaseFwUpdater.dll" },
                new[] { "UPDATE_DLL_VERSION", "1" }, new[] { "x86_PLATFORM_SUPPORT", "TRUE" }, new[] { "x64_PLATFORM_SUPPORT", "TRUE" }, new[] { "UPDATE_CMD_REBOOT_WAIT_DURATION", "1" } };
            // Boot firmware is ordered first and I/O firmware second by FW_UPDATE_ORDER.
            var components = new[] { new[] { new[] { "FW_TYPE", "BOOT_FW" }, new[] { "VERSION", "5.0.0" }, new[] { "DESCRIPTION_TEXT_SYSTEM", "Boot firmware" }, new[] { "FW_UPDATE_ORDER", "1" } },
                new[] { new[] { "FW_TYPE", "IO_FW" }, new[] { "VERSION", "5.1.0" }, new[] { "DESCRIPTION_TEXT_SYSTEM", "I/O firmware" }, new[] { "FW_UPDATE_ORDER", "2" } } };
            // Header section first, then one section per component, each parameter written as
            // PARAM with its ID and a VALUE child.
            var description = new XElement("FWARCHIVE", new[] { section }.Concat(components).Select(values => new XElement("SECTION", values.Select(v => new XElement("PARAM", new XAttribute("ID", v[0]), new XElement("VALUE", v[1]))))));
            using (var zip = ZipFile.Open(Path.Combine(run.Home, name), ZipArchiveMode.Create))
            {
                // Disposing the writer closes the entry before the next one is created, which
                // Create mode needs since only one entry may be open at a time.
                using (var writer = new StreamWriter(zip.CreateEntry("FWArchive.xml").Open()))
                    writer.Write(description.ToString());
                zip.CreateEntry("FIRMWARE.zip");
            }
        }
    }
}
