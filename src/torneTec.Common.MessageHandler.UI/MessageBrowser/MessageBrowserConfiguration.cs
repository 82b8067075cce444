/*
 * Holds the message browser limits with built-in defaults. Read overrides each limit from a
 * settings section only when the value read is positive, so a missing key (read as 0) or a value
 * of zero or less keeps the default.
 */
using torneTec.Common.Configuration;

namespace torneTec.Common.MessageHandler.MessageBrowser
{
    internal class MessageBrowserConfiguration
    {
        internal MessageBrowserConfiguration()
        {
            MaximalMessageCount = 10000;
            KeptMessageCount = 5000;
            DeferScrollingLimit = int.MaxValue;
        }

        internal int MaximalMessageCount { get; set; }
        internal int KeptMessageCount { get; set; }
        internal int DeferScrollingLimit { get; set; }

        internal void Read(IReadSettingsGlobal reader, string section)
        {
            int value = reader.ReadInt32(section, "MaximalMessageCount", 0);
            if (value > 0)
            {
                MaximalMessageCount = value;
            }

            value = reader.ReadInt32(section, "KeptMessageCount", 0);
            if (value > 0)
            {
                KeptMessageCount = value;
            }

            // This check runs after both counts are read, so either setting can trigger it. For
            // example, configuring only MaximalMessageCount 3000 leaves the default 5000 as the
            // kept count, which then becomes 1500.
            if (KeptMessageCount >= MaximalMessageCount)
            {
                // shrink to maximal size by half when exceeded
                KeptMessageCount = MaximalMessageCount / 2;
            }

            value = reader.ReadInt32(section, "DeferScrollingLimit", 0);
            if (value > 0)
            {
                DeferScrollingLimit = value;
            }
        }
    }
}
