namespace torneTec.PlatformManagement.PHSPlatforms.Properties
{
    /// <summary>
    /// The strings of the PHS platforms' resources (Resources.resx): the sub module number of
    /// their messages, each board's node types (PlatformNodes), type names and file filters.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager => resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("torneTec.PlatformManagement.PHSPlatforms.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string DS_SUBMODUL => ResourceManager.GetString("DS_SUBMODUL", Culture);

        internal static string DS1005PlatformNodes => ResourceManager.GetString("DS1005PlatformNodes", Culture);

        internal static string DS1006PlatformNodes => ResourceManager.GetString("DS1006PlatformNodes", Culture);

        internal static string DS1104PlatformNodes => ResourceManager.GetString("DS1104PlatformNodes", Culture);

        internal static string DS1401PlatformNodes => ResourceManager.GetString("DS1401PlatformNodes", Culture);

        internal static string DS1005PlatformTypeString => ResourceManager.GetString("DS1005PlatformTypeString", Culture);

        internal static string DS1006PlatformTypeString => ResourceManager.GetString("DS1006PlatformTypeString", Culture);

        internal static string DS1104PlatformTypeString => ResourceManager.GetString("DS1104PlatformTypeString", Culture);

        internal static string DS1401PlatformTypeString => ResourceManager.GetString("DS1401PlatformTypeString", Culture);

        internal static string FileFilterDS1006 => ResourceManager.GetString("FileFilterDS1006", Culture);

        internal static string FileFilterPPC => ResourceManager.GetString("FileFilterPPC", Culture);

        internal static string IDS_REGISTER_MABXII_DEFAULT_IP => ResourceManager.GetString("IDS_REGISTER_MABXII_DEFAULT_IP", Culture);
    }
}
