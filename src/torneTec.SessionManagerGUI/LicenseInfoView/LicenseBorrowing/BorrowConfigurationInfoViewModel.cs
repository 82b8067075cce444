using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerGUI.Mail;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing
{
    /// <summary>
    /// The licence borrowing configuration as the licence view edits it: server, mail, warning period and text,
    /// colours and the administrator's password, saved through the application's LicBorrowingConfiguration.
    /// </summary>
    public class BorrowConfigurationInfoViewModel : INotifyPropertyChanged
    {
        private static readonly Color DefaultDisplayColor = Colors.Black;
        private static readonly Color DefaultWarningColor = Colors.Orange;
        private static readonly Color DefaultExpiredColor = Colors.Red;

        private string serverAddress = string.Empty;
        private string serverPort = string.Empty;
        private string mailAddress = string.Empty;
        /// <summary>
        /// Fourteen days until a loaded configuration replaces it.
        /// </summary>
        private string warningDays = "14";
        private string warningText = string.Empty;
        private bool warningDisabled;
        private Color displayColor = DefaultDisplayColor;
        private Color warningColor = DefaultWarningColor;
        private Color expiredColor = DefaultExpiredColor;
        private string stateText = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ServerAddress { get => this.serverAddress; set => this.Set(ref this.serverAddress, value, nameof(ServerAddress)); }
        public string ServerPort { get => this.serverPort; set => this.Set(ref this.serverPort, value, nameof(ServerPort)); }
        public string MailAddress { get => this.mailAddress; set => this.Set(ref this.mailAddress, value, nameof(MailAddress)); }
        public string WarningDays { get => this.warningDays; set => this.Set(ref this.warningDays, value, nameof(WarningDays)); }
        public string WarningText { get => this.warningText; set => this.Set(ref this.warningText, value, nameof(WarningText)); }
        public bool WarningDisabled { get => this.warningDisabled; set => this.Set(ref this.warningDisabled, value, nameof(WarningDisabled)); }
        public Color DisplayColor { get => this.displayColor; set => this.Set(ref this.displayColor, value, nameof(DisplayColor)); }
        public Color WarningColor { get => this.warningColor; set => this.Set(ref this.warningColor, value, nameof(WarningColor)); }
        public Color ExpiredColor { get => this.expiredColor; set => this.Set(ref this.expiredColor, value, nameof(ExpiredColor)); }

        /// <summary>
        /// What the licence borrowing tab shown last says about itself.
        /// </summary>
        public string StateText { get => this.stateText; private set => this.Set(ref this.stateText, value, nameof(StateText)); }

        /// <summary>
        /// Read anew on each access. It is null when IsConfiguredForLicenseBorrowing never got the
        /// config folder, and then the methods below do nothing or return false.
        /// </summary>
        private static LicBorrowingConfiguration Config => ApplicationState.Instance.LicenseBorrowingConfig;

        internal void InitalizeFromConfig()
        {
            LicBorrowingConfiguration config = Config;
            if (config == null)
            {
                return;
            }
            // Each setter raises PropertyChanged only for a value that changed.
            this.ServerAddress = config.GetServerName();
            this.ServerPort = config.GetServerPort();
            this.MailAddress = config.GetMail();
            this.WarningDays = config.GetWarningDays();
            this.WarningText = config.GetExpNotification();
            this.WarningDisabled = config.IsWarningDisabled();
            this.DisplayColor = config.GetDisplayFgColor();
            this.WarningColor = config.GetWarningFgColor();
            this.ExpiredColor = config.GetExpiredFgColor();
        }

        internal bool IsAdminPassword(string password)
        {
            return Config != null && Config.IsAdminPassword(password);
        }

        /// <summary>
        /// A licence returned while its borrow period still runs is returned early.
        /// </summary>
        internal bool IsEarlyReturn(DateTime? startDate, bool isBorrowPeriodExpired)
        {
            // Example: a start date with the period not yet expired gives true. No start date
            // gives false.
            return startDate.HasValue && !isBorrowPeriodExpired;
        }

        /// <summary>
        /// Opens a mail to the administrator that lists the licences returned early.
        /// </summary>
        internal void PrepareEarlyReturnEmail(string returnedLicenses)
        {
            // Without an administrator address no mail is opened.
            if (string.IsNullOrWhiteSpace(this.MailAddress))
            {
                return;
            }
            MapiMailMessage mail = new MapiMailMessage { Subject = "Early return of borrowed licenses", Body = "The following licenses were returned early: " + returnedLicenses };
            mail.Recipients.Add(this.MailAddress);
            mail.ShowDialog();
        }

        /// <summary>
        /// The borrowing notifier shows the state anew.
        /// </summary>
        internal void EnableShowNotification()
        {
            // Nothing is launched while warnings are disabled.
            if (!this.WarningDisabled)
            {
                LicBorrowingNotifier.LaunchLicBorrowingNotifier();
            }
        }

        internal void ResetColorsToDefault()
        {
            // Changes only the view model. Nothing is stored until SaveSettings.
            this.DisplayColor = DefaultDisplayColor;
            this.WarningColor = DefaultWarningColor;
            this.ExpiredColor = DefaultExpiredColor;
        }

        internal bool SaveSettings()
        {
            // The modified colour is passed back unchanged from the configuration. Server, port,
            // mail and warning days are saved by SaveSecureSettings instead.
            return Config != null && Config.SaveSettings(this.DisplayColor, this.WarningColor, this.ExpiredColor, Config.GetModifiedFgColor(), this.WarningText, this.WarningDisabled);
        }

        /// <summary>
        /// Takes the server, port, mail and warning period entered when the port and the period are numbers.
        /// </summary>
        internal bool VerifyBeforeSaving(string serverAddress, string serverPort, string mail, string warningDays)
        {
            // The port must fit a ushort: "27000" passes, "70000" fails. The warning days may be
            // any int, even negative, and the mail is not checked.
            if (string.IsNullOrWhiteSpace(serverAddress) || !ushort.TryParse(serverPort, out ushort _) || !int.TryParse(warningDays, out int _))
            {
                MessageHandler.Instance.WriteToLogAndDisplay("Enter a server, a port number and a number of warning days.", Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                return false;
            }
            // The properties change only after all checks pass. The mail is kept untrimmed.
            this.ServerAddress = serverAddress.Trim();
            this.ServerPort = serverPort.Trim();
            this.MailAddress = mail;
            this.WarningDays = warningDays.Trim();
            return true;
        }

        internal bool SaveSecureSettings(out bool allRemotlyStored)
        {
            allRemotlyStored = false;
            if (Config == null)
            {
                return false;
            }
            // The second out value is discarded. The returned flag is both the result and
            // allRemotlyStored.
            allRemotlyStored = Config.SaveSecureSettings(this.ServerAddress, this.ServerPort, this.MailAddress, this.WarningDays, out bool _);
            return allRemotlyStored;
        }

        /// <summary>
        /// Changes the administrator's password: the old one must be right and the new one given twice.
        /// </summary>
        internal bool SavePassword(string oldPassword, string newPassword, string repeatedPassword)
        {
            // A null old password is compared as empty. A refusal is written to the log only, not
            // displayed.
            if (Config == null || !Config.IsPasswordIdentical(oldPassword ?? string.Empty) || newPassword != repeatedPassword)
            {
                MessageHandler.Instance.WriteToLog("License borrowing password not changed: the old password is wrong or the new ones differ.", true);
                return false;
            }
            return Config.SaveNewPassword(newPassword);
        }

        internal void SetBorrowingText()
        {
            // Uses the current address and port, so set those first.
            this.StateText = "Licenses that can be borrowed from " + this.ServerAddress + ":" + this.ServerPort + ".";
        }

        internal void SetBorrowStateText()
        {
            this.StateText = "Licenses borrowed by this computer.";
        }

        internal void SetServerStateText()
        {
            this.StateText = "Licenses in use on " + this.ServerAddress + ":" + this.ServerPort + ".";
        }

        internal void SetAdministrationText()
        {
            this.StateText = "License borrowing administration.";
        }

        internal string GetDefaultConfigFileFormat()
        {
            return Properties.Settings.Default.LicBorrowingConfigurationFileFormat;
        }

        internal void SetDefaultConfigFileFormatToXml()
        {
            // Saved to the user settings at once.
            Properties.Settings.Default.LicBorrowingConfigurationFileFormat = "xml";
            Properties.Settings.Default.Save();
        }

        internal void SetDefaultConfigFileFormatToIni()
        {
            Properties.Settings.Default.LicBorrowingConfigurationFileFormat = "ini";
            Properties.Settings.Default.Save();
        }

        internal bool ImportConfigFromIni(string path, out string message)
        {
            return this.Import(path, true, out message);
        }

        internal bool ImportConfigFromXml(string path, out string message)
        {
            return this.Import(path, false, out message);
        }

        internal bool ExportConfigAsXml(string path, out string message)
        {
            message = "License borrowing is not configured.";
            // When a configuration exists, its own message replaces this one.
            return Config != null && Config.ExportConfigAsXml(path, out message);
        }

        internal bool ExportConfigAsIni(string path, out string message)
        {
            message = "License borrowing is not configured.";
            return Config != null && Config.ExportConfigAsIni(path, out message);
        }

        private bool Import(string path, bool ini, out string message)
        {
            message = "License borrowing is not configured.";
            if (Config == null)
            {
                return false;
            }
            bool imported = ini ? Config.ImportConfigFromIni(path, out message) : Config.ImportConfigFromXml(path, out message);
            if (imported)
            {
                // The view model is reloaded only after a successful import.
                this.InitalizeFromConfig();
            }
            return imported;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            // Static Equals handles null fields and compares colours and bools by value.
            if (!Equals(field, value))
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
