/*
 * Wraps one license-borrowing configuration accessor and turns its string-valued settings into
 * typed values for the GUI: colors, warning days, server, mail and the administrator password.
 * Initialize must run first. It replaces the accessor created by the constructor, loads it, and
 * sets IsValid from both the load result and the accessor's own validity. Getters read straight
 * from the accessor. The Save methods write new values into it, persist them with Save, and log
 * the reason on failure. Colors are stored as four decimal channel strings, written by
 * SaveSettings and read back through ArgbToColor.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    internal class LicBorrowingConfiguration
    {
        /// <summary>
        /// Factory for accessors, kept so that Initialize can create a fresh accessor each time it
        /// runs.
        /// </summary>
        private LicBConfigManager.LicenseBorrowingConfigManager lbcm = new LicBConfigManager.LicenseBorrowingConfigManager();
        /// <summary>
        /// Current accessor, shared by every getter and save method. It is replaced on each
        /// Initialize, so a reference taken earlier from ConfigAccessor points at the old object.
        /// </summary>
        private LicBConfigManager.ILicBConfigurationAccessor configAcc;

        internal LicBorrowingConfiguration()
        {
            // Stays false until an Initialize call both loads the settings and finds them valid.
            IsValid = false;
            configAcc = lbcm.CreateConfigAccessor();
        }

        internal void Initialize()
        {
            try
            {
                // A new accessor is created before loading, so values set in memory on the
                // previous accessor are discarded on every Initialize.
                configAcc = lbcm.CreateConfigAccessor();

                string invalidReason;
                bool loaded = configAcc.Load(out invalidReason);

                // The non-short-circuit &= reads IsValid even when Load failed. IsValid ends true
                // only when Load returned true and the accessor also reports itself valid.
                loaded &= configAcc.IsValid;

                IsValid = loaded;

                if (!IsValid)
                {
                    UserMessages.MessageHandler.Instance.WriteToLog("License Borrowing Configuration not initialized for the following reason: " + invalidReason, false);
                }
            }
            catch (Exception ex)
            {
                // An exception while creating or loading leaves IsValid false and is logged, not
                // rethrown to the caller.
                UserMessages.MessageHandler.Instance.WriteExceptionToLog("Failed reading license borrowing config.", ex, true);
                IsValid = false;
            }
        }

        internal bool IsValid { get; private set; }
        public LicBConfigManager.ILicBConfigurationAccessor ConfigAccessor { get { return configAcc; } }

        internal string GetServerName()
        {
            return configAcc.ServerAddress;
        }

        internal string GetServerPort()
        {
            return configAcc.ServerPort;
        }

        internal Color GetExpiredFgColor()
        {
            return ArgbToColor(configAcc.ExpiredColorAlpha, configAcc.ExpiredColorRed, configAcc.ExpiredColorGreen, configAcc.ExpiredColorBlue);
        }

        internal string GetWarningDays()
        {
            return configAcc.WarningPeriod;
        }

        internal Color GetWarningFgColor()
        {
            return ArgbToColor(configAcc.WarningColorAlpha, configAcc.WarningColorRed, configAcc.WarningColorGreen, configAcc.WarningColorBlue);
        }

        internal Color GetDisplayFgColor()
        {
            return ArgbToColor(configAcc.DisplayColorAlpha, configAcc.DisplayColorRed, configAcc.DisplayColorGreen, configAcc.DisplayColorBlue);
        }

        internal bool IsPasswordIdentical(string oldPassword)
        {
            // string.Equals(string) is an ordinal, case-sensitive comparison against the stored
            // password.
            return configAcc.Password.Equals(oldPassword);
        }

        internal bool SaveNewPassword(string newPassword)
        {
            bool ret = false;
            try
            {
                // The new password is set on the accessor before saving. If Save fails or throws,
                // it still remains in memory, so GetPassword and the password checks return it
                // until the next Initialize.
                configAcc.Password = newPassword;
                string failureReason;
                if (!configAcc.Save(out failureReason))
                {
                    UserMessages.MessageHandler.Instance.WriteToLog("Failed to save LicB configuration for the following reason: " + failureReason, true);
                    return ret;
                }

                UserMessages.MessageHandler.Instance.WriteToLog("License borrowing administrator password changed.", false);
                ret = true;
            }
            catch (Exception ex)
            {
                UserMessages.MessageHandler.Instance.WriteExceptionToLog("Failed saving password. Canceled password change.", ex, true);
            }

            return ret;
        }

        /// <summary>
        /// Builds a Color only when all four strings parse as bytes 0 to 255; otherwise it returns
        /// opaque black.
        /// </summary>
        public Color ArgbToColor(string a, string r, string g, string b)
        {
            byte ai, ri, gi, bi;

            bool parseOK = true;
            // Because &= evaluates every TryParse, all four channels are attempted. A single
            // failure, such as a value above 255 or non-numeric text, makes parseOK false.
            parseOK &= byte.TryParse(a, out ai);
            parseOK &= byte.TryParse(r, out ri);
            parseOK &= byte.TryParse(g, out gi);
            parseOK &= byte.TryParse(b, out bi);

            Color ret = new Color();
            if (parseOK)
            {
                ret.A = ai;
                ret.R = ri;
                ret.G = gi;
                ret.B = bi;
            }
            else
            {
                // Example: ("255","300","0","0") fails on 300 and yields A=255, R=G=B=0. The three
                // channels that did parse are discarded.
                ret.A = 255;
                ret.R = 0;
                ret.G = 0;
                ret.B = 0;
            }

            return ret;
        }

        /// <summary>
        /// Writes each color as four decimal channel strings (for example, R=16 becomes "16"),
        /// which ArgbToColor parses back. Everything is persisted with a single Save call. The
        /// values stay in the accessor even when Save returns false.
        /// </summary>
        internal bool SaveSettings(Color displayColor, Color warningColor, Color expiredColor, Color modifiedColor, string notificationText, bool warningDisabled)
        {
            configAcc.DisplayColorRed = displayColor.R.ToString();
            configAcc.DisplayColorGreen = displayColor.G.ToString();
            configAcc.DisplayColorBlue = displayColor.B.ToString();
            configAcc.DisplayColorAlpha = displayColor.A.ToString();

            configAcc.WarningColorRed = warningColor.R.ToString();
            configAcc.WarningColorGreen = warningColor.G.ToString();
            configAcc.WarningColorBlue = warningColor.B.ToString();
            configAcc.WarningColorAlpha = warningColor.A.ToString();

            configAcc.ExpiredColorRed = expiredColor.R.ToString();
            configAcc.ExpiredColorGreen = expiredColor.G.ToString();
            configAcc.ExpiredColorBlue = expiredColor.B.ToString();
            configAcc.ExpiredColorAlpha = expiredColor.A.ToString();

            configAcc.ModifiedColorRed = modifiedColor.R.ToString();
            configAcc.ModifiedColorGreen = modifiedColor.G.ToString();
            configAcc.ModifiedColorBlue = modifiedColor.B.ToString();
            configAcc.ModifiedColorAlpha = modifiedColor.A.ToString();

            configAcc.NotificationText = notificationText;
            configAcc.WarningDisabled = warningDisabled;

            string failureReason;
            bool ret = configAcc.Save(out failureReason);
            if (!ret)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("Failed to save LicB color configuration for the following reason: " + failureReason, true);
            }

            return ret;
        }

        internal bool SaveSecureSettings(string serverAddress, string serverPort, string mail, string warningPeriod, out bool serverModified)
        {
            bool ret = false;

            serverModified = false;
            // These comparisons run before the assignments below because the log lines need the
            // old values. Only an address or port difference sets serverModified; mail and
            // warning-period changes are just logged.
            if (serverAddress != configAcc.ServerAddress)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("LicB server name modified: old: " + configAcc.ServerAddress + " new: " + serverAddress, false);
                serverModified = true;
            }

            if (serverPort != configAcc.ServerPort)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("LicB server port modified: old: " + configAcc.ServerPort + " new: " + serverPort, false);
                serverModified = true;
            }

            if (mail != configAcc.Mail)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("LicB mail modified: old: " + configAcc.Mail + " new: " + mail, false);
            }

            if (warningPeriod != configAcc.WarningPeriod)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("LicB warning period modified: old: " + configAcc.WarningPeriod + " new: " + warningPeriod, false);
            }

            // All four values are written and saved even when none of them changed.
            configAcc.ServerAddress = serverAddress;
            configAcc.ServerPort = serverPort;
            configAcc.Mail = mail;
            configAcc.WarningPeriod = warningPeriod;

            string failureReason;
            ret = configAcc.Save(out failureReason);
            if (!ret)
            {
                UserMessages.MessageHandler.Instance.WriteToLog("Failed to save LicB color configuration for the following reason: " + failureReason, true);
            }

            return ret;
        }

        /// <summary>
        /// Compares against the stored flag, so the answer is meaningful only before SaveSettings
        /// writes the new value.
        /// </summary>
        internal bool WarningDisableChanged(bool warningDisabled)
        {
            return configAcc.WarningDisabled != warningDisabled;
        }

        internal bool IsAdminPassword(string login)
        {
            // String == is an ordinal, case-sensitive comparison that returns false rather than
            // throwing when either side is null.
            return configAcc.Password == login;
        }

        internal string GetPassword()
        {
            return configAcc.Password;
        }

        internal string GetMail()
        {
            return configAcc.Mail;
        }

        internal Color GetModifiedFgColor()
        {
            return ArgbToColor(configAcc.ModifiedColorAlpha, configAcc.ModifiedColorRed, configAcc.ModifiedColorGreen, configAcc.ModifiedColorBlue);
        }

        internal bool IsWarningDisabled()
        {
            return configAcc.WarningDisabled;
        }

        internal string GetExpNotification()
        {
            return configAcc.NotificationText;
        }

        internal bool ImportConfigFromIni(string path, out string message)
        {
            // Import and export delegate entirely to the accessor, which supplies both the success
            // flag and the message text.
            return configAcc.ImportIniFile(path, out message);
        }

        internal bool ImportConfigFromXml(string path, out string message)
        {
            return configAcc.ImportXmlFile(path, out message);
        }

        internal bool ExportConfigAsXml(string path, out string message)
        {
            return configAcc.ExportXmlFile(path, out message);
        }

        internal bool ExportConfigAsIni(string path, out string message)
        {
            return configAcc.ExportIniFile(path, out message);
        }

        /// <summary>
        /// Example: a stored period of "30" returns 30. Text that does not parse as Int32, such as
        /// "two weeks" or an out-of-range number, is logged and replaced by 14.
        /// </summary>
        internal int GetWarningDaysAsInt()
        {
            int warningDays;

            if (Int32.TryParse(configAcc.WarningPeriod, out warningDays))
            {
                return warningDays;
            }
            else
            {
                UserMessages.MessageHandler.Instance.WriteToLog("Failed parsing integer value; using factory default instead: int value: " + configAcc.WarningPeriod, true);
                return 14;
            }
        }
    }
}
