using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.FwUpdateManager;
using torneTec.Tests.MessageHandling;
using torneTec.Tests.FwManagerCmdJobs;
using Xunit;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// Job 4, the firmware manager GUI's update: the coordinator in its product context
    /// FwManagerGui (in the test's process) with a MicroAutoBox of the simulated hardware
    /// registered, its feature UpdateFirmwareProvider2 (the components that 035's control shows
    /// and updates), an archive made as the FwManagerCmdJobs tests make it, and the events that 038's main window
    /// takes: the coordinator's transaction state (a local firmware update Doing locks the
    /// platform commands, Completed or Aborted frees them) and the provider's start, progress, end.
    /// </summary>
    [Collection("MessageHandler")]
    public sealed class FirmwareUpdateTests : IDisposable
    {
        private readonly TestEnvironment environment = new TestEnvironment();

        private readonly FwManagerCmdRun run = new FwManagerCmdRun();

        private readonly PlatformManagementCoordinator coordinator = new PlatformManagementCoordinator();

        private readonly List<string> events = new List<string>();

        // The engine works in its updater's temporary folder (the process's current directory).
        private readonly string directory = Environment.CurrentDirectory;

        private readonly IPlatformObject box;

        private readonly UpdateFirmwareProvider provider;

        public FirmwareUpdateTests()
        {
            run.AddMicroAutoBox("Box", "10.0.0.1");
            Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", run.HardwareFile);
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
            Assert.True(coordinator.SetProductContext("FwManagerGui"));
            coordinator.StartUp();
            box = (IPlatformObject)((IPlatformManagementAccess)coordinator).RegisterPlatform(new PlatformRegisterInfo { PlatformType = "MABX", Name = "Box", IPAddress = "10.0.0.1", ConnectionType = InterfaceConnectionType.Net });
            provider = (UpdateFirmwareProvider)coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2);
            var transactions = (ITransactionStateEvents)coordinator.FeatureManager;
            transactions.TransactionStateChanging += (s, e) => events.Add("changing " + e.Transaction + " " + e.NewValue + (e.IsLocalTransaction ? " local" : string.Empty));
            transactions.TransactionStateChanged += (s, e) => events.Add("changed " + e.Transaction + " " + e.NewValue + (e.IsLocalTransaction ? " local" : string.Empty));
            provider.FirmwareOperationStarted += (s, e) => events.Add("started");
            provider.FirmwareOperationProgressed += (s, e) =>
            {
                if (e.SubProgress == 100)
                    events.Add(e.Description + " " + e.TotalProgress + "% running: " + string.Join(",", ((ITransactionState)coordinator.FeatureManager).GetRunningTransactions(new[] { "Box" })));
            };
            provider.FirmwareOperationFinished += (s, e) => events.Add("finished");
        }

        public void Dispose()
        {
            coordinator.ShutDown();
            Environment.CurrentDirectory = directory;
            Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", null);
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            run.Dispose();
            environment.Dispose();
        }

        [Fact]
        public void Job4_TheComponentChosenInTheControlIsUpdatedInAFirmwareUpdateTransaction()
        {
            provider.SetCurrentArchive(Path.Combine(run.Home, run.MakeArchive()));

            // The control's tree of the platform: both components are newer in the archive.
            Assert.Equal(new[] { (0u, "1.0.0", "1.2.0", "Base board firmware", true, false), (1u, "3.0.0", "3.1.0", "I/O FPGA", true, false) },
                provider.Components(box, null, provider.CurrentArchiveName));

            // The control's update command with only the FPGA chosen.
            provider.UpdateFirmware(new[] { new KeyValuePair<IPlatformObject, List<uint>>(box, new List<uint> { 1 }) }, null, false);

            Assert.True(provider.LastUpdateSucceeded);
            Assert.Equal("3.1.0", run.VersionOnBoard("Box", "IO_FPGA"));
            Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));
            Assert.Equal(new[] { "started", "changing FirmwareUpdate Doing local", "changed FirmwareUpdate Doing local", "Updating I/O FPGA ... 100% running: FirmwareUpdate",
                "changing FirmwareUpdate Completed local", "changed FirmwareUpdate Completed local", "finished" }, events);
            // Refreshed, the tree offers the FPGA for repair now.
            Assert.Equal((1u, "3.1.0", "3.1.0", "I/O FPGA", false, true), provider.Components(box, null, provider.CurrentArchiveName)[1]);
        }

        [Fact]
        public void APlatformsUpdateTakesItsNewerComponentsAndItsTotalProgressRunsOverThem()
        {
            provider.SetCurrentArchive(Path.Combine(run.Home, run.MakeArchive()));

            provider.UpdateFirmware(box);

            Assert.Equal("1.2.0", run.VersionOnBoard("Box", "BASE_FW"));
            Assert.Equal("3.1.0", run.VersionOnBoard("Box", "IO_FPGA"));
            // 038's progress window ends at a total of 100.
            Assert.Equal(new[] { "Updating Base board firmware ... 50% running: FirmwareUpdate", "Updating I/O FPGA ... 100% running: FirmwareUpdate" }, events.GetRange(3, 2));
        }

        [Fact]
        public void AnArchiveForAnotherPlatformTypeIsRefusedAndTheCommandsAreFreed()
        {
            provider.SetCurrentArchive(Path.Combine(run.Home, run.MakeArchive("DS1005")));

            // The control shows the platform without components: nothing to choose, no update.
            Assert.Empty(provider.Components(box, null, provider.CurrentArchiveName));
            Assert.Throws<ArcHandlingPlatformMismatchException>(() => provider.UpdateFirmware(box));

            Assert.False(provider.LastUpdateSucceeded);
            Assert.Equal("1.0.0", run.VersionOnBoard("Box", "BASE_FW"));
            Assert.Equal(new[] { "started", "changing FirmwareUpdate Doing local", "changed FirmwareUpdate Doing local",
                "changing FirmwareUpdate Aborted local", "changed FirmwareUpdate Aborted local", "finished" }, events);
        }
    }
}
