using System;

namespace torneTec.Common.ServiceProviderInterfaces
{
    /// <summary>
    /// The service registry as its users see it; <see cref="torneTec.Common.ServiceProvider.ServiceProvider"/> implements it.
    /// </summary>
    [System.Runtime.InteropServices.Guid("62BE0ED1-86D9-4609-8556-3353D5AA07BE")]
    public interface ISpServiceProvider
    {
        void RegisterService(object service, Guid serviceId);

        void UnregisterService(Guid serviceId);

        object GetService(Guid serviceId);
    }
}
