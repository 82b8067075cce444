/*
 * Covers FwManagerCmd runs without "-f", which fall back on archives found through an
 * InstallationSets.xml written under the run's Home. It also covers keeping or overwriting
 * components marked custom, and programming all components with "-p -a". InstallArchives builds
 * the installation data that the other tests then edit or extend.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using torneTec.Tests.FwManagerCmdJobs;
using torneTec.Tests.PhsBoardsAndFirmware;
using Xunit;

namespace torneTec.Tests.FwManagerCmdOptions
{
    /// <summary>
    /// FwManagerCmd without -f on the archives of the installed release (019's installed archives
    /// of the platform's own type, 022's -as for the MicroAutoBox III), and its -pc/-oc and -p -a.
    /// </summary>
    [Collection("FwManagerCmd")]
    public class FwUpdateManagerInstalledArchiveTests
    {
        /// <summary>
        /// A ConfigurationData installation set of release 2026-A holding the run's archive as the
        /// MicroAutoBox's product DS1401FwArchive, and copies of it as the DS1007's and the
        /// MicroAutoBox III's archives.
        /// </summary>
        internal static void InstallArchives(FwManagerCmdRun run, string archive)
        {
            // The set directory is named after the release so a test can add a second release next
            // to it.
            string set = Path.Combine(run.Home, "sets", "2026-A");
            var products = new XElement("InstallationSet", new XAttribute("Type", "ConfigurationData"), new XAttribute("DisplayName", "Data"), new XAttribute("RootDirectory", set), new XAttribute("Release", "2026-A"), new XAttribute("Version", "26.1.0"), new XAttribute("IsActive", true));
            // Each tuple is a product's unique name and the file name its archive gets inside the
            // set.
            foreach (var (product, file) in new[] { ("DS1007FwArchive", "DS1007FwArchive1.2.0.arc"), ("DS1401FwArchive", archive), ("DS1403FwArchive", "DS1403FwArchive5.0.0.arc") })
            {
                Directory.CreateDirectory(Path.Combine(set, product));
                // Every product gets a copy of the same run archive, so the DS1007 and DS1403
                // files hold the MicroAutoBox content under other names.
                File.Copy(Path.Combine(run.Home, archive), Path.Combine(set, product, file));
                // The version is cut from the file name: for "DS1007FwArchive1.2.0.arc" the last
                // nine characters are "1.2.0.arc", and the first five of those give "1.2.0".
                products.Add(new XElement("Product", new XAttribute("UniqueName", product), new XAttribute("DisplayName", product), new XAttribute("Version", file.Substring(file.Length - 9, 5)), new XAttribute("RootDirectory", Path.Combine(set, product))));
            }
            string sets = Path.Combine(run.Home, "common", "torneTec", "InstallationSets", "InstallationSets.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(sets));
            // The file holds an active RCP set and the data set with the archives. Save overwrites
            // any earlier file.
            new XElement("InstallationSets", new XElement("InstallationSet", new XAttribute("Type", "RcpHil"), new XAttribute("DisplayName", "RCP"), new XAttribute("RootDirectory", Path.Combine(run.Home, "rcp")), new XAttribute("Release", "2026-A"), new XAttribute("Version", "26.1.0"), new XAttribute("IsActive", true)), products).Save(sets);
        }

        [Fact]
        public void TheMicroAutoBoxTakesItsOwnInstalledArchive()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                InstallArchives(run, run.MakeArchive());
                // Without "-f", the archive must come from the installed DS1401 product.
                var result = run.Run("-v -ar -hw -pl Box");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("Archive filename: MABXFwArchive1.2.0.arc", result.Output);
                Assert.Matches(@"Base board firmware\s+1\.2\.0\s+1\.0\.0", result.Output);
            }
        }

        [Fact]
        public void AnOlderReleaseWhoseArchiveFileIsGoneIsPassedOver()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                InstallArchives(run, run.MakeArchive());
                // The older release's product directory exists but holds no archive file.
                string product = Path.Combine(run.Home, "sets", "2025-B", "DS1401FwArchive");
                Directory.CreateDirectory(product);
                string sets = Path.Combine(run.Home, "common", "torneTec", "InstallationSets", "InstallationSets.xml");
                var installationSets = XElement.Load(sets);
                // Appending keeps the active release's set, so the search has to skip the inactive
                // release whose file is missing.
                installationSets.Add(new XElement("InstallationSet", new XAttribute("Type", "ConfigurationData"), new XAttribute("DisplayName", "Data"), new XAttribute("RootDirectory", Path.GetDirectoryName(product)), new XAttribute("Release", "2025-B"), new XAttribute("Version", "25.2.0"), new XAttribute("IsActive", false),
                    new XElement("Product", new XAttribute("UniqueName", "DS1401FwArchive"), new XAttribute("DisplayName", "DS1401FwArchive"), new XAttribute("Version", "1.1.0"), new XAttribute("RootDirectory", product))));
                installationSets.Save(sets);
                var result = run.Run("-v -ar -hw -pl Box");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("Archive filename: MABXFwArchive1.2.0.arc", result.Output);
            }
        }

        [Fact]
        public void TheMicroAutoBoxIIIListsAndTakesItsOwnInstalledArchive()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("MicroAutoBoxIII", "10.2.0.3");
                // Retyping both the simulated board and the saved settings makes the box a DS1403
                // on both sides.
                foreach (string file in new[] { run.HardwareFile, Path.Combine(run.Home, "data", "torneTec", "FwManagerCmd", "Settings.xml") })
                    File.WriteAllText(file, File.ReadAllText(file).Replace("Type=\"DS1401\"", "Type=\"DS1403\""));
                InstallArchives(run, run.MakeArchive("DS1403"));
                // The MicroAutoBox III's archive is of its type and, as a smart platform's, names the reboot wait.
                string installed = Path.Combine(run.Home, "sets", "2026-A", "DS1403FwArchive", "DS1403FwArchive5.0.0.arc");
                File.Delete(installed);
                // Regex.Replace with a count of 1 inserts the reboot-wait parameter before only
                // the first closing SECTION tag.
                FwManagerCmdPartialArchiveAndRestoreTests.CopyArchive(Path.Combine(run.Home, "MABXFwArchive1.2.0.arc"), installed,
                    description => new Regex("</SECTION>").Replace(description.Replace(">MABX<", ">DS1403<"), "<PARAM ID=\"UPDATE_CMD_REBOOT_WAIT_DURATION\"><VALUE>1</VALUE></PARAM></SECTION>", 1));
                // "-as" lists the installed archives; "q" leaves the list without choosing one.
                var listed = run.Run("-v -ar -as -pl MicroAutoBoxIII", "q\n");
                Assert.Contains("The following installed archives are available", listed.Output);
                Assert.Matches(@"\(1\)\s+DS1403FwArchive5\.0\.0\.arc\s+2026-A", listed.Output);
                // Only archives of the board's own type are offered, so the DS1007 copy must not
                // appear.
                Assert.DoesNotContain("DS1007FwArchive", listed.Output);
                // The silent update without "-f" takes the same installed DS1403 archive.
                var updated = run.Run("-u -si -pl MicroAutoBoxIII");
                Assert.Contains("Archive filename: DS1403FwArchive5.0.0.arc", updated.Output);
                Assert.Equal("1.2.0", run.VersionOnBoard("MicroAutoBoxIII", "BASE_FW"));
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class FwUpdateManagerCustomFirmwareTests
    {
        /// <summary>
        /// Rows: "-pc" keeps the custom FPGA at 3.0.0, "-oc" overwrites it with 3.1.0, and no
        /// option keeps it.
        /// </summary>
        [Theory]
        [InlineData("-pc", "3.0.0")]
        [InlineData("-oc", "3.1.0")]
        [InlineData("", "3.0.0")]
        public void UpdateKeepsOrOverwritesACustomComponent(string option, string fpgaVersion)
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                var hardware = XDocument.Load(run.HardwareFile);
                // The last Firmware element is marked custom; the test expects it to be the I/O
                // FPGA entry.
                hardware.Root.Element("Board").Elements("Firmware").Last().SetAttributeValue("Custom", "true");
                hardware.Save(run.HardwareFile);
                run.Run("-u " + option + " -pl Box -f " + run.MakeArchive(), "y\n");
                // The base firmware is not custom, so it is updated in every row.
                Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
                Assert.Equal(fpgaVersion, run.VersionOnBoard("Box", "IO_FPGA"));
            }
        }
    }

    [Collection("FwManagerCmd")]
    public class FwManagerCmdProgramAllTests
    {
        [Fact]
        public void ProgramAllWritesTheEqualComponentsToo()
        {
            using (var run = new FwManagerCmdRun())
            {
                // The board starts equal to the archive in base firmware and older in the FPGA.
                run.AddMicroAutoBox("Box", "10.0.0.1", "1.2.0", "3.0.0");
                var result = run.Run("-p -a -si -pl Box -f " + run.MakeArchive());
                // With "-a", the equal base firmware is written again as well, unlike a plain
                // update.
                Assert.Matches(@"Base board firmware\s+1\.2\.0\s+1\.2\.0\s+1\.2\.0\s+OK", result.Output);
                Assert.Matches(@"I/O FPGA\s+3\.0\.0\s+3\.1\.0\s+3\.1\.0\s+OK", result.Output);
            }
        }
    }
}
