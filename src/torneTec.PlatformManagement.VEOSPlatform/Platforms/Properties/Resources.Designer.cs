namespace torneTec.PlatformManagement.Platforms.Properties
{
    /// <summary>
    /// The strings of the resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager => resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("torneTec.PlatformManagement.Platforms.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string CaptionProperties => ResourceManager.GetString("CaptionProperties", Culture);

        internal static string CaptionSelectOSA => ResourceManager.GetString("CaptionSelectOSA", Culture);

        internal static string IDS_STOP_RTA_FAILED => ResourceManager.GetString("IDS_STOP_RTA_FAILED", Culture);

        internal static string NotEditableUnplugged => ResourceManager.GetString("NotEditableUnplugged", Culture);

        internal static string NotReadableUnplugged => ResourceManager.GetString("NotReadableUnplugged", Culture);

        internal static string PlatformNodes => ResourceManager.GetString("PlatformNodes", Culture);

        internal static string PlatformTypeString => ResourceManager.GetString("PlatformTypeString", Culture);

        internal static string ValueIsNotValid => ResourceManager.GetString("ValueIsNotValid", Culture);

        internal static string VEOSFileFilter => ResourceManager.GetString("VEOSFileFilter", Culture);

        internal static string VPU_Controller => ResourceManager.GetString("VPU_Controller", Culture);

        internal static string VPU_Environment => ResourceManager.GetString("VPU_Environment", Culture);

        internal static string VPU_VEcu => ResourceManager.GetString("VPU_VEcu", Culture);
    }
}
