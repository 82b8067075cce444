/*
 * Loads DS1006 applications through CmdLoader onto two cabled boards, each alone and both as a
 * system, and refuses a file built for another board type. xUnit creates a new instance for each
 * test, so each test gets its own PhsRun with freshly written applications, an .sdf and a
 * completed -ra run. Dispose then releases that run.
 */
using System;
using System.IO;
using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsMultiprocessor
{
    /// <summary>
    /// 051's DS1006 download through CmdLoader: two DS1006 boards that
    /// a Gigalink cable joins, loaded alone and as a system, with and without -suppress_start;
    /// and a file of another board type.
    /// </summary>
    public sealed class DS1006DownloadTests : IDisposable
    {
        private readonly PhsRun run = new PhsRun("<Board Type=\"DS1006\" Name=\"a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" /><Board Type=\"DS1006\" Name=\"b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" /><GigalinkCable From=\"a:0\" To=\"b:1\" />");

        public DS1006DownloadTests()
        {
            run.WriteApplication("master.x86", "DS1006");
            run.WriteApplication("slave.x86", "DS1006");
            File.WriteAllText(Path.Combine(run.Home, "sys.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
            // The -ra run happens before every test so the boards and the system are registered
            // before any -p load names them; its exit code is not checked.
            run.CmdLoader("-ra");
        }

        private string State(string board) => (string)run.Board(board).Element("Application").Attribute("State");

        [Fact]
        public void SuppressStartOnlyLoadsABoardAndASystemWhileAPlainLoadStartsEveryMember()
        {
            Assert.Equal(0, run.CmdLoader("master.x86 -p ds1006 -suppress_start").ExitCode);
            Assert.Equal("Stopped", State("a"));

            // The system load with -suppress_start puts slave on b and leaves both members
            // Stopped, including a, which the previous step had already loaded stopped.
            Assert.Equal(0, run.CmdLoader("sys.sdf -p MultiProcessor -suppress_start").ExitCode);
            Assert.Equal("slave", (string)run.Board("b").Element("Application").Attribute("Name"));
            Assert.Equal("Stopped", State("a"));
            Assert.Equal("Stopped", State("b"));

            // The same .sdf without the switch must start every member, so both states turn to
            // Running.
            Assert.Equal(0, run.CmdLoader("sys.sdf -p MultiProcessor").ExitCode);
            Assert.Equal("Running", State("a"));
            Assert.Equal("Running", State("b"));
        }

        [Fact]
        public void AFileOfAnotherBoardTypeFailsWithItsReason()
        {
            // The file records DS1104 as its board type while the target is ds1006, so the load
            // must end with exit code 1 and name both types.
            run.WriteApplication("w.x86", "DS1104");

            var loaded = run.CmdLoader("w.x86 -p ds1006");

            Assert.Equal(1, loaded.ExitCode);
            Assert.Contains("w.x86 is built for DS1104, not for a DS1006.", loaded.Output);
        }

        public void Dispose() => run.Dispose();
    }
}
