using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using torneTec.Tests.FwManagerCmdJobs;
using Xunit;

namespace torneTec.Tests.PhsBoardsAndFirmware
{
    /// <summary>
    /// FwManagerCmd on the engine 019: a partial archive is programmed only with -ap (the -rb
    /// restore is tested in FwManagerCmdRestore, with the archive copy below).
    /// </summary>
    [Collection("FwManagerCmd")]
    public class FwManagerCmdPartialArchiveAndRestoreTests
    {
        [Fact]
        public void APartialArchiveIsProgrammedOnlyWithAllowPartial()
        {
            using (var run = new FwManagerCmdRun())
            {
                run.AddMicroAutoBox("Box", "10.0.0.1");
                var hardware = XDocument.Load(run.HardwareFile);
                hardware.Root.Element("Board").Add(new XElement("Firmware", new XAttribute("Type", "IO_CPLD"), new XAttribute("Version", "1.0.0"), new XAttribute("Description", "I/O CPLD")));
                hardware.Save(run.HardwareFile);
                string archive = run.MakeArchive();
                var refused = run.Run("-p -pl Box -f " + archive, "y\n");
                Assert.Equal(1, refused.ExitCode);
                Assert.Contains("Selected archive does not contain firmware for all updatable components", refused.Output);
                Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));
                run.Run("-p -ap -pl Box -f " + archive, "y\n");
                Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
            }
        }

        /// <summary>
        /// Copies an archive made in a run to the target (its CRC check off, its name the
        /// target's), its description changed by the edit.
        /// </summary>
        internal static void CopyArchive(string archive, string target, Func<string, string> edit)
        {
            using (var source = ZipFile.OpenRead(archive))
            using (var copy = ZipFile.Open(target, ZipArchiveMode.Create))
            {
                foreach (var entry in source.Entries)
                {
                    using (var from = entry.Open())
                    using (var to = copy.CreateEntry(entry.Name).Open())
                    {
                        if (entry.Name != "FWArchive.xml")
                        {
                            from.CopyTo(to);
                            continue;
                        }
                        string description = Regex.Replace(new StreamReader(from).ReadToEnd(), "0x[0-9A-F]{8}", "0x14011005").Replace(Path.GetFileName(archive), Path.GetFileName(target));
                        using (var writer = new StreamWriter(to))
                            writer.Write(edit(description));
                    }
                }
            }
        }
    }
}
