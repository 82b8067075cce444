/*
 * Checks that the fallback-firmware notice for a DS1401 is kept while the board is polled and
 * reaches a sink attached later, exactly once. The test subscribes the board, waits through
 * several polls, then attaches a sink and collects until a message arrives.
 */
using System;
using System.Linq;
using System.Threading;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.Tests.PhsPlatforms;
using Xunit;

namespace torneTec.Tests.FwManagerCmdRestore
{
    /// <summary>
    /// 012's notice of a DS1401 that booted its fallback firmware reaches a sink that a caller
    /// attaches to the dispatcher after several polls of the board, once.
    /// </summary>
    [Collection("Data kernels")]
    public class GoldenCodeNoticeTests
    {
        [Fact]
        public void ASinkAttachedAfterSeveralPollsGetsTheNoticeOnce()
        {
            // BootState "GoldenCode" makes the simulated board report that it booted its fallback
            // firmware.
            using (var run = new PhsRun("<Board Type=\"DS1401\" Name=\"late\" Address=\"127.0.0.10\" BootState=\"GoldenCode\" />"))
            {
                // The environment variable points the platform code at this run's simulated
                // hardware file.
                Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", run.HardwareFile);
                var sink = new ClibMessageAdaptorTests.Sink();
                var board = ClibMessageAdaptorTests.Subscribe("late", "DS1401", "net", 0);
                try
                {
                    // The six-second wait lets several polls pass before any sink exists.
                    Thread.Sleep(6000);
                    MessageDispatcher.AddMessageSink(sink);
                    ClibMessageAdaptorTests.CollectUntil(sink, () => sink.Messages.Count > 0);
                    // An extra collection after the first message must add no second copy of the
                    // notice.
                    MessageDispatcher.CollectPlatformMessages();
                    Assert.Equal(new[] { "late runs its fallback (golden code) firmware." }, sink.Messages.Select(m => m.MessageText));
                }
                finally
                {
                    MessageDispatcher.UnsubscribePlatform(board);
                    // The board is unsubscribed and the sink removed even on failure, so later
                    // tests in the collection start clean.
                    MessageDispatcher.RemoveMessageSink(sink);
                }
            }
        }
    }
}
