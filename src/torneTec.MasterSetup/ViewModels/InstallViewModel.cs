using torneTec.SetupGen.MasterSetup.Base;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using System;
using System.Windows;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// View model of the install page.
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class InstallViewModel : BaseViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        #region properties and fields

        /// <summary>
        /// Gets the Singleton instance of the install view model for static access.
        /// </summary>
        /// <value>The Singleton instance of the <see cref="InstallViewModel"/>.</value>
        public static InstallViewModel Obj { get; private set; }
        #region read only properties

        /// <summary>
        /// Gets the URL command.
        /// </summary>
        /// <value>
        /// The URL command.
        /// </value>
        public ICommand __UrlCommand { get; private set; }

        /// <summary>
        /// Gets the install news URL.
        /// </summary>
        /// <value>
        /// The install news URL.
        /// </value>
        public String __InstallNewsUrl { get; private set; }

        /// <summary>
        /// Gets the install news button title.
        /// </summary>
        /// <value>
        /// The install news button title.
        /// </value>
        public String __InstallNewsButtonTitle { get; private set; }

        /// <summary>
        /// Gets the install news button subtitle.
        /// </summary>
        /// <value>
        /// The install news button subtitle.
        /// </value>
        public String __InstallNewsButtonSubtitle { get; private set; }
        #endregion
        #region visibility

        /// <summary>
        /// The description field of the install page.
        /// </summary>
        private String _installText = String.Empty;

        /// <summary>
        /// Gets or sets the install text.
        /// </summary>
        /// <value>
        /// The install text.
        /// </value>
        public String __InstallText
        {
            get
            {
                return this._installText;
            }
            set
            {
                // The equality check skips the event when a value is reassigned unchanged, so
                // bindings do not refresh needlessly.
                if (this._installText == value)
                {
                    return;
                }
                this._installText = value;
                // The string passed here must match the property name exactly, or WPF bindings
                // never see the change.
                this.OnPropertyChanged("__InstallText");
            }
        }

        /// <summary>
        /// The description fields visibility of the install page.
        /// </summary>
        private Visibility _installTextVisible;

        /// <summary>
        /// Gets or sets the install text visible.
        /// </summary>
        /// <value>
        /// The install text visible.
        /// </value>
        public Visibility __InstallTextVisible
        {
            get
            {
                return this._installTextVisible;
            }
            set
            {
                if (this._installTextVisible == value)
                {
                    return;
                }
                this._installTextVisible = value;
                this.OnPropertyChanged("__InstallTextVisible");
            }
        }

        /// <summary>
        /// The install aborted message of the install page.
        /// </summary>
        private String _installAbortedMessage = String.Empty;

        /// <summary>
        /// Gets or sets the install aborted message.
        /// </summary>
        /// <value>
        /// The install aborted message.
        /// </value>
        public String __InstallAbortedMessage
        {
            get
            {
                return this._installAbortedMessage;
            }
            set
            {
                if (this._installAbortedMessage == value)
                {
                    return;
                }
                this._installAbortedMessage = value;
                this.OnPropertyChanged("__InstallAbortedMessage");
            }
        }

        /// <summary>
        /// The install aborted message visibility of the install page.
        /// </summary>
        private Visibility _installAbortedMessageVisible = Visibility.Collapsed;

        /// <summary>
        /// Gets or sets the install aborted message visible.
        /// </summary>
        /// <value>
        /// The install aborted message visible.
        /// </value>
        public Visibility __InstallAbortedMessageVisible
        {
            get
            {
                return this._installAbortedMessageVisible;
            }
            set
            {
                if (this._installAbortedMessageVisible == value)
                {
                    return;
                }
                this._installAbortedMessageVisible = value;
                this.OnPropertyChanged("__InstallAbortedMessageVisible");
            }
        }
        #endregion
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallViewModel"/> class.
        /// </summary>
        public InstallViewModel()
        {
            Obj = this;
            // The news link command and the close command are created once here, and their getters
            // are private set.
            this.__UrlCommand = new UrlCommand();
            // The command bound to the page and the one on the main window's close button are two
            // separate instances built with the same arguments.
            this.__CloseCommand = new CloseButtonCommand(true, false);
            this.__InstallNewsUrl = Resources.InstallNewsUrl;
            // The plural item name fills the title's placeholder, so DialogConnector.Obj must be
            // initialised before this constructor runs, or string.Format gets no value.
            this.__InstallNewsButtonTitle = string.Format(Resources.InstallNewsButtonTitle, DialogConnector.Obj.ItemNamePlural);
            this.__InstallNewsButtonSubtitle = Resources.InstallNewsButtonSubtitle;
            // The initial text comes from the Starting resource. Because it differs from the empty
            // default, the setter raises one change notification.
            this.__InstallText = Resources.Starting;
            // This replaces the close button's command on the shared main window while this page
            // is being constructed.
            MainWindow.CloseButton.Command = new CloseButtonCommand(true, false);
        }
        #endregion
    }
}
