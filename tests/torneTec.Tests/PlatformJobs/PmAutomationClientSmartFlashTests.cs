using torneTec.Tests.SmartPlatforms;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// The automation client's flash load on a MicroAutoBox III (060's DS1403 automation over 103's
    /// smart platform and processing unit), started as a user starts it.
    /// </summary>
    public class PmAutomationClientSmartFlashTests
    {
        [Fact]
        public void AnApplicationIsLoadedToTheFlashOfTheUnit()
        {
            using (var run = new SmartProgramRun())
            {
                var flash = run.Client("register DS1403 10.2.0.3 smart-flash MicroAutoBoxIII mabx.rta");
                Assert.True(flash.ExitCode == 0, flash.Output);
                Assert.Equal("Flash", (string)run.Unit("MB3").Element("Application")?.Attribute("Memory"));
            }
        }
    }
}
