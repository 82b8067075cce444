using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using torneTec.FirmwareManager.Gui.Utils;
using torneTec.FirmwareManager.Gui.Views;

namespace torneTec.FirmwareManager.Gui.Models
{

    /// <summary>
    /// Describes the model of the AboutBox (MVVM).
    /// </summary>
    public sealed class AboutBoxModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Constructor of the AboutBoxModel.
        /// </summary>
        /// <param name="view">View for this Model.</param>
        public AboutBoxModel(AboutBox view)
        {
            _view = view;
            _view.DataContext = this;

            // Bindings are added to the view itself, so OK and Disclaimer are handled only while
            // the command is routed inside this window.
            CommandBinding cb = new CommandBinding(AppCommands.OK, OKExecuted, OKCanExecute);
            _view.CommandBindings.Add(cb);
            cb = new CommandBinding(AppCommands.Disclaimer, DisclaimerExecuted, DisclaimerCanExecute);
            _view.CommandBindings.Add(cb);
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
            _view.DialogResult = true;
            _view.Close();
        }

        /// <summary>
        /// DisclaimerCanExecute handler for Disclaimer button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void DisclaimerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// DisclaimerExecuted handler for Disclaimer button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void DisclaimerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Default 1 means the disclaimer counts as "show at startup" when no value has been
            // stored yet; any non-zero stored value reads as true.
            int showDisclaimer = Workspace.Instance.ReadSettings.ReadInt32("FirmwareManager\\Settings", "ShowDisclaimer", 1);
            ShowDisclaimerWindow(System.Convert.ToBoolean(showDisclaimer));
            e.Handled = true;
        }

        /// <summary>
        /// Shows the disclaimer modally with only an OK button, then stores the checkbox state
        /// however the dialog was closed; emergency exit clears the flag first, so it stores 0.
        /// </summary>
        private void ShowDisclaimerWindow(bool show)
        {
            Disclaimer disclaimer = new Disclaimer();
            // Owner must be set before ShowDialog so CenterOwner has a window to center on.
            disclaimer.Owner = _view;
            disclaimer.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DisclaimerModel model = new DisclaimerModel(disclaimer);
            model.AcceptText = Properties.Resources.TextOk;
            model.IsDeclineVisible = false;
            model.ShowDisclaimer = show;
            disclaimer.ShowDialog();

            // Convert.ToInt32 turns true/false into 1/0, the same encoding read back in
            // DisclaimerExecuted.
            int show2 = System.Convert.ToInt32(model.ShowDisclaimer);
            Workspace.Instance.WriteSettings.WriteInt32("FirmwareManager\\Settings", "ShowDisclaimer", show2);
        }

        /// <summary>
        /// Product version (MVVM).
        /// </summary>
        public string ProductVersion
        {
            get
            {
                // The product name is fixed here; only the version part comes from the assembly.
                string productName = "Firmware Manager";
                return string.Format("{0} {1}", productName, VersionProvider.GetAssemblyVersion());
            }
        }

        // Copyright text (MVVM).
        public string CopyrightText
        {
            get
            {
                return Properties.Resources.CopyrightText;
            }
        }

        /// <summary>
        /// Title (MVVM).
        /// </summary>
        public string Title
        {
            get
            {
                return Properties.Resources.AboutBoxTitle;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Members

        /// <summary>
        /// INotifyPropertyChanged event propagation (MVVM).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        private AboutBox _view;

        #endregion

    }
}
