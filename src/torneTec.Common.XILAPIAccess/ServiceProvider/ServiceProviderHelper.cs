namespace torneTec.Common.XILAPIAccess.ServiceProvider
{
    /// <summary>
    /// Looks services up in the process-wide service provider by the GUID of their interface.
    /// </summary>
    public static class ServiceProviderHelper
    {
        /// <summary>
        /// The service registered for <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            return new torneTec.Common.ServiceProvider.ServiceProvider().GetService(typeof(T).GUID) as T;
        }
    }
}
