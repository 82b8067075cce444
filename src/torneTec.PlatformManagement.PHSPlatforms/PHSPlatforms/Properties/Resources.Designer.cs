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

        internal static string MPPlatformNodes => ResourceManager.GetString("MPPlatformNodes", Culture);

        internal static string PlatformTypeString => ResourceManager.GetString("PlatformTypeString", Culture);

        internal static string FileFilterMP => ResourceManager.GetString("FileFilterMP", Culture);

        internal static string ExceptionTypeMismatch => ResourceManager.GetString("ExceptionTypeMismatch", Culture);

        internal static string ExceptionProcessorNameNotUnique => ResourceManager.GetString("ExceptionProcessorNameNotUnique", Culture);

        internal static string IDS_EDIT_PROCESSORNAME_APPLICATION_IS_RUNNING => ResourceManager.GetString("IDS_EDIT_PROCESSORNAME_APPLICATION_IS_RUNNING", Culture);

        internal static string IDS_EDIT_PROCESSORNAME_DUPLICATE_NAME => ResourceManager.GetString("IDS_EDIT_PROCESSORNAME_DUPLICATE_NAME", Culture);

        internal static string IDS_EDIT_PROCESSORNAME_INVALID_CARACTERS => ResourceManager.GetString("IDS_EDIT_PROCESSORNAME_INVALID_CARACTERS", Culture);

        internal static string IDS_EDIT_PROCESSORNAME_INVALID_NAME => ResourceManager.GetString("IDS_EDIT_PROCESSORNAME_INVALID_NAME", Culture);

        internal static string IDS_EDIT_PROCESSORNAME_PLATFORM_ASSIGNED => ResourceManager.GetString("IDS_EDIT_PROCESSORNAME_PLATFORM_ASSIGNED", Culture);

        internal static string IDS_INVALID_PARAM => ResourceManager.GetString("IDS_INVALID_PARAM", Culture);

        internal static string PlatformUnplugged => ResourceManager.GetString("PlatformUnplugged", Culture);

        internal static string ErrorStopRtp => ResourceManager.GetString("ErrorStopRtp", Culture);
    }
}
