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
    }
}
