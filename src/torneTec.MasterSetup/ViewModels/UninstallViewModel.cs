/*
 * View model for the uninstall progress page. It sets the starting text, a news button whose title
 * is formatted with DialogConnector.Obj.ItemNamePlural, URL and close commands, and an aborted
 * message that starts hidden. Each construction publishes the instance through the static Obj and
 * replaces the command of MainWindow.CloseButton.
 */
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    public class UninstallViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The instance constructed most recently; each new instance overwrites it.
        /// </summary>
        public static UninstallViewModel Obj { get; private set; }

        #region Properties

        public ICommand __UrlCommand { get; private set; }

        private string _installText = string.Empty;
        public string __InstallText
        {
            get { return _installText; }
            set
            {
                if (_installText == value) return;
                _installText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only in the constructor, and its setter raises no change notification; the same
        /// holds for the two button texts below.
        /// </summary>
        public string __InstallNewsUrl { get; private set; }

        public string __InstallNewsButtonTitle { get; private set; }

        public string __InstallNewsButtonSubtitle { get; private set; }

        /// <summary>
        /// Starts at Visibility.Visible, the enum's default value, while the aborted message below
        /// starts collapsed.
        /// </summary>
        private Visibility _installTextVisible;
        public Visibility __InstallTextVisible
        {
            get { return _installTextVisible; }
            set
            {
                if (_installTextVisible == value) return;
                _installTextVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hides the base class's __CloseCommand; bindings to this type get the one set in the
        /// constructor.
        /// </summary>
        public ICommand __CloseCommand { get; private set; }

        private string _installAbortedMessage = string.Empty;
        public string __InstallAbortedMessage
        {
            get { return _installAbortedMessage; }
            set
            {
                if (_installAbortedMessage == value) return;
                _installAbortedMessage = value;
                OnPropertyChanged();
            }
        }

        private Visibility _installAbortedMessageVisible = Visibility.Collapsed;
        public Visibility __InstallAbortedMessageVisible
        {
            get { return _installAbortedMessageVisible; }
            set
            {
                if (_installAbortedMessageVisible == value) return;
                _installAbortedMessageVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Ctor

        public UninstallViewModel()
        {
            Obj = this;
            __UrlCommand = new UrlCommand();
            __CloseCommand = new CloseButtonCommand(true);
            __InstallNewsUrl = Resources.InstallNewsUrl;
            // ItemNamePlural is the format argument of the uninstall title; the subtitle below is
            // used as it stands.
            __InstallNewsButtonTitle = string.Format(Resources.UninstallNewsButtonTitle, DialogConnector.Obj.ItemNamePlural);
            __InstallNewsButtonSubtitle = Resources.InstallNewsButtonSubtitle;

            //set close button to do-nothing to avoid blank dialog issue (workaround with guarded dialog)
            __InstallText = Resources.Starting;
            // The window's close button gets its own CloseButtonCommand(true), separate from the
            // instance held in __CloseCommand.
            MainWindow.CloseButton.Command = new CloseButtonCommand(true);
        }

        #endregion Ctor
    }
}
