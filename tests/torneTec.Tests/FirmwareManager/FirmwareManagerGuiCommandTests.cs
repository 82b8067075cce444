// The program is referenced under an alias: its namespace torneTec.Platform would hide the class Platform that other tests name.
extern alias FirmwareManagerGui;

using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.Tests.MessageHandling;
using torneTec.Tests.FwManagerCmdJobs;
using Xunit;
using PlatformManagementAccess = FirmwareManagerGui::torneTec.FirmwareManager.Gui.PlatformManagementAccess;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// 038's ribbon over the coordinator, as the workspace's command handlers call it: the
    /// platform commands' enabled states and runs, the update/repair mode commands (the mode of
    /// the feature UpdateFirmwareProvider2, whose update then repairs), the archive choice through
    /// the feature.
    /// </summary>
    [Collection("MessageHandler")]
    public class FirmwareManagerGuiCommandTests : IDisposable
    {
        private readonly TestEnvironment environment = new TestEnvironment();

        private readonly PlatformManagementAccess access;

        public FirmwareManagerGuiCommandTests()
        {
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
            access = new PlatformManagementAccess(null);
        }

        public void Dispose()
        {
            access.Dispose();
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            environment.Dispose();
        }

        /// <summary>Workspace.GetCommandEnabled: the enabled state from the coordinator's command manager.</summary>
        private bool Enabled(CommandId id)
        {
            access.Coordinator.CommandManager.OnUpdateCommandUi((int)id, out bool enabled, out int _, out bool _, out string _);
            return enabled;
        }

        [Fact]
        public void PlatformCommandsAreEnabledOnceConnectedAndTheRefreshesRun()
        {
            Assert.False(Enabled(CommandId.RegisterPlatformMenuItem));
            Assert.True(access.Connect());

            // The ids that Workspace.CommandCanExecute asks: manage recent platforms takes the state
            // of CreateServiceInfo, support info that of RegisterPlatform.
            Assert.True(Enabled(CommandId.RegisterPlatformMenuItem));
            Assert.True(Enabled(CommandId.RefreshInterfaceConnectionsMenuItem));
            Assert.True(Enabled(CommandId.RefreshPlatformConfigurationMenuItem));
            Assert.True(Enabled(CommandId.CreateServiceInfoMenuItem));
            // Nothing to clear without a registered platform.
            Assert.False(Enabled(CommandId.ClearSystemMenuItem));

            // Workspace.OnCommand turns an exception into a UniversalError; the refreshes run without one.
            foreach (var id in new[] { CommandId.RefreshInterfaceConnectionsMenuItem, CommandId.RefreshPlatformConfigurationMenuItem })
            {
                access.Coordinator.CommandManager.OnCommand((int)id);
            }
            Assert.Empty(access.Coordinator.RegisteredPlatforms);
        }

        [Fact]
        public void AChosenArchiveReachesTheFirmwareFeatureWhichReportsTheChange()
        {
            Assert.True(access.Connect());
            // Workspace.SetCurrentArchive and the archive combo box: the feature as IUpdateFirmwareProvider3.
            var provider = access.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2) as IUpdateFirmwareProvider3;
            Assert.NotNull(provider);
            string changedTo = null;
            provider.CurrentArchiveChanged += (sender, e) => changedTo = ((IUpdateFirmwareProvider2)sender).CurrentArchiveName;

            string archive = Path.Combine(environment.Root, "Firmware.zip");
            provider.SetCurrentArchive(archive);

            Assert.Equal(archive, changedTo);
            Assert.Equal(archive, provider.CurrentArchiveName);
        }

        [Fact]
        public void TheModeCommandsReachTheFirmwareFeatureWhoseUpdateRepairsTheEqualComponentsInRepairMode()
        {
            string directory = Environment.CurrentDirectory;
            using (var run = new FwManagerCmdRun())
            {
                try
                {
                    // The archive holds the base board firmware in the board's version and a newer FPGA.
                    run.AddMicroAutoBox("Box", "10.0.0.1", "1.2.0", "3.0.0");
                    Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", run.HardwareFile);
                    Assert.True(access.Connect());
                    var box = (IPlatformObject)((IPlatformManagementAccess)access.Coordinator).RegisterPlatform(new PlatformRegisterInfo { PlatformType = "MABX", Name = "Box", IPAddress = "10.0.0.1", ConnectionType = InterfaceConnectionType.Net });
                    var provider = (IUpdateFirmwareProvider3)access.Coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2);
                    provider.SetCurrentArchive(Path.Combine(run.Home, run.MakeArchive()));
                    var components = new List<string>();
                    provider.FirmwareOperationProgressed += (sender, e) => components.Add(e.Description);

                    Assert.True(Enabled(CommandId.RepairModeMenuItem));
                    Assert.False(Enabled(CommandId.UpdateModeMenuItem));
                    access.Coordinator.CommandManager.OnCommand((int)CommandId.RepairModeMenuItem);
                    Assert.False(Enabled(CommandId.RepairModeMenuItem));
                    Assert.True(Enabled(CommandId.UpdateModeMenuItem));
                    provider.UpdateFirmware(box);

                    Assert.Equal(new[] { "Performing repair for Base board firmware ..." }, new HashSet<string>(components));
                    Assert.Equal("3.0.0", run.VersionOnBoard("Box", "IO_FPGA"));

                    // Back in update mode the newer FPGA is taken.
                    components.Clear();
                    access.Coordinator.CommandManager.OnCommand((int)CommandId.UpdateModeMenuItem);
                    provider.UpdateFirmware(box);

                    Assert.Equal(new[] { "Updating I/O FPGA ..." }, new HashSet<string>(components));
                    Assert.Equal("3.1.0", run.VersionOnBoard("Box", "IO_FPGA"));
                    Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
                }
                finally
                {
                    Environment.CurrentDirectory = directory;
                    Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", null);
                }
            }
        }
    }
}
