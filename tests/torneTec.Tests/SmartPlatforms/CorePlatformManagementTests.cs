/*
 * Runs the CorePlatformManagement facades against the units in the hardware file named by
 * TORNETEC_SIMULATED_HARDWARE. Each test first creates that file with SmartHardware.Create, then
 * runs its job inside InDomain. The first job initializes, scans a platform, then downloads,
 * starts, stops, flashes, clears and unloads an application, and checks the refused cases. The
 * second job synchronises a scanned platform into a data model, then adds a hardware
 * configuration, a compressed inventory and a topology import. It also checks that rejected input
 * leaves the model as it was.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using Xunit;
using ProductFamily = torneTec.Common.CorePlatformManagement.Operations.Platform.ProductFamily;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>
    /// 002 and the CorePlatformManagement back end: BasicInitialization1 fills 018's facades, which then reach
    /// the units of the simulated-hardware file. The facades are process-wide, so each job runs in a domain of its own.
    /// </summary>
    [Collection("Data kernels")]
    public class CorePlatformManagementTests
    {
        /// <summary>
        /// The new domain reuses the current setup information, so it loads the same assemblies and
        /// configuration.
        /// </summary>
        private static void InDomain(CrossAppDomainDelegate job)
        {
            AppDomain domain = AppDomain.CreateDomain("SmartPlatforms", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The job must be a static method, since the delegate is called inside the other
                // domain.
                domain.DoCallBack(job);
            }
            finally
            {
                // Unloading in finally discards the domain's static state even when the job fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Reads the file again on every call, so it returns a unit's state after the latest
        /// operation. Single throws if the serial is missing or appears twice.
        /// </summary>
        private static XElement Unit(string serial) =>
            XDocument.Load(Environment.GetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE")).Root.Elements("Board").Single(b => (string)b.Attribute("Serial") == serial);

        [Fact]
        public void Initialization_PlatformsAreFoundAndTheirApplicationsLoadedStartedStoppedAndFlashed()
        {
            // Environment variables are process-wide, so the file location set here is also seen
            // inside the new domain.
            SmartHardware.Create();
            InDomain(LoadStartStop);
        }

        private static void LoadStartStop()
        {
            // The application files used below sit in the same folder as the hardware file.
            string folder = Path.GetDirectoryName(Environment.GetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE"));
            torneTec.Common.CorePlatformManagement.Initialization.Initialization.BasicInitialization1();
            // After initialization the ChannelType registry is filled with the values 1 to 5.
            Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, ITypeServicePoint.TypeForName("ChannelType").Values.ToArray());

            // The handle names only the second unit's address.
            IDisposable handle = Platform.CreatePlatformHandle(new[] { IPAddress.Parse("10.2.0.2") }, ProductFamily.SCALEXIO);
            Assert.True(Platform.ScanForPlatform(handle, true).Succeeded);
            Assert.True(Platform.GetPlatformInformation(handle, out var information).Succeeded);
            // Scanning that one address finds the whole platform, so the information lists both
            // units, .1 and .2.
            Assert.Equal(new object[] { "10.2.0.1", "10.2.0.2" }, information.Select(i => i.Apply("IPAddress")).ToArray());

            int progress = 0;
            // The progress callback keeps the last value it was given, which must reach 100.
            Assert.True(RealTimeApplication.Download(handle, Path.Combine(folder, "app.sdf"), p => progress = p).Succeeded);
            Assert.Equal(100, progress);
            ulong id = RealTimeApplication.GetLoadedApplication(handle).Value;
            // The application has the two parts 1 and 2.
            Assert.Equal(new ulong[] { 1, 2 }, RealTimeApplication.GetApplicationPartIds(handle, id).ToArray());
            Assert.True(RealTimeApplication.StartApplication(handle, id).Succeeded);
            Assert.Equal("Running", (string)Unit("SX2").Element("Application").Attribute("State"));
            // Stopping part 2 stops only the unit at .2; the first unit stays running.
            Assert.True(RealTimeApplication.StopApplicationPart(handle, 2).Succeeded);
            Assert.Equal("Stopped", (string)Unit("SX2").Element("Application").Attribute("State"));
            Assert.Equal("Running", (string)Unit("SX1").Element("Application").Attribute("State"));

            // Flashed, the application stays when it is unloaded, stopped; cleared, it goes.
            Assert.True(RealTimeApplication.ActivateFlashApplication(handle, id).Succeeded);
            Assert.True(RealTimeApplication.UnloadApplication(handle, id).Succeeded);
            Assert.Equal(new[] { id }, RealTimeApplication.GetFlashedApplicationIds(handle).ToArray());
            Assert.Equal("Stopped", (string)Unit("SX1").Element("Application").Attribute("State"));
            Assert.True(RealTimeApplication.ClearFlash(handle).Succeeded);
            Assert.True(RealTimeApplication.UnloadApplication(handle, id).Succeeded);
            Assert.Empty(RealTimeApplication.GetApplicationIds(handle));

            // An application for another type, an address where no unit of the family answers, a second setter.
            var wrong = RealTimeApplication.Download(handle, Path.Combine(folder, "mabx.rta"));
            Assert.False(wrong.Succeeded);
            Assert.Contains("not built for a SCALEXIO unit", wrong.MessageInformation.First);
            // No unit answers at .9.
            Assert.False(Platform.ScanForPlatform(Platform.CreatePlatformHandle(new[] { IPAddress.Parse("10.2.0.9") }, ProductFamily.SCALEXIO), true).Succeeded);
            // A unit answers at .3 but is not of the scanned family, so the scan fails.
            Assert.False(Platform.ScanForPlatform(Platform.CreatePlatformHandle(new[] { IPAddress.Parse("10.2.0.3") }, ProductFamily.SCALEXIO), true).Succeeded);
            // Initialization has already set the start functor, so a second assignment must throw.
            Assert.Throws<InvalidOperationException>(() => RealTimeApplication.Setter.StartApplicationFunctor = (h, a) => null);
        }

        [Fact]
        public void Synchronisation_TheModelTakesTheInventoryAndTheHardwareConfiguration()
        {
            SmartHardware.Create();
            InDomain(Synchronise);
        }

        private static void Synchronise()
        {
            // The new domain starts with empty statics, so each job initializes again.
            torneTec.Common.CorePlatformManagement.Initialization.Initialization.BasicInitialization1();
            Access access = AccessPlatformSynchronisation.CreateAccessInstance();
            IDisposable synchronizer = AccessPlatformSynchronisation.GetSynchronizer(access);
            IDisposable handle = Platform.CreatePlatformHandle(new[] { IPAddress.Parse("10.2.0.1") }, ProductFamily.SCALEXIO);
            Assert.True(Platform.ScanForPlatform(handle, true).Succeeded);

            // Returns the model object of the platform, under which the units are listed.
            IObjectBase platform = AccessPlatformSynchronisation.AddPlatformToSynchronizer(handle, synchronizer, true, true);
            var units = access.DataAspect.GetRelationAccessor("ToProcessingUnits").Children(platform).ToList();
            // The units appear in the order SX1, SX2, read through their SerialNumber data.
            Assert.Equal(new[] { "SX1", "SX2" }, units.Select(u => access.DataAspect.GetDataAccessor<string>("SerialNumber").GetValue(u)).ToArray());
            var ioUnit = access.DataAspect.GetRelationAccessor("ToAttachedBoards").Children(units[0]).Single();
            Assert.Equal("DS2655", access.DataAspect.GetDataAccessor<string>("BoardType").GetValue(ioUnit));
            // Assert.Same checks reference equality: the functor must map the model object back to
            // the very handle that was scanned.
            Assert.Same(handle, AccessPlatformSynchronisation.GetPlatformHandleFunctor(synchronizer)(platform));

            // One rack with slot 3, which holds an I/O unit.
            string htfx = @"<HardwareConfiguration><Entity type=""Rack""><Property name=""Name"">Rack 1</Property>
  <Relation name=""ToSlots""><Entity type=""Slot""><Property name=""Number"">3</Property>
    <Relation name=""ToConnectedBoard""><Entity type=""IOUnit""><Property name=""BoardType"">DS6101</Property></Entity></Relation></Entity></Relation></Entity></HardwareConfiguration>";
            // Accepting this configuration adds exactly one rack, whose single slot keeps number
            // 3.
            Assert.True(AccessPlatformSynchronisation.InitializeHardwareConfiguration(handle, synchronizer, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(htfx))).Succeeded);
            var rack = access.DataAspect.GetRelationAccessor("ToRacks").Children(platform).Single();
            var slot = access.DataAspect.GetRelationAccessor("ToSlots").Children(rack).Single();
            Assert.Equal(3, access.DataAspect.GetDataAccessor<int>("Number").GetValue(slot));

            // Not a hardware configuration; one that names what the model doesn't hold is not taken in part.
            Assert.False(AccessPlatformSynchronisation.InitializeHardwareConfiguration(handle, synchronizer, new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Rack/>"))).Succeeded);
            Assert.False(AccessPlatformSynchronisation.InitializeHardwareConfiguration(handle, synchronizer,
                new MemoryStream(System.Text.Encoding.UTF8.GetBytes(@"<HardwareConfiguration><Entity type=""Rack"" /><Entity type=""Crate"" /></HardwareConfiguration>"))).Succeeded);
            // Both rejected inputs leave only the rack from the accepted configuration.
            Assert.Single(access.DataAspect.GetRelationAccessor("ToRacks").Children(platform));

            // A binary inventory (the compressed exchange format) is adopted; a data set is imported through 018's Topology.
            string ibin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ibin");
            // Disposing the GZip stream at the end of the using block writes the remaining
            // compressed data and closes the file before ConvertIBinFile reads it.
            using (var file = new System.IO.Compression.GZipStream(File.Create(ibin), System.IO.Compression.CompressionMode.Compress))
            {
                var inventory = System.Text.Encoding.UTF8.GetBytes(@"<Entity type=""ProcessingUnit""><Property name=""SerialNumber"">DS1</Property></Entity>");
                file.Write(inventory, 0, inventory.Length);
            }
            Assert.True(AccessPlatformSynchronisation.AdoptInventory(access, new[] { Platform.ConvertIBinFile(ibin) }).Succeeded);
            Assert.True(Topology.Import(access, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(@"<DataSet><Entity type=""EthernetSwitch""><Property name=""Name"">sw9</Property></Entity></DataSet>"))).Succeeded);
            // Three processing units: SX1 and SX2 from the platform, plus DS1 from the inventory.
            Assert.Equal(3, access.DataAspect.GetRelationAccessor("ProcessingUnitEntities").TopNodes.Count());
            Assert.Contains("sw9", access.DataAspect.GetRelationAccessor("EthernetSwitchEntities").TopNodes.Select(e => access.DataAspect.GetDataAccessor<string>("Name").GetValue(e)));
            // An empty data set must be refused.
            Assert.False(Topology.Import(access, new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<DataSet/>"))).Succeeded);
            // Closes the access through the helper that the data-kernel ORM tests use.
            SqliteDataKernel.DataKernelORMTests.Close(access);
        }
    }
}
