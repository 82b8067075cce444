using System;
using System.Configuration;

using torneTec.SessionManager;

namespace torneTec.InstallationManager.ServiceHost
{
    /// <summary>
    /// Provides static global application settings.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Static constructor to initialize the local settings data specified by the user.
        /// </summary>
        static ApplicationSettings()
        {
            // set defaults
            ArchiveDecryptionTimeOutMinutes = 20;

            // override from config file
            try
            {
                string key = "ArchiveDecryptionTimeOutMinutes";
                string setting = ConfigurationManager.AppSettings[key];
                // A missing, non-numeric or negative value keeps the default of 20 minutes. Zero
                // is accepted.
                if (!string.IsNullOrEmpty(setting) && !string.IsNullOrEmpty(setting) && int.TryParse(setting, out int value))
                {
                    if (0 <= value)
                    {
                        ArchiveDecryptionTimeOutMinutes = value;
                    }
                }
            }
            catch (Exception exception)
            {
                // A configuration read failure is logged and the default is kept. The type
                // initializer does not throw here.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ApplicationSettings), false, exception);
            }
            // This entry is written on every first use of the class, whether or not the config
            // overrode the value.
            SessionManagerLogging.WriteInfoLogEntry(typeof(ApplicationSettings), $"Application setting for  '{nameof(ArchiveDecryptionTimeOutMinutes)}': '{ArchiveDecryptionTimeOutMinutes}'.");

            // override from config file
            try
            {
                string key = "ArchiveDecryptionTimeOutSeconds";
                string setting = ConfigurationManager.AppSettings[key];
                if (!string.IsNullOrEmpty(setting) && !string.IsNullOrEmpty(setting) && int.TryParse(setting, out int value))
                {
                    // Zero or negative values are ignored, so the value stays 0 unless a positive
                    // number is configured. Example: with 20 minutes and 90 seconds, the timeout
                    // becomes 21 minutes 30 seconds.
                    if (0 < value)
                    {
                        ArchiveDecryptionTimeOutSeconds = value;
                    }
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ApplicationSettings), false, exception);
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(ApplicationSettings), $"Application setting for  '{nameof(ArchiveDecryptionTimeOutSeconds)}': '{ArchiveDecryptionTimeOutSeconds}'.");
        }

        /// <summary>
        /// Gets the value of the application setting 'ArchiveDecryptionTimeOutSeconds' from the config file or the default one if no config file setting could be found.
        /// </summary>
        internal static int ArchiveDecryptionTimeOutSeconds { get; }

        /// <summary>
        /// Gets the value of the application setting 'ArchiveDecryptionTimeOutMinutes' from the config file or the default one if no config file setting could be found.
        /// </summary>
        internal static int ArchiveDecryptionTimeOutMinutes { get; }
    }
}
