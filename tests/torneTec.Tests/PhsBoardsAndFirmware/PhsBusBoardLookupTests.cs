using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsBoardsAndFirmware
{
    /// <summary>
    /// The simulated bus boards (stubs/SimulatedHardware) as CmdLoader reaches them: boards of two
    /// types at one BusIndex are two boards, as the bus scan counts them per type.
    /// </summary>
    public class PhsBusBoardLookupTests
    {
        [Fact]
        public void ADS1104AndADS1005AtOneBusIndexAreTwoBoards()
        {
            using (var run = new PhsRun("<Board Type=\"DS1005\" Name=\"b5\" BusIndex=\"0\" /><Board Type=\"DS1104\" Name=\"b4\" BusIndex=\"0\" />"))
            {
                run.WriteApplication("app4.ppc", "DS1104");
                Assert.Equal(0, run.CmdLoader("-ra").ExitCode);
                Assert.Equal(0, run.CmdLoader("app4.ppc -p ds1104").ExitCode);
                Assert.Equal("app4", (string)run.Board("b4").Element("Application")?.Attribute("Name"));
                Assert.Null(run.Board("b5").Element("Application"));
            }
        }
    }
}
