/*
 * Holds the welcome page's state as bindable values: whether each of the four action buttons is
 * enabled, each button's tool tip, and a hint with its visibility. Every setter compares the new
 * value with the stored one and raises change notification only when they differ. The page can
 * therefore set them all again on each visit without needless updates. Nothing here decides the
 * values themselves.
 */
using System.ComponentModel;
using System.Windows;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// Welcome step: which of install, modify, repair and remove the session's state allows (the
    /// page sets them), with their tool tips, and a hint.
    /// </summary>
    public class WelcomeViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// False until set, so all four buttons start disabled.
        /// </summary>
        private bool _installButtonEnabled;

        public bool __InstallButtonEnabled
        {
            get { return _installButtonEnabled; }
            set
            {
                // Static Equals compares the boxed bools by value, so writing the same state again
                // raises nothing.
                if (Equals(_installButtonEnabled, value)) return;
                _installButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null until set; null and the empty string count as different, so a change between them
        /// notifies.
        /// </summary>
        private string _installButtonTooltip;

        public string __InstallButtonTooltip
        {
            get { return _installButtonTooltip; }
            set
            {
                // Strings are compared by their text, not by reference.
                if (Equals(_installButtonTooltip, value)) return;
                _installButtonTooltip = value;
                OnPropertyChanged();
            }
        }

        private bool _modifyButtonEnabled;

        public bool __ModifyButtonEnabled
        {
            get { return _modifyButtonEnabled; }
            set
            {
                if (Equals(_modifyButtonEnabled, value)) return;
                _modifyButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        private string _modifyButtonTooltip;

        public string __ModifyButtonTooltip
        {
            get { return _modifyButtonTooltip; }
            set
            {
                if (Equals(_modifyButtonTooltip, value)) return;
                _modifyButtonTooltip = value;
                OnPropertyChanged();
            }
        }

        private bool _repairButtonEnabled;

        public bool __RepairButtonEnabled
        {
            get { return _repairButtonEnabled; }
            set
            {
                if (Equals(_repairButtonEnabled, value)) return;
                _repairButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        private string _repairButtonTooltip;

        public string __RepairButtonTooltip
        {
            get { return _repairButtonTooltip; }
            set
            {
                if (Equals(_repairButtonTooltip, value)) return;
                _repairButtonTooltip = value;
                OnPropertyChanged();
            }
        }

        private bool _uninstallButtonEnabled;

        public bool __UninstallButtonEnabled
        {
            get { return _uninstallButtonEnabled; }
            set
            {
                if (Equals(_uninstallButtonEnabled, value)) return;
                _uninstallButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Nothing here ties a tool tip to its button's enabled flag; each is set on its own.
        /// </summary>
        private string _uninstallButtonTooltip;

        public string __UninstallButtonTooltip
        {
            get { return _uninstallButtonTooltip; }
            set
            {
                if (Equals(_uninstallButtonTooltip, value)) return;
                _uninstallButtonTooltip = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting the hint text does not show it; __HintVisibility must be set separately.
        /// </summary>
        private string _welcomeHint;

        public string __WelcomeHint
        {
            get { return _welcomeHint; }
            set
            {
                if (Equals(_welcomeHint, value)) return;
                _welcomeHint = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Collapsed by default, so no hint shows until the visibility is set to Visible.
        /// </summary>
        private Visibility _hintVisibility = Visibility.Collapsed;

        public Visibility __HintVisibility
        {
            get { return _hintVisibility; }
            set
            {
                if (Equals(_hintVisibility, value)) return;
                _hintVisibility = value;
                OnPropertyChanged();
            }
        }
    }
}
