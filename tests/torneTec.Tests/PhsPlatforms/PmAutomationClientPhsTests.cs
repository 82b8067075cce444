/*
 * Runs PmAutomationClient as its own process through PhsRun, under mono, over a simulated-hardware
 * XML file in a temporary home folder. Each test passes a chain of verbs in one argument string,
 * and the verbs run in that order within one process. The test then checks the console output, and
 * rereads the hardware file to see what the verbs changed. The first test starts a second process
 * in the same home folder, so the second chain begins with refresh and depends on what the first
 * run left in that folder.
 */
using Xunit;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// PmAutomationClient's PHS verbs (job 7, single boards) through the automation root: register
    /// a MicroAutoBox by address, load to RAM and flash, stop, board details, memories, I/O boards,
    /// the DS1006's cores and factory FPGA (job 4), and clearing the DS1104's flash and the
    /// MicroAutoBox's flash, flight recorder and non-volatile memory (jobs 4 and 5).
    /// </summary>
    public class PmAutomationClientPhsTests
    {
        [Fact]
        public void RegistersLoadsStopsAndClearsTheMicroAutoBox()
        {
            // The Address matches the one the register verb uses. The one Entry under
            // FlightRecorder and under NonVolatileData gives the later clear verbs something to
            // remove.
            using (var run = new PhsRun("<Board Type=\"DS1401\" Name=\"mabx\" Address=\"127.0.0.2\" SerialNumber=\"4711\" GlobalRAMSize=\"16\"><FlightRecorder><Entry/></FlightRecorder><NonVolatileData><Entry/></NonVolatileData></Board>"))
            {
                run.WriteApplication("app.ppc", "DS1401");
                var result = run.PmAutomationClient("register DS1401 127.0.0.2 phs-load MicroAutoBox app.ppc phs-app phs-details phs-memory phs-stop");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("Registered: MicroAutoBox", result.Output);
                // phs-app writes the application name, a tab, and the full path of the loaded file
                // in the home folder.
                Assert.Contains("app\t" + System.IO.Path.Combine(run.Home, "app.ppc"), result.Output);
                Assert.Contains("SerialNumber=4711", result.Output);
                Assert.Contains("GlobalRAMSize=16", result.Output);
                // The file is read after the process has exited, so this is the state phs-stop
                // left behind.
                Assert.Equal("Stopped", (string)run.Board("mabx").Element("Application").Attribute("State"));

                result = run.PmAutomationClient("refresh select MicroAutoBox phs-flash MicroAutoBox app.ppc phs-clear-flight-recorder phs-clear-nonvolatile phs-app phs-clear-flash-app phs-app");
                Assert.Equal(0, result.ExitCode);
                // This text comes from the last phs-app, which runs after phs-clear-flash-app.
                Assert.Contains("No application", result.Output);
                var board = run.Board("mabx");
                // Clearing removes the Application element itself rather than changing its State.
                Assert.Null(board.Element("Application"));
                Assert.Empty(board.Element("FlightRecorder").Elements());
                Assert.Empty(board.Element("NonVolatileData").Elements());
            }
        }

        [Fact]
        public void ShowsTheDS1006CoresAndIOBoardsAndClearsTheDS1104Flash()
        {
            // Two boards on bus indices 0 and 1, so both can be selected in one run. The DS1006
            // has 4 cores, of which 3 are available, and a factory FPGA.
            using (var run = new PhsRun("<Board Type=\"DS1006\" Name=\"b6\" BusIndex=\"0\" Cores=\"4\" Core=\"0\" AvailableCores=\"3\" FactoryFPGA=\"true\"><IOBoard Type=\"DS2002\" Name=\"adc\" SerialNumber=\"22\" /></Board>"
                + "<Board Type=\"DS1104\" Name=\"b4\" BusIndex=\"1\" />"))
            {
                run.WriteApplication("f.ppc", "DS1104");
                var result = run.PmAutomationClient("refresh select ds1006 phs-details phs-ioboards phs-info FactoryFPGADetected phs-flash ds1104 f.ppc phs-app phs-clear-flash phs-app");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("IsMultiCoreHardware=True", result.Output);
                Assert.Contains("NumberOfAvailableCores=3", result.Output);
                // The I/O board is written as name, type and serial number, separated by tabs.
                Assert.Contains("adc\tDS2002\t22", result.Output);
                // Carriage returns are stripped so the check holds with either line ending. "True"
                // is the answer to phs-info FactoryFPGADetected.
                Assert.Contains("True\n", result.Output.Replace("\r", string.Empty));
                Assert.Contains("f\t", result.Output);
                // EndsWith checks that the last verb, phs-app after phs-clear-flash, wrote the
                // final line.
                Assert.EndsWith("No application\n", result.Output.Replace("\r", string.Empty));
                Assert.Null(run.Board("b4").Element("Application"));
            }
        }
    }
}
