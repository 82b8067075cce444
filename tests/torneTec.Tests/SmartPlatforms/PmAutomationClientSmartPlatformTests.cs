/*
 * Runs the automation client as a separate process through SmartProgramRun, each test in its own
 * home folder and simulated-hardware file, and checks the exit code and the console output. Each
 * argument string is a chain of verbs that the client carries out in order within one run. A
 * second run in the same home continues from the first: the registered platforms and the processor
 * names set earlier are still there. The output holds only "\n" line ends because SmartProgramRun
 * strips every "\r", so the expected texts can be written with "\n".
 */
using System.IO;
using Xunit;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>
    /// The automation client example on the smart platforms (060), started as a user starts it: the
    /// hardware trees from the data model (job 4), a SCALEXIO hardware configuration (job 5), the
    /// DS1007's processor names (job 6) and the smart verbs (job 7).
    /// </summary>
    public class PmAutomationClientSmartPlatformTests
    {
        [Fact]
        public void TheHardwareTreesComeFromTheDataModel()
        {
            // Disposing the run deletes its home folder, so the registrations made here do not
            // reach another test.
            using (var run = new SmartProgramRun())
            {
                // One run registers two platforms, each followed by "tree". The expected trees
                // follow the simulated-hardware file: the cluster's first PC lists its I/O unit,
                // adapter and switch, and the second PC lists nothing.
                var scalexio = run.Client("register SCALEXIO 10.2.0.1 tree register DS1403 10.2.0.3 tree");
                // The run's output is the assertion message, so a failing exit code shows what the
                // client printed.
                Assert.True(scalexio.ExitCode == 0, scalexio.Output);
                // Each level of the tree is indented two more spaces than its parent.
                Assert.Contains("Interface SCALEXIO\n  ProcessorBoard SCALEXIO\n    ProcessingUnit RTPC1\n      SmartUnit DS2655\n      EthernetAdapter eth1\n      EthernetSwitch sw1\n    ProcessingUnit RTPC2\n", scalexio.Output);
                Assert.Contains("ProcessorBoard MicroAutoBoxIII\n    ProcessingUnit MABX\n      SmartUnit DS1553\n", scalexio.Output);
            }
        }

        [Fact]
        public void AHardwareConfigurationFillsTheModelAndTheTree()
        {
            using (var run = new SmartProgramRun())
            {
                // The client's working directory is the home folder, so the relative name
                // "rack.htfx" in the arguments resolves to this file.
                File.WriteAllText(Path.Combine(run.Home, "rack.htfx"), @"<HardwareConfiguration>
  <Entity type=""Rack""><Property name=""Name"">Rack 1</Property>
    <Relation name=""ToSlots"">
      <Entity type=""Slot""><Property name=""Name"">Slot 1</Property><Property name=""Number"">1</Property>
        <Relation name=""ToConnectedBoard""><Entity type=""IOUnit""><Property name=""Name"">DS2680</Property></Entity></Relation>
      </Entity>
    </Relation>
  </Entity>
</HardwareConfiguration>");
                // This root holds a bare element instead of Entity elements, so initializing the
                // configuration fails.
                File.WriteAllText(Path.Combine(run.Home, "bad.htfx"), "<HardwareConfiguration><Rack /></HardwareConfiguration>");

                // Registers the stand-alone unit at 10.2.0.9. The configured rack, slot and unit
                // appear beside its processing unit RTPC9, under the processor board.
                var configured = run.Client("register SCALEXIO 10.2.0.9 htfx rack.htfx tree");
                Assert.True(configured.ExitCode == 0, configured.Output);
                Assert.Contains("    ProcessingUnit RTPC9\n    SmartRack Rack 1\n      SmartSlot Slot 1\n        SmartUnit DS2680\n", configured.Output);

                // This later run in the same home selects the platform that the first run
                // registered. The bad file makes the run end with exit code 1.
                var invalid = run.Client("refresh select SCALEXIO htfx bad.htfx");
                Assert.Equal(1, invalid.ExitCode);
                Assert.Contains("htfx failed: The hardware configuration could not be initialized.", invalid.Output);
            }
        }

        [Fact]
        public void TheDS1007ProcessorNamesAreReadSetAndApplied()
        {
            using (var run = new SmartProgramRun())
            {
                // The listing comes before the "processor-name" verbs, so all four processor rows
                // still have an empty third column. The names are then set, applied, and both
                // further-processing requests report True.
                var applied = run.Client("register DS1007 10.2.0.4 processor-names processor-name DS1007 Core1 engine processor-name DS1007_B Core2 plant apply-processor-names further-processing requestRename further-processing requestDownload");
                Assert.True(applied.ExitCode == 0, applied.Output);
                Assert.Contains("DS1007\tCore1\t\nDS1007\tCore2\t\nDS1007_B\tCore1\t\nDS1007_B\tCore2\t\nApplied: True\nrequestRename: True\nrequestDownload: True", applied.Output);

                // The listing shows "engine" and "plant" from the previous run, so names set and
                // applied in one run persist. The lower-case platform name still selects the pair.
                // This time requestDownload reports False.
                var later = run.Client("refresh select ds1007 processor-names processor-name DS1007 Core2 io processor-name DS1007_B Core1 logger apply-processor-names further-processing requestDownload");
                Assert.Contains("DS1007\tCore1\tengine\nDS1007\tCore2\t\nDS1007_B\tCore1\t\nDS1007_B\tCore2\tplant", later.Output);
                Assert.Contains("Applied: True\nrequestDownload: False", later.Output);
            }
        }

        [Fact]
        public void TheSmartVerbsShowTheUnitsAndControlTheApplication()
        {
            using (var run = new SmartProgramRun())
            {
                // "units" lists each processing unit with its address and MAC. The first PC shows
                // the board's own MAC (…:55), not its adapter's (…:66).
                var result = run.Client("register SCALEXIO 10.2.0.1 units smart-load SCALEXIO sx.rta smart-state smart-stop smart-state smart-unload smart-state");
                Assert.True(result.ExitCode == 0, result.Output);
                Assert.Contains("RTPC1\t10.2.0.1\t00:11:22:33:44:55\n  DS2655\n  eth1\n  sw1\nRTPC2\t10.2.0.2\t\n", result.Output);
                // Load leaves the application running, stop shows it stopped, and unload prints
                // "Unloaded".
                Assert.Contains("sx Running\nsx Stopped\nUnloaded", result.Output);
                // The hardware file is read again after the run: unloading removed the Application
                // element from the board with serial SX1.
                Assert.Null(run.Unit("SX1").Element("Application"));
            }
        }
    }
}
