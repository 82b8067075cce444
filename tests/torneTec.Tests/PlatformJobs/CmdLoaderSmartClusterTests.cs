using System.IO;
using torneTec.Tests.SmartPlatforms;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// CmdLoader on a smart cluster of two units (050 over 104's recent hardware and 103's smart
    /// platform), started as a user starts it: the cluster loaded again through the unit it was
    /// registered by, and an .sdf that names an application per unit.
    /// </summary>
    public class CmdLoaderSmartClusterTests
    {
        [Fact]
        public void TheClusterIsLoadedAgainThroughTheSameUnit()
        {
            using (var run = new SmartProgramRun())
            {
                Assert.Equal(0, run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO -suppress_start").ExitCode);

                var again = run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO");
                Assert.True(again.ExitCode == 0, again.Output);
                Assert.Equal("Running", (string)run.Unit("SX1").Element("Application").Attribute("State"));
            }
        }

        [Fact]
        public void AnSdfLoadsAnApplicationToEachUnit()
        {
            using (var run = new SmartProgramRun())
            {
                File.WriteAllText(Path.Combine(run.Home, "sx2.rta"), @"<RealTimeApplication Board=""SCALEXIO"" Name=""sx2"" />");
                File.WriteAllText(Path.Combine(run.Home, "lab.sdf"), @"<SystemDescription><Application Processor=""RTPC1"" Path=""sx.rta"" /><Application Processor=""RTPC2"" Path=""sx2.rta"" /></SystemDescription>");
                Assert.Equal(0, run.CmdLoader("sx.rta -rnc 10.2.0.1 -t SCALEXIO -suppress_start").ExitCode);

                var load = run.CmdLoader("lab.sdf -p SCALEXIO");
                Assert.True(load.ExitCode == 0, load.Output);
                Assert.Equal("sx", (string)run.Unit("SX1").Element("Application").Attribute("Name"));
                Assert.Equal("sx2", (string)run.Unit("SX2").Element("Application")?.Attribute("Name"));
            }
        }
    }
}
