/*
 * Runs a caller's work on a BackgroundWorker while the status bar shows it. StartOperation sets
 * the status bar's text and highlight and starts its long-running state before launching the
 * worker. A wrapping completion handler ends that state, then passes the result on to the caller's
 * handler. The status bar is supplied through MEF's importing constructor.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Interfaces;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// Runs an operation on a BackgroundWorker while the status bar shows its text, busy and, if
    /// asked, highlighted; the caller's progress and completion handlers get the worker's events.
    /// </summary>
    [Export(typeof(ILaunchBackgroundOperation))]
    internal class BackgroundOperationLauncher : ILaunchBackgroundOperation
    {
        private readonly IStatusBar statusBar;

        [ImportingConstructor]
        internal BackgroundOperationLauncher(IStatusBar statusBar)
        {
            this.statusBar = statusBar;
        }

        public void StartOperation(string statusBarInfo, bool showProgressBar, bool highlightStatusBar, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, object argument = null)
        {
            // Progress reporting is enabled only when a progress handler is given; without it,
            // calling ReportProgress inside the work throws InvalidOperationException.
            var worker = new BackgroundWorker { WorkerReportsProgress = progressChangedEventHandler != null };
            worker.DoWork += doWorkEventHandler;
            if (progressChangedEventHandler != null)
            {
                worker.ProgressChanged += progressChangedEventHandler;
            }

            // The status bar leaves its busy state before the caller's handler runs. This also
            // happens when that handler is null or the work threw, because RunWorkerCompleted
            // still fires with Error set.
            worker.RunWorkerCompleted += (sender, e) =>
            {
                this.statusBar.OnFinishedLongRunningTask();
                runWorkerCompletedEventHandler?.Invoke(sender, e);
            };
            // The status bar is updated before RunWorkerAsync, so it is busy before the work can
            // finish. The argument reaches DoWork as e.Argument.
            this.statusBar.Info = statusBarInfo;
            this.statusBar.IsHighlighted = highlightStatusBar;
            this.statusBar.OnStartLongRunningTask(showProgressBar);
            worker.RunWorkerAsync(argument);
        }
    }
}
