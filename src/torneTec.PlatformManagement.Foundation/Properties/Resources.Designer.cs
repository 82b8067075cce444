namespace torneTec.PlatformManagement.Foundation.Properties
{
    /// <summary>The texts of the platform management's foundation (Resources.resx).</summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager => resourceMan ?? (resourceMan = new System.Resources.ResourceManager("torneTec.PlatformManagement.Foundation.Properties.Resources", typeof(Resources).Assembly));

        internal static System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>The identifier of a processor core's name, with the core's number: "Core{0}".</summary>
        internal static string NameOfCoreIdentifier => ResourceManager.GetString("NameOfCoreIdentifier", Culture);

        /// <summary>The part of an identifier that marks a processor core's name: "CORE".</summary>
        internal static string Identifier_ProcessorName_CORE => ResourceManager.GetString("Identifier_ProcessorName_CORE", Culture);

        /// <summary>The configuration key of a cluster member's platform name: "PlatformName".</summary>
        internal static string IDS_CONFIGURATION_TAG_NAME_PLATFORM => ResourceManager.GetString("IDS_CONFIGURATION_TAG_NAME_PLATFORM", Culture);

        /// <summary>The configuration key that marks a platform for the Wake-on-LAN call: "WakeOnLan".</summary>
        internal static string Identifier_WakeOnLan_ConfTag => ResourceManager.GetString("Identifier_WakeOnLan_ConfTag", Culture);
    }
}
