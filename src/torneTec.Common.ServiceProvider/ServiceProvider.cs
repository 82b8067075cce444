using System;
using System.Collections.Generic;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>
    /// Process-wide service registry keyed by the service's interface GUID: every instance sees the
    /// services any other instance registered.
    /// </summary>
    public class ServiceProvider : torneTec.Common.ServiceProviderInterfaces.ISpServiceProvider
    {
        private static readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

        public void RegisterService(object service, Guid serviceId)
        {
            lock (services)
            {
                services[serviceId] = service;
            }
        }

        public void UnregisterService(Guid serviceId)
        {
            lock (services)
            {
                services.Remove(serviceId);
            }
        }

        /// <summary>
        /// The service registered under the GUID, or null.
        /// </summary>
        public object GetService(Guid serviceId)
        {
            lock (services)
            {
                return services.TryGetValue(serviceId, out object service) ? service : null;
            }
        }
    }
}
