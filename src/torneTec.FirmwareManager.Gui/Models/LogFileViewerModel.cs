using System.ComponentModel;
using System.Windows.Input;
using torneTec.Common.MessageHandler;
using torneTec.FirmwareManager.Gui.Views;
using torneTec.PlatformManagement.BasicControls.Utils;

namespace torneTec.FirmwareManager.Gui.Models
{
    /// <summary>
    /// Describes the model of the log file viewer (MVVM).
    /// </summary>
    public sealed class LogFileViewerModel : INotifyPropertyChanged
    {
        private LogFileViewer _view;
        private ILogFileView logFileView;

        /// <summary>
        /// Constructor of the LogFileViewerModel.
        /// </summary>
        /// <param name="view">View for this Model.</param>
        public LogFileViewerModel(LogFileViewer view)
        {
            _view = view;
            // Set before the log control is added, so the view's bindings resolve against this
            // model.
            _view.DataContext = this;

            CommandBinding cb = new CommandBinding(AppCommands.OK, OKExecuted, OKCanExecute);
            _view.CommandBindings.Add(cb);

            cb = new CommandBinding(AppCommands.Refresh, RefreshExecuted, RefreshCanExecute);
            _view.CommandBindings.Add(cb);

            // The dialog service creates the control; it must also be a UIElement, or the cast
            // when it is added to the grid throws.
            logFileView = Workspace.Instance.DialogService.CreateLogFileViewControl();
            logFileView.ObserveSessions = true;
            logFileView.ShowFilterPanel = true;
            _view.logFileViewGrid.Children.Add((System.Windows.UIElement)logFileView);
        }

        private void RefreshContents()
        {
            using (new CursorHelper(Cursors.Wait, _view))
            {
            }
        }
        #region Commands
        /// <summary>
        /// RefreshCanExecute handler for Refresh button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void RefreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// RefreshExecuted handler for Refresh button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void RefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RefreshContents();
            e.Handled = true;
        }

        /// <summary>
        /// OKCanExecute handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// OKExecuted handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog opened with ShowDialog and throws on a window
            // shown any other way.
            _view.DialogResult = true;
            _view.Close();
            e.Handled = true;
        }
        #endregion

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
