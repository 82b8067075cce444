/*
 * Contract for starting background work with status-bar text and display options, taking the
 * caller's do-work, progress and completion handlers plus an optional argument.
 */
using System.ComponentModel;

namespace torneTec.InstallationManager
{
    public interface ILaunchBackgroundOperation
    {
        #region Public Methods

        void StartOperation(string statusBarInfo, bool showProgressBar, bool highlightStatusBar, DoWorkEventHandler doWorkEventHandler, ProgressChangedEventHandler progressChangedEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, object argument = null);

        #endregion
    }
}
