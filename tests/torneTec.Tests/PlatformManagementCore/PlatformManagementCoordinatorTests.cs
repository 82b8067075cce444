/*
 * Tests PlatformManagementCoordinator and PlatformManagementRoot against TestPlugIn and the
 * product configurations. The constructor configures the plug-in, registers settings readers and
 * writers backed by TestEnvironment, and adds a trace listener. Dispose undoes this in reverse.
 * Dispose unregisters through a new ServiceProvider, so the class expects registrations to be
 * shared between instances. Most tests start a coordinator through Started, register platforms
 * through IPlatformManagementAccess, and check names, trees, recent hardware, transactions and
 * commands. The MessageHandler collection keeps these tests from running in parallel with the
 * others that use it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Configuration;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Tests.MessageHandling;
using Xunit;

namespace torneTec.Tests.PlatformManagementCore
{
    /// <summary>
    /// The coordinator with 008's configurations and the test plug-in: product context, start-up,
    /// registration, recent hardware, features, transactions, commands, the automation root.
    /// </summary>
    [Collection("MessageHandler")]
    public class PlatformManagementCoordinatorTests : IDisposable
    {
        /// <summary>
        /// Holds the settings storage that the registered services read and write, including recent
        /// hardware. It is disposed last.
        /// </summary>
        private readonly TestEnvironment environment = new TestEnvironment();

        /// <summary>
        /// Collects trace output so that failures reported only through Trace, such as a failed
        /// Create, can be asserted.
        /// </summary>
        private readonly TraceRecorder trace = new TraceRecorder();

        public PlatformManagementCoordinatorTests()
        {
            // Must run before anything reads TestPlugIn.Context.
            TestPlugIn.Configure();
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
            // The listener is global; if Dispose did not remove it, it would keep recording other
            // tests' trace.
            Trace.Listeners.Add(trace);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(trace);
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            environment.Dispose();
        }

        /// <summary>
        /// SetProductContext has to succeed before StartUp; the second test shows StartUp throws
        /// InvalidOperationException otherwise.
        /// </summary>
        private static PlatformManagementCoordinator Started()
        {
            var coordinator = new PlatformManagementCoordinator();
            Assert.True(coordinator.SetProductContext(TestPlugIn.Context));
            coordinator.StartUp();
            return coordinator;
        }

        /// <summary>
        /// Only the name and address vary. An address of "fail" makes the test plug-in's Create
        /// fail, as the register tests show.
        /// </summary>
        private static PlatformRegisterInfo Info(string name, string ip = "10.0.0.5") =>
            new PlatformRegisterInfo { PlatformType = "Veos", Name = name, IPAddress = ip, ConnectionType = InterfaceConnectionType.Net };

        [Fact]
        public void EachProductsConfigurationParsesAndTheUserPlatformsAreMerged()
        {
            // Sixteen products. Each must give at least one local Platform and one global
            // PlatformType.
            foreach (var product in new[] { "Automation", "AutomationDesk", "CalDesk", "ControlDesk", "ConfigurationDesk", "ModelDesk", "ControlDeskNG", "ControlDeskNGTest", "RealTimeTesting", "CmdLoader", "MotionDesk", "FwManagerCmd", "FwManagerGui", "PlatformManagementTestFramework", "XILAPI", "PFMAPI" })
            {
                var helper = ConfigurationFileHelper.GetConfigurationHelper(product);
                Assert.NotEmpty(helper.GetLocalConfiguration().SelectNodes("/Configuration/Platforms/Platform").Cast<XmlElement>());
                Assert.NotEmpty(helper.GetGlobalConfiguration().SelectNodes("/Configuration/PlatformTypes/PlatformType").Cast<XmlElement>());
            }

            var writer = new WriteSettings(environment);
            // A user platform stored in the settings section. The XILAPI local configuration is
            // expected to list it after its own XILAPIMAPort.
            writer.WriteString(PlatformManagementSettings.SectionPlatformConfiguration, "LocalPlatformConfiguration",
                "<Configuration><Platforms><Platform Type=\"DS1104\" Seeker=\"My.Seeker\" Platform=\"My.Platform\" /></Platforms></Configuration>");
            var types = ConfigurationFileHelper.GetConfigurationHelper("XILAPI").GetLocalConfiguration()
                .SelectNodes("/Configuration/Platforms/Platform").Cast<XmlElement>().Select(e => e.GetAttribute("Type")).ToList();
            Assert.Equal(new[] { "XILAPIMAPort", "DS1104" }, types);

            // An unknown product has no configuration to load, so getting it throws.
            Assert.ThrowsAny<Exception>(() => ConfigurationFileHelper.GetConfigurationHelper("NoSuchProduct").GetLocalConfiguration());
        }

        [Fact]
        public void ProductContextOnlyForAConfiguredProductAndStartUpNeedsIt()
        {
            var coordinator = new PlatformManagementCoordinator();
            Assert.Throws<InvalidOperationException>(() => coordinator.StartUp());
            // Only a configured product is accepted as context.
            Assert.False(coordinator.SetProductContext("NoSuchProduct"));
            Assert.True(coordinator.SetProductContext("CmdLoader"));
            coordinator.StartUp();
            Assert.Empty(coordinator.RegisteredPlatforms);
        }

        [Fact]
        public void RegisterPlatformGoesThroughTheSeekerUnderAUniqueNameWithTheTypesConfiguration()
        {
            using (var coordinator = Started())
            {
                IPlatformManagementAccess access = coordinator;
                // Null and empty names both get a name made up from the type: first "Sim", then
                // "Sim_2", because "Sim" is taken.
                var first = (TestPlatform)access.RegisterPlatform(Info(null));
                var second = (TestPlatform)access.RegisterPlatform(Info(""));
                Assert.Equal("Sim", first.PoName);
                Assert.Equal("Sim_2", second.PoName);
                // The value comes from the Veos type's configuration handed to the platform.
                Assert.Equal("8090", first.ReceivedConfiguration["SimulationPort"]);
                Assert.Same(coordinator.FeatureManager, first.FeatureManager);

                // Registered again by its name: the same platform.
                Assert.Same(first, access.RegisterPlatform(Info("Sim")));
                // The repeated registration added nothing, so there are still two platforms.
                Assert.Equal(2, access.RegisteredPlatforms.Count);

                // A failing Create keeps nothing and is reported.
                Assert.Null(access.RegisterPlatform(Info("Broken", "fail")));
                Assert.Contains(trace.Lines, l => l.Contains("Broken could not be created"));
                Assert.Equal(2, access.RegisteredPlatforms.Count);
                // A platform whose Create failed is not added to recent hardware.
                Assert.DoesNotContain(coordinator.PlatformObjectManager.PlatformRegisterInfoServer.RecentHardware.GetItems(null), i => i.Name == "Broken");

                // Bad custom names, an unknown type and a type whose seeker is not loaded.
                Assert.Null(access.RegisterPlatform(Info("1st platform")));
                Assert.Null(access.RegisterPlatform(Info("a-b")));
                Assert.Null(access.RegisterPlatform(new PlatformRegisterInfo { PlatformType = "NoType", Name = "x" }));
                Assert.Null(access.RegisterPlatform(new PlatformRegisterInfo { PlatformType = "SCALEXIO", Name = "x" }));
                Assert.Equal(2, access.RegisteredPlatforms.Count);
            }
        }

        [Fact]
        public void RecentHardwareOutlivesTheCoordinatorRefreshRegistersTheActiveOnesClearSystemUnregistersAll()
        {
            // Declared outside the using block so its disposal can be checked after ClearSystem.
            TestPlatform kept;
            using (var coordinator = Started())
            {
                kept = (TestPlatform)((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Bench", "10.0.0.7"));
                ((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Desk"));
                ((IPlatformManagementAccess)coordinator).ClearSystem();
                Assert.Empty(coordinator.RegisteredPlatforms);
                // ClearSystem unregisters every platform and disposes it.
                Assert.True(kept.IsDisposed);
                ((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Bench", "10.0.0.7"));
                coordinator.ShutDown();
            }

            using (var coordinator = Started())
            {
                var recent = ((IPlatformObjectManager2)coordinator.PlatformObjectManager).PlatformRegisterInfoServer.RecentHardware.GetItems(null).ToList();
                // Bench was registered after Desk the second time, so it comes last in recent
                // hardware. Recent hardware is read back from the settings by the new coordinator.
                Assert.Equal(new[] { "Desk", "Bench" }, recent.Select(i => i.Name));
                Assert.Equal("10.0.0.7", recent.Single(i => i.Name == "Bench").IPAddress);
                // Starting up does not register anything from recent hardware.
                Assert.Empty(coordinator.RegisteredPlatforms);

                ((IPlatformManagementAccess)coordinator).RefreshPlatforms();
                // Refresh brings back Bench, the active entry, but not the cleared Desk.
                var platform = Assert.Single(coordinator.RegisteredPlatforms);
                Assert.Equal("Bench", platform.PoName);
            }
        }

        [Fact]
        public void ARegisteredPlatformHasItsHardwareTreeAndNavigatorTree()
        {
            using (var coordinator = Started())
            {
                var platform = ((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Rig"));
                // The hardware tree has one ProcessorBoard under the Interface node. Its Name
                // property holds the platform name.
                var board = Assert.Single(((IHardwareTree)platform).FindNodes(n => n.HardwareType == "ProcessorBoard"));
                Assert.Equal("Interface", board.Parent.HardwareType);
                Assert.Equal("Rig", board.GetProperty("Name").Value);
                Assert.Equal("SimBoard", board.GetProperty("BoardName").Value);
                // Setting the Name property renames the node. The navigator's child below shows
                // the new name.
                board.SetProperty("Name", "Main");
                Assert.Equal("Main", board.Name);

                var top = Assert.Single(((PlatformTree<IHardwareNode>)((IPlatformNodes)platform).PlatformTree).Nodes);
                Assert.Equal("Network", top.DisplayText);
                Assert.Equal("Rig", top.PlatformName);
                Assert.Equal("Main", Assert.Single(top.Children).DisplayText);
            }
        }

        [Fact]
        public void LoadingAnApplicationRunsADownloadTransactionUnlessAnotherRunsOnThePlatform()
        {
            using (var coordinator = Started())
            {
                var platform = (IRTApplicationSupportingPlatform)((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Rig"));
                // Records each transaction state change as type>new state.
                var seen = new System.Collections.Generic.List<string>();
                ((ITransactionStateEvents)coordinator.FeatureManager).TransactionStateChanged += (s, e) => seen.Add(e.Transaction + ">" + e.NewValue);

                // The returned application has the requested path. The load is wrapped in one
                // DownloadApplication transaction that goes Doing, then Completed.
                Assert.Equal("/apps/model.osa", platform.LoadRTApplication("/apps/model.osa", LoadOption.DownloadIfChanged).FullPath);
                Assert.Equal(new[] { "DownloadApplication>Doing", "DownloadApplication>Completed" }, seen);

                using (var update = new TransactionHelper((ITransactionState)coordinator.FeatureManager, TransactionType.FirmwareUpdate))
                {
                    // A firmware update running on Rig blocks a download to it, so the load
                    // returns null instead of an application.
                    update.StartTransaction(new[] { "Rig" });
                    Assert.Null(platform.LoadRTApplication("/apps/model.osa", LoadOption.DownloadIfChanged));
                }
            }
        }

        [Fact]
        public void FeaturesStartupEventTransactionsAndCommands()
        {
            using (var coordinator = Started())
            {
                Assert.Null(coordinator.FeatureManager.GetFeature("NoSuchFeature"));
                // Expects the firmware update provider feature to be available.
                Assert.IsAssignableFrom<IUpdateFirmwareProvider2>(coordinator.FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2)); // 019's feature (P3)
                Assert.Same(coordinator.PlatformObjectManager, coordinator.FeatureManager.GetPlatformObjectAccess());

                int started = 0;
                ((IComponentStateEvents)coordinator).OnStartupCompleted += (s, e) => started++;
                // StartupCompleted raises OnStartupCompleted once.
                Assert.True(coordinator.StartupCompleted());
                Assert.Equal(1, started);

                var events = (ITransactionStateEvents)coordinator.FeatureManager;
                var seen = new System.Collections.Generic.List<string>();
                events.TransactionStateChanged += (s, e) => seen.Add(e.Transaction + ":" + e.OldValue + ">" + e.NewValue);
                using (var helper = new TransactionHelper((ITransactionState)coordinator.FeatureManager, TransactionType.FirmwareUpdate))
                {
                    Assert.True(helper.StartTransaction(new[] { "Sim" }));
                    // While the firmware update runs on Sim, shutdown is refused, and so is a
                    // download transaction on the same platform.
                    Assert.False(coordinator.ShutDownRequest());
                    Assert.False(new TransactionHelperAdvanced((ITransactionState)coordinator.FeatureManager, TransactionType.DownloadApplication, null).RequestTransaction(new[] { "Sim" }));
                }
                // Disposing the helper without completing ended the transaction as Aborted, so
                // shutdown is allowed again.
                Assert.True(coordinator.ShutDownRequest());
                Assert.Equal(new[] { "FirmwareUpdate:Idle>Doing", "FirmwareUpdate:Doing>Aborted" }, seen);

                // This handler stays attached for the rest of the test and cancels every later
                // transaction start.
                events.TransactionStateChanging += (s, e) => e.Cancel = true;
                Assert.False(new TransactionHelper((ITransactionState)coordinator.FeatureManager, TransactionType.Update).StartTransaction());

                // With no platforms registered, Clear System is disabled but still visible. The
                // command's text is not checked.
                coordinator.CommandManager.OnUpdateCommandUi((int)CommandId.ClearSystemMenuItem, out bool enabled, out int _, out bool visible, out string text);
                Assert.False(enabled);
                Assert.True(visible);
                ((IPlatformManagementAccess)coordinator).RegisterPlatform(Info("Sim"));
                coordinator.CommandManager.OnUpdateCommandUi((int)CommandId.ClearSystemMenuItem, out enabled, out int _, out visible, out text);
                Assert.True(enabled);
                // Running the command clears all platforms, as ClearSystem does.
                coordinator.CommandManager.OnCommand((int)CommandId.ClearSystemMenuItem);
                Assert.Empty(coordinator.RegisteredPlatforms);
                // Cleared platforms stay inactive: a refresh brings none back.
                coordinator.CommandManager.OnCommand((int)CommandId.RefreshPlatformConfigurationMenuItem);
                Assert.Empty(coordinator.RegisteredPlatforms);
            }
        }

        [Fact]
        public void AutomationRootRegistersFromItsRegisterInfoAndRefusesAWrongOne()
        {
            // Built directly over the plug-in context rather than through Started. It is disposed
            // in finally even when an assertion fails.
            var root = new PlatformManagementRoot(TestPlugIn.Context);
            try
            {
                IPmPlatformManagement automation = root;
                object added = null;
                root.PlatformAdded += platform => added = platform;

                // The register info for VEOS comes back as the plug-in's TestRegisterInfo, which
                // the test fills in.
                var info = (TestRegisterInfo)automation.CreatePlatformRegistrationInfo(PlatformType.VEOS);
                info.Name = "Rig";
                info.IPAddress = "10.0.0.9";
                // The registered platform's facade is a TestPlatformAutomation. PlatformAdded
                // receives that same object.
                var facade = Assert.IsType<TestPlatformAutomation>(automation.RegisterPlatform(info));
                Assert.Same(facade, added);
                Assert.Equal("Rig", facade.UniqueName);
                Assert.Equal(1, automation.Platforms.Count);
                // The collection finds the facade by its unique name, and lists that name at index
                // 0.
                Assert.Same(facade, automation.Platforms.Item("Rig"));
                Assert.Equal("Rig", automation.Platforms.UniqueNames.Item(0));

                // Errors reach the automation caller as COMException. This covers a wrong argument
                // type, a platform type the plug-in does not offer, and a failing Create.
                Assert.Throws<COMException>(() => automation.RegisterPlatform("not a register info"));
                Assert.Throws<COMException>(() => automation.CreatePlatformRegistrationInfo(PlatformType.DS1104));
                var failing = (TestRegisterInfo)automation.CreatePlatformRegistrationInfo(PlatformType.VEOS);
                failing.IPAddress = "fail";
                Assert.Throws<COMException>(() => automation.RegisterPlatform(failing));

                // Cleared platforms leave the collection; their facades are no longer accessible.
                automation.ClearSystem(false);
                Assert.Equal(0, automation.Platforms.Count);
                // After ClearSystem, the old facade reports IsAssignable as false.
                Assert.False(facade.IsAssignable);
            }
            finally
            {
                root.Dispose();
            }
        }

        /// <summary>
        /// Both Write and WriteLine add a separate entry, so assertions search the entries with
        /// Contains.
        /// </summary>
        private sealed class TraceRecorder : TraceListener
        {
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();

            public override void Write(string message) => Lines.Add(message);

            public override void WriteLine(string message) => Lines.Add(message);
        }
    }
}
