using System;
using System.ComponentModel;
using System.Configuration;
using torneTec.SessionManager.Licensing;

namespace torneTec.SessionManager
{
    /// <summary>
    /// The session manager's settings, read once from the application's configuration file
    /// (appSettings); a missing or unreadable value keeps its default.
    /// </summary>
    internal static class ApplicationSettings
    {
        internal static FirmCodeSupport FirmCodeSupport { get; } = Read("FirmCodeSupport", FirmCodeSupport.TornetecUfc);

        internal static bool UseDevelopWibuKeyId { get; } = Read("UseDevelopWibuKeyId", false);

        internal static bool DetermineTicketConstraintInfo { get; } = Read("DetermineTicketConstraintInfo", false);

        /// <summary>Seconds taken off the longest borrow period.</summary>
        internal static uint AutomaticBorrowTimeReduction { get; } = Read("AutomaticBorrowTimeReduction", 0u);

        /// <summary>Time-outs of the gateway calls, in milliseconds.</summary>
        internal static int GatewayCallShortTimeOut { get; } = Read("GatewayCallShortTimeOut", 30000);

        internal static int GatewayCallLongTimeOut { get; } = Read("GatewayCallLongTimeOut", 100000);

        internal static int GatewayCallTimeOutPerItem { get; } = Read("GatewayCallTimeOutPerItem", 10000);

        /// <summary>Zero keeps the JSON serializer's own limit.</summary>
        internal static int MaxJsonLength { get; } = Read("MaxJsonLength", 0);

        /// <summary>The most licences that one licence administration step handles.</summary>
        internal static int LicenseAdministrationMaxCount { get; } = Read("LicenseAdministrationMaxCount", 50);

        /// <summary>Offers LAN containers and the extended container creation to an administrator.</summary>
        internal static bool IsLicAdminModeEnabled { get; } = Read("IsLicAdminModeEnabled", false);

        internal static bool IsExtendedCmContainerCreationAllowed { get; } = Read("IsExtendedCmContainerCreationAllowed", false);

        /// <summary>Offers the borrow and return scenarios.</summary>
        internal static bool SupportBorrowing { get; } = Read("SupportBorrowing", true);

        /// <summary>Above a set size of licences, the user is told how long a step may take (minutes per set).</summary>
        internal static int EstimatedActivationDurationSetSize { get; } = Read("EstimatedActivationDurationSetSize", 10);

        internal static int EstimatedActivationDurationMinutesPerSet { get; } = Read("EstimatedActivationDurationMinutesPerSet", 2);

        internal static int EstimatedDeactivationDurationSetSize { get; } = Read("EstimatedDeactivationDurationSetSize", 10);

        internal static int EstimatedDeactivationDurationMinutesPerSet { get; } = Read("EstimatedDeactivationDurationMinutesPerSet", 2);

        internal static int EstimatedUpdateDurationSetSize { get; } = Read("EstimatedUpdateDurationSetSize", 10);

        internal static int EstimatedUpdateDurationMinutesPerSet { get; } = Read("EstimatedUpdateDurationMinutesPerSet", 2);

        /// <summary>Licences of these product codes are listed only when set.</summary>
        internal static bool ShowProductCodeWibuKeyId { get; } = Read("ShowProductCodeWibuKeyId", false);

        internal static bool ShowProductCodeProtectionOnly { get; } = Read("ShowProductCodeProtectionOnly", false);

        internal static bool ShowProductCodeTornetecContainer { get; } = Read("ShowProductCodeTornetecContainer", false);

        /// <summary>Offers to write the tickets of a report as XML files, and to read one back.</summary>
        internal static bool SerializeTickets { get; } = Read("SerializeTickets", false);

        internal static bool DeserializeTickets { get; } = Read("DeserializeTickets", false);

        /// <summary>How often a WibuKey ID migration is tried again.</summary>
        internal static int WibuKeyIdMigrationMaxCount { get; } = Read("WibuKeyIdMigrationMaxCount", 10);

        private static T Read<T>(string key, T defaultValue)
        {
            T value = defaultValue;
            try
            {
                string setting = ConfigurationManager.AppSettings[key];
                if (!string.IsNullOrEmpty(setting))
                {
                    value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(setting);
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ApplicationSettings), false, exception);
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(ApplicationSettings), $"Application setting for '{key}': '{value}'.");
            return value;
        }
    }
}
