/*
 * Exercises a multiprocessor system of two Gigalink-cabled DS1006 boards, first through the
 * CmdLoader and PmAutomationClient programs, then inside the test's own process. MPSystemTests
 * gives each test a fresh PhsRun with master and slave applications and app.sdf. MPSystemLoadTests
 * builds its own hardware file and settings and starts a coordinator in CmdLoader's product
 * context. A trace listener then unplugs the second member once the load reports 70 %. That class
 * sets environment variables, service registrations and a message handler, so it runs in the
 * MessageHandler collection and undoes them in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// Part 051's multiprocessor system (job 6, job 7's multiprocessor verbs) through the
    /// programs' starts: two DS1006 boards that a Gigalink cable joins in the simulated-hardware
    /// file, their applications and the system's .sdf, made in a home folder of the test's own.
    /// </summary>
    public sealed class MPSystemTests : IDisposable
    {
        private const string Boards = "<Board Type=\"DS1006\" Name=\"ds1006a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" />"
            + "<Board Type=\"DS1006\" Name=\"ds1006b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" />";

        private readonly PhsRun run = new PhsRun(Boards + "<GigalinkCable From=\"ds1006a:0\" To=\"ds1006b:1\" />");

        public MPSystemTests()
        {
            run.WriteApplication("master.x86", "DS1006");
            run.WriteApplication("slave.x86", "DS1006");
            File.WriteAllText(Path.Combine(run.Home, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
        }

        /// <summary>
        /// Registration writes Topology.inf under the run's home cfg folder; the tests read it or
        /// delete it after -ra.
        /// </summary>
        private string TopologyInf => Path.Combine(run.Home, "cfg", "Topology.inf");

        private string State(string board) => (string)run.Board(board).Element("Application")?.Attribute("State");

        [Fact]
        public void Job6_CabledMembersFormOneSystemWhoseTopologyIsWrittenAndWhoseSdfLoadsOntoEveryMember()
        {
            var registered = run.CmdLoader("-ra");
            Assert.Equal(0, registered.ExitCode);
            Assert.Contains("MultiProcessor", registered.Output);
            // The -ra run must report the system and log a passing topology check; a passing check
            // leaves the Topology.inf that is read next.
            Assert.Contains("The Gigalink topology of the multiprocessor system is correct.", run.ProductLog);
            var topology = File.ReadAllText(TopologyInf);
            Assert.Contains("[MPSystems]\r\nSystem=MultiProcessor\r\n", topology);
            // ds1006a appears as section ds1006 named MASTER and ds1006b as ds1006_2 named SLAVE.
            // The cable from port 0 to port 1 is written on each end as the other section and
            // port, and unused ports as NC.
            Assert.Contains("[ds1006]\r\nProcessorName=MASTER\r\nPort0=ds1006_2:1\r\nPort1=NC\r\nPort2=NC\r\nPort3=NC\r\n", topology);
            Assert.Contains("[ds1006_2]\r\nProcessorName=SLAVE\r\nPort0=NC\r\nPort1=ds1006:0\r\n", topology);

            var loaded = run.CmdLoader("app.sdf -p MultiProcessor");
            Assert.True(loaded.ExitCode == 0, loaded.Output);
            Assert.Equal("master", (string)run.Board("ds1006a").Element("Application").Attribute("Name"));
            Assert.Equal("slave", (string)run.Board("ds1006b").Element("Application").Attribute("Name"));
            Assert.Equal("Running", State("ds1006b"));
        }

        [Fact]
        public void ACableToAPortThatIsNotThereFailsTheTopologyCheckOfTheRegisteredSystem()
        {
            Assert.Equal(0, run.CmdLoader("-ra").ExitCode);
            // The file is deleted first, so its absence afterwards shows that the failed check
            // wrote nothing, rather than an older file surviving.
            File.Delete(TopologyInf);
            // The file is rewritten with the same boards but a cable to port 7, beyond the 4
            // Gigalink ports, so the next -ra cannot read the links.
            File.WriteAllText(run.HardwareFile, "<SimulatedHardware>" + Boards + "<GigalinkCable From=\"ds1006a:0\" To=\"ds1006b:7\" /></SimulatedHardware>");

            // Its exit code is left unchecked; the outcome is judged from the log and the missing
            // Topology.inf.
            run.CmdLoader("-ra");

            Assert.Contains("The topology check failed: the Gigalink links could not be read.", run.ProductLog);
            Assert.False(File.Exists(TopologyInf));
        }

        [Fact]
        public void Job7_PmAutomationClientShowsTheMembersLoadsAndStopsTheSystemAndKeepsASetProcessorName()
        {
            // One client run chains the verbs: list the members, load and query the application,
            // stop, rename member 1 to CPU_B, read ds1006_2's name back and check the topology.
            // Their outputs appear in that order in the expected text.
            var client = run.PmAutomationClient("refresh select MultiProcessor mp-members phs-load MultiProcessor app.sdf phs-app phs-stop mp-set-processor-name 1 CPU_B mp-processor-name ds1006_2 mp-topology");
            Assert.True(client.ExitCode == 0, client.Output);
            Assert.Contains("ds1006\tMASTER\nds1006_2\tSLAVE\napp\t" + Path.Combine(run.Home, "app.sdf") + "\nCPU_B\nTopology valid", client.Output.Replace("\r", string.Empty));
            Assert.Equal("Stopped", State("ds1006a"));
            Assert.Equal("Stopped", State("ds1006b"));

            // A new client run still lists ds1006_2 as CPU_B, so the set name outlives the client
            // process that set it.
            Assert.Contains("ds1006_2\tCPU_B", run.PmAutomationClient("refresh select MultiProcessor mp-members").Output);
        }

        public void Dispose() => run.Dispose();
    }
}

namespace torneTec.Tests.PhsPlatforms
{
    using System.Collections.Generic;
    using torneTec.Common.Configuration;
    using torneTec.Common.ServiceProvider;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.PlatformManagement;
    using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
    using torneTec.Tests.MessageHandling;

    /// <summary>
    /// A member of a multiprocessor system unplugged while the system's .sdf loads: the coordinator
    /// in the test's process (CmdLoader's product context), the second member leaving the
    /// simulated-hardware file when the load reports the first member's part loaded.
    /// </summary>
    [Collection("MessageHandler")]
    public sealed class MPSystemLoadTests : IDisposable
    {
        /// <summary>
        /// Holds the hardware file, applications, .sdf and settings for one test in a temporary
        /// folder that Dispose deletes.
        /// </summary>
        private readonly TestEnvironment environment = new TestEnvironment();

        private readonly string hardware;

        public MPSystemLoadTests()
        {
            hardware = Path.Combine(environment.Root, "hw.xml");
            File.WriteAllText(hardware, "<SimulatedHardware>"
                + "<Board Type=\"DS1006\" Name=\"ds1006a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" />"
                + "<Board Type=\"DS1006\" Name=\"ds1006b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" />"
                + "<GigalinkCable From=\"ds1006a:0\" To=\"ds1006b:1\" /></SimulatedHardware>");
            foreach (var name in new[] { "master", "slave" })
            {
                File.WriteAllText(Path.Combine(environment.Root, name + ".x86"), "<RealTimeApplication Board=\"DS1006\" Name=\"" + name + "\" BuildTime=\"2026-12-01T10:00:00Z\" />");
            }
            File.WriteAllText(Path.Combine(environment.Root, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
            // These process-wide variables point the code under test at this test's hardware file
            // and configuration folder, so Dispose clears them again.
            System.Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", hardware);
            System.Environment.SetEnvironmentVariable("TORNETEC_CONFIG", environment.Root);
            // The settings reader and writer are registered under their interface GUIDs, and
            // Dispose unregisters the same GUIDs.
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
            // Creates a message handler for the product name CmdLoader, logging into the temporary
            // folder, before the coordinator takes that product context.
            environment.CreateHandler("CmdLoader");
        }

        public void Dispose()
        {
            System.Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", null);
            System.Environment.SetEnvironmentVariable("TORNETEC_CONFIG", null);
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            environment.Dispose();
        }

        [Fact]
        public void AMemberUnpluggedDuringTheLoadFailsItAfterTheMembersBeforeItAreLoaded()
        {
            var coordinator = new PlatformManagementCoordinator();
            // The listener unplugs ds1006b at the 70 % progress line, after the first member's
            // part has loaded, so the second member is gone when its part is due.
            var progress = new UnplugOnProgress(hardware, "MultiProcessor: loading 70 %", "ds1006b");
            System.Diagnostics.Trace.Listeners.Add(progress);
            try
            {
                Assert.True(coordinator.SetProductContext("CmdLoader"));
                coordinator.StartUp();
                ((IPlatformManagementAccess)coordinator).RefreshPlatforms();
                var system = (ISteeredDownloadSupportingPlatform)((IPlatformManagementAccess)coordinator).RegisteredPlatforms.Single(p => p.PoName == "MultiProcessor");

                DownloadResult result = system.LoadRealTimeApplication(Path.Combine(environment.Root, "app.sdf"), new AutomationDownloadSteerer(false, true), out IRealTimeApplication application);

                Assert.NotEqual(DownloadResult.Success, result);
                // Only the first four progress lines are compared, up to and including the one
                // that unplugs; any lines after it are not fixed by the test.
                Assert.Equal(new[] { "MultiProcessor: loading 0 %", "MultiProcessor: loading 20 %", "MultiProcessor: loading 40 %", "MultiProcessor: loading 70 %" }, progress.Lines.Take(4));
                var boards = XDocument.Load(hardware).Root.Elements("Board").ToList();
                Assert.Equal("Running", (string)boards[0].Element("Application").Attribute("State"));
                Assert.Null(boards[1].Element("Application"));
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(progress);
                // The listener is removed before ShutDown, both in finally, so a failed assertion
                // leaves no listener attached to the process-wide Trace.
                coordinator.ShutDown();
            }
        }

        /// <summary>Records the load's progress lines; at the first of the given one, unplugs the board.</summary>
        private sealed class UnplugOnProgress : System.Diagnostics.TraceListener
        {
            /// <summary>
            /// These are the hardware file to edit, the progress line that triggers the unplug, and
            /// the Name of the board to unplug.
            /// </summary>
            private readonly string hardware, line, board;

            public UnplugOnProgress(string hardware, string line, string board)
            {
                this.hardware = hardware;
                this.line = line;
                this.board = board;
            }

            public List<string> Lines { get; } = new List<string>();

            /// <summary>
            /// Partial writes are dropped; only whole lines are inspected.
            /// </summary>
            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                // Only lines that start with MultiProcessor: loading are kept, so other trace
                // output neither lands in Lines nor triggers the unplug.
                if (message == null || !message.StartsWith("MultiProcessor: loading", StringComparison.Ordinal))
                {
                    return;
                }
                Lines.Add(message);
                // Counting the trigger line in Lines limits the unplug to its first appearance; a
                // repeated 70 % line leaves the file alone.
                if (message == line && Lines.Count(l => l == line) == 1)
                {
                    var document = XDocument.Load(hardware);
                    // Single throws unless exactly one board has the name. Plugged=false is the
                    // same marking the Clib test gives its unreachable DS1005.
                    document.Root.Elements("Board").Single(b => (string)b.Attribute("Name") == board).SetAttributeValue("Plugged", "false");
                    document.Save(hardware);
                }
            }
        }
    }
}
