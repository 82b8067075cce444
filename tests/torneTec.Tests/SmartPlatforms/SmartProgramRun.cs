using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>
    /// Starts CmdLoader and PmAutomationClient with mono, as a user would, in a home folder of their
    /// own (settings, recent hardware, logs) on a simulated-hardware file of its own: a SCALEXIO
    /// system of two real-time PCs (the first with an I/O unit, an Ethernet adapter and a switch), a
    /// single SCALEXIO unit, a MicroAutoBox III with an I/O unit, a DS1007 pair of two cores each
    /// and a MicroLabBox; applications for them beside it.
    /// </summary>
    public sealed class SmartProgramRun : IDisposable
    {
        public SmartProgramRun()
        {
            Home = Path.Combine(Path.GetTempPath(), "p6-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            File.WriteAllText(Hardware, @"<SimulatedHardware>
  <Board Type=""SCALEXIO"" Address=""10.2.0.1"" Serial=""SX1"" Firmware=""4.6"" Cluster=""Rack1"" Name=""RTPC1"" MacAddress=""00:11:22:33:44:55"">
    <IOUnit Name=""DS2655"" Type=""DS2655"" Serial=""IO1"" /><EthernetAdapter Name=""eth1"" MacAddress=""00:11:22:33:44:66"" /><EthernetSwitch Name=""sw1"" Serial=""SW1"" />
  </Board>
  <Board Type=""SCALEXIO"" Address=""10.2.0.2"" Serial=""SX2"" Cluster=""Rack1"" Name=""RTPC2"" />
  <Board Type=""SCALEXIO"" Address=""10.2.0.9"" Serial=""SX9"" Name=""RTPC9"" />
  <Board Type=""DS1403"" Address=""10.2.0.3"" Serial=""MB3"" Name=""MABX""><IOUnit Name=""DS1553"" Type=""DS1553"" Serial=""IO3"" /></Board>
  <Board Type=""DS1007"" Address=""10.2.0.4"" Serial=""D74"" Name=""DS1007"" Cluster=""MP"" Cores=""2"" />
  <Board Type=""DS1007"" Address=""10.2.0.6"" Serial=""D76"" Name=""DS1007_B"" Cluster=""MP"" Cores=""2"" />
</SimulatedHardware>");
            File.WriteAllText(Path.Combine(Home, "sx.rta"), @"<RealTimeApplication Board=""SCALEXIO"" Name=""sx"" BuildTime=""2026-01-01T00:00:00"" />");
            File.WriteAllText(Path.Combine(Home, "d7.rta"), @"<RealTimeApplication Board=""DS1007"" Name=""d7"" />");
            File.WriteAllText(Path.Combine(Home, "mabx.rta"), @"<RealTimeApplication Board=""DS1403"" Name=""mabx""><Message Severity=""Error"" AfterSeconds=""1"">Overrun in task 1</Message></RealTimeApplication>");
        }

        public string Home { get; }

        public string Hardware => Path.Combine(Home, "hw.xml");

        /// <summary>The unit of the serial number in the simulated-hardware file.</summary>
        public XElement Unit(string serial) => XDocument.Load(Hardware).Root.Elements("Board").Single(b => (string)b.Attribute("Serial") == serial);

        /// <summary>Runs the program to its end: its exit code and console output.</summary>
        public (int ExitCode, string Output) Run(string program, string arguments, Action whileRunning = null)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Home };
            start.EnvironmentVariables["HOME"] = Home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Home, "data");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "config");
            start.EnvironmentVariables["TORNETEC_SIMULATED_HARDWARE"] = Hardware;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                whileRunning?.Invoke();
                process.WaitForExit();
                return (process.ExitCode, (output.Result + error.Result).Replace("\r", string.Empty));
            }
        }

        public (int ExitCode, string Output) CmdLoader(string arguments, Action whileRunning = null) => Run("CmdLoader.exe", arguments, whileRunning);

        public (int ExitCode, string Output) Client(string arguments) => Run("PmAutomationClient.exe", arguments);

        public void Dispose()
        {
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
