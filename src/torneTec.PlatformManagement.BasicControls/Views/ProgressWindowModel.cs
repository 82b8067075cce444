/*
 * Drives a progress window. The constructor makes itself the view's DataContext and waits for the
 * first ContentRendered, then runs BackgroundTask on a thread-pool thread. The task's progress
 * reports are marshalled to the window's dispatcher before they touch bound properties. The task's
 * bool, or false when no task is set, becomes the DialogResult, so the window must be shown with
 * ShowDialog, and BackgroundTask must be set before the window renders.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.Views
{
    /// <summary>
    /// Runs <see cref="BackgroundTask"/> off the GUI thread once the window is shown; the task
    /// reports progress (0..100) and a sub progress with its status through the callback it gets.
    /// The window closes with the task's result as its dialog result.
    /// </summary>
    public class ProgressWindowModel : INotifyPropertyChanged
    {
        private readonly ProgressWindow _view;
        private string _windowTitle;
        private string _statusText;
        private string _subStatusText;
        private double _progress;
        private double _subProgress;
        private bool _isProgressIndeterminate;
        private bool _isSubProgressEnabled;

        public ProgressWindowModel(ProgressWindow view)
        {
            _view = view;
            _view.DataContext = this;
            _view.ContentRendered += View_ContentRendered;
            // This goes through the setter so the sub progress panel is collapsed from the start,
            // not only after a later change.
            IsSubProgressEnabled = false;
        }

        public Func<Action<double, Tuple<double, string>>, bool> BackgroundTask { get; set; }

        public string WindowTitle { get => _windowTitle; set => Set(ref _windowTitle, value, nameof(WindowTitle)); }

        public string StatusText { get => _statusText; set => Set(ref _statusText, value, nameof(StatusText)); }

        public string SubStatusText { get => _subStatusText; set => Set(ref _subStatusText, value, nameof(SubStatusText)); }

        public double Progress { get => _progress; set => Set(ref _progress, value, nameof(Progress)); }

        public double SubProgress { get => _subProgress; set => Set(ref _subProgress, value, nameof(SubProgress)); }

        public bool IsProgressIndeterminate { get => _isProgressIndeterminate; set => Set(ref _isProgressIndeterminate, value, nameof(IsProgressIndeterminate)); }

        public bool IsSubProgressEnabled
        {
            get => _isSubProgressEnabled;
            set
            {
                Set(ref _isSubProgressEnabled, value, nameof(IsSubProgressEnabled));
                _view.SubProgressPanel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private async void View_ContentRendered(object sender, EventArgs e)
        {
            // The handler is unhooked first so the task runs only once, even if the content
            // renders again.
            _view.ContentRendered -= View_ContentRendered;
            var task = BackgroundTask;
            bool result = false;
            if (task != null)
            {
                // BeginInvoke queues the update without blocking the task, and a null sub updates
                // only the main progress. For example, (40, (75, "Copying")) sets Progress to 40,
                // SubProgress to 75 and SubStatusText to Copying.
                Action<double, Tuple<double, string>> progress = (value, sub) => _view.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Progress = value;
                    if (sub != null)
                    {
                        SubProgress = sub.Item1;
                        SubStatusText = sub.Item2;
                    }
                }));
                // The await resumes on the GUI thread, where setting the window's DialogResult is
                // allowed.
                result = await Task.Run(() => task(progress));
            }
            _view.DialogResult = result;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            // PropertyChanged is raised on every set, even when the value is unchanged.
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
