using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using torneTec.FirmwareManager.Gui.Views;

namespace torneTec.FirmwareManager.Gui.Models
{
    /// <summary>
    /// Describes the model of the splash window (MVVM).
    /// </summary>
    public sealed class SplashWindowModel : INotifyPropertyChanged
    {
        private BackgroundWorker _worker;
        private SplashWindow _view;
        private double _progressValue = 0;
        private string _statusText = Properties.Resources.TextLoadingComponents;

        /// <summary>
        /// This event is called when the initialization succeeded.
        /// </summary>
        public event EventHandler<EventArgs> InitializationSucceeded;

        /// <summary>
        /// This event is called when the initialization failed.
        /// </summary>
        public event EventHandler<EventArgs> InitializationFailed;

        /// <summary>
        /// Constructor of the SplashWindowModel.
        /// </summary>
        /// <param name="view">View for this Model.</param>
        public SplashWindowModel(SplashWindow view)
        {
            _view = view;
            _view.DataContext = this;

            // Loaded fires before ContentRendered, so the worker created in the Loaded handler
            // exists by the time ContentRendered starts it.
            _view.Loaded += _view_Loaded;
            _view.ContentRendered += _view_ContentRendered;
        }

        void _view_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // Runs on the UI thread after the first render, so the splash is already visible
                // while Workspace initializes.
                Workspace.Instance.Initialize();
                Progress(25);
            }
            catch (Exception ex)
            {
                // An initialization failure is shown to the user and reported as a failed start,
                // whose handler closes the splash; the worker is not started on the failed
                // workspace. The splash is shown with Show, so it takes no DialogResult.
                MessageBox.Show(ex.Message, "Firmware Manager", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                if (InitializationFailed != null)
                {
                    InitializationFailed(this, new EventArgs());
                }
                return;
            }

            // The access object is the worker's argument; if it is null or of another type, DoWork
            // reports failure.
            _worker.RunWorkerAsync(Workspace.Instance.PlatformManagementAccess);
        }

        void _view_Loaded(object sender, RoutedEventArgs e)
        {
            // DragMove throws unless the left mouse button is down; the empty catch keeps other
            // clicks from ending the application.
            _view.MouseDown += (mouseSender, mouseArgs) =>
            {
                try
                {
                    _view.DragMove();
                }
                catch (Exception)
                {
                }
            };

            _worker = new BackgroundWorker();
            _worker.WorkerReportsProgress = true;
            _worker.DoWork += _worker_DoWork;
            _worker.ProgressChanged += _worker_ProgressChanged;
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
        }

        void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a boxed true counts as success; false, null or any other value raises
            // InitializationFailed.
            // A start that threw (e.Error) fails as one that answered false; reading e.Result would throw.
            if (e.Error == null && Equals(e.Result, true))
            {
                // initialization succeeded, notify subscribers
                if (InitializationSucceeded != null)
                {
                    InitializationSucceeded(this, new EventArgs());
                }
            }
            else
            {
                // initialization failed, notify subscribers
                if (InitializationFailed != null)
                {
                    InitializationFailed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// The worker is created on the UI thread, so this runs there. A null state keeps the
        /// previous text, so the final 100% step leaves the last stage text shown.
        /// </summary>
        void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress(e.ProgressPercentage);

            string state = e.UserState as string;
            if (state != null)
            {
                StatusText = state;
            }
        }

        /// <summary>
        /// Stages report 25, 50 and 75; any failed step stops the chain with result false. 100 is
        /// reported only after InsertGuiElements, whatever it returns. The short sleeps keep each
        /// stage on screen briefly.
        /// </summary>
        void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool result = false;

            PlatformManagementAccess access = e.Argument as PlatformManagementAccess;
            if (access != null)
            {
                _worker.ReportProgress(25, "Loading components...");
                Thread.Sleep(25);
                if (access.Connect())
                {
                    _worker.ReportProgress(50, "Connecting components...");
                    Thread.Sleep(25);
                    if (access.ConnectToOtherComponents())
                    {
                        _worker.ReportProgress(75, "Configuring user interface...");
                        Thread.Sleep(25);
                        result = access.InsertGuiElements();

                        _worker.ReportProgress(100);
                        Thread.Sleep(200);
                    }
                }
            }

            e.Result = result;
        }

        /// <summary>
        /// Splash window (MVVM).
        /// </summary>
        public SplashWindow View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// Application version (MVVM).
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return string.Format("{0} {1}", Properties.Resources.TextVersion, Utils.VersionProvider.GetAssemblyVersion());
            }
        }

        /// <summary>
        /// Starting... text (MVVM).
        /// </summary>
        public string TextStarting
        {
            get { return Properties.Resources.TextStarting; }
        }

        /// <summary>
        /// Copyright text (MVVM).
        /// </summary>
        public string TextCopyright
        {
            get { return Properties.Resources.CopyrightText; }
        }

        /// <summary>
        /// Property for the status text (MVVM).
        /// </summary>
        public string StatusText
        {
            get { return _statusText; }
            set
            {
                _statusText = value;
                OnPropertyChanged("StatusText");
            }
        }

        /// <summary>
        /// Progresses in the splash window (MVVM).
        /// </summary>
        /// <param name="steps">Amount of the progress.</param>
        public void Progress(int steps)
        {
            // Invoke is synchronous and marshals to the UI thread, so Progress is callable from
            // the worker as well as from the UI thread.
            Application.Current.Dispatcher.Invoke(new Action<int>(ProgressInternal), steps);
        }

        private void ProgressInternal(int steps)
        {
            ProgressValue = steps;
            // Forces a layout pass at once, so the bar moves even while the UI thread is busy, as
            // during Initialize.
            _view.UpdateLayout();
        }

        /// <summary>
        /// Property for the progress bar (MVVM).
        /// </summary>
        public double ProgressValue
        {
            get { return _progressValue; }
            // Holds the percentage 0 to 100 given to Progress.
            set { _progressValue = value;
            OnPropertyChanged("ProgressValue");
            }
        }

        #region Members
        /// <summary>
        /// INotifyPropertyChanged event propagation (MVVM).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
