/*
 * Runs a two-board DS1005 multiprocessor system through both front ends. CmdLoader registers the
 * boards and loads the .sdf, which must put master on a and slave on b and start both. The
 * automation client then stops the selected system, which must stop both members.
 */
using System.IO;
using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsMultiprocessor
{
    /// <summary>
    /// 051's multiprocessor system of DS1005 boards: two DS1005 boards that a
    /// Gigalink cable joins load the system's .sdf through CmdLoader and stop through the
    /// automation client, as a DS1006 system does.
    /// </summary>
    public class MPSystemDS1005Tests
    {
        [Fact]
        public void ADS1005SystemLoadsStartsAndStopsEveryMember()
        {
            using (var run = new PhsRun("<Board Type=\"DS1005\" Name=\"a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" /><Board Type=\"DS1005\" Name=\"b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" /><GigalinkCable From=\"a:0\" To=\"b:1\" />"))
            {
                run.WriteApplication("master.ppc", "DS1005");
                run.WriteApplication("slave.ppc", "DS1005");
                File.WriteAllText(Path.Combine(run.Home, "sys.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.ppc\" /><Application Processor=\"SLAVE\" Path=\"slave.ppc\" /></SystemDescription>");

                // The -ra listing must name MultiProcessor, which shows the cabled DS1005 boards
                // were registered as one system before the .sdf load refers to it.
                Assert.Contains("MultiProcessor", run.CmdLoader("-ra").Output);
                var loaded = run.CmdLoader("sys.sdf -p MultiProcessor");
                // Passing the output as the assertion message puts CmdLoader's reason into the
                // test result if the load fails.
                Assert.True(loaded.ExitCode == 0, loaded.Output);
                Assert.Equal("master", (string)run.Board("a").Element("Application").Attribute("Name"));
                Assert.Equal("Running", (string)run.Board("a").Element("Application").Attribute("State"));
                Assert.Equal("slave", (string)run.Board("b").Element("Application").Attribute("Name"));
                Assert.Equal("Running", (string)run.Board("b").Element("Application").Attribute("State"));

                // The refresh and select verbs come before phs-stop so that the stop is aimed at
                // the MultiProcessor system.
                var stopped = run.PmAutomationClient("refresh select MultiProcessor phs-stop");
                Assert.True(stopped.ExitCode == 0, stopped.Output);
                Assert.Equal("Stopped", (string)run.Board("a").Element("Application").Attribute("State"));
                Assert.Equal("Stopped", (string)run.Board("b").Element("Application").Attribute("State"));
            }
        }
    }
}
