/*
 * Creates platform handles, finds the units behind them, reports their information and inventory,
 * and ties each handle to a platform entity in a data model. Scans and the information and
 * inventory reads load the device document anew through SimulatedHardware.Read and locate units
 * with SmartDevices, so they reflect the document at call time. A handle's Serials list is filled
 * by the scans and cleared when ScanForPlatform finds nothing. It decides which of the handle's
 * events fire and whether WriteHardwareParameters proceeds. A Synchronizer keeps the
 * handle-to-entity map for one Access and runs model changes through Write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.Common.DataFramework.DataKernelORM;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Simulation;
using ProductFamily = torneTec.Common.CorePlatformManagement.Operations.Platform.ProductFamily;
using SearchPattern = torneTec.Common.CorePlatformManagement.Operations.Platform.SearchPattern;

namespace torneTec.Common.CorePlatformManagement.ConnectionHandling
{
    /// <summary>
    /// The platform handles, scans, inventories and the synchronization of platforms with a data model
    /// (the CorePlatformManagement metamodel in a 030 kernel), behind 018's Platform and
    /// AccessPlatformSynchronisation facades. The units are reached through the smart-device stand-in.
    /// </summary>
    public static class CorePlatformManager
    {
        /// <summary>The device types searched for (null: all); set by the host through 002.</summary>
        public static string[] SupportedBoardTypes { get; set; }

        /// <summary>
        /// Traces the text and returns a failed Result carrying the text, the fixed source
        /// "CorePlatformManagement" and an empty parameter list; callers return it instead of
        /// throwing.
        /// </summary>
        internal static Result Fail(string text)
        {
            Trace.WriteLine(text);
            return new Result(false, new Triple<string, string, IList<Pair<string, object>>>(text, "CorePlatformManagement", new List<Pair<string, object>>()));
        }

        /// <summary>
        /// Null, or any object other than a PlatformHandle, throws ArgumentException, and a
        /// disposed handle throws ObjectDisposedException, so methods taking a platform fail at
        /// once on foreign or stale handles.
        /// </summary>
        internal static PlatformHandle Handle(IDisposable platform)
        {
            var handle = platform as PlatformHandle ?? throw new ArgumentException("Not a platform handle of this manager.", nameof(platform));
            if (handle.Disposed)
            {
                throw new ObjectDisposedException(nameof(PlatformHandle));
            }
            return handle;
        }

        /// <summary>
        /// Both filters must pass. ProductFamily.None turns the family filter off; otherwise
        /// HasFlag accepts a unit whose family bits all lie within the requested ones. A null
        /// SupportedBoardTypes accepts any Type; otherwise the Type must be listed.
        /// </summary>
        private static bool Supported(XElement unit, ProductFamily family)
        {
            var type = (string)unit.Attribute("Type");
            return (family == ProductFamily.None || family.HasFlag(PlatformHandle.FamilyOf(type))) && (SupportedBoardTypes == null || SupportedBoardTypes.Contains(type));
        }

        public static IDisposable CreatePlatformHandle(IEnumerable<IPAddress> ipAddresses, ProductFamily type)
        {
            return new PlatformHandle(ipAddresses, type);
        }

        /// <summary>A handle for the units that match the filter (IP address, host name = IP, MAC address, serial number).</summary>
        public static IDisposable CreatePlatformHandle(IEnumerable<Pair<string, SearchPattern>> filter, ProductFamily type)
        {
            var units = SmartDevices.Units(SimulatedHardware.Read()).ToList();
            // Per pair (value, pattern): a MacAddress flag compares the value with MacAddress.
            // Otherwise exactly IpAddress, or any pattern with the HostName flag, compares with
            // Address. Anything else compares with Serial, so a combined pattern with IpAddress
            // but neither MacAddress nor HostName is matched on Serial. A unit matched by two
            // pairs yields its address twice.
            var addresses = filter.SelectMany(f => units.Where(u => f.Second.HasFlag(SearchPattern.MacAddress) ? (string)u.Attribute("MacAddress") == f.First
                : f.Second == SearchPattern.IpAddress || f.Second.HasFlag(SearchPattern.HostName) ? (string)u.Attribute("Address") == f.First
                : (string)u.Attribute("Serial") == f.First)).Select(u => IPAddress.Parse((string)u.Attribute("Address")));
            return new PlatformHandle(addresses, type);
        }

        /// <summary>
        /// Looks for the platform at the handle's addresses: the unit found and the other units of its
        /// cluster. Fails where no unit of the handle's family answers; a unit that went away since an
        /// earlier scan is reported to the change handlers as inaccessible.
        /// </summary>
        public static IResult ScanForPlatform(IDisposable platform, bool complete)
        {
            var handle = Handle(platform);
            var document = SimulatedHardware.Read();
            // Addresses are tried in order, and the first one leading to a unit that passes
            // Supported wins; addresses with no unit or an unsupported one are skipped.
            var unit = handle.Addresses.Select(a => SmartDevices.FindUnit(document, a)).FirstOrDefault(u => u != null && Supported(u, handle.Family));
            if (unit == null)
            {
                // Whether the platform was known is taken before clearing, so the inaccessible
                // event fires only when a known platform stops answering; further failing scans
                // stay silent.
                var known = handle.Serials.Count > 0;
                handle.Serials.Clear();
                if (known)
                {
                    // ToList copies the handlers first, so a handler that unregisters itself
                    // during the call does not break the loop.
                    handle.Changed.ToList().ForEach(c => c(new ChangedEventArgs(handle, false, true)));
                }
                return Fail("No platform answers at " + string.Join(", ", handle.Addresses) + ".");
            }
            // True only when no serials were held, so Connected fires on the first successful scan
            // and again after a loss, not on every rescan.
            var first = handle.Serials.Count == 0;
            // The serials of the found unit's whole cluster replace the old list; a changed
            // cluster raises no event.
            handle.Serials = SmartDevices.Cluster(unit).Select(u => (string)u.Attribute("Serial")).ToList();
            if (first)
            {
                handle.Connected.ToList().ForEach(c => c(new NewEventArgs(handle)));
            }
            return Result.Success;
        }

        /// <summary>One handle per platform (a unit and its cluster) of the family on the network.</summary>
        public static Pair<IResult, IEnumerable<IDisposable>> ScanForPlatforms(TimeSpan timeout, ProductFamily type)
        {
            var handles = new List<IDisposable>();
            var seen = new HashSet<string>();
            // A unit whose serial is already in seen belonged to an earlier unit's cluster and is
            // skipped, so each cluster yields one handle, at its first unit in document order. For
            // example, A and B in one cluster plus C alone give two handles, at A and C. No match
            // still returns Result.Success with an empty list.
            foreach (var unit in SmartDevices.Units(SimulatedHardware.Read()).Where(u => Supported(u, type)))
            {
                if (seen.Add((string)unit.Attribute("Serial")))
                {
                    var handle = new PlatformHandle(new[] { IPAddress.Parse((string)unit.Attribute("Address")) }, type);
                    handle.Serials = SmartDevices.Cluster(unit).Select(u => (string)u.Attribute("Serial")).ToList();
                    handle.Serials.ToList().ForEach(s => seen.Add(s));
                    handles.Add(handle);
                }
            }
            return FTuple.Get<IResult, IEnumerable<IDisposable>>(Result.Success, handles);
        }

        /// <summary>
        /// The handlers collected by these four methods are raised only by ScanForPlatform:
        /// Connected with a NewEventArgs, Changed with a ChangedEventArgs.
        /// </summary>
        public static void RegisterOnPlatformConnected(IDisposable platform, Action<Platform.NewPlatformEventArgs> onConnected) => Handle(platform).Connected.Add(onConnected);

        public static void UnregisterOnPlatformConnected(IDisposable platform, Action<Platform.NewPlatformEventArgs> onConnected) => Handle(platform).Connected.Remove(onConnected);

        public static void RegisterOnPlatformChanged(IDisposable platform, Action<Platform.PlatformChangedEventArgs> onChanged) => Handle(platform).Changed.Add(onChanged);

        public static void UnregisterOnPlatformChanged(IDisposable platform, Action<Platform.PlatformChangedEventArgs> onChanged) => Handle(platform).Changed.Remove(onChanged);

        /// <summary>Per processing unit its information: Type, Name, IPAddress, SerialNumber, FirmwareVersion, MacAddress, Cluster.</summary>
        public static Pair<IResult, IEnumerable<IFunction<string, object>>> GetPlatformInformation(IDisposable platform)
        {
            // No unit for the handle gives a failed result with an empty array rather than null.
            var units = Handle(platform).Units(SimulatedHardware.Read());
            if (units.Count == 0)
            {
                return FTuple.Get<IResult, IEnumerable<IFunction<string, object>>>(Fail("The platform is not accessible."), new IFunction<string, object>[0]);
            }
            // keys and attributes are parallel arrays: a key is read from the attribute at its
            // index, so SerialNumber (index 3) reads Serial; an absent attribute reads as null.
            string[] keys = { "Type", "Name", "IPAddress", "SerialNumber", "FirmwareVersion", "MacAddress", "Cluster" };
            string[] attributes = { "Type", "Name", "Address", "Serial", "Firmware", "MacAddress", "Cluster" };
            return FTuple.Get<IResult, IEnumerable<IFunction<string, object>>>(Result.Success, units.Select(u =>
                (IFunction<string, object>)new SimpleFunction<string, object>(k => (string)u.Attribute(attributes[Array.IndexOf(keys, k)]), keys)).ToList());
        }

        /// <summary>The inventory of each processing unit, in the exchange format that InventoryReader adopts.</summary>
        public static Pair<IResult, IEnumerable<Stream>> ReadInventory(IDisposable platform)
        {
            var units = Handle(platform).Units(SimulatedHardware.Read());
            if (units.Count == 0)
            {
                return FTuple.Get<IResult, IEnumerable<Stream>>(Fail("The platform is not accessible."), new Stream[0]);
            }
            return FTuple.Get<IResult, IEnumerable<Stream>>(Result.Success, units.Select(u =>
            {
                // Each unit gets its own MemoryStream, rewound to 0 after saving so readers start
                // at the beginning; the caller receives these streams.
                var stream = new MemoryStream();
                InventoryReader.InventoryReader.Inventory(u).Save(stream);
                stream.Position = 0;
                return (Stream)stream;
            }).ToList());
        }

        public static void SubmitPlatformDiffMessages(object platformDiff)
        {
            Trace.WriteLine("Platform differences: " + platformDiff);
        }

        /// <summary>A data model on the CorePlatformManagement metamodel (a 030 kernel on a temporary file).</summary>
        public static Access CreateAccessInstance()
        {
            // The metamodel is an embedded resource read whole into a string and given to
            // DataKernelORM.Create as one TextReader; the resource stream is disposed once Create
            // returns.
            using (var model = typeof(CorePlatformManager).Assembly.GetManifestResourceStream("torneTec.CorePlatformManagement.xml"))
            {
                return DataKernelORM.Create(new TextReader[] { new StringReader(new StreamReader(model).ReadToEnd()) });
            }
        }

        public static IDisposable GetSynchronizer(Access access) => new Synchronizer(access);

        /// <summary>The platform's entity in the synchronizer's model, made with its processing units' inventory where asked.</summary>
        public static IObjectBase AddPlatformToSynchronizer(IDisposable platform, IDisposable synchronizer, bool syncRTAs, bool syncInventory)
        {
            var handle = Handle(platform);
            var sync = (Synchronizer)synchronizer;
            // The entity is created once per handle: a later call returns the stored entity, and
            // its flags have no effect.
            if (sync.Platforms.TryGetValue(handle, out var existing))
            {
                return existing;
            }
            var units = handle.Units(SimulatedHardware.Read());
            // Creation and inventory reading run inside Write, so an exception rolls the new
            // entity back when Write opened the transaction; the map entry is added only
            // afterwards.
            var entity = sync.Write(() =>
            {
                var p = sync.Access.DataAspect.GetGenerator<IObjectBase>("Platform").Generate();
                // Type comes from the first unit, or from the family's name when the handle lists
                // no unit.
                sync.Access.DataAspect.GetDataAccessor<string>("Type").SetValue(p, units.Select(u => (string)u.Attribute("Type")).FirstOrDefault() ?? handle.Family.ToString());
                // Addresses are stored as one ';'-separated string.
                sync.Access.DataAspect.GetDataAccessor<string>("IPAddress").SetValue(p, string.Join(";", handle.Addresses));
                if (syncInventory)
                {
                    var reader = InventoryReader.InventoryReader.GetInventoryReader(sync.Access);
                    foreach (var unit in units)
                    {
                        // Overwritten per unit, so it ends as the last unit's result.
                        sync.LastModifiedProcessingUnit = reader.ReadInventory(InventoryReader.InventoryReader.Inventory(unit), p, null);
                    }
                }
                return p;
            });
            sync.Platforms[handle] = entity;
            return entity;
        }

        public static void RemovePlatformFromSynchronizer(IDisposable platform, IDisposable synchronizer, bool cleanup)
        {
            ((Synchronizer)synchronizer).Platforms.Remove(Handle(platform));
        }

        public static IObjectBase GetPlatformEntity(IDisposable platform, IDisposable synchronizer)
        {
            ((Synchronizer)synchronizer).Platforms.TryGetValue(Handle(platform), out var entity);
            return entity;
        }

        public static Functor<IObjectBase, IDisposable> GetPlatformHandle(IDisposable synchronizer)
        {
            var sync = (Synchronizer)synchronizer;
            // A linear search at each call, comparing entities by reference; an entity without a
            // handle gives null.
            return entity => sync.Platforms.Where(p => p.Value == entity).Select(p => (IDisposable)p.Key).FirstOrDefault();
        }

        public static IResult AdoptInventory(Access access, IDisposable platform)
        {
            var inventory = ReadInventory(platform);
            return inventory.First.Succeeded ? InventoryReader.InventoryReader.AdoptInventory(access, inventory.Second) : inventory.First;
        }

        /// <summary>Sets the parameters in the model and on the processing units (as attributes of their Parameters).</summary>
        public static IResult WriteHardwareParameters(IDisposable platform, IDisposable synchronizer, IEnumerable<Pair<IObjectBase, IDataAccessor<object>>> hardwareParameters)
        {
            var handle = Handle(platform);
            // Needs serials from a successful scan; otherwise it fails before the model is
            // touched.
            if (handle.Serials.Count == 0)
            {
                return Fail("The platform is not accessible.");
            }
            // Select is lazy and FirstOrDefault stops at the first result that did not succeed, so
            // later pairs are skipped and that result is returned. Because nothing throws, Write
            // ends the transaction instead of rolling it back.
            return ((Synchronizer)synchronizer).Write(() => hardwareParameters.Select(p => p.Second.SetValue(p.First, p.Second.GetValue(p.First))).FirstOrDefault(r => !r.Succeeded) ?? Result.Success);
        }

        /// <summary>
        /// Reads a hardware configuration (.htfx: <c>&lt;HardwareConfiguration&gt;</c> holding exchange-format
        /// entities) into the model under the platform's entity.
        /// </summary>
        public static IResult InitializeHardwareConfiguration(IDisposable platform, IDisposable synchronizer, Stream htfxFile)
        {
            var sync = (Synchronizer)synchronizer;
            XDocument configuration;
            try
            {
                configuration = XDocument.Load(htfxFile);
            }
            catch (XmlException e)
            {
                return Fail("The hardware configuration can't be read: " + e.Message);
            }
            // The root must be HardwareConfiguration with at least one direct Entity child;
            // otherwise it fails before the model is touched.
            if (configuration.Root.Name != "HardwareConfiguration" || !configuration.Root.Elements("Entity").Any())
            {
                return Fail("The file holds no hardware configuration.");
            }
            // A platform not yet in the map is added first, without inventory and in its own
            // transaction unless one is open, so it remains if reading the configuration then
            // fails.
            var parent = GetPlatformEntity(platform, synchronizer) ?? AddPlatformToSynchronizer(platform, synchronizer, false, false);
            var reader = InventoryReader.InventoryReader.GetInventoryReader(sync.Access);
            try
            {
                // ToList forces each Entity, wrapped in its own XDocument, to be read under the
                // platform entity inside the transaction; a lazy Select would read nothing before
                // Write ended it.
                sync.Write(() => configuration.Root.Elements("Entity").Select(e => reader.ReadInventory(new XDocument(e), parent, null)).ToList());
            }
            catch (Exception e) when (e is AccessException || e is FormatException || e is InvalidOperationException)
            {
                // Only these three exception types become a failed result, after Write has rolled
                // back the transaction it started; any other type propagates.
                return Fail("The hardware configuration doesn't fit the model: " + e.Message);
            }
            sync.LastModifiedProcessingUnit = reader.LastProcessingUnit ?? sync.LastModifiedProcessingUnit;
            return Result.Success;
        }

        public static IObjectBase GetLastModifiedProcessingUnitEntity(IDisposable synchronizer) => ((Synchronizer)synchronizer).LastModifiedProcessingUnit;

        private sealed class NewEventArgs : Platform.NewPlatformEventArgs
        {
            private readonly IDisposable m_Handle;

            internal NewEventArgs(IDisposable handle) { m_Handle = handle; }

            public override IDisposable PlatformHandle => m_Handle;
        }

        /// <summary>
        /// ScanForPlatform is the only creator here; SystemInvisible repeats the SystemInaccessible
        /// flag.
        /// </summary>
        private sealed class ChangedEventArgs : Platform.PlatformChangedEventArgs
        {
            private readonly IDisposable m_Handle;
            private readonly bool m_InventoryChanged, m_Inaccessible;

            internal ChangedEventArgs(IDisposable handle, bool inventoryChanged, bool inaccessible)
            {
                m_Handle = handle;
                m_InventoryChanged = inventoryChanged;
                m_Inaccessible = inaccessible;
            }

            public override IDisposable PlatformHandle => m_Handle;
            public override bool InventoryChanged => m_InventoryChanged;
            public override bool SystemInaccessible => m_Inaccessible;
            public override bool SystemInvisible => m_Inaccessible;
        }
    }

    /// <summary>The synchronization of platforms with one data model: their entities, and the processing unit changed last.</summary>
    internal sealed class Synchronizer : IDisposable
    {
        internal Synchronizer(Access access) { Access = access; }

        internal Access Access { get; }

        internal readonly Dictionary<PlatformHandle, IObjectBase> Platforms = new Dictionary<PlatformHandle, IObjectBase>();

        internal IObjectBase LastModifiedProcessingUnit { get; set; }

        /// <summary>Runs the change in a write transaction of the model (rolled back where the change throws), or in the one that runs.</summary>
        internal T Write<T>(Func<T> change)
        {
            // Inside an open write transaction the change runs directly. Commit and rollback then
            // belong to whoever opened it, so an exception passes through without rollback here.
            if (Access.MetaInfoAspect.IsInWriteTransaction)
            {
                return change();
            }
            var transaction = Access.TransactionAspect.StartWriteTransaction(true, false);
            T result;
            try
            {
                result = change();
            }
            catch
            {
                // Rolled back before rethrowing so that a failed change leaves the model as it
                // was.
                Access.TransactionAspect.RollbackWriteTranaction(transaction);
                throw;
            }
            Access.TransactionAspect.EndWriteTransaction(transaction);
            return result;
        }

        public void Dispose()
        {
            Platforms.Clear();
        }
    }
}
