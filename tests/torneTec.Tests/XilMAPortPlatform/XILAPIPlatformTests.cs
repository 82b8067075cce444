/*
 * Drives a registered MA-Port platform through the automation root of MAPortHost on a simulated
 * bench. Registering names the platform and builds a tree with one processor node, which gains a
 * simulation node once a port configuration is loaded. Configure, start, stop and disconnect are
 * checked through the facade's MAPort state, the recent-hardware settings and the bench's
 * messages. Error paths cover an unknown or missing implementation in the register info, an
 * invalid port configuration, and calls on a platform the root has cleared. Every test uses its
 * own product version, since the host's RegisterInfo picks the implementation with Single on
 * product name and version.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Configuration;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.XilMAPortPlatform
{
    /// <summary>
    /// 023's MA-Port platform through the automation root over the coordinator, on the simulated
    /// bench: register, configure, simulation, disconnect and their error paths.
    /// </summary>
    [Collection("MessageHandler")]
    public class XILAPIPlatformTests
    {
        /// <summary>
        /// Reaches the platform behind the automation facade; only the facade's concrete type has
        /// it.
        /// </summary>
        private static XILAPIPlatform Platform(IPmRegisteredXILAPIMAPortPlatform facade) => ((XILMAPortPlatformAutomationFacade)facade).XILAPIPlatform;

        [Fact]
        public void Register_NamesThePlatformAfterItsImplementation_WithItsTree_AndAnUnknownImplementationRegistersNone()
        {
            using (var host = new MAPortHost("4.1"))
            {
                host.Start();
                var facade = host.Register();
                Assert.Equal("XILAPIMAPort", facade.UniqueName);
                // The display name is the unique name followed, in brackets, by vendor, product,
                // product version and XIL API version: here 4.1 and 2.0.1.
                Assert.Equal("XILAPIMAPort [" + SimulatedBench.Vendor + " " + SimulatedBench.Product + " 4.1 (XIL API version 2.0.1)]", facade.DisplayName);
                var platform = Platform(facade);
                Assert.Equal("XIL API", platform.GetPlatformInformation(PlatformInformation.PlatformTypeDescription));
                Assert.Equal(ConnectionState.Disconnected, platform.GetPlatformInformation(PlatformInformation.ConnectionState));
                var processor = platform.Root.Children.Single();
                Assert.Equal("ProcessorBoard", processor.HardwareType);
                Assert.Equal(SimulatedBench.Vendor, processor.GetProperty("XILAPIVendorName").Value);
                // Before configuration the processor node has no children.
                Assert.Empty(processor.Children);

                var info = host.RegisterInfo();
                var registerInfo = (XILMAPortRegisterInfo)info;
                // No implementation has version 9.9, so registering must fail, and the message
                // names the implementation with 9.9.
                registerInfo.Configuration["ProductVersion"] = "9.9";
                Assert.Throws<COMException>(() => host.Root.RegisterPlatform(registerInfo));
                Assert.Contains(host.Bench.MessageTexts(), text => text.Contains("XIL-API Implementation '" + SimulatedBench.Vendor + " " + SimulatedBench.Product + " 9.9 (XIL API version 2.0.1)' not found."));
                // The failed registration adds no platform: the root still holds only the one from
                // before.
                Assert.Equal(1, host.Root.Platforms.Count);
            }
        }

        [Fact]
        public void ARegisterInfoWithoutImplementation_IsRefusedWithNoXILAPISelected()
        {
            using (var host = new MAPortHost("4.2"))
            {
                host.Start();
                var info = (XILMAPortRegisterInfo)host.Root.CreatePlatformRegistrationInfo(PlatformType.XILAPIMAPort);
                // A fresh register info already carries the product version of its selected
                // implementation in Configuration. With Configuration cleared, the root refuses
                // the registration.
                Assert.Equal(info.MAPortImplementation.ProductVersion, info.Configuration["ProductVersion"]);
                info.Configuration.Clear();
                Assert.Throws<COMException>(() => host.Root.RegisterPlatform(info));
                Assert.Contains("No XIL-API selected.", host.Bench.MessageTexts());
            }
        }

        [Fact]
        public void LoadAndConfigure_StartStop_Disconnect_FollowThePortAndTheRecentHardware()
        {
            using (var host = new MAPortHost("4.3"))
            {
                host.Start();
                var facade = host.Register();
                var platform = Platform(facade);
                var port = facade.MAPort;

                Assert.True(platform.LoadAndConfigure(host.Bench.ConfigurationFile));
                Assert.Equal(XILAPIMAPortState.Configured, port.State);
                Assert.Equal(host.Bench.ConfigurationFile, port.ConfigurationFile);
                Assert.Contains(host.Bench.ConfigurationFile + " successfully configured", host.Bench.MessageTexts());
                // The configured file is kept in the RecentHardware value under Platforms, with a
                // configuration file entry and a source file entry.
                var stored = new ReadSettings(host.Bench).ReadString("RecentHardware", "Platforms", "");
                Assert.Contains("Name=\"XILConfigurationFile\" Value=\"" + host.Bench.ConfigurationFile + "\"", stored);
                Assert.Contains("Name=\"XILConfigurationSourceFile\"", stored);
                // Loading the configuration adds one simulation node under the processor.
                Assert.Equal("XILAPISimulation", platform.Root.Children.Single().Children.Single().HardwareType);

                port.StartSimulation();
                Assert.Equal(XILAPIMAPortState.SimulationStarted, port.State);
                // Two target-time readings taken 100 ms apart while running must grow.
                platform.XILAPIAccessInternal.GetTargetTimeEx(out long before, out _, out _);
                System.Threading.Thread.Sleep(100);
                platform.XILAPIAccessInternal.GetTargetTimeEx(out long after, out _, out _);
                Assert.True(after > before);
                port.StopSimulation();
                Assert.Equal(XILAPIMAPortState.SimulationStopped, port.State);

                port.Disconnect();
                Assert.Equal(XILAPIMAPortState.Disconnected, port.State);
                // Disconnect removes the configuration file from the recent hardware.
                Assert.DoesNotContain("XILConfigurationFile", new ReadSettings(host.Bench).ReadString("RecentHardware", "Platforms", ""));
                int messages = host.Bench.MessageTexts().Count();
                // A second Disconnect on a disconnected port adds no message.
                port.Disconnect();
                Assert.Equal(messages, host.Bench.MessageTexts().Count());
                // Starting after a disconnect throws InvalidOperationException with this text.
                Assert.Equal("Disconnected XIL API from experiment.", Assert.Throws<System.InvalidOperationException>(() => port.StartSimulation()).Message);
            }
        }

        [Fact]
        public void AnInvalidPortConfiguration_IsReported_AndLeavesTheStateAsItWas()
        {
            using (var host = new MAPortHost("4.4"))
            {
                host.Start();
                var facade = host.Register();
                var broken = Path.Combine(host.Bench.Root, "broken.xml");
                File.WriteAllText(broken, "<MAPortConfiguration><ModelFile>missing.xml</ModelFile></MAPortConfiguration>");
                // The MAPort call raises the failure as a COMException. The platform's own
                // LoadAndConfigure returns false and reports it instead. In both cases the port
                // stays Disconnected.
                Assert.Throws<COMException>(() => facade.MAPort.LoadAndConfigure(broken, false));
                Assert.Equal(XILAPIMAPortState.Disconnected, facade.MAPort.State);
                Assert.False(Platform(facade).LoadAndConfigure(broken));
                Assert.Contains(host.Bench.MessageTexts(), text => text.StartsWith("Loading of application failed: "));
                Assert.Equal(XILAPIMAPortState.Disconnected, facade.MAPort.State);
            }
        }

        [Fact]
        public void AnAutomationCallOnADisposedPlatform_ThrowsThePlatformIsInvalid()
        {
            using (var host = new MAPortHost("4.5"))
            {
                host.Start();
                var facade = host.Register();
                // Clearing the system invalidates the platform, so a later call through the old
                // facade, here reading State, raises a COMException with this message.
                host.Root.ClearSystem(false);
                var error = Assert.Throws<COMException>(() => facade.MAPort.State);
                Assert.Equal("This operation isn't executable, the platform is invalid.", error.Message);
            }
        }
    }
}
