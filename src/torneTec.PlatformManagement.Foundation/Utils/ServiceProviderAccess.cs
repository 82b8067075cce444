namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// Reaches the services that the host registered in the process-wide service provider, by the
    /// GUID of their interface.
    /// </summary>
    public static class ServiceProviderAccess
    {
        /// <summary>
        /// The service registered for the interface T, or null.
        /// </summary>
        public static T GetType<T>() where T : class
        {
            return new torneTec.Common.ServiceProvider.ServiceProvider().GetService(typeof(T).GUID) as T;
        }
    }
}
