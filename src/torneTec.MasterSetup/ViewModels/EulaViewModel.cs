using torneTec.SetupGen.MasterSetup.Base;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// View model of the EULA page.
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class EulaViewModel : BaseViewModel, INotifyPropertyChanged
    {
        #region properties and fields

        /// <summary>
        /// Gets or sets the print command.
        /// </summary>
        /// <value>
        /// The print command.
        /// </value>
        public ICommand __PrintCommand { get; set; }

        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public ICommand __SaveCommand { get; set; }

        /// <summary>
        /// Gets or sets the rtf reload command.
        /// </summary>
        /// <value>
        /// The rtf reload command.
        /// </value>
        public ICommand __RtfReloadCommand { get; set; }

        /// <summary>
        /// Gets the eula agreement text.
        /// </summary>
        /// <value>
        /// The eula agreement text.
        /// </value>
        public string __EulaAgreementText { get; private set; }

        /// <summary>
        /// Gets the read file full path name.
        /// </summary>
        /// <value>
        /// The read file full path name.
        /// </value>
        public string ReadFileFullPathName { get; private set; }

        /// <summary>
        /// The document target name field of the eula page.
        /// </summary>
        private string __documentTargetName;

        /// <summary>
        /// Gets the document target name.
        /// </summary>
        /// <value>
        /// The document target name.
        /// </value>
        public string __DocumentTargetName
        {
            get
            {
                return this.__documentTargetName;
            }
            private set
            {
                if (this.__documentTargetName == value)
                {
                    return;
                }
                this.__documentTargetName = value;
                this.OnPropertyChanged("__DocumentTargetName");
            }
        }

        /// <summary>
        /// The next button tooltip.
        /// </summary>
        private string _nextButtonTooltip;

        /// <summary>
        /// Gets or sets the next button tooltip.
        /// </summary>
        /// <value>
        /// The next button tooltip.
        /// </value>
        public string __NextButtonTooltip
        {
            get
            {
                return this._nextButtonTooltip;
            }
            set
            {
                if (this._nextButtonTooltip == value)
                {
                    return;
                }
                this._nextButtonTooltip = value;
                this.OnPropertyChanged("__NextButtonTooltip");
            }
        }

        /// <summary>
        /// The eula print tooltip.
        /// </summary>
        private string _eulaPrintTooltip;

        /// <summary>
        /// Gets or sets the eula print tooltip.
        /// </summary>
        /// <value>
        /// The eula print tooltip.
        /// </value>
        public string __EulaPrintTooltip
        {
            get
            {
                return this._eulaPrintTooltip;
            }
            set
            {
                if (this._eulaPrintTooltip == value)
                {
                    return;
                }
                this._eulaPrintTooltip = value;
                this.OnPropertyChanged("__EulaPrintTooltip");
            }
        }

        /// <summary>
        /// The eula save tooltip.
        /// </summary>
        private string _eulaSaveTooltip;

        /// <summary>
        /// Gets or sets the eula save tooltip.
        /// </summary>
        /// <value>
        /// The eula save tooltip.
        /// </value>
        public string __EulaSaveTooltip
        {
            get
            {
                return this._eulaSaveTooltip;
            }
            set
            {
                if (this._eulaSaveTooltip == value)
                {
                    return;
                }
                this._eulaSaveTooltip = value;
                this.OnPropertyChanged("__EulaSaveTooltip");
            }
        }
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EulaViewModel"/> class.
        /// </summary>
        public EulaViewModel()
        {
            // The DVD id makes the suggested save name specific to the medium. For example, id 42
            // gives "torneTec_EULA_42.rtf".
            this.__DocumentTargetName = "torneTec_EULA_" +
                                        DialogConnector.Obj.DvdId + ".rtf";
            // The path is built by plain concatenation onto the base directory. FileInfo
            // normalises the doubled separator that appears when the base directory already ends
            // with one.
            FileInfo eulaRtfFileInfo = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + "\\Resources\\torneTec_EULA.rtf");
            this.ReadFileFullPathName = eulaRtfFileInfo.FullName;
            // The commands receive path strings at construction. Changing either property later
            // does not update commands that already exist.
            this.__PrintCommand = new PrintCommand(this.ReadFileFullPathName);
            // The target name must be assigned before this line, because the save command is given
            // its value at this point.
            this.__SaveCommand = new SaveCommand(this.ReadFileFullPathName, this.__DocumentTargetName);
            // The reload command takes the FileInfo object itself rather than the path string.
            this.__RtfReloadCommand = new ReloadCommand(eulaRtfFileInfo);
            this.__EulaAgreementText = Resources.EulaAgreementText;
            this.__NextButtonTooltip = Resources.Agree_to_the_license_informations_to_proceed;
            this.__EulaPrintTooltip = Resources.Click_to_print_the_eula;
            this.__EulaSaveTooltip = Resources.Click_to_save_the_eula;
        }
        #endregion
    }
}
