using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.CorePlatformManagement.Operations;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using ApplicationState = torneTec.PlatformManagement.Automation.ApplicationState;
using CoreRealTimeApplication = torneTec.Common.CorePlatformManagement.Operations.RealTimeApplication;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>The view of a platform in the navigator.</summary>
    public enum PlatformView
    {
        PlatformViewNetwork,
        PlatformViewHardware,
        Network = PlatformViewNetwork,
    }

    /// <summary>
    /// The base of the smart platforms (SCALEXIO, DS1403) on Ethernet: the platform's units are
    /// found on the network by the register info's addresses, put into the data model of
    /// <see cref="SmartSynchronizer"/> with their inventory, and the hardware tree is built from the
    /// model; a processing unit per unit of the register info. Applications are loaded, started and
    /// stopped through 018's RealTimeApplication operations.
    /// </summary>
    public abstract class SmartPlatformBase : BasePlatformNG, IProcessingUnitOwningPlatform, IPlatformRegister, IFlashSupportingPlatform
    {
        /// <summary>The platform's entity in the data model.</summary>
        protected IObjectBase objectBase;

        protected PlatformView platformView = PlatformView.PlatformViewNetwork;

        private readonly List<ProcessingUnit> processingUnits = new List<ProcessingUnit>();

        // The units' subscriptions with the message dispatcher.
        private readonly List<Guid> messageDispatcherIds = new List<Guid>();

        protected SmartPlatformBase()
        {
        }

        protected SmartPlatformBase(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
        }

        public IEnumerable<IProcessingUnit> ProcessingUnits => processingUnits.ToList();

        IPlatformRegisterInfo IPlatformRegister.RegisterInfo => RegisterInfo;

        /// <summary>The I/O boards of the platform's units: the I/O units and boards of its hardware tree.</summary>
        public IEnumerable<IIOBoard> IOBoards => FindNodes(n => n.HardwareType == "SmartUnit" || n.HardwareType == "SmartIoBoard" || n.HardwareType == "HybridIOBoard").Select(n => (IIOBoard)new IOPlatforms.IOPlatform(n)).ToList();

        /// <summary>The platform's units answer.</summary>
        public bool IsConnected => HardwareConnectionStateInternal == ConnectionState.Connected;

        /// <summary>The handle of the platform's units, null where they were not found.</summary>
        protected IDisposable PlatformHandle => SmartSynchronizer.Instance.GetPlatformHandle(PoName);

        /// <summary>The product family of the platform's type.</summary>
        protected virtual Platform.ProductFamily ProductFamily
        {
            get
            {
                switch (PlatformTypeInternal)
                {
                    case PlatformType.DS1007: return Platform.ProductFamily.DS1007;
                    case PlatformType.DS1202: return Platform.ProductFamily.MicroLabBox;
                    case PlatformType.DS1403: return Platform.ProductFamily.MicroAutoBox;
                    default: return Platform.ProductFamily.SCALEXIO;
                }
            }
        }

        protected override string RTApplicationExtension => string.Empty;

        /// <summary>
        /// Reads the configuration, finds the units of the register info on the network and adds
        /// the platform to the data model; false where no unit answers.
        /// </summary>
        public override bool Create(object featureManager, object configuration)
        {
            base.Create(featureManager, configuration);
            foreach (var item in PlatformConfiguration)
            {
                ReadConfigurationItem(item.Key, item.Value);
            }
            var registerInfo = RegisterInfo;
            var units = registerInfo == null ? new List<IPlatformRegisterInfo>() : (registerInfo.Children.Any() ? registerInfo.Children : new[] { registerInfo }).ToList();
            var handle = SmartSynchronizer.Instance.ScanPlatform(units.Select(u => u.IPAddress).Where(a => !string.IsNullOrEmpty(a)), ProductFamily);
            if (handle == null)
            {
                return false;
            }
            objectBase = SmartSynchronizer.Instance.AddPlatform(PoName, handle);
            Platform.RegisterOnPlatformChanged(handle, OnPlatformChanged);
            HardwareConnectionStateInternal = ConnectionState.Connected;
            foreach (var unit in SmartSynchronizer.Instance.Related("ToProcessingUnits", objectBase, true))
            {
                var address = SmartSynchronizer.Instance.GetValue(unit, "IPAddress") as string;
                var unitInfo = units.FirstOrDefault(u => u.IPAddress == address) ?? new PlatformRegisterInfo { Name = SmartSynchronizer.Instance.GetValue(unit, "Name") as string, IPAddress = address, PlatformType = PlatformTypeInternal.ToString(), ConnectionType = InterfaceConnectionType.Net };
                processingUnits.Add(NewProcessingUnit(unitInfo, unit));
            }
            InitHardwareTree(true);
            AddToMessageDispatcher();
            SmartSynchronizer.Instance.HardwareConfigurationChanged += OnHardwareConfigurationChanged;
            return true;
        }

        /// <summary>A hardware configuration was read into the platform's model: its tree is built anew from it.</summary>
        private void OnHardwareConfigurationChanged(object sender, string platformName)
        {
            if (platformName == PoName && HardwareTreeInternal != null)
            {
                HardwareNodesBuilderInternal.RefreshHardwareNodes(HardwareTreeInternal.Root);
                ChildrenChanged(HardwareTreeInternal.Root.Children);
                RefreshPlatformTree();
            }
        }

        /// <summary>Subscribes each unit's messages with the message dispatcher (the smart platforms' adaptor of 012).</summary>
        private void AddToMessageDispatcher()
        {
            foreach (var unit in processingUnits.Where(u => !string.IsNullOrEmpty(u.IPAddress)))
            {
                var result = MessageHandling.MessageDispatcher.SubscribePlatform(new MessageHandling.MessagePlatformInfo
                {
                    Family = PlatformFamily.SmartPlatform,
                    ConnectionInfo = unit.IPAddress,
                    MessageAlias = PoName,
                    PlatformName = PoName,
                    PlatformType = ProvidedPlatformType.ToString(),
                }, out Guid id);
                if (result.ReturnCode == MessageHandling.MessageDispatcherReturnCode.OK || result.ReturnCode == MessageHandling.MessageDispatcherReturnCode.AlreadyLoaded)
                {
                    messageDispatcherIds.Add(id);
                }
            }
        }

        protected abstract ProcessingUnit NewProcessingUnit(IPlatformRegisterInfo puRegisterInfo, IObjectBase puObjectBase);

        /// <summary>The platform's type as the firmware tools list it, its connection (the network) and its first unit's serial number.</summary>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            // A unit may have no serial number.
            return poInformation == PlatformInformation.SerialNumber ? GetPlatformInformationInternal(poInformation) != null
                : poInformation == PlatformInformation.PhysicalPlatformType || poInformation == PlatformInformation.ClibConnectionType || base.HasPlatformInformationInternal(poInformation);
        }

        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.PhysicalPlatformType:
                    return GetPlatformInformation(PlatformInformation.PlatformType);
                case PlatformInformation.ClibConnectionType:
                    return InterfaceDefinitions.PlatformManagement.ClibAccess.ConnectionType.Network;
                case PlatformInformation.SerialNumber:
                    return processingUnits.Select(u => SmartSynchronizer.Instance.GetValue(u.ObjectBase, "SerialNumber")).FirstOrDefault();
                default:
                    return base.GetPlatformInformationInternal(poInformation);
            }
        }

        protected virtual bool CheckViewIsNetworkView() => platformView == PlatformView.PlatformViewNetwork;

        /// <summary>A setting of the platform's type in the product's configuration.</summary>
        protected virtual void ReadConfigurationItem(string key, object value)
        {
        }

        protected virtual bool GetFromConfiguration(string option) => false;

        protected virtual void ConnectToHardware(int runningState)
        {
            HardwareConnectionStateInternal = ConnectionState.Connected;
        }

        /// <summary>The nodes below the top nodes changed: the tree is built anew from the model.</summary>
        public virtual void ChildrenChanged(IEnumerable<IHardwareNode> topNodes)
        {
        }

        /// <summary>A unit of the platform went away: reported, and the platform is disconnected.</summary>
        private void OnPlatformChanged(Platform.PlatformChangedEventArgs e)
        {
            if (e.SystemInaccessible)
            {
                HardwareConnectionStateInternal = ConnectionState.Disconnected;
                System.Diagnostics.Trace.TraceError("The platform " + PoName + " is not accessible any more.");
            }
        }

        public override IRealTimeApplications RTApplications
        {
            get
            {
                var handle = PlatformHandle;
                if (handle == null)
                {
                    return new RealTimeApplications();
                }
                return new RealTimeApplications(CoreRealTimeApplication.GetApplicationIds(handle).Select(id => (IRealTimeApplication)new SmartRealTimeApplication(this, handle, id)));
            }
        }

        protected override DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
        {
            application = null;
            if (sdfParseResult != null)
            {
                if (!CheckRtpInfos(sdfParseResult, true))
                {
                    return DownloadResult.ResultUnknown;
                }
            }
            if (string.IsNullOrEmpty(applicationFullPath) || !File.Exists(applicationFullPath))
            {
                System.Diagnostics.Trace.TraceError("The application " + applicationFullPath + " is not found.");
                return DownloadResult.ResultUnknown;
            }
            downloadSteerer.ApplicationPath = applicationFullPath;
            var toFlash = downloadSteerer.Query("LoadToFlash") as bool? ?? false;
            var start = downloadSteerer.Query("AutoStart") as bool? ?? true;
            application = Load(applicationFullPath, toFlash, start);
            return application == null ? DownloadResult.ResultUnknown : DownloadResult.Downloaded;
        }

        protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            return Load(applicationFullPath, options.HasFlag(LoadOption.LoadToFlash), options.HasFlag(LoadOption.LoadAndStart) || options.HasFlag(LoadOption.StartApp));
        }

        /// <summary>
        /// Loads the application (an .rta for one unit, an .sdf naming one per unit) to the units'
        /// RAM or flash and starts it where asked; the application, or null where it failed (the
        /// reason is traced).
        /// </summary>
        protected IRealTimeApplication Load(string applicationFullPath, bool toFlash, bool start)
        {
            var handle = PlatformHandle;
            if (handle == null)
            {
                System.Diagnostics.Trace.TraceError("The platform " + PoName + " is not accessible.");
                return null;
            }
            var result = CoreRealTimeApplication.Download(handle, Path.GetFullPath(applicationFullPath));
            if (!result.Succeeded)
            {
                System.Diagnostics.Trace.TraceError(result.MessageInformation?.First);
                MessageWrapperIfAny?.SubmitAndForget(NewMessageWithModuleName(new Messages.ErrorPlaceholderDialogOK(result.MessageInformation?.First), PoName));
                return null;
            }
            var id = CoreRealTimeApplication.GetLoadedApplication(handle) ?? 0;
            if (toFlash)
            {
                CoreRealTimeApplication.ActivateFlashApplication(handle, id);
            }
            var application = new SmartRealTimeApplication(this, handle, id);
            OnRealTimeApplicationLoaded(new RTPEventArgs(application.Name, application.FullPath, File.GetLastWriteTime(application.FullPath), toFlash));
            if (start && application.Start())
            {
                OnRealTimeApplicationStarted(new RTPEventArgs(application.Name, application.FullPath, File.GetLastWriteTime(application.FullPath), toFlash));
            }
            return application;
        }

        /// <summary>Clears the flash of the platform's units (whatever the options).</summary>
        public bool ClearFlash(FlashOption options) => PlatformHandle != null && CoreRealTimeApplication.ClearFlash(PlatformHandle).Succeeded;

        public FlashOption Options => FlashOption.KeepContent;

        /// <summary>The applications in the units' flash: per name, its path.</summary>
        public IDictionary<string, string> RTApplicationsInFlash => PlatformHandle == null ? new Dictionary<string, string>()
            : CoreRealTimeApplication.GetFlashedApplicationIds(PlatformHandle).Select(id => new SmartRealTimeApplication(this, PlatformHandle, id)).GroupBy(a => a.Name ?? string.Empty).ToDictionary(g => g.Key, g => g.First().FullPath);

        protected override void Dispose(bool disposing)
        {
            SmartSynchronizer.Instance.HardwareConfigurationChanged -= OnHardwareConfigurationChanged;
            messageDispatcherIds.ForEach(id => MessageHandling.MessageDispatcher.UnsubscribePlatform(id));
            messageDispatcherIds.Clear();
            SmartSynchronizer.Instance.RemovePlatform(PoName);
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The base of the hybrid platforms (DS1007, DS1202), smart platforms whose units are
    /// processor boards.
    /// </summary>
    public abstract class HybridPlatformBase : SmartPlatformBase
    {
        protected HybridPlatformBase()
        {
        }

        protected HybridPlatformBase(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
        }

        /// <summary>The platform has more than one processor board.</summary>
        protected bool IsMultiprocessor => ProcessingUnits.Count() > 1;

        /// <summary>
        /// The builder of the platform's type beside the platform's class (DS1007HardwareNodesBuilder
        /// for the DS1007, ...), over the platform's entity in the data model.
        /// </summary>
        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            var builderClass = GetType().Assembly.GetType(GetType().Namespace + "." + PlatformTypeInternal + "HardwareNodesBuilder", true);
            return (HardwareNodesBuilder)Activator.CreateInstance(builderClass, this, XmlParserInternal, uniqueStringGetter, modifyHandler, new Func<string, bool>(GetFromConfiguration), objectBase);
        }
    }

    /// <summary>
    /// An application loaded to a smart platform's units (its parts, one per unit).
    /// </summary>
    public class SmartRealTimeApplication : IControllableRealTimeApplication2
    {
        private readonly SmartPlatformBase platform;
        private readonly IDisposable handle;

        public SmartRealTimeApplication(SmartPlatformBase platform, IDisposable handle, ulong id)
        {
            this.platform = platform;
            this.handle = handle;
            ID = id;
        }

        public ulong ID { get; }

        private IDictionary<string, object> Information => CoreRealTimeApplication.GetApplicationInformation(handle, ID) ?? new Dictionary<string, object>();

        public string FullPath => Information.TryGetValue("Path", out var path) ? path as string : null;

        public string Name => Information.TryGetValue("Name", out var name) ? name as string : null;

        public ApplicationState State => Information.TryGetValue("State", out var state) && "Running".Equals(state) ? ApplicationState.Running : ApplicationState.Stopped;

        public DateTime BuildDateTime => Information.TryGetValue("BuildTime", out var buildTime) && DateTime.TryParse(buildTime as string, out var time) ? time : DateTime.MinValue;

        public IEnumerable<IRealTimeApplicationPart> ApplicationParts => CoreRealTimeApplication.GetApplicationPartIds(handle, ID).Select(p => (IRealTimeApplicationPart)new SmartRealTimeApplicationPart(handle, p)).ToList();

        public bool Start() => CoreRealTimeApplication.StartApplication(handle, ID).Succeeded;

        public bool Stop() => CoreRealTimeApplication.StopApplication(handle, ID).Succeeded;

        public bool Unload() => CoreRealTimeApplication.UnloadApplication(handle, ID).Succeeded;

        public bool Pause() => false;

        public bool SingleStep() => false;
    }

    /// <summary>The part of an application on one unit.</summary>
    public class SmartRealTimeApplicationPart : IRealTimeApplicationPart
    {
        private readonly IDisposable handle;

        public SmartRealTimeApplicationPart(IDisposable handle, ulong id)
        {
            this.handle = handle;
            ID = id;
        }

        private IDictionary<string, object> Information => CoreRealTimeApplication.GetApplicationPartInformation(handle, ID) ?? new Dictionary<string, object>();

        public string Name => Information.TryGetValue("Name", out var name) ? name as string : null;

        public string FullPath => Information.TryGetValue("Path", out var path) ? path as string : null;

        public ulong ID { get; }

        public string GUID => ID.ToString();

        public string IPAddress => Information.TryGetValue("IPAddress", out var address) ? address as string : null;

        public ApplicationState ApplicationState => Information.TryGetValue("State", out var state) && "Running".Equals(state) ? ApplicationState.Running : ApplicationState.Stopped;
    }
}
