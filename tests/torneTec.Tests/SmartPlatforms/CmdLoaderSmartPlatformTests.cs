/*
 * Runs CmdLoader through SmartProgramRun and checks its exit code, its output and the Application
 * element each unit gets in the hardware file. It covers registering by an address, loading,
 * starting, stopping and flashing, listing the registered platforms, and watching the platform's
 * messages with -go. In these tests a successful run gives exit code 0, refused registration or
 * loading gives 1, and a failure seen while watching gives 2. Each test uses its own
 * SmartProgramRun, which is disposed at its end. Within a run, later calls address the platform by
 * name through -p.
 */
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>
    /// CmdLoader on the smart platforms (060), started as a user starts it, on a simulated-hardware
    /// file: register by a unit's address, load, start, stop, flash (job 1), the registered
    /// platforms with their units (job 2), the watch of the platform's messages (job 3) and the
    /// error paths (a member of a known cluster, an address with no device, an application of
    /// another board type, a unit that goes away while watched).
    /// </summary>
    public class CmdLoaderSmartPlatformTests
    {
        /// <summary>
        /// Returns null when the unit has no Application element or the element has no State
        /// attribute.
        /// </summary>
        private static string State(XElement unit) => (string)unit.Element("Application")?.Attribute("State");

        [Fact]
        public void RegistersByAddressLoadsStartsStopsAndFlashes()
        {
            using (var run = new SmartProgramRun())
            {
                // Passing the output as the message shows it when the exit code is not zero.
                var load = run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO");
                Assert.True(load.ExitCode == 0, load.Output);
                Assert.Contains("The platform 'SCALEXIO' is registered for the net client '10.2.0.1'.", load.Output);
                Assert.Equal("Running", State(run.Unit("SX1")));

                // After registration the platform is addressed by its type name, without an
                // address.
                Assert.Equal(0, run.CmdLoader("-p SCALEXIO -stop").ExitCode);
                Assert.Equal("Stopped", State(run.Unit("SX1")));
                Assert.Equal(0, run.CmdLoader("-p SCALEXIO -start").ExitCode);
                Assert.Equal("Running", State(run.Unit("SX1")));

                // -fl flashes the application, which the unit records as Memory="Flash".
                var flash = run.CmdLoader("d7.rta -fl -rnc 10.2.0.4 -t DS1007");
                Assert.True(flash.ExitCode == 0, flash.Output);
                Assert.Equal("Flash", (string)run.Unit("D74").Element("Application").Attribute("Memory"));
            }
        }

        [Fact]
        public void AMemberOfAKnownClusterIsNotRegisteredByItsAddress()
        {
            using (var run = new SmartProgramRun())
            {
                // -suppress_start registers and loads without starting the application.
                Assert.Equal(0, run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO -suppress_start").ExitCode);

                // The second address belongs to the platform already registered, so it must be
                // refused with exit code 1 and leave nothing loaded on that unit.
                var member = run.CmdLoader("sx.rta -rnc 10.2.0.2 -t SCALEXIO");
                Assert.Equal(1, member.ExitCode);
                Assert.Contains("The platform '10.2.0.2' is not registered.", member.Output);
                Assert.Null(run.Unit("SX2").Element("Application"));
            }
        }

        [Fact]
        public void ListsTheRegisteredPlatformsWithTheirUnits()
        {
            using (var run = new SmartProgramRun())
            {
                Assert.Equal(0, run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO -suppress_start").ExitCode);

                var list = run.CmdLoader("-ra");
                Assert.Equal(0, list.ExitCode);
                // The listing uses \n line ends, with units indented under their platform, each
                // with its address.
                Assert.Contains("Net platforms:\n  SCALEXIO\n    RTPC1  IP: 10.2.0.1\n    RTPC2  IP: 10.2.0.2", list.Output);
            }
        }

        [Fact]
        public void AnErrorMessageOfTheApplicationWhileWatchingGivesExitCode2()
        {
            using (var run = new SmartProgramRun())
            {
                // Watches for 5; the application's overrun message must end the run with code 2.
                var watch = run.CmdLoader("mabx.rta -rnc 10.2.0.3 -t DS1403 -go 5");
                Assert.Equal(2, watch.ExitCode);
                Assert.Contains("Overrun in task 1", watch.Output);
            }
        }

        [Fact]
        public void AUnitThatGoesAwayWhileWatchedIsReportedUnplugged()
        {
            using (var run = new SmartProgramRun())
            {
                Assert.Equal(0, run.CmdLoader("sx.rta -rnc 10.2.0.9 -t SCALEXIO").ExitCode);

                // The action passed here runs while CmdLoader is watching for 8. After 4 s it
                // removes board SX9 from the hardware file, inside the watch window.
                var watch = run.CmdLoader("-p SCALEXIO -stop -go 8", () =>
                {
                    Thread.Sleep(4000);
                    var document = XDocument.Load(run.Hardware);
                    // The Remove extension on the filtered sequence deletes every Board whose
                    // Serial is SX9.
                    System.Linq.Enumerable.Where(document.Root.Elements("Board"), b => (string)b.Attribute("Serial") == "SX9").Remove();
                    document.Save(run.Hardware);
                });
                Assert.Equal(2, watch.ExitCode);
                Assert.Contains("The device SX9 has been unplugged.", watch.Output);
            }
        }

        [Fact]
        public void AnAddressWithNoDeviceOrAnApplicationOfAnotherBoardIsRefused()
        {
            using (var run = new SmartProgramRun())
            {
                // No device answers at this address, so registration fails with exit code 1.
                var nobody = run.CmdLoader("sx.rta -rnc 10.2.0.77 -t SCALEXIO");
                Assert.Equal(1, nobody.ExitCode);
                Assert.Contains("is not registered", nobody.Output);

                // The device is present, but the application was built for another board type, so
                // the load fails with exit code 1 and the unit keeps no Application element.
                var other = run.CmdLoader("sx.rta -rnc 10.2.0.4 -t DS1007");
                Assert.Equal(1, other.ExitCode);
                Assert.Contains("is not built for a DS1007 unit", other.Output);
                Assert.Null(run.Unit("D74").Element("Application"));
            }
        }
    }
}
