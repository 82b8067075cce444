/*
 * Starts the automation client executable inside environments set up by other test helpers. Each
 * test passes a whole sequence of verbs as one argument string, and the verbs run left to right in
 * a single process. Tests check the exit code, the printed output, or the attributes the simulated
 * boards record afterwards. Every run object is disposed at the end of its using block.
 */
using torneTec.Tests.CmdLoaderVeos;
using torneTec.Tests.PhsPlatforms;
using torneTec.Tests.SmartPlatforms;
using Xunit;

namespace torneTec.Tests.PlatformRegistration
{
    /// <summary>
    /// The automation client example's verbs, started as a user starts it: menu on a node of the
    /// tree, processor-name alone, smart-flash on a hybrid type and set with an unknown option (the
    /// I/O units of units: the SmartPlatforms smart verbs test).
    /// </summary>
    public class PmAutomationClientVerbTests
    {
        [Fact]
        public void Menu_ClicksTheCommandsOfTheXILMAPortsNodes()
        {
            using (var run = new CmdLoaderRun())
            {
                // The bench files must be in the run's home before the client starts, since the
                // verbs read port.xml from there.
                XilMAPortPlatform.PmAutomationClientXILTests.WriteBench(run.Home);

                var result = run.Run("PmAutomationClient.exe", "xil-register Implementation 1.0 xil-configure XILAPIMAPort port.xml menu 5 port.xml xil-state menu 30 ProcessorBoard xil-state");

                // Passing the output as the message shows the client's text when the exit code is
                // not 0.
                Assert.True(result.ExitCode == 0, result.Output);
                // Only standard output is compared, with "\r" removed: exactly three lines, one
                // each from the register verb and the two state queries.
                Assert.Equal("Registered: XILAPIMAPort\nSimulationStarted\nDisconnected\n", result.StandardOutput.Replace("\r", string.Empty));
            }
        }

        [Fact]
        public void Menu_StopsTheMultiprocessorSystemOnItsNodeBelowTheRootOfItsName()
        {
            // Two boards with four ports each, joined by one cable between port 0 of the first and
            // port 1 of the second.
            using (var run = new PhsRun("<Board Type=\"DS1006\" Name=\"ds1006a\" BusIndex=\"0\" SerialNumber=\"1001\" GigalinkPorts=\"4\" /><Board Type=\"DS1006\" Name=\"ds1006b\" BusIndex=\"1\" SerialNumber=\"1002\" GigalinkPorts=\"4\" /><GigalinkCable From=\"ds1006a:0\" To=\"ds1006b:1\" />"))
            {
                run.WriteApplication("master.x86", "DS1006");
                run.WriteApplication("slave.x86", "DS1006");
                System.IO.File.WriteAllText(System.IO.Path.Combine(run.Home, "app.sdf"), "<SystemDescription><Application Processor=\"MASTER\" Path=\"master.x86\" /><Application Processor=\"SLAVE\" Path=\"slave.x86\" /></SystemDescription>");
                // CmdLoader's "-ra" must succeed before the client refreshes and selects the
                // multiprocessor node.
                Assert.Equal(0, run.CmdLoader("-ra").ExitCode);

                var result = run.PmAutomationClient("refresh select MultiProcessor phs-load MultiProcessor app.sdf menu 6 MultiProcessor");

                Assert.True(result.ExitCode == 0, result.Output);
                // The menu command must reach both boards, so each board's Application records
                // State "Stopped".
                Assert.Equal("Stopped", (string)run.Board("ds1006a").Element("Application").Attribute("State"));
                Assert.Equal("Stopped", (string)run.Board("ds1006b").Element("Application").Attribute("State"));
            }
        }

        [Fact]
        public void ProcessorName_NamesAProcessorWithoutProcessorNamesBefore()
        {
            using (var run = new SmartProgramRun())
            {
                var result = run.Client("register DS1007 10.2.0.4 processor-name DS1007_B Core2 plant apply-processor-names processor-names");

                Assert.True(result.ExitCode == 0, result.Output);
                // The processor-names listing is tab-separated: platform, processor, name, and a
                // newline.
                Assert.Contains("DS1007_B\tCore2\tplant\n", result.Output);
            }
        }

        [Fact]
        public void SmartFlash_LeavesTheMicroLabBoxsApplicationRunning()
        {
            using (var run = new PhsRun("<Board Type=\"DS1202\" Address=\"10.3.0.1\" Serial=\"LB1\" Name=\"MLB1\" />"))
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(run.Home, "lb.rta"), "<RealTimeApplication Board=\"DS1202\" Name=\"lb\" />");

                var result = run.PmAutomationClient("register DS1202 10.3.0.1 smart-flash MicroLabBox lb.rta smart-state");

                Assert.True(result.ExitCode == 0, result.Output);
                // Smart-flash must store the application in flash and leave it running on the one
                // board.
                Assert.Equal("Flash", (string)run.Board("MLB1").Element("Application").Attribute("Memory"));
                Assert.Equal("Running", (string)run.Board("MLB1").Element("Application").Attribute("State"));
            }
        }

        [Fact]
        public void Set_AnUnknownOptionIsRefusedByName()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();

                // The option name differs from StopTime by one letter, so set must refuse it.
                var result = run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1 set StopTme 4");

                Assert.Equal(1, result.ExitCode);
                // Exit code 1 and a message naming the rejected option and listing the known
                // options alphabetically.
                Assert.Contains("set failed: Unknown option StopTme. Options: AccelerationFactor, BreakAtTime, SingleStepTime, StopTime", result.Output);
            }
        }
    }
}
