/*
 * Tests that the coordinator, set to the test plug-in's product context, parses a global platform
 * configuration supplied as an XML string and answers type and property queries, that a
 * recent-configuration item routes activation through two handler delegates, and that the wake-up
 * call sends magic packets over UDP to an address and port read from the user settings. The
 * constructor installs the test plug-in, the configuration string and the settings services before
 * each test. Dispose unregisters the services by the same interface GUIDs and disposes the
 * environment.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.BasicControls.ViewModels;
using torneTec.PlatformManagement.Configuration;
using torneTec.PlatformManagement.Coordinator;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.HostConfiguration;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Tests.MessageHandling;
using Xunit;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// 035's recent-platform and Wake-on-LAN dialogs over the coordinator: the platform types and
    /// property conditions that they list from the global configuration, the items' activation
    /// through the dialog's handlers, and the coordinator's wake-up call (magic packets to this
    /// machine, set by the user settings).
    /// </summary>
    [Collection("MessageHandler")]
    public class RecentPlatformConfigurationTests : IDisposable
    {
        private readonly TestEnvironment environment = new TestEnvironment();

        public RecentPlatformConfigurationTests()
        {
            PlatformManagementCore.TestPlugIn.Configure();
            // The first type has two visible properties and one with Visible false, which is why
            // only two names come back from the visible-property query; the second carries a
            // type-level Condition and VisualStyle; the third type is marked invisible.
            TestConfigurationFileHelper.Test_GlobalPlatformConfiguration =
                "<Configuration><PlatformTypes>" +
                "<PlatformType Type=\"VEOS\"><Property Name=\"DefaultName\" DisplayText=\"Default name\" Visible=\"true\" Value=\"Sim\" Condition=\"\" />" +
                "<Property Name=\"IPAddress\" DisplayText=\"IP address\" Visible=\"true\" Value=\"\" Condition=\"NotEmpty\" /><Property Name=\"SerialNumber\" DisplayText=\"Serial\" Visible=\"false\" /></PlatformType>" +
                "<PlatformType Type=\"SCALEXIO\" Visible=\"true\" Condition=\"NoChild\" VisualStyle=\"GrayedIfChild\"><Property Name=\"MACAddress\" DisplayText=\"MAC address\" /></PlatformType>" +
                "<PlatformType Type=\"DS1104\" Visible=\"false\" /></PlatformTypes></Configuration>";
            // Dispose removes these registrations through a different ServiceProvider instance,
            // looked up only by the interface GUID.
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
        public void DialogsListTheTypesAndPropertiesOfTheProductsGlobalConfiguration()
        {
            var coordinator = new PlatformManagementCoordinator();
            // The parser gets no reference to the coordinator, so it is created only after the
            // coordinator has taken the test plug-in's context.
            Assert.True(coordinator.SetProductContext(PlatformManagementCore.TestPlugIn.Context));
            var parser = new torneTec.PlatformManagement.Foundation.HostConfiguration.RecentHardwareConfigurationXmlParser();
            parser.ParseConfiguration();

            // The type is asked for in a different letter case than the XML spells it and is still
            // found; the Visible filter drops the property marked invisible.
            Assert.Equal(new[] { "DefaultName", "IPAddress" }, parser.GetProperties("Veos", p => p.Visible).Select(p => p.PropertyName));
            Assert.Equal("NotEmpty", parser.GetPlatformConfiguration("VEOS").Configuration["IPAddress"].Condition);
            // A cluster is listed with its members' type, which keeps its condition and style.
            var cluster = parser.GetPlatformConfiguration(PlatformManagementPlatformTypes.SCALEXIOCLUSTER);
            Assert.Equal("NoChild", cluster.Condition);
            Assert.Equal("GrayedIfChild", cluster.VisualStyle);
            Assert.False(parser.GetPlatformConfiguration("DS1104").Visible);
            // A type the configuration does not name is not listed, nor are its properties.
            Assert.Null(parser.GetPlatformConfiguration("DS1005"));
            // For a type the configuration does not name, GetPlatformConfiguration gives null but
            // GetProperties gives an empty sequence rather than null.
            Assert.Empty(parser.GetProperties("DS1005", p => true));
        }

        [Fact]
        public void CheckingAnItemGoesThroughTheDialogsHandlerWhichMayRefuse()
        {
            bool allow = false;
            RecentPlatformConfigurationItem asked = null;
            // The first delegate handles activation and the second deactivation; each receives a
            // collection holding exactly this item (Single would throw otherwise) and returns
            // whether it accepted.
            var item = new RecentPlatformConfigurationItem(
                items => { asked = items.Single(); if (allow) { asked.IsActive = true; } return allow; },
                items => { items.Single().IsActive = false; return true; })
            { SourceItem = new PlatformRegisterInfo { Name = "veos" }, Name = "veos" };

            // Setting IsActivated only calls the handler; IsActive changes only where the handler
            // sets it, so with allow false the request is made but the item stays inactive.
            item.IsActivated = true;
            Assert.Same(item, asked);
            Assert.False(item.IsActive);

            allow = true;
            item.IsActivated = true;
            Assert.True(item.IsActive);
            item.IsActivated = false;
            Assert.False(item.IsActive);
        }

        [Fact]
        public void WakeOnLanSendsAMagicPacketPerMarkedPlatformToTheConfiguredAddress()
        {
            // Port 0 lets the system choose a free port, which is then written to the settings so
            // the coordinator sends to this receiver.
            using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Without a timeout, Receive would block forever if no packet arrived; with it,
                // Receive throws after five seconds.
                receiver.Client.ReceiveTimeout = 5000;
                var writer = new WriteSettings(environment);
                writer.WriteString(PlatformManagementSettings.SectionWakeOnLan, PlatformManagementSettings.KeyWakeOnLanAddress, IPAddress.Loopback.ToString());
                writer.WriteInt32(PlatformManagementSettings.SectionWakeOnLan, PlatformManagementSettings.KeyWakeOnLanPort, ((IPEndPoint)receiver.Client.LocalEndPoint).Port);
                writer.Save();
                var coordinator = new PlatformManagementCoordinator();
                Assert.True(coordinator.SetProductContext(PlatformManagementCore.TestPlugIn.Context));
                coordinator.StartUp();
                var access = (PlatformObjectManager)coordinator.PlatformObjectManager;

                // The first MAC mixes colon, dash and no separator and upper and lower case; the
                // packet below holds bytes 00 1A 2B 3C 4D 5E, so that form is accepted.
                access.SendCallWakeOnLan(new[]
                {
                    new PlatformRegisterInfo { Name = "rack", PlatformType = "SCALEXIO", MACAddress = "00:1A-2b3C4d5E" },
                    new PlatformRegisterInfo { Name = "no-mac", PlatformType = "SCALEXIO" },
                });

                var from = new IPEndPoint(IPAddress.Any, 0);
                var packet = receiver.Receive(ref from);
                // A magic packet is 6 bytes of 0xFF followed by the 6-byte MAC repeated 16 times:
                // 6 + 16 × 6 = 102.
                Assert.Equal(102, packet.Length);
                Assert.All(packet.Take(6), b => Assert.Equal(0xFF, b));
                var mac = new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
                for (int i = 0; i < 16; i++)
                {
                    Assert.Equal(mac, packet.Skip(6 + 6 * i).Take(6).ToArray());
                }
                // Only the platform with a MAC address is called.
                Assert.Equal(0, receiver.Available);
                // A MAC of only five octets cannot fill the packet and is refused with a
                // FormatException.
                Assert.Throws<FormatException>(() => PlatformObjectManager.CreateMagicPacket("00:1A:2B:3C:4D"));
            }
        }
    }
}
