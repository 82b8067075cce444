/*
 * Gives each test an isolated run of a program under mono in a fresh temporary home folder.
 * Environment variables point the program's home, data, config, temp and common-data folders, and
 * its simulated hardware file, into that folder. Tests first build state (AddMicroAutoBox or their
 * own writes, then MakeArchive), then call Run or Start followed by Finish, and read results back
 * with VersionOnBoard. Dispose deletes the whole folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Tests.FwManagerCmdJobs
{
    /// <summary>
    /// Starts FwManagerCmd with mono, as a user would, in a home folder of its own: its simulated
    /// boards (each with its firmware), the platforms it knows from its recent hardware, its temp
    /// folder, and the firmware archives made there.
    /// </summary>
    public sealed class FwManagerCmdRun : IDisposable
    {
        public FwManagerCmdRun()
        {
            // The N format gives 32 hex digits without hyphens, so each run gets its own folder.
            Home = Path.Combine(Path.GetTempPath(), "p3-" + Guid.NewGuid().ToString("N"));
            // tmp is created up front because TMPDIR points at it.
            Directory.CreateDirectory(Path.Combine(Home, "tmp"));
        }

        public string Home { get; }

        public string HardwareFile => Path.Combine(Home, "SimulatedHardware.xml");

        /// <summary>A MicroAutoBox at the address with two firmware components, known to FwManagerCmd by its name.</summary>
        public void AddMicroAutoBox(string name, string address, string baseVersion = "1.0.0", string fpgaVersion = "3.0.0")
        {
            // An existing hardware file is appended to, so repeated calls build up several boards.
            var document = File.Exists(HardwareFile) ? XDocument.Load(HardwareFile) : new XDocument(new XElement("SimulatedHardware"));
            // Serial numbers follow the board count at the time of the call: the first board gets
            // 4711, the second 4712.
            document.Root.Add(new XElement("Board", new XAttribute("Type", "DS1401"), new XAttribute("Name", name), new XAttribute("Address", address), new XAttribute("SerialNumber", 4711 + document.Root.Elements().Count()),
                Firmware("BASE_FW", baseVersion, "Base board firmware"), Firmware("IO_FPGA", fpgaVersion, "I/O FPGA")));
            document.Save(HardwareFile);
            string settings = Path.Combine(Home, "data", "torneTec", "FwManagerCmd", "Settings.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            // The platforms sit as XML text inside the first Section's Value. They are parsed
            // back, the new platform is appended, and the whole list is serialized without
            // formatting into a single Value again.
            var recent = File.Exists(settings) ? XElement.Parse(XDocument.Load(settings).Root.Element("Section").Element("Value").Value) : new XElement("RecentHardware");
            recent.Add(new XElement("Platform", new XAttribute("Name", name), new XAttribute("Type", "DS1401"), new XAttribute("IPAddress", address), new XAttribute("ConnectionType", "Ethernet"), new XAttribute("PortAddress", 0), new XAttribute("Active", true)));
            new XDocument(new XElement("Settings", new XElement("Section", new XAttribute("Name", "RecentHardware"), new XElement("Value", new XAttribute("Name", "Platforms"), recent.ToString(SaveOptions.DisableFormatting))))).Save(settings);
        }

        /// <summary>
        /// Every component gets the same Group text, whatever its type.
        /// </summary>
        private static XElement Firmware(string type, string version, string description)
            => new XElement("Firmware", new XAttribute("Type", type), new XAttribute("Version", version), new XAttribute("Description", description), new XAttribute("Group", "DS1401 base board"));

        /// <summary>The version of a component on the board now.</summary>
        public string VersionOnBoard(string board, string type)
            => (string)XDocument.Load(HardwareFile).Root.Elements("Board").Single(b => (string)b.Attribute("Name") == board).Elements("Firmware").Single(f => (string)f.Attribute("Type") == type).Attribute("Version");

        /// <summary>
        /// Makes MABXFwArchive1.2.0.arc in the home folder: BASE_FW 1.2.0 and IO_FPGA 3.1.0 (which
        /// needs a reboot), the updater stand-in as the updater of updaterPlatform, and its CRC
        /// (a wrong one where badCrc).
        /// </summary>
        public string MakeArchive(string updaterPlatform = "MABX", bool badCrc = false)
        {
            // The archive name is fixed whatever updaterPlatform is. Because create mode fails on
            // an existing file, a second call in the same home needs the first archive removed.
            const string name = "MABXFwArchive1.2.0.arc";
            string stage = Path.Combine(Home, "stage");
            Directory.CreateDirectory(stage);
            // The updater zip holds the test output's BaseFwUpdater.dll, renamed with the
            // updaterPlatform prefix to match UPDATE_DLL_FILENAME in the description.
            using (var updater = ZipFile.Open(Path.Combine(stage, "x64.zip"), ZipArchiveMode.Create))
                updater.CreateEntryFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaseFwUpdater.dll"), updaterPlatform + "BaseFwUpdater.dll");
            // Each section turns ID/value pairs into PARAM elements, each with a VALUE child.
            Func<string[][], XElement> section = values => new XElement("SECTION", values.Select(v => new XElement("PARAM", new XAttribute("ID", v[0]), new XElement("VALUE", v[1]))));
            var description = new XDocument(new XElement("FWARCHIVE",
                section(new[] { new[] { "VERSION", "4.0.0" }, new[] { "ARCHIVE_CHECKSUM", "0x00000000" }, new[] { "PLATFORM_TYPE", "MABX" }, new[] { "ARCHIVE_FILENAME", name },
                    new[] { "UPDATE_DLL_FILENAME", updaterPlatform + "BaseFwUpdater.dll" }, new[] { "UPDATE_DLL_VERSION", "1" }, new[] { "x64_PLATFORM_SUPPORT", "TRUE" } }),
                section(new[] { new[] { "FW_TYPE", "BASE_FW" }, new[] { "VERSION", "1.2.0" }, new[] { "DESCRIPTION_TEXT_SYSTEM", "Base board firmware" }, new[] { "FW_UPDATE_ORDER", "1" } }),
                section(new[] { new[] { "FW_TYPE", "IO_FPGA" }, new[] { "VERSION", "3.1.0" }, new[] { "DESCRIPTION_TEXT_SYSTEM", "I/O FPGA" }, new[] { "FW_UPDATE_ORDER", "2" }, new[] { "REBOOT_REQUIRED", "TRUE" } })));
            string descriptionFile = Path.Combine(stage, "FWArchive.xml");
            File.WriteAllText(descriptionFile, description.ToString());
            // The CRC covers the stage folder while the description still holds the placeholder
            // checksum, together with x64.zip. badCrc flips the lowest bit, so the stored value is
            // wrong by exactly that bit.
            uint crc = CRCCalculation.CRC32Utils.dirCRC32Calc(stage) ^ (badCrc ? 1u : 0u);
            // The checksum is written after the CRC is taken, so the stored value describes the
            // folder as it was with the placeholder.
            File.WriteAllText(descriptionFile, File.ReadAllText(descriptionFile).Replace("0x00000000", "0x" + crc.ToString("X8")));
            string archive = Path.Combine(Home, name);
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(descriptionFile, "FWArchive.xml");
                // Inside the archive, the updater zip is stored as x64.arc next to FWArchive.xml.
                zip.CreateEntryFromFile(Path.Combine(stage, "x64.zip"), "x64.arc");
            }
            // Removing stage lets a later call create x64.zip again, since create mode fails on an
            // existing file.
            Directory.Delete(stage, true);
            // Only the file name is returned. Callers either combine it with Home or pass it bare,
            // relying on the working directory being Home.
            return name;
        }

        private ProcessStartInfo StartInfo(string arguments, string program = "FwManagerCmd.exe")
        {
            // The program path is quoted so spaces in the output folder survive. All three
            // standard streams are redirected so input can be fed in and output collected.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Home,
            };
            // Every folder the program is pointed to through these variables lies under Home, so
            // each run's settings and files are separate.
            foreach (var variable in new Dictionary<string, string>
            {
                ["HOME"] = Home, ["XDG_DATA_HOME"] = Path.Combine(Home, "data"), ["XDG_CONFIG_HOME"] = Path.Combine(Home, "config"),
                ["TMPDIR"] = Path.Combine(Home, "tmp"), ["TORNETEC_SIMULATED_HARDWARE"] = HardwareFile, ["TORNETEC_COMMONAPPDATA"] = Path.Combine(Home, "common"), ["MONO_IOMAP"] = "all",
            })
                start.EnvironmentVariables[variable.Key] = variable.Value;
            return start;
        }

        /// <summary>Runs FwManagerCmd to its end with the input typed: its exit code and console output.</summary>
        public (int ExitCode, string Output) Run(string arguments, string input = "")
        {
            // Start writes the input but leaves stdin open; Finish closes it.
            using (var process = Start(arguments, input))
                return Finish(process);
        }

        /// <summary>Runs the automation client (product context Automation) with FwManagerCmd's recent hardware as its own.</summary>
        public (int ExitCode, string Output) RunAutomationClient(string arguments)
        {
            // The firmware manager's settings file must already exist, since File.Copy fails on a
            // missing source. The overwrite flag lets repeated calls refresh the copy.
            string settings = Path.Combine(Home, "data", "torneTec", "PmAutomationClient", "Settings.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.Copy(Path.Combine(Home, "data", "torneTec", "FwManagerCmd", "Settings.xml"), settings, true);
            // No input is written here, but Finish still closes stdin before reading.
            using (var process = Process.Start(StartInfo(arguments, "PmAutomationClient.exe")))
                return Finish(process);
        }

        public Process Start(string arguments, string input)
        {
            var process = Process.Start(StartInfo(arguments));
            // Stdin stays open after writing, so a caller using Start directly must end with
            // Finish or close it itself.
            process.StandardInput.Write(input);
            return process;
        }

        public static (int ExitCode, string Output) Finish(Process process)
        {
            process.StandardInput.Close();
            // Stderr is read in the background while stdout is read to its end, so neither pipe
            // can fill up and block the child. The output is stdout followed by stderr, not
            // interleaved.
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            // WaitForExit after both reads makes ExitCode available.
            process.WaitForExit();
            return (process.ExitCode, output + error.Result);
        }

        public void Dispose()
        {
            // A deletion that fails with IOException leaves the folder behind without failing the
            // test; other exceptions still propagate.
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
