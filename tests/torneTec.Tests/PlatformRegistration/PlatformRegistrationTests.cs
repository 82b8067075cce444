using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PlatformRegistration
{
    /// <summary>
    /// The coordinator's registration (104) of a second board of a type in a later start, through
    /// CmdLoader (two MicroAutoBoxes) and the automation client (two MicroLabBoxes), as a user
    /// starts them: the new board's default name is free among the recent hardware, so both stay.
    /// </summary>
    public class PlatformRegistrationTests
    {
        [Fact]
        public void ASecondBoardOfATypeRegisteredInALaterStartKeepsTheFirstRegistered()
        {
            using (var run = new PhsRun("<Board Type=\"DS1401\" Name=\"mabx1\" Address=\"127.0.0.31\" SerialNumber=\"4711\" /><Board Type=\"DS1401\" Name=\"mabx2\" Address=\"127.0.0.32\" SerialNumber=\"4712\" />"
                + "<Board Type=\"DS1202\" Address=\"10.3.0.1\" Serial=\"LB1\" Name=\"MLB1\" /><Board Type=\"DS1202\" Address=\"10.3.0.2\" Serial=\"LB2\" Name=\"MLB2\" />"))
            {
                run.WriteApplication("m1.ppc", "DS1401");
                run.WriteApplication("m2.ppc", "DS1401");
                Assert.Equal(0, run.CmdLoader("m1.ppc -rnc 127.0.0.31 -t DS1401").ExitCode);
                Assert.Equal(0, run.CmdLoader("m2.ppc -rnc 127.0.0.32 -t DS1401").ExitCode);
                var all = run.CmdLoader("-ra").Output.Replace("\r", string.Empty);
                Assert.Contains("  MicroAutoBox  IP: 127.0.0.31", all);
                Assert.Contains("  MicroAutoBox_2  IP: 127.0.0.32", all);

                Assert.Contains("Registered: MicroLabBox", run.PmAutomationClient("register DS1202 10.3.0.1").Output);
                Assert.Contains("Registered: MicroLabBox_2", run.PmAutomationClient("register DS1202 10.3.0.2").Output);
                var list = run.PmAutomationClient("refresh list").Output.Replace("\r", string.Empty);
                Assert.Contains("MicroLabBox\tDS1202", list);
                Assert.Contains("MicroLabBox_2\tDS1202", list);
            }
        }
    }
}
