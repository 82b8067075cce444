/*
 * COM-visible automation objects for hybrid processor boards and smart platforms. Board objects
 * call hwNodeGetter on every access, so they always work on the node as it is now. The information
 * classes read node properties as invariant-culture text and parse it, falling back to a default
 * when the value is missing or cannot be parsed. Platform automation routes loads to
 * LoadApplication with LoadOption flags. The application collections wrap each controllable
 * application in a SmartRealTimeApplicationAutomation, which turns a false result into a
 * COMException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.Platforms.Automation;

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The automation object of a hybrid processor board (DS1007, DS1202) over its node.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class HybridProcessorBoardBase : AccessibleHwNodeAutomationBase
    {
        protected HybridProcessorBoardBase(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        /// <summary>
        /// The unit whose Root is this node. Root searches the tree each time, so every access
        /// searches again. The result is null when the tree's platform owns no processing units or
        /// none matches.
        /// </summary>
        private ProcessingUnit Unit => (hwNodeGetter()?.HardwareTree as IProcessingUnitOwningPlatform)?.ProcessingUnits.OfType<ProcessingUnit>().FirstOrDefault(pu => pu.Root == hwNodeGetter());

        public IPmApplicationParts ApplicationParts
        {
            get
            {
                // This check runs first; the lines after it dereference the node and cast the
                // platform without null checks.
                ThrowIfNotAccessible();
                var platform = hwNodeGetter().HardwareTree.OwnerPlatform;
                var address = NodeValue("IPAddress") as string;
                // All applications' parts are flattened, and only the parts whose IP address
                // equals the node's IPAddress value are kept.
                var parts = ((IRTApplicationSupportingPlatform)platform).RTApplications.OfType<IControllableRealTimeApplication2>().SelectMany(a => a.ApplicationParts).Where(p => p.IPAddress == address);
                return new ApplicationParts(parts, platform);
            }
        }

        /// <summary>
        /// Connected only when the owner is accessible and is a SmartPlatformBase that reports a
        /// connection; any other platform type gives Disconnected.
        /// </summary>
        public ConnectionState ConnectionState => IsOwnerPlatformAccessible() && ((hwNodeGetter().HardwareTree.OwnerPlatform as SmartPlatformBase)?.IsConnected ?? false) ? ConnectionState.Connected : ConnectionState.Disconnected;

        /// <summary>
        /// Falls back to the node's name when no processing unit matches the node.
        /// </summary>
        public string DisplayName => Unit?.PoDisplayName ?? hwNodeGetter()?.Name;

        public IPmIOPlatforms IOPlatforms => new IOPlatformCollection(hwNodeGetter());

        /// <summary>
        /// Falls back to the owner platform's type when no processing unit matches the node.
        /// </summary>
        public PlatformType Type => Unit?.ProvidedPlatformType ?? hwNodeGetter().HardwareTree.OwnerPlatform.ProvidedPlatformType;

        public string UniqueName => Unit?.PoName ?? hwNodeGetter()?.Name;

        public IPmProperties Properties => new HardwareNodeBasedPropertiesCollection(hwNodeGetter());
    }

    /// <summary>The base of a hybrid processor board's information objects (hardware, identification, software).</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class HybridProcessorBoardInformationBase : AccessibleHwNodeAutomationBase
    {
        protected HybridProcessorBoardInformationBase(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        protected string Text(string property)
        {
            ThrowIfNotAccessible();
            // The property is converted with the invariant culture, and the ?? makes the result
            // non-null, so callers can parse it directly.
            return Convert.ToString(NodeValue(property), System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }

    /// <summary>The hardware information of a hybrid processor board, from its node's properties.</summary>
    public abstract class HybridProcessorBoardHardwareInformation : HybridProcessorBoardInformationBase
    {
        protected HybridProcessorBoardHardwareInformation(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        public string CPU => Text("ProcessorType");

        /// <summary>
        /// A missing or unparsable value gives 0.
        /// </summary>
        public long FlashDriveSize => long.TryParse(Text("FlashDriveSize"), out var size) ? size : 0;

        /// <summary>
        /// Parsed with the invariant culture and the Float style, so "2000.5" gives 2000.5 on any
        /// machine; a failure gives 0.
        /// </summary>
        public double Frequency => double.TryParse(Text("ProcessorFrequency"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var frequency) ? frequency : 0;

        /// <summary>
        /// Because a missing core count defaults to 1, a board without that property counts as
        /// single-core.
        /// </summary>
        public bool IsMultiCoreHardware => NumberOfAvailableCores > 1;

        public int NumberOfAvailableCores => int.TryParse(Text("NumberOfCores"), out var cores) ? cores : 1;

        public string ProductVersion => Text("MainboardVersion");

        public int RAMSize => int.TryParse(Text("GlobalRAMSize"), out var size) ? size : 0;
    }

    /// <summary>The identification of a hybrid processor board, from its node's properties.</summary>
    public abstract class HybridProcessorBoardIdentificationInformation : HybridProcessorBoardInformationBase
    {
        protected HybridProcessorBoardIdentificationInformation(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        /// <summary>The board type; not supported any more by the boards that derive.</summary>
        public abstract string BoardType { get; }

        /// <summary>
        /// The address is read from the node's "NetClient" property.
        /// </summary>
        public virtual string IPAddress => Text("NetClient");

        public virtual string MACAddress => Text("MACAddress");

        public virtual int SerialNumber => int.TryParse(Text("SerialNumber"), out var serial) ? serial : 0;
    }

    /// <summary>The software information of a hybrid processor board, from its node's properties.</summary>
    public abstract class HybridProcessorBoardSoftwareInformation : HybridProcessorBoardInformationBase
    {
        protected HybridProcessorBoardSoftwareInformation(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        public string FirmwareVersion => Text("FirmwareVersion");

        public string FPGAVersion => Text("FPGAVersion");

        public string FPGACoreVersion => Text("FPGACoreVersion");

        public string LastFirmwareUpdate => Text("LastFirmwareUpdate");

        public string LastFPGAUpdate => Text("LastFPGAUpdate");
    }

    /// <summary>
    /// The automation facade of a hybrid platform (DS1007, DS1202): its applications, I/O
    /// platforms and loads.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class HybridPlatformBaseAutomation : BasePlatformNGAutomation
    {
        protected HybridPlatformBaseAutomation(IPlatformObject platform) : base(platform)
        {
        }

        /// <summary>
        /// A new collection is built on each access, holding the applications present at that
        /// moment.
        /// </summary>
        public IPmRealTimeApplications RealTimeApplications => new SmartRealTimeApplicationsControlCollectionAutomation(OwnerPlatform);

        public IPmProperties Properties => new HardwareNodeBasedPropertiesCollection((OwnerPlatform as IHardwareTree)?.Root);

        public virtual void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            // The application starts after loading only when StartAfterLoading is true; otherwise
            // it is loaded with LoadOption.None.
            LoadApplication(ApplicationFullPath, StartAfterLoading ? LoadOption.LoadAndStart : LoadOption.None);
        }

        public override void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            // A flash load is always combined with LoadAndStart.
            LoadApplication(ApplicationFullPath, LoadOption.LoadToFlash | LoadOption.LoadAndStart);
        }

        public override void ClearCompleteFlash()
        {
            ThrowIfNotAccessible();
            // The platform handle is looked up by platform name. A missing handle and a failed
            // clear both end in the same COMException.
            var handle = Utils.SmartSynchronizer.Instance.GetPlatformHandle(OwnerPlatform.PoName);
            if (handle == null || !torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication.ClearFlash(handle).Succeeded)
            {
                throw new COMException("The flash of the platform " + UniqueName + " could not be cleared.");
            }
        }
    }

    /// <summary>The controllable applications of a smart platform.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartRealTimeApplicationsControlCollectionAutomation : IPmRealTimeApplications
    {
        private readonly List<IPmControllableRealTimeApplication> applications;

        public SmartRealTimeApplicationsControlCollectionAutomation(IPlatformObject platform)
        {
            // A platform that does not support real-time applications gives an empty list. The
            // list is fixed when the collection is constructed.
            applications = (platform as IRTApplicationSupportingPlatform)?.RTApplications.OfType<IControllableRealTimeApplication2>().Select(a => (IPmControllableRealTimeApplication)new SmartRealTimeApplicationAutomation(a, platform)).ToList() ?? new List<IPmControllableRealTimeApplication>();
        }

        public int Count => applications.Count;

        public bool Contains(string RTAppName) => applications.Any(a => string.Equals(a.Name, RTAppName, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => applications.GetEnumerator();

        public IPmControllableRealTimeApplication Item(object Index)
        {
            // An int key goes straight to the list indexer. Any other key is matched by name,
            // ignoring case, and a name that matches nothing throws ArgumentException.
            return Index is int index ? applications[index] : applications.FirstOrDefault(a => string.Equals(a.Name, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No application '" + Index + "'.");
        }
    }

    /// <summary>The parts of the applications on a processing unit of a smart platform.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartRealTimeApplicationsCollectionAutomation : ApplicationParts
    {
        public SmartRealTimeApplicationsCollectionAutomation(IEnumerable<IRealTimeApplicationPart> parts, IPlatformObject owner) : base(parts, owner)
        {
        }
    }

    /// <summary>An application on a smart platform, for automation clients.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartRealTimeApplicationAutomation : IPmControllableRealTimeApplication
    {
        private readonly IControllableRealTimeApplication2 application;
        private readonly IPlatformObject platform;

        public SmartRealTimeApplicationAutomation(IControllableRealTimeApplication2 application, IPlatformObject platform)
        {
            this.application = application;
            this.platform = platform;
        }

        public void Start()
        {
            // The wrapped application reports failure by returning false, and that false is turned
            // into a COMException here.
            if (!application.Start()) throw new COMException("The application " + Name + " could not be started.");
        }

        public void Stop()
        {
            if (!application.Stop()) throw new COMException("The application " + Name + " could not be stopped.");
        }

        public void Unload()
        {
            if (!application.Unload()) throw new COMException("The application " + Name + " could not be unloaded.");
        }

        public IPmApplicationParts ApplicationParts => new ApplicationParts(application.ApplicationParts, platform);

        public ApplicationState State => application.State;

        public string FullPath => application.FullPath;

        public string Name => application.Name;

        public IPmProperties Properties => new HardwareNodeBasedPropertiesCollection(null);

        /// <summary>
        /// The build time is the file's last write time in local time, or DateTime.MinValue when no
        /// file exists at FullPath.
        /// </summary>
        public DateTime BuildDateTime => System.IO.File.Exists(FullPath) ? System.IO.File.GetLastWriteTime(FullPath) : DateTime.MinValue;
    }
}
