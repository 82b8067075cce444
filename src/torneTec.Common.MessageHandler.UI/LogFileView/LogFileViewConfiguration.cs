/*
 * Holds two message-count limits for the log file view. The constructor sets defaults, and Read
 * overwrites each limit from a settings section only when the stored value is positive.
 */
namespace torneTec.Common.MessageHandler.LogFileView
{
    /// <summary>
    /// Internal configuration object, currently defining some required threshold values.
    /// </summary>
    internal class LogFileViewConfiguration
    {
        internal LogFileViewConfiguration()
        {
            // Set some defaults.
            MaximalObservedMessageCount = 1000 * 1000 * 10;
            MaximalPendingObservedMessageCount = 200 * 1000;
        }

        internal int MaximalObservedMessageCount { get; set; }
        internal int MaximalPendingObservedMessageCount { get; set; }

        internal void Read(torneTec.Common.Configuration.IReadSettingsGlobal reader, string section)
        {
            // The fallback of 0 means a missing key is skipped and the current value is kept, as
            // happens for zero or negative settings.
            int value = reader.ReadInt32(section, "MaximalObservedMessageCount", 0);
            if (value > 0)
            {
                MaximalObservedMessageCount = value;
            }

            value = reader.ReadInt32(section, "MaximalPendingObservedMessageCount", 0);
            if (value > 0)
            {
                MaximalPendingObservedMessageCount = value;
            }
        }
    }
}
