extern alias FirmwareManagerGui;

using torneTec.Common.HelpAccess;
using torneTec.Common.ServiceProviderInterfaces;
using torneTec.Visualization.PropertyGrid;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// The firmware manager's services, registered and looked up by the GUID of their interface as
    /// 038's Workspace and App do: each interface has a slot of its own.
    /// </summary>
    [Collection("MessageHandler")]
    public class ServiceInterfaceGuidTests
    {
        [Fact]
        public void EachServiceIsGotBackByTheGuidOfItsInterface()
        {
            var types = new[] { typeof(IHelpManager), typeof(IXGrid), typeof(ISpServiceProvider), typeof(FirmwareManagerGui::torneTec.Platform.IComponentServices) };
            var serviceProvider = new torneTec.Common.ServiceProvider.ServiceProvider();
            var services = new object[types.Length];
            try
            {
                for (var i = 0; i < types.Length; i++)
                {
                    services[i] = new object();
                    serviceProvider.RegisterService(services[i], types[i].GUID);
                }
                for (var i = 0; i < types.Length; i++)
                {
                    Assert.Same(services[i], serviceProvider.GetService(types[i].GUID));
                }
            }
            finally
            {
                foreach (var type in types)
                {
                    serviceProvider.UnregisterService(type.GUID);
                }
            }
        }
    }
}
