/*
 * Checks that a multiprocessor system whose .sdf is already loaded accepts the same .sdf again
 * through the automation client. The first client run loads it, and the second loads it again and
 * queries the application. The master board's Started stamp must change between the two runs.
 */
using System.IO;
using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsBoardsAndFirmware
{
    /// <summary>
    /// 051's multiprocessor system through the automation client: its .sdf, loaded already, is
    /// loaded again on the unchanged application, as a single board's is.
    /// </summary>
    public class MPSystemAutomationReloadTests
    {
        [Fact]
        public void TheLoadedSdfLoadsAgain()
        {
            // Two DS1006 boards at bus indices 0 and 1, joined by a cable from port 0 of a to port
            // 1 of b, form the system that the client selects as MultiProcessor.
            using (var run = new PhsRun("<Board Type=\"DS1006\" Name=\"a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" /><Board Type=\"DS1006\" Name=\"b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" /><GigalinkCable From=\"a:0\" To=\"b:1\" />"))
            {
                run.WriteApplication("master.x86", "DS1006");
                run.WriteApplication("slave.x86", "DS1006");
                File.WriteAllText(Path.Combine(run.Home, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
                Assert.Equal(0, run.PmAutomationClient("refresh select MultiProcessor phs-load MultiProcessor app.sdf").ExitCode);
                // This stamp is kept from the first load for the final assertion, so an unchanged
                // stamp shows that the second load did not start the application again.
                var started = (string)run.Board("a").Element("Application").Attribute("Started");
                var again = run.PmAutomationClient("refresh select MultiProcessor phs-load MultiProcessor app.sdf phs-app");
                Assert.Equal(0, again.ExitCode);
                Assert.Contains("app\t", again.Output);
                Assert.NotEqual(started, (string)run.Board("a").Element("Application").Attribute("Started"));
            }
        }
    }
}
