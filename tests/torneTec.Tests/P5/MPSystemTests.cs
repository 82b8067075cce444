using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace torneTec.Tests.P5
{
    /// <summary>
    /// Part 051's multiprocessor system (issue 30 job 6, job 7's multiprocessor verbs) through the
    /// programs' starts: two DS1006 boards that a Gigalink cable joins in the simulated-hardware
    /// file, their applications and the system's .sdf, made in a home folder of the test's own.
    /// </summary>
    public sealed class MPSystemTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "p5b-" + Guid.NewGuid().ToString("N"));

        public MPSystemTests()
        {
            Directory.CreateDirectory(home);
            WriteHardware("ds1006a:0", "ds1006b:1");
            foreach (var name in new[] { "master", "slave" })
            {
                File.WriteAllText(Path.Combine(home, name + ".x86"), "<RealTimeApplication Board=\"DS1006\" Name=\"" + name + "\" BuildTime=\"2026-12-01T10:00:00Z\" />");
            }
            File.WriteAllText(Path.Combine(home, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
        }

        private string Hardware => Path.Combine(home, "hw.xml");

        private string TopologyInf => Path.Combine(home, "cfg", "Topology.inf");

        private string Log => File.ReadAllText(Path.Combine(home, "data", "torneTec", "Logs", "CmdLoader.log"));

        private void WriteHardware(string cableFrom, string cableTo)
        {
            File.WriteAllText(Hardware, "<SimulatedHardware>"
                + "<Board Type=\"DS1006\" Name=\"ds1006a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" />"
                + "<Board Type=\"DS1006\" Name=\"ds1006b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" />"
                + "<GigalinkCable From=\"" + cableFrom + "\" To=\"" + cableTo + "\" /></SimulatedHardware>");
        }

        /// <summary>Runs the program with mono in the home folder: its exit code and console output.</summary>
        private (int ExitCode, string Output) Run(string program, string arguments)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = home };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, "data");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, "config");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TORNETEC_SIMULATED_HARDWARE"] = Hardware;
            start.EnvironmentVariables["TORNETEC_CONFIG"] = Path.Combine(home, "cfg");
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + error.Result);
            }
        }

        private XElement Application(string board) => XDocument.Load(Hardware).Root.Elements("Board").Single(b => (string)b.Attribute("Name") == board).Element("Application");

        [Fact]
        public void Job6_CabledMembersFormOneSystemWhoseTopologyIsWrittenAndWhoseSdfLoadsOntoEveryMember()
        {
            var registered = Run("CmdLoader.exe", "-ra");
            Assert.Equal(0, registered.ExitCode);
            Assert.Contains("MultiProcessor", registered.Output);
            Assert.Contains("The Gigalink topology of the multiprocessor system is correct.", Log);
            var topology = File.ReadAllText(TopologyInf);
            Assert.Contains("[MPSystems]\r\nSystem=MultiProcessor\r\n", topology);
            Assert.Contains("[ds1006]\r\nProcessorName=MASTER\r\nPort0=ds1006_2:1\r\nPort1=NC\r\nPort2=NC\r\nPort3=NC\r\n", topology);
            Assert.Contains("[ds1006_2]\r\nProcessorName=SLAVE\r\nPort0=NC\r\nPort1=ds1006:0\r\n", topology);

            var loaded = Run("CmdLoader.exe", "app.sdf -p MultiProcessor");
            Assert.True(loaded.ExitCode == 0, loaded.Output);
            Assert.Equal("master", (string)Application("ds1006a").Attribute("Name"));
            Assert.Equal("slave", (string)Application("ds1006b").Attribute("Name"));
            Assert.Equal("Running", (string)Application("ds1006b").Attribute("State"));
        }

        [Fact]
        public void ACableToAPortThatIsNotThereFailsTheTopologyCheckOfTheRegisteredSystem()
        {
            Assert.Equal(0, Run("CmdLoader.exe", "-ra").ExitCode);
            File.Delete(TopologyInf);
            WriteHardware("ds1006a:0", "ds1006b:7");

            Run("CmdLoader.exe", "-ra");

            Assert.Contains("The topology check failed: the Gigalink links could not be read.", Log);
            Assert.False(File.Exists(TopologyInf));
        }

        public void Dispose()
        {
            try { Directory.Delete(home, true); } catch (IOException) { }
        }
    }
}
