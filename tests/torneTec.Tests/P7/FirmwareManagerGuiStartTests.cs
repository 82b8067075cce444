// The program is referenced under an alias: its namespace torneTec.Platform would hide the class Platform that other tests name.
extern alias FirmwareManagerGui;

using System;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.Tests.M1;
using Xunit;
using PlatformManagementAccess = FirmwareManagerGui::torneTec.FirmwareManager.Gui.PlatformManagementAccess;

namespace torneTec.Tests.P7
{
    /// <summary>
    /// 038's start without its windows: the steps that the splash window and the start-up progress
    /// run on the coordinator through <see cref="PlatformManagementAccess"/>, in the product
    /// context FwManagerGui, and its shut-down.
    /// </summary>
    [Collection("MessageHandler")]
    public class FirmwareManagerGuiStartTests : IDisposable
    {
        private readonly TestEnvironment environment = new TestEnvironment();

        public FirmwareManagerGuiStartTests()
        {
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
        }

        public void Dispose()
        {
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            environment.Dispose();
        }

        [Fact]
        public void StartUpConnectsTheCoordinatorInTheFirmwareManagersContextAndShutsItDown()
        {
            var access = new PlatformManagementAccess(null);
            Assert.Equal("FwManagerGui", access.Coordinator.ProductContext);
            Assert.False(access.ConnectToOtherComponents());

            // The splash window's worker: connect, connect to the other components, insert the GUI elements.
            Assert.True(access.Connect());
            Assert.True(access.ConnectToOtherComponents());
            Assert.True(access.InsertGuiElements());
            // The start-up progress: the platform search.
            Assert.True(access.StartupCompletedInternal());
            Assert.Empty(access.Coordinator.RegisteredPlatforms);

            Assert.True(access.ShutDownRequest());
            access.Dispose();
            Assert.True(access.Disposed);
        }
    }
}
