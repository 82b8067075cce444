namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// The sections and keys of the user settings that platform management reads and writes.
    /// </summary>
    public static class PlatformManagementSettings
    {
        /// <summary>The section of the user-defined platform configuration.</summary>
        public const string SectionPlatformConfiguration = "PlatformConfiguration";

        /// <summary>The section of the recent hardware (key <see cref="KeyRecentHardware"/>).</summary>
        public const string SectionRecentHardware = "RecentHardware";

        public const string KeyRecentHardware = "Platforms";

        /// <summary>The section of the Wake-on-LAN call: where the magic packets go (keys <see cref="KeyWakeOnLanAddress"/>, <see cref="KeyWakeOnLanPort"/>).</summary>
        public const string SectionWakeOnLan = "WakeOnLan";

        public const string KeyWakeOnLanAddress = "Address";

        public const string KeyWakeOnLanPort = "Port";
    }
}
