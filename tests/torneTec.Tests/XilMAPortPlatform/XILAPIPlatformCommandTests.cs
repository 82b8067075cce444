/*
 * Runs the MA-Port platform under a PlatformManagementCoordinator. Some tests register and
 * configure through the automation root, then start again with a new coordinator to see which
 * settings make the last configuration load again. Others drive the platform's context-menu
 * commands on its processor and simulation nodes, assign platforms for an experiment in each
 * assignment mode, and write and read the MA-Port settings through the adapter and the
 * configurator. Settings written in one step are read back by adapters and coordinators created
 * later in the same host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.ECUDiagnostics.Base.UCDAccess;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.ExperimentAdapter;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.XilMAPortPlatform
{
    /// <summary>
    /// 023's MA-Port platform in a host with a navigator (the coordinator's GUI steps): reload on
    /// start-up and on refreshed interface connections, the context-menu commands, the assignment
    /// through the seeker, and the MA-Port settings adapter.
    /// </summary>
    [Collection("MessageHandler")]
    public class XILAPIPlatformCommandTests
    {
        /// <summary>
        /// Casts the automation facade to its concrete type to reach the platform behind it; any
        /// other facade type would throw InvalidCastException.
        /// </summary>
        private static XILAPIPlatform Platform(object facade) => ((XILMAPortPlatformAutomationFacade)facade).XILAPIPlatform;

        /// <summary>
        /// Plays a new start of the host: the automation root is disposed, and a fresh coordinator
        /// with the XILAPI product context starts up and refreshes its platforms. Single demands
        /// exactly one registered platform, the one registered before. The coordinator goes out to
        /// the caller, which disposes it.
        /// </summary>
        private static XILAPIPlatform Restarted(MAPortHost host, out PlatformManagementCoordinator coordinator)
        {
            host.Root.Dispose();
            coordinator = new PlatformManagementCoordinator();
            Assert.True(coordinator.SetProductContext("XILAPI"));
            coordinator.StartUp();
            coordinator.RefreshPlatforms();
            return (XILAPIPlatform)coordinator.RegisteredPlatforms.Single();
        }

        [Fact]
        public void InANewStart_TheLastConfigurationIsLoadedOnStartupCompletedAndOnRefreshedInterfaces_AsTheSettingsSay()
        {
            using (var host = new MAPortHost("5.1"))
            {
                host.Start();
                // This configuration is recorded among the recent hardware, which the later starts
                // may load again.
                Assert.True(Platform(host.Register()).LoadAndConfigure(host.Bench.ConfigurationFile));

                var platform = Restarted(host, out var coordinator);
                using (coordinator)
                {
                    // Straight after the restart the port is Disconnected; nothing is loaded
                    // before StartupCompleted.
                    Assert.Equal(APIState.Disconnected, platform.XILAPIAccess.State);
                    coordinator.StartupCompleted();
                    // Configuring on start-up is off by default (0, as the settings test asserts),
                    // so StartupCompleted loads nothing.
                    Assert.Null(platform.XILAPIAccess.ApiConfiguration);
                    // The adapter is created only for its setter. A value set on one adapter is
                    // read by the next, so this turns off configuring on refreshed interfaces
                    // before the refresh below.
                    new CmnDSConfigurationAdapter { ConfigureMAPortRefreshInterfaces = 0 };
                    coordinator.RefreshInterfaceConnections();
                    Assert.Null(platform.XILAPIAccess.ApiConfiguration);
                }

                // With start-up configuring on, the next start loads the recorded file as soon as
                // start-up completes.
                new CmnDSConfigurationAdapter { ConfigureMAPortStartUp = 1 };
                platform = Restarted(host, out coordinator);
                using (coordinator)
                {
                    coordinator.StartupCompleted();
                    Assert.Equal(host.Bench.ConfigurationFile, platform.XILAPIAccess.ApiConfiguration.FullPath);
                }

                // Start-up configuring off and refresh configuring on: the file is loaded only
                // when the refresh command from the menu runs.
                new CmnDSConfigurationAdapter { ConfigureMAPortStartUp = 0, ConfigureMAPortRefreshInterfaces = 1 };
                platform = Restarted(host, out coordinator);
                using (coordinator)
                {
                    coordinator.StartupCompleted();
                    Assert.Null(platform.XILAPIAccess.ApiConfiguration);
                    coordinator.CommandManager.OnCommand((int)CommandId.RefreshInterfaceConnectionsMenuItem);
                    Assert.Equal(host.Bench.ConfigurationFile, platform.XILAPIAccess.ApiConfiguration.FullPath);
                }
            }
        }

        [Fact]
        public void TheMenuCommands_LoadStartStopDisconnect_AndTheirItemsFollowTheState()
        {
            using (var host = new MAPortHost("5.2"))
            {
                host.Start();
                var platform = Platform(host.Register());
                var processor = platform.Root.Children.Single();
                // Items 26 and 27 are checked by their texts; 29 and 30 only by their enabled
                // state and by what invoking them does below.
                Assert.Equal("MA Port", platform.GetMenuItemText(processor, 26));
                Assert.Equal("Load Configuration ...", platform.GetMenuItemText(processor, 27));
                Assert.True(platform.GetMenuItemEnabled(processor, 27));
                // Before any configuration only the load item is enabled.
                Assert.False(platform.GetMenuItemEnabled(processor, 29));
                Assert.False(platform.GetMenuItemEnabled(processor, 30));

                // A disabled item's command still runs when invoked directly; here it reports a
                // failed configuration and loads nothing.
                platform.InvokeMenuCommand(processor, 29);
                Assert.Contains(host.Bench.MessageTexts(), text => text.StartsWith("Configuration of application failed: "));
                Assert.Null(platform.XILAPIAccess.ApiConfiguration);
                // Item 28 needs a file list; any other argument is reported as an invalid dropped
                // object.
                platform.InvokeMenuCommand(processor, 28, "not a file list");
                Assert.Contains("Dropped object is invalid", host.Bench.MessageTexts());

                // Given a list holding the configuration file, item 28 configures the port. The
                // processor is read again from the tree so the checks see the tree after the
                // command, now with a simulation node.
                platform.InvokeMenuCommand(processor, 28, new[] { host.Bench.ConfigurationFile });
                processor = platform.Root.Children.Single();
                Assert.True(platform.GetMenuItemEnabled(processor, 29));
                Assert.True(platform.GetMenuItemEnabled(processor, 30));
                var simulation = processor.Children.Single();
                // The simulation node's items 5 and 6 are enabled in turn: 5 only while stopped, 6
                // only while started.
                Assert.True(platform.GetMenuItemEnabled(simulation, 5));
                Assert.False(platform.GetMenuItemEnabled(simulation, 6));

                platform.InvokeMenuCommand(simulation, 5);
                Assert.Equal(APIState.SimulationStarted, platform.XILAPIAccess.State);
                simulation = platform.Root.Children.Single().Children.Single();
                Assert.False(platform.GetMenuItemEnabled(simulation, 5));
                Assert.True(platform.GetMenuItemEnabled(simulation, 6));
                platform.InvokeMenuCommand(simulation, 6);
                Assert.Equal(APIState.SimulationStopped, platform.XILAPIAccess.State);

                // Item 29 on a configured port keeps the same configuration file.
                platform.InvokeMenuCommand(platform.Root.Children.Single(), 29);
                Assert.Equal(host.Bench.ConfigurationFile, platform.XILAPIAccess.ApiConfiguration.FullPath);
                // Item 30 disconnects: the configuration is gone and the processor loses its
                // simulation node.
                platform.InvokeMenuCommand(platform.Root.Children.Single(), 30);
                Assert.Null(platform.XILAPIAccess.ApiConfiguration);
                Assert.Empty(platform.Root.Children.Single().Children);
            }
        }

        [Fact]
        public void Assignment_AutomaticFindsOrRegistersTheImplementationsPlatform_ExplicitTakesTheFirst_PreselectedIsRefused()
        {
            using (var host = new MAPortHost("5.3"))
            {
                using (var coordinator = new PlatformManagementCoordinator())
                {
                    Assert.True(coordinator.SetProductContext("XILAPI"));
                    coordinator.StartUp();
                    // With no platform registered yet, automatic mode registers one for the
                    // bench's implementation and hands it to the experiment through
                    // SetAssignedPlatform.
                    var automatic = new Experiment(AssignmentMode.Automatic, host.Bench.ProductVersion);
                    var first = coordinator.AssignPlatform(PlatformType.XILAPIMAPort, automatic);
                    Assert.Same(first, automatic.Assigned);
                    Assert.Equal(host.Bench.ProductVersion, ((XILAPIPlatform)first).XILAPIAccess.ApiInfo.MAPortIdentifier.ProductVersion);
                    // A second automatic request gets the platform already registered instead of a
                    // new registration.
                    Assert.Same(first, coordinator.AssignPlatform(PlatformType.XILAPIMAPort, new Experiment(AssignmentMode.Automatic, host.Bench.ProductVersion)));
                    Assert.Single(coordinator.RegisteredPlatforms);

                    // Explicit mode returns the registered platform; Preselected is refused with
                    // NotSupportedException.
                    Assert.Same(first, coordinator.AssignPlatform(PlatformType.XILAPIMAPort, new Experiment(AssignmentMode.Explicit, host.Bench.ProductVersion)));
                    Assert.Throws<NotSupportedException>(() => coordinator.AssignPlatform(PlatformType.XILAPIMAPort, new Experiment(AssignmentMode.Preselected, host.Bench.ProductVersion)));
                }
            }
        }

        [Fact]
        public void TheSettingsAdapter_HasItsDefaults_WritesAndReadsBack_AndTheConfiguratorAppliesAndResets()
        {
            using (var host = new MAPortHost("5.4"))
            {
                var adapter = new CmnDSConfigurationAdapter();
                // A fresh bench gives start-up configuring 0 and refresh configuring 1.
                adapter.Initialize(ModuleTypes.XILAPIMAPort);
                Assert.Equal(0, adapter.ConfigureMAPortStartUp);
                Assert.Equal(1, adapter.ConfigureMAPortRefreshInterfaces);
                adapter.ConfigureMAPortStartUp = 1;
                // Setting a value on the adapter stores it, so a new adapter reads 1 back.
                Assert.Equal(1, new CmnDSConfigurationAdapter().ConfigureMAPortStartUp);

                var configurator = new CmnDSConfigurationConfigurator();
                configurator.Initialize(ModuleTypes.XILAPIMAPort);
                // Reset copies the stored values into the configurator, and a second reset undoes
                // the local change to 0.
                configurator.ResetValuesToConfiguration();
                Assert.Equal(1, configurator.ConfigureMAPortStartUp);
                configurator.ConfigureMAPortRefreshInterfaces = 0;
                configurator.ResetValuesToConfiguration();
                Assert.Equal(1, configurator.ConfigureMAPortRefreshInterfaces);
                configurator.ConfigureMAPortRefreshInterfaces = 0;
                // Apply writes the configurator's values to the stored settings, which a new
                // adapter then reads.
                configurator.ApplyValuesToConfiguration();
                Assert.Equal(0, new CmnDSConfigurationAdapter().ConfigureMAPortRefreshInterfaces);

                // The list is written with a comma after every item. Splitting keeps the empty
                // piece after the final comma, so two items come back as three entries.
                Assert.Equal("a,b,", configurator.ConvertListToString(new[] { "a", "b" }));
                Assert.Equal(new[] { "a", "b", "" }, adapter.ConvertStringToList("a,b,").Cast<string>());
            }
        }

        /// <summary>An experiment's extension that asks the seeker for a platform of the bench's implementation.</summary>
        private sealed class Experiment : IPlatformAssignment2, IXILAPIExperimentAdapter, IAssignmentInfo
        {
            /// <summary>
            /// The properties the seeker matches: vendor, product, the given product version and
            /// XIL version 2.0.1, the version in the bench's manifest.
            /// </summary>
            private readonly List<IAssignmentProperty> properties;

            internal Experiment(AssignmentMode mode, string productVersion)
            {
                Mode = mode;
                properties = new List<IAssignmentProperty>
                {
                    new Property("XILAPIVendorName", SimulatedBench.Vendor), new Property("XILAPIProductName", SimulatedBench.Product),
                    new Property("XILAPIProductVersion", productVersion), new Property("XILAPIVersion", "2.0.1"),
                };
            }

            /// <summary>
            /// Decides how the coordinator treats the request, as the assignment test shows for
            /// each mode.
            /// </summary>
            public AssignmentMode Mode { get; }

            public IPlatformObject Assigned { get; private set; }

            public IAssignmentInfo AssignmentInfo => this;

            public string PoName => "Experiment";

            public string PoDisplayName => "Experiment";

            public PlatformType ProvidedPlatformType => PlatformType.XILAPIMAPort;

            /// <summary>
            /// The coordinator reports its choice here, and the test compares Assigned with the
            /// returned platform.
            /// </summary>
            public void SetAssignedPlatform(IPlatformObject platform) => Assigned = platform;

            /// <summary>
            /// The remaining members give fixed answers: every variable description file extension
            /// is accepted, resuming a configuration is off, and Create succeeds.
            /// </summary>
            public bool CheckActiveVariableDescriptionFileExtension(string fileExtension) => true;

            public bool ResumeConfigurationEnabled() => false;

            public bool Create(object featureManager, object configuration) => true;

            public void Dispose()
            {
            }

            /// <summary>
            /// Enumerating the experiment yields its assignment properties, since it serves as its
            /// own AssignmentInfo.
            /// </summary>
            public IEnumerator<IAssignmentProperty> GetEnumerator() => properties.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            private sealed class Property : IAssignmentProperty
            {
                internal Property(string name, object value)
                {
                    Name = name;
                    Value = value;
                }

                public string Name { get; }

                public object Value { get; }
            }
        }
    }
}
