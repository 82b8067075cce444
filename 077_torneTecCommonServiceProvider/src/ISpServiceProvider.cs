using System;

namespace torneTec.Common.ServiceProviderInterfaces
{
    /// <summary>
    /// The service registry as its users see it; <see cref="torneTec.Common.ServiceProvider.ServiceProvider"/> implements it.
    /// </summary>
    public interface ISpServiceProvider
    {
        void RegisterService(object service, Guid serviceId);

        void UnregisterService(Guid serviceId);

        object GetService(Guid serviceId);
    }
}
