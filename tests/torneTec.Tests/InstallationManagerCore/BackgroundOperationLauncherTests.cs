using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using torneTec.InstallationManager.Shell;
using Xunit;

namespace torneTec.Tests.InstallationManagerCore
{
    /// <summary>
    /// The shell's ILaunchBackgroundOperation, as 059 calls it (six arguments).
    /// </summary>
    public class BackgroundOperationLauncherTests
    {
        /// <summary>
        /// Runs what is posted one at a time in the order posted, as the shell's dispatcher does for
        /// the UI thread that starts the operations; without it the worker's progress and
        /// completion would go to the thread pool unordered.
        /// </summary>
        private sealed class DispatcherLikeContext : SynchronizationContext
        {
            private Task last = Task.CompletedTask;

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (this)
                {
                    this.last = this.last.ContinueWith(_ => d(state));
                }
            }
        }

        [Fact]
        public void Operation_ProgressAndCompletionReachTheCallerStatusBarFreedAfter()
        {
            var statusBar = new StatusBarViewModel();
            var launcher = new BackgroundOperationLauncher(statusBar);
            var progress = new List<int>();
            bool lockedWhileRunning = false;
            RunWorkerCompletedEventArgs completion = null;
            SynchronizationContext caller = SynchronizationContext.Current;
            using (var done = new ManualResetEventSlim())
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherLikeContext());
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
                SynchronizationContext.SetSynchronizationContext(caller);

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
