/*
 * Checks that the idle timer raises TimeoutReached once it has been started and stays quiet after
 * Stop; a ManualResetEvent carries the event from the timer to the test's timed waits.
 */
using System.Threading;
using torneTec.Common.Help.HelpAbsLayerHelper.Controlling;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    /// <summary>
    /// The timer that ends the Handler and the Viewer when no request comes.
    /// </summary>
    public class IdleTimerTests
    {
        [Fact]
        public void TimeoutReached_AfterTheIdleTimeOnlyWhileStarted()
        {
            var timer = new IdleTimer(new FileLogger("HELP_TEST_NO_LOG", false), 300);
            var reached = new ManualResetEvent(false);
            timer.TimeoutReached += (s, e) => reached.Set();

            timer.Start();
            Assert.True(reached.WaitOne(3000));

            timer.Stop();
            // Reset clears the signal of the first timeout, so a Set during the 900 ms wait could
            // only come from a timer still running after Stop.
            reached.Reset();
            Assert.False(reached.WaitOne(900));
        }
    }
}
