using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using torneTec.FirmwareManager.Gui.Views;

namespace torneTec.FirmwareManager.Gui.Models
{
    /// <summary>
    /// Describes the model of the Disclaimer (MVVM).
    /// </summary>
    public sealed class DisclaimerModel : INotifyPropertyChanged
    {
        private Disclaimer _view;
        private bool _isScrolledToEnd = false;
        private bool _forceScrolling = true;
        private bool _isDeclineVisible = true;
        /// <summary>
        /// Defaults to shown; callers override it before ShowDialog with the stored setting.
        /// </summary>
        private bool _showDisclaimer = true;
        /// <summary>
        /// Button and checkbox texts come from resources; callers may replace them before the
        /// window loads, as the about box does with its OK text.
        /// </summary>
        private string _acceptText = Properties.Resources.TextAccept;
        private string _declineText = Properties.Resources.TextDecline;
        private string _showDisclaimerText = Properties.Resources.TextShowAlways;

        /// <summary>
        /// Constructor of the DisclaimerModel.
        /// </summary>
        /// <param name="view">View for this Model.</param>
        public DisclaimerModel(Disclaimer view)
        {
            _view = view;

            CommandBinding cb = new CommandBinding(AppCommands.OK, OKExecuted, OKCanExecute);
            _view.CommandBindings.Add(cb);

            cb = new CommandBinding(AppCommands.Cancel, CancelExecuted, CancelCanExecute);
            _view.CommandBindings.Add(cb);

            cb = new CommandBinding(AppCommands.EmergencyExit, EmergencyExitExecuted, EmergencyExitCanExecute);
            _view.CommandBindings.Add(cb);

            // The document and DataContext are assigned only once the view has loaded, so bindings
            // read whatever values the caller set between construction and ShowDialog.
            _view.Loaded += _view_Loaded;
        }

        void _view_Loaded(object sender, RoutedEventArgs e)
        {
            // The relative URI is resolved against the application's resources; the root element
            // must be a FlowDocument or the cast throws.
            FlowDocument docToShow = (FlowDocument)Application.LoadComponent(new Uri("DisclaimerDocument.xaml", UriKind.Relative));
            _view.documentBox.Document = docToShow;
            _view.DataContext = this;
        }

        /// <summary>
        /// OKCanExecute handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same as !ForceScrolling || IsScrolledToEnd: OK is disabled only while scrolling is
            // forced and the end has not been reached (true, false gives false).
            e.CanExecute = (ForceScrolling && IsScrolledToEnd) || (!ForceScrolling);
            e.Handled = true;
        }

        /// <summary>
        /// OKExecuted handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // WPF allows DialogResult to be set only on a window opened with ShowDialog; otherwise
            // it throws.
            _view.DialogResult = true;
            _view.Close();
        }

        /// <summary>
        /// CancelCanExecute handler for Cancel button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void CancelCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// CancelExecuted handler for Cancel button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void CancelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // False lets the caller tell a decline apart from an accept.
            _view.DialogResult = false;
            _view.Close();
        }

        /// <summary>
        /// Property whether it is forced to scroll through the full disclaimer text or not.
        /// </summary>
        public bool ForceScrolling
        {
            get { return _forceScrolling; }
            set
            {
                _forceScrolling = value;
                OnPropertyChanged("ForceScrolling");
            }
        }

        /// <summary>
        /// Property whether the user scrolled to the end of the disclaimer text or not.
        /// </summary>
        public bool IsScrolledToEnd
        {
            get { return _isScrolledToEnd; }
            set
            {
                _isScrolledToEnd = value;
                OnPropertyChanged("IsScrolledToEnd");
            }
        }

        /// <summary>
        /// Property which defines if the Decline button is visible or not.
        /// </summary>
        public bool IsDeclineVisible
        {
            get { return _isDeclineVisible; }
            set
            {
                _isDeclineVisible = value;
                OnPropertyChanged("IsDeclineVisible");
            }
        }

        /// <summary>
        /// Property which defines if the disclaimer will be shown after start up or not.
        /// </summary>
        public bool ShowDisclaimer
        {
            get { return _showDisclaimer; }
            set
            {
                _showDisclaimer = value;
                OnPropertyChanged("ShowDisclaimer");
            }
        }

        /// <summary>
        /// Property which defines the text at the Accept button.
        /// </summary>
        public string AcceptText
        {
            get { return _acceptText; }
            set
            {
                _acceptText = value;
                OnPropertyChanged("AcceptText");
            }
        }

        /// <summary>
        /// Property which defines the text at the Decline button.
        /// </summary>
        public string DeclineText
        {
            get { return _declineText; }
            set
            {
                _declineText = value;
                OnPropertyChanged("DeclineText");
            }
        }

        /// <summary>
        /// Property which defines the text at show disclaimer always CheckBox.
        /// </summary>
        public string ShowDisclaimerText
        {
            get { return _showDisclaimerText; }
            set
            {
                _showDisclaimerText = value;
                OnPropertyChanged("ShowDisclaimerText");
            }
        }

        /// <summary>
        /// Property return title.
        /// </summary>
        public string TitleDisclaimer
        {
            get { return Properties.Resources.TitleDisclaimer; }
        }

        private void EmergencyExitCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Emergency exit is not gated by the scrolling rule and reports acceptance, but first
        /// turns the startup display off.
        /// </summary>
        private void EmergencyExitExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowDisclaimer = false; // disable disclaimer
            _view.DialogResult = true;
            _view.Close();
        }
        #region Members

        /// <summary>
        /// INotifyPropertyChanged event propagation. MVVM
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
