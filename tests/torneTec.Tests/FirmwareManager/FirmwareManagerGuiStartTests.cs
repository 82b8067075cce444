// The program is referenced under an alias: its namespace torneTec.Platform would hide the class Platform that other tests name.
extern alias FirmwareManagerGui;

using System;
using System.IO;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.LogFileView;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.ServiceProvider;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Tests.MessageHandling;
using Xunit;
using FirmwareManagerMessages = FirmwareManagerGui::torneTec.FirmwareManager.Gui.Messages;
using PlatformManagementAccess = FirmwareManagerGui::torneTec.FirmwareManager.Gui.PlatformManagementAccess;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// 038's start without its windows: the steps that the splash window and the start-up progress
    /// run on the coordinator through <see cref="PlatformManagementAccess"/>, in the product
    /// context FwManagerGui, and its shut-down; the disclaimer's setting; a start that fails, with
    /// the log that the log-file viewer reads.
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

        [Fact]
        public void DisclaimerShowsUntilItsBoxIsUncheckedAndADeclineKeepsItShown()
        {
            // App.OnStartup reads FirmwareManager\Settings ShowDisclaimer (1 where missing) and,
            // accepted or declined, writes back the state of the dialog's check box.
            const string section = "FirmwareManager\\Settings";
            Func<bool> shown = () => Convert.ToBoolean(new ReadSettings(environment).ReadInt32(section, "ShowDisclaimer", 1));
            var writer = new WriteSettings(environment);
            Assert.True(shown());

            // Declined with the box checked: the program ends and the next start shows it again.
            writer.WriteInt32(section, "ShowDisclaimer", Convert.ToInt32(true));
            Assert.True(shown());

            // Accepted with the box unchecked; the main window's closing saves the settings.
            writer.WriteInt32(section, "ShowDisclaimer", Convert.ToInt32(false));
            writer.Save();
            Assert.False(shown());
            Assert.Contains("ShowDisclaimer", File.ReadAllText(Path.Combine(environment.ApplicationSettingsPath, "Settings.xml")));
        }

        [Fact]
        public void AStartOnAnUnreadablePlatformConfigurationFailsIsLoggedAndShutsDown()
        {
            var handler = environment.CreateHandler("FirmwareManager");
            handler.ProductInfo.DisplayMode = DisplayMode.NoDisplay;
            var wrapper = new MessageWrapper();
            wrapper.Initialize(6, 1840, "FirmwareManager");
            wrapper.Submit(new FirmwareManagerMessages.InfoFwMgrStarting());

            var writer = new WriteSettings(environment);
            writer.WriteString(PlatformManagementSettings.SectionPlatformConfiguration, "LocalPlatformConfiguration", "<Configuration><Platforms>");
            var access = new PlatformManagementAccess(null);
            Assert.Null(access.Coordinator.ProductContext);

            // The splash window's worker: Connect throws, so the worker ends with an error, the
            // model raises InitializationFailed and App submits ErrorInitializePlatformManagement.
            Assert.Throws<InvalidOperationException>(() => access.Connect());
            Assert.False(access.ConnectToOtherComponents());
            Assert.False(access.InsertGuiElements());
            wrapper.Submit(new FirmwareManagerMessages.ErrorInitializePlatformManagement());
            // App.OnExit disposes the workspace and so the access.
            access.Dispose();
            Assert.True(access.Disposed);

            var logged = LogMessageViewModelCollection.ReadLogFiles(null, null, null, new[] { Path.Combine(environment.LogFilePath, "FirmwareManager.log") });
            var messages = logged.Where(m => !m.IsStartMessage).ToList();
            Assert.Equal(new[] { "The Firmware Manager is starting.", "The platform management could not be initialized. The Firmware Manager closes." }, messages.Select(m => m.MessageText));
            Assert.Equal(Severity.Error, messages[1].Severity);
        }
    }
}
