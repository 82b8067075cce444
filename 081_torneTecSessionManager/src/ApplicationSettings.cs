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
