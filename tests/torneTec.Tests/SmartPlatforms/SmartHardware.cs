using System;
using System.IO;
using Xunit;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>A simulated-hardware file with a SCALEXIO cluster of two units and a DS1403, and applications for them, in a folder of its own. The tests that use it run in the collection of the kernels' tests: the file is named by a variable of the process, and the back end's data model is a 030 kernel.</summary>
    internal static class SmartHardware
    {
        internal static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SmartPlatforms_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "hw.xml"), @"<SimulatedHardware>
  <Board Type=""SCALEXIO"" Address=""10.2.0.1"" Serial=""SX1"" Firmware=""4.6"" Cluster=""Rack1"" Name=""RTPC1"">
    <IOUnit Name=""DS2655"" Type=""DS2655"" Serial=""IO1"" /><EthernetAdapter Name=""eth1"" MacAddress=""00:11:22:33:44:55"" />
  </Board>
  <Board Type=""SCALEXIO"" Address=""10.2.0.2"" Serial=""SX2"" Cluster=""Rack1"" Name=""RTPC2"" />
  <Board Type=""DS1403"" Address=""10.2.0.3"" Serial=""MB3"" Name=""MABX"" />
</SimulatedHardware>");
            File.WriteAllText(Path.Combine(folder, "sx1.rta"), @"<RealTimeApplication Board=""SCALEXIO"" Name=""sx1"" BuildTime=""2026-01-01T00:00:00""><Message Severity=""Error"" AfterSeconds=""0"">Overrun</Message></RealTimeApplication>");
            File.WriteAllText(Path.Combine(folder, "sx2.rta"), @"<RealTimeApplication Board=""SCALEXIO"" Name=""sx2"" BuildTime=""2026-01-01T00:00:00"" />");
            File.WriteAllText(Path.Combine(folder, "mabx.rta"), @"<RealTimeApplication Board=""DS1403"" Name=""mabx"" />");
            File.WriteAllText(Path.Combine(folder, "app.sdf"), @"<SystemDescription><Application Path=""sx1.rta"" /><Application Path=""sx2.rta"" /></SystemDescription>");
            Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", Path.Combine(folder, "hw.xml"));
            return folder;
        }
    }
}
