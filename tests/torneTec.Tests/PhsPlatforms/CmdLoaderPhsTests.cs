/*
 * Drives CmdLoader against a simulated-hardware file holding three bus boards and one networked
 * DS1401. It checks the exit codes, the output and the board state read back after each call. Each
 * test builds its own PhsRun from the same Boards string, so a registration or load in one test
 * never carries over to another. In these tests exit code 0 means success, 1 a refused load, and 2
 * an error message raised by the loaded application.
 */
using Xunit;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// CmdLoader (050) on the PHS boards of 051 over the simulated-hardware file: the bus boards
    /// and the registered MicroAutoBox (job 1), register, load to RAM or flash, start and stop
    /// (job 2), the check of the board's messages (job 3), the DS1006, DS1104 and DS1005 loads
    /// (job 4), and the error paths of a missing board, file and board type.
    /// </summary>
    public class CmdLoaderPhsTests
    {
        private const string Boards =
            "<Board Type=\"DS1005\" Name=\"b5\" BusIndex=\"0\" SerialNumber=\"5001\" />"
            + "<Board Type=\"DS1006\" Name=\"b6\" BusIndex=\"1\" SerialNumber=\"6001\" Cores=\"4\" Core=\"0\" AvailableCores=\"3\" />"
            + "<Board Type=\"DS1104\" Name=\"b4\" BusIndex=\"2\" SerialNumber=\"1104\" />"
            + "<Board Type=\"DS1401\" Name=\"mabx\" Address=\"127.0.0.2\" SerialNumber=\"4711\"><FlightRecorder><Entry/></FlightRecorder><NonVolatileData><Entry/></NonVolatileData></Board>";

        [Fact]
        public void ListsTheBusBoardsAndTheRegisteredMicroAutoBox()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("app.ppc", "DS1401");
                // The MicroAutoBox is registered here with -rnc so that -ra can list it under the
                // net platforms. The -suppress_start switch keeps this load from starting the
                // application.
                Assert.Equal(0, run.CmdLoader("app.ppc -rnc 127.0.0.2 -t DS1401 -suppress_start").ExitCode);
                var all = run.CmdLoader("-ra");
                Assert.Equal(0, all.ExitCode);
                // Carriage returns are removed so the expected line breaks match whichever line
                // ending the output uses.
                Assert.Contains("Bus platforms:\n  ds1005\n  ds1006\n  ds1104", all.Output.Replace("\r", string.Empty));
                Assert.Contains("Net platforms:\n  MicroAutoBox  IP: 127.0.0.2", all.Output.Replace("\r", string.Empty));
            }
        }

        [Fact]
        public void RegistersTheMicroAutoBoxLoadsToRamOrFlashStartsAndStops()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("app.ppc", "DS1401");
                // Without -fl or -suppress_start, the load goes to RAM and starts the application,
                // as the next assertions read back.
                var load = run.CmdLoader("app.ppc -rnc 127.0.0.2 -t DS1401");
                Assert.Equal(0, load.ExitCode);
                Assert.Contains("The platform 'MicroAutoBox' is registered for the net client '127.0.0.2'.", load.Output);
                var application = run.Board("mabx").Element("Application");
                Assert.Equal("RAM", (string)application.Attribute("Memory"));
                Assert.Equal("Running", (string)application.Attribute("State"));

                Assert.Equal(0, run.CmdLoader("-p MicroAutoBox -stop").ExitCode);
                Assert.Equal("Stopped", (string)run.Board("mabx").Element("Application").Attribute("State"));
                Assert.Equal(0, run.CmdLoader("-p MicroAutoBox -start").ExitCode);
                Assert.Equal("Running", (string)run.Board("mabx").Element("Application").Attribute("State"));

                // The -fl switch loads to flash, and -suppress_start leaves the flashed
                // application Stopped.
                Assert.Equal(0, run.CmdLoader("app.ppc -p MicroAutoBox -fl -suppress_start").ExitCode);
                application = run.Board("mabx").Element("Application");
                Assert.Equal("Flash", (string)application.Attribute("Memory"));
                Assert.Equal("Stopped", (string)application.Attribute("State"));
            }
        }

        [Fact]
        public void AnErrorMessageOfTheBoardGivesExitCode2()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("faulty.ppc", "DS1401", "Overrun in task 1");
                // WriteApplication's third argument gives the application a message to raise. This
                // run with -go 5 must then end with exit code 2 and echo that message.
                var result = run.CmdLoader("faulty.ppc -rnc 127.0.0.2 -t DS1401 -go 5");
                Assert.Equal(2, result.ExitCode);
                Assert.Contains("Overrun in task 1", result.Output);
            }
        }

        [Fact]
        public void LoadsTheDS1006TheDS1104ToFlashAndStopsTheDS1005()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("x.x86", "DS1006");
                run.WriteApplication("f.ppc", "DS1104");
                run.WriteApplication("p.ppc", "DS1005");
                // The -ra run registers the bus boards before they are addressed by the lower-case
                // names ds1006, ds1104 and ds1005.
                Assert.Equal(0, run.CmdLoader("-ra").ExitCode);
                Assert.Equal(0, run.CmdLoader("x.x86 -p ds1006").ExitCode);
                Assert.Equal("x", (string)run.Board("b6").Element("Application").Attribute("Name"));
                Assert.Equal(0, run.CmdLoader("f.ppc -p ds1104 -fl").ExitCode);
                Assert.Equal("Flash", (string)run.Board("b4").Element("Application").Attribute("Memory"));
                Assert.Equal(0, run.CmdLoader("p.ppc -p ds1005").ExitCode);
                Assert.Equal(0, run.CmdLoader("-p ds1005 -stop").ExitCode);
                Assert.Equal("Stopped", (string)run.Board("b5").Element("Application").Attribute("State"));
            }
        }

        [Fact]
        public void ABoardMissingFromTheFileIsReportedUnplugged()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("app.ppc", "DS1401");
                var result = run.CmdLoader("app.ppc -rnc 127.0.0.9 -t DS1401");
                Assert.Equal(1, result.ExitCode);
                Assert.Contains("The platform 'MicroAutoBox' is unplugged.", run.ProductLog);
            }
        }

        [Fact]
        public void AnApplicationOfAnotherBoardTypeOrAMissingFileIsRefused()
        {
            using (var run = new PhsRun(Boards))
            {
                run.WriteApplication("other.ppc", "DS1104");
                var wrongBoard = run.CmdLoader("other.ppc -rnc 127.0.0.2 -t DS1401");
                Assert.Equal(1, wrongBoard.ExitCode);
                Assert.Contains("other.ppc is built for DS1104, not for a DS1401.", wrongBoard.Output);
                Assert.Null(run.Board("mabx").Element("Application"));

                // This file was never written, so the path check refuses it.
                var missing = run.CmdLoader("missing.ppc -p MicroAutoBox");
                Assert.Equal(1, missing.ExitCode);
                Assert.Contains("missing.ppc' is no valid application path.", missing.Output);

                // The DS1104 file is aimed at the DS1006 here; only the exit code is checked.
                var wrongExtension = run.CmdLoader("other.ppc -p ds1006");
                Assert.Equal(1, wrongExtension.ExitCode);
            }
        }
    }
}
