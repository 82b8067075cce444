using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// Starts CmdLoader and PmAutomationClient with mono, as a user would, in a home folder of
    /// their own (settings, recent hardware, logs) over a simulated-hardware file in it.
    /// </summary>
    public sealed class PhsRun : IDisposable
    {
        public PhsRun(string boards)
        {
            Home = Path.Combine(Path.GetTempPath(), "p5a-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            File.WriteAllText(HardwareFile, "<SimulatedHardware>" + boards + "</SimulatedHardware>");
        }

        public string Home { get; }

        public string HardwareFile => Path.Combine(Home, "hardware.xml");

        /// <summary>The product logs of the programs (every message).</summary>
        public string ProductLog => string.Join("\n", Directory.GetFiles(Path.Combine(Home, "data", "torneTec", "Logs")).Select(File.ReadAllText));

        /// <summary>The board of the name as the file holds it now.</summary>
        public XElement Board(string name) => XDocument.Load(HardwareFile).Root.Elements("Board").First(b => (string)b.Attribute("Name") == name);

        /// <summary>Writes an application file (XML) for the board type into the home folder.</summary>
        public void WriteApplication(string fileName, string board, string message = null)
        {
            File.WriteAllText(Path.Combine(Home, fileName), "<RealTimeApplication Board=\"" + board + "\" Name=\"" + Path.GetFileNameWithoutExtension(fileName) + "\" BuildTime=\"2026-12-01T10:00:00Z\">"
                + (message == null ? string.Empty : "<Message Severity=\"3\" AfterSeconds=\"1\">" + message + "</Message>") + "</RealTimeApplication>");
        }

        public (int ExitCode, string Output) CmdLoader(string arguments) => Run("CmdLoader.exe", arguments);

        public (int ExitCode, string Output) PmAutomationClient(string arguments) => Run("PmAutomationClient.exe", arguments);

        private (int ExitCode, string Output) Run(string program, string arguments)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Home };
            start.EnvironmentVariables["HOME"] = Home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Home, "data");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "config");
            start.EnvironmentVariables["TORNETEC_SIMULATED_HARDWARE"] = HardwareFile;
            start.EnvironmentVariables["TORNETEC_CONFIG"] = Path.Combine(Home, "cfg");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + error.Result);
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
