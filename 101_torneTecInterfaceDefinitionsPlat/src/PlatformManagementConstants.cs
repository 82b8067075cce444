namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The names of the features that the platform management's feature manager gives.
    /// </summary>
    public static class PlatformManagementConstants
    {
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
