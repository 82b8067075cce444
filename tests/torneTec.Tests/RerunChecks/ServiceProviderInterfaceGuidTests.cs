/*
 * Registers one environment accessor and the read and write settings built on it in a service
 * provider, each under its interface's GUID, then checks that each GUID returns the same instance
 * and removes the registrations afterwards.
 */
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using Xunit;

namespace torneTec.Tests.RerunChecks
{
    /// <summary>
    /// Tests sharing the "MessageHandler" collection never run in parallel with each other under
    /// xUnit.
    /// </summary>
    [Collection("MessageHandler")]
    public class ServiceProviderInterfaceGuidTests
    {
        [Fact]
        public void SettingsServices_RegisteredAsWorkspaceDoes_EachGotBack()
        {
            var environment = new EnvironmentAccessor();
            var readSettings = new ReadSettings(environment);
            var writeSettings = new WriteSettings(environment);
            var serviceProvider = new ServiceProvider();
            serviceProvider.RegisterService(environment, typeof(IEnvironmentAccessor).GUID);
            serviceProvider.RegisterService(readSettings, typeof(IReadSettings).GUID);
            serviceProvider.RegisterService(writeSettings, typeof(IWriteSettings).GUID);
            try
            {
                // Assert.Same fails on an equal but different object, so the lookup must hand back
                // the registered instance itself.
                Assert.Same(environment, serviceProvider.GetService(typeof(IEnvironmentAccessor).GUID));
                Assert.Same(readSettings, serviceProvider.GetService(typeof(IReadSettings).GUID));
                Assert.Same(writeSettings, serviceProvider.GetService(typeof(IWriteSettings).GUID));
            }
            finally
            {
                // Unregistering in finally removes all three entries even when an assertion above
                // throws.
                serviceProvider.UnregisterService(typeof(IEnvironmentAccessor).GUID);
                serviceProvider.UnregisterService(typeof(IReadSettings).GUID);
                serviceProvider.UnregisterService(typeof(IWriteSettings).GUID);
            }
        }
    }
}
