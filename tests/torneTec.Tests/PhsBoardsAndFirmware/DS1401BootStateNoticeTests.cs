using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.PhsBoardsAndFirmware
{
    /// <summary>
    /// 012's notice of a DS1401 that booted its fallback firmware reaches CmdLoader's message
    /// sink, which it attaches after the board's first poll.
    /// </summary>
    public class DS1401BootStateNoticeTests
    {
        [Fact]
        public void CmdLoaderShowsTheGoldenCodeNotice()
        {
            using (var run = new PhsRun("<Board Type=\"DS1401\" Name=\"gold\" Address=\"127.0.0.9\" BootState=\"GoldenCode\" />"))
            {
                run.WriteApplication("app.ppc", "DS1401");
                var result = run.CmdLoader("app.ppc -rnc 127.0.0.9 -t DS1401");
                Assert.Equal(0, result.ExitCode);
                Assert.Contains("gold runs its fallback (golden code) firmware.", result.Output);
            }
        }
    }
}
