/*
 * Runs the automation client twice in separate processes that share one home folder and one
 * simulated-hardware file. The first process loads a system description onto two linked DS1006
 * boards, stops it and prints the application. The second process only refreshes, selects and
 * prints, so the application it reports must come from state kept in the home folder.
 */
using System.IO;
using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsMultiprocessor
{
    /// <summary>
    /// The application of 051's multiprocessor system through the automation client:
    /// after a stop, and in a later start, the one that its members hold, as a single board's.
    /// </summary>
    public class MPSystemApplicationTests
    {
        [Fact]
        public void TheSystemNamesItsApplicationAfterAStopAndInALaterStart()
        {
            // The two boards are at bus indexes 0 and 1, and the cable joins port 0 of board a to
            // port 1 of board b.
            using (var run = new PhsRun("<Board Type=\"DS1006\" Name=\"a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" /><Board Type=\"DS1006\" Name=\"b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" /><GigalinkCable From=\"a:0\" To=\"b:1\" />"))
            {
                run.WriteApplication("master.x86", "DS1006");
                run.WriteApplication("slave.x86", "DS1006");
                // The system description gives paths relative to Home, which is the working
                // directory of every program the run starts.
                File.WriteAllText(Path.Combine(run.Home, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");

                // All the verbs run in order inside one process. Passing Output as the message
                // means a failure shows everything the client printed.
                var stopped = run.PmAutomationClient("refresh select MultiProcessor phs-load MultiProcessor app.sdf phs-stop phs-app");
                Assert.True(stopped.ExitCode == 0, stopped.Output);
                Assert.Contains("master\t" + Path.Combine(run.Home, "master.x86"), stopped.Output);

                var later = run.PmAutomationClient("refresh select MultiProcessor phs-app");
                Assert.True(later.ExitCode == 0, later.Output);
                Assert.Contains("master\t" + Path.Combine(run.Home, "master.x86"), later.Output);
            }
        }
    }
}
