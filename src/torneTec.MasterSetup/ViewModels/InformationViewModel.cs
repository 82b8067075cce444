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
    /// View model of the information page.
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class InformationViewModel : BaseViewModel, INotifyPropertyChanged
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
        /// Gets the read file full path name.
        /// </summary>
        /// <value>
        /// The read file full path name.
        /// </value>
        public string ReadFileFullPathName { get; private set; }

        /// <summary>
        /// The document target name field of the information page.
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
        /// The information first comment field of the information page.
        /// </summary>
        private string _informationFirstComment;

        /// <summary>
        /// Gets or sets the information first comment.
        /// </summary>
        /// <value>
        /// The information first comment.
        /// </value>
        public string __InformationFirstComment
        {
            get
            {
                return this._informationFirstComment;
            }
            set
            {
                if (this._informationFirstComment == value)
                {
                    return;
                }
                this._informationFirstComment = value;
                this.OnPropertyChanged("__InformationFirstComment");
            }
        }

        /// <summary>
        /// The information first comment text field of the information page.
        /// </summary>
        private string _informationFirstCommentText;

        /// <summary>
        /// Gets or sets the information first comment text.
        /// </summary>
        /// <value>
        /// The information first comment text.
        /// </value>
        public string __InformationFirstCommentText
        {
            get
            {
                return this._informationFirstCommentText;
            }
            set
            {
                if (this._informationFirstCommentText == value)
                {
                    return;
                }
                this._informationFirstCommentText = value;
                this.OnPropertyChanged("__InformationFirstCommentText");
            }
        }

        /// <summary>
        /// The information second comment fieldof the information page.
        /// </summary>
        private string _informationSecondComment;

        /// <summary>
        /// Gets or sets the information second comment.
        /// </summary>
        /// <value>
        /// The information second comment.
        /// </value>
        public string __InformationSecondComment
        {
            get
            {
                return this._informationSecondComment;
            }
            set
            {
                if (this._informationSecondComment == value)
                {
                    return;
                }
                this._informationSecondComment = value;
                this.OnPropertyChanged("__InformationSecondComment");
            }
        }

        /// <summary>
        /// The information second comment text field of the nstallation information page.
        /// </summary>
        private string _informationSecondCommentText;

        /// <summary>
        /// Gets or sets the information second comment text.
        /// </summary>
        /// <value>
        /// The information second comment text.
        /// </value>
        public string __InformationSecondCommentText
        {
            get
            {
                return this._informationSecondCommentText;
            }
            set
            {
                if (this._informationSecondCommentText == value)
                {
                    return;
                }
                this._informationSecondCommentText = value;
                this.OnPropertyChanged("__InformationSecondCommentText");
            }
        }

        /// <summary>
        /// The information print tooltip field of the information page.
        /// </summary>
        private string _informationPrintTooltip;

        /// <summary>
        /// Gets or sets the information print tooltip.
        /// </summary>
        /// <value>
        /// The information print tooltip.
        /// </value>
        public string __InformationPrintTooltip
        {
            get
            {
                return this._informationPrintTooltip;
            }
            set
            {
                if (this._informationPrintTooltip == value)
                {
                    return;
                }
                this._informationPrintTooltip = value;
                // The property name string must match exactly for the tooltip binding to update.
                OnPropertyChanged("__InformationPrintTooltip");
            }
        }

        /// <summary>
        /// The information save tooltip field of the information page.
        /// </summary>
        private string _informationSaveTooltip;

        /// <summary>
        /// Gets or sets the information save tooltip.
        /// </summary>
        /// <value>
        /// The information save tooltip.
        /// </value>
        public string __InformationSaveTooltip
        {
            get
            {
                return this._informationSaveTooltip;
            }
            set
            {
                if (this._informationSaveTooltip == value)
                {
                    return;
                }
                this._informationSaveTooltip = value;
                OnPropertyChanged("__InformationSaveTooltip");
            }
        }

        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationViewModel"/> class.
        /// </summary>
        public InformationViewModel()
        {
            // The DVD id goes into the suggested file name. For example, id 42 gives
            // "torneTec_Information_42.rtf".
            this.__DocumentTargetName = "torneTec_Information_" +
                                        DialogConnector.Obj.DvdId + ".rtf";

            // The readme is resolved against the application base directory, not the current
            // working directory, so it is found no matter where setup was launched from.
            FileInfo readmeRtfFileInfo = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + "\\Resources\\Readme.rtf");
            this.ReadFileFullPathName = readmeRtfFileInfo.FullName;
            // Printing and saving both read the same resolved full path as the reload command's
            // FileInfo, so all three act on one file.
            this.__PrintCommand = new PrintCommand(this.ReadFileFullPathName);
            // The target name is only a suggested file name. The source path is the file that is
            // actually read when saving.
            this.__SaveCommand = new SaveCommand(this.ReadFileFullPathName, this.__DocumentTargetName);
            this.__RtfReloadCommand = new ReloadCommand(readmeRtfFileInfo);
            // Each note is split into a heading and an explanatory text, and both come from
            // localized resources.
            this.__InformationFirstComment = Resources.Disable_software_like_windows_defender__firewalls_or_anti_virus_software;
            this.__InformationFirstCommentText = Resources.Make_sure_that_the_installation_is_not_blocked_by_system_protection_software;
            this.__InformationSecondComment = Resources.Disable_all_power_saving_states_during_installation;
            this.__InformationSecondCommentText = Resources.The_installation_process_must_not_be_interrupted_by_your_host_PC_activating_a_power_saving_state;
            this.__InformationPrintTooltip = Resources.Click_to_print_the_informations;
            this.__InformationSaveTooltip = Resources.Click_to_save_the_informations;
        }
        #endregion
    }
}
