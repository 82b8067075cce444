namespace torneTec.PlatformManagement.PlatformObjects.Properties
{
    /// <summary>
    /// The strings of the resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager => resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("torneTec.PlatformManagement.PlatformObjects.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ComExceptionAutomationObjectIsNotAlive => ResourceManager.GetString("ComExceptionAutomationObjectIsNotAlive", Culture);

        internal static string ID_RESTART_RTA_FAILED => ResourceManager.GetString("ID_RESTART_RTA_FAILED", Culture);

        internal static string MessageCustomNameAlreadyInUse => ResourceManager.GetString("MessageCustomNameAlreadyInUse", Culture);

        internal static string MessageCustomNameInvalid => ResourceManager.GetString("MessageCustomNameInvalid", Culture);

        internal static string MessageCustomNameLengthInvalid => ResourceManager.GetString("MessageCustomNameLengthInvalid", Culture);

        internal static string MessageCustomNameSytaxInvalid => ResourceManager.GetString("MessageCustomNameSytaxInvalid", Culture);

        internal static string PropertyNotAvailable => ResourceManager.GetString("PropertyNotAvailable", Culture);

        internal static string MessageApplicationRunning => ResourceManager.GetString("MessageApplicationRunning", Culture);

        internal static string MessageFeatureUnaccessible => ResourceManager.GetString("MessageFeatureUnaccessible", Culture);

        internal static string IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE => ResourceManager.GetString("IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE", Culture);

        internal static string SupportInfoFile => ResourceManager.GetString("SupportInfoFile", Culture);

        internal static string COMExceptionNoLongerSupported => ResourceManager.GetString("COMExceptionNoLongerSupported", Culture);

        internal static string IDS_EXCEPT_LOADTOFLASH_NOT_POSSIBLE_MP => ResourceManager.GetString("IDS_EXCEPT_LOADTOFLASH_NOT_POSSIBLE_MP", Culture);

        internal static string MessageFlashNotSupportedByFirmware => ResourceManager.GetString("MessageFlashNotSupportedByFirmware", Culture);

        internal static string IDS_SCALEXIO_TYPE_DSNUMBER_DSX => ResourceManager.GetString("IDS_SCALEXIO_TYPE_DSNUMBER_DSX", Culture);

        internal static string COMExceptionProcessorNamesNotAvailableForSingle => ResourceManager.GetString("COMExceptionProcessorNamesNotAvailableForSingle", Culture);

        internal static string COMExceptionProcessorNamesListEmpty => ResourceManager.GetString("COMExceptionProcessorNamesListEmpty", Culture);

        internal static string COMExceptionProcessorNamesFoundRTA => ResourceManager.GetString("COMExceptionProcessorNamesFoundRTA", Culture);

        internal static string MessageInvalidApplication => ResourceManager.GetString("MessageInvalidApplication", Culture);

        internal static string MessageApplicationNotFound => ResourceManager.GetString("MessageApplicationNotFound", Culture);

        internal static string MessageApplicationAlreadyLoaded => ResourceManager.GetString("MessageApplicationAlreadyLoaded", Culture);

        internal static string MessageLoadingFailedNoProcessorNames => ResourceManager.GetString("MessageLoadingFailedNoProcessorNames", Culture);

        internal static string MessageLoadingCanceled => ResourceManager.GetString("MessageLoadingCanceled", Culture);

        internal static string MessageLoadingAborted => ResourceManager.GetString("MessageLoadingAborted", Culture);

        internal static string MessageLoadingFailed => ResourceManager.GetString("MessageLoadingFailed", Culture);
    }
}
