namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The module number of the platform management's messages and the names of the features that
    /// its feature manager gives.
    /// </summary>
    public static class PlatformManagementConstants
    {
        /// <summary>The main module number of the platform management's messages.</summary>
        public const int s_PlatformManagement = 6;

        public const string UpdateFirmwareProvider2 = "UpdateFirmwareProvider2";

        public const string ProcessorNameEditingProvider = "ProcessorNameEditingProvider";

        public const string PlatformManagementSettingsProvider = "PlatformManagementSettingsProvider";

        public const string s_FeatureProviderPropertyPages = "FeatureProviderPropertyPages";

        public const string MABXSystemTimeProvider = "MABXSystemTimeProvider";

        public const string FlightRecorderProvider = "FlightRecorderProvider";
    }

    /// <summary>
    /// Creates the windows that the platform management shows in its host.
    /// </summary>
    public interface IWindowFactory
    {
    }
}
