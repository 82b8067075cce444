using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using torneTec.InstallationManager.Shell;
using Xunit;

namespace torneTec.Tests.I2
{
    /// <summary>
    /// The shell's ILaunchBackgroundOperation, as 059 calls it (six arguments).
    /// </summary>
    public class BackgroundOperationLauncherTests
    {
        [Fact]
        public void Operation_ProgressAndCompletionReachTheCallerStatusBarFreedAfter()
        {
            var statusBar = new StatusBarViewModel();
            var launcher = new BackgroundOperationLauncher(statusBar);
            var progress = new List<int>();
            bool lockedWhileRunning = false;
            RunWorkerCompletedEventArgs completion = null;
            using (var done = new ManualResetEventSlim())
            {
                launcher.StartOperation("Activating ...", true, true, (sender, e) =>
                {
                    lockedWhileRunning = statusBar.IsLocked && statusBar.IsHighlighted;
                    ((BackgroundWorker)sender).ReportProgress(50);
                    e.Result = "activated";
                }, (sender, e) => progress.Add(e.ProgressPercentage), (sender, e) =>
                {
                    completion = e;
                    done.Set();
                });

                Assert.True(done.Wait(10000));
            }

            Assert.True(lockedWhileRunning);
            Assert.Equal(new[] { 50 }, progress);
            Assert.Equal("activated", completion.Result);
            Assert.Equal("Activating ...", statusBar.Info);
            Assert.False(statusBar.IsLocked);
        }
    }
}
