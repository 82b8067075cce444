using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The base of the platforms of the boards that the Clib board access reaches (PHS bus, PCI and
    /// network boards): it opens the board of its index, builds the hardware tree (the processor
    /// board with its I/O boards and its application), verifies the board, subscribes it to the
    /// message dispatcher and loads, starts and stops its applications through the board's
    /// download manager and loader.
    /// </summary>
    public abstract class PhsBasePlatformNG : BasePlatformNG
    {
        /// <summary>The I/O boards connected to the board.</summary>
        protected List<IOPlatform> ioPlatforms = new List<IOPlatform>();

        /// <summary>The platform's connection to the Clib layer.</summary>
        protected IClibAccessManagement clibAccessMgmt;

        private IClibPlatformAccess platformAccess;

        private Guid messageDispatcherId = Guid.Empty;

        private IPNGLoader loader;

        protected PhsBasePlatformNG(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
        }

        /// <summary>Checked before the board is taken; false aborts the creation.</summary>
        protected Func<bool> AbortCreation { get; set; }

        /// <summary>Runs once the hardware tree is built.</summary>
        protected Action HardwareTreeInitialized { get; set; }

        /// <summary>False once the board was found not to work: it is not verified any more.</summary>
        public bool IsPlatformFunctional { get; protected set; } = true;

        protected bool EnableDynamicProperties => true;

        /// <summary>The board properties that change while the board runs.</summary>
        public virtual IEnumerable<string> DynamicBoardProperties => new[] { "ApplicationName", "ApplicationFullPath", "ApplicationBuildDate", "ProcessorState" };

        protected string PlatformNameInternal => PoName;

        /// <summary>The board's index on its connection.</summary>
        protected int BoardIndexInternal { get; private set; }

        protected int PortAddressInternal => BoardIndexInternal;

        protected InterfaceConnectionType ConnectionTypeInternal => (InterfaceConnectionType)GetPlatformInformation(PlatformInformation.InterfaceConnectionType);

        protected ConnectionType ClibConnectionType => ConnectionTypeInternal == InterfaceConnectionType.Net ? ConnectionType.Network : ConnectionType.Bus;

        /// <summary>The board's processor state, as its Clib access reports it.</summary>
        protected ProcessorState ProcessorStateInternal
        {
            get
            {
                try
                {
                    return platformAccess != null && PlugStateInternal == PlugState.Plugged ? (ProcessorState)platformAccess.GetProcessorState() : ProcessorState.Unknown;
                }
                catch (ClibAccessException)
                {
                    return ProcessorState.Unknown;
                }
            }
        }

        protected new PhsPlatformVerificationHelper VerificationHelper => base.VerificationHelper as PhsPlatformVerificationHelper;

        /// <summary>The board's loader; created at the first use.</summary>
        protected IPNGLoader Loader => loader ?? (loader = CreateLoaderWrapper());

        protected override string RTApplicationExtension => PlatformTypeInternal == PlatformType.DS1006 ? "x86" : "ppc";

        protected override string RTApplicationFileFilter => "Real-time applications (*." + RTApplicationExtension + ")|*." + RTApplicationExtension;

        /// <summary>
        /// Takes the board: the Clib connection of its interface, its board index (a network board
        /// is registered by its address), its plug state; then the hardware tree, the verification
        /// and the message dispatcher. A board that does not answer is reported unplugged and not
        /// created.
        /// </summary>
        public override bool Create(object featureManager, object configuration)
        {
            if (!base.Create(featureManager, configuration))
            {
                return false;
            }

            clibAccessMgmt = (FeatureManager as IObjectFactory)?.CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false)?.Create();
            if (clibAccessMgmt == null)
            {
                return false;
            }
            clibAccessMgmt.Initialize(Process.GetCurrentProcess().Id.ToString("D4") + "PM", ClibConnectionType);

            if (ClibConnectionType == ConnectionType.Network)
            {
                BoardIndexInternal = clibAccessMgmt.RegisterNetClient(Convert.ToString(GetCreationInfo("IPAddress")));
            }
            else
            {
                BoardIndexInternal = Convert.ToInt32(GetCreationInfo("PortAddress") ?? 0);
            }

            platformAccess = BoardIndexInternal < 0 ? null : clibAccessMgmt.CreatePlatformAccess(GetClibPlatformInfo(), PoName);
            if (platformAccess == null || !platformAccess.GetPlugState())
            {
                PlugStateInternal = PlugState.Unplugged;
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(PoName), PoName));
                return false;
            }

            if (AbortCreation != null && !AbortCreation())
            {
                return false;
            }

            InitHardwareTree(true);
            HardwareTreeInitialized?.Invoke();
            base.VerificationHelper?.Initialize();
            VerificationHelper?.Verify();
            AddToMessageDispatcher();
            return true;
        }

        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.PortAddress:
                case PlatformInformation.PhsBusAddress:
                case PlatformInformation.CldBoardnr:
                case PlatformInformation.InterfaceConnectionType:
                case PlatformInformation.Plugin_State:
                case PlatformInformation.ProcessorState:
                case PlatformInformation.PiPlatformApplicationState:
                case PlatformInformation.ClibConnectionType:
                case PlatformInformation.IsPrimaryCore:
                case PlatformInformation.PhysicalPlatformType:
                    return true;
                case PlatformInformation.IPAddressOrHostname:
                case PlatformInformation.NetClient:
                case PlatformInformation.SerialNumber:
                    // A bus board has no address, a board may have no serial number.
                    return GetPlatformInformationInternal(poInformation) != null;
                default:
                    return base.HasPlatformInformationInternal(poInformation);
            }
        }

        /// <summary>The board's index and address, plug state, processor state and serial number.</summary>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.PortAddress:
                case PlatformInformation.PhsBusAddress:
                case PlatformInformation.CldBoardnr:
                    return BoardIndexInternal;
                case PlatformInformation.IPAddressOrHostname:
                case PlatformInformation.NetClient:
                    return GetCreationInfo("IPAddress");
                case PlatformInformation.Plugin_State:
                    return PlugStateInternal == PlugState.Plugged;
                case PlatformInformation.ProcessorState:
                    return ProcessorStateInternal;
                case PlatformInformation.ClibConnectionType:
                    return ClibConnectionType;
                case PlatformInformation.IsPrimaryCore:
                    // A board is its own primary core, a core of a multi-core board where it is core 0.
                    return !(this is torneTec.PlatformManagement.Platforms.IMCInformation mc) || !mc.InstanceIsMCDevice() || mc.GetCurrentCoreNumber() == 0;
                case PlatformInformation.PhysicalPlatformType:
                    // The board type as the firmware tools list it (DS1005, MABX, ...).
                    return GetPlatformInformation(PlatformInformation.PlatformType);
                case PlatformInformation.PiPlatformApplicationState:
                    // The state of the board's application as the firmware update asks for it.
                    return ProcessorStateInternal == ProcessorState.Running ? torneTec.PlatformManagement.Automation.ProcessorState.PsRun
                        : ProcessorStateInternal == ProcessorState.Unknown ? torneTec.PlatformManagement.Automation.ProcessorState.PsUnknown
                        : torneTec.PlatformManagement.Automation.ProcessorState.Reset;
                case PlatformInformation.SerialNumber:
                    // The board's serial number is a number (uint), as the Clib layer reads it.
                    var serialNumber = HardwareNodesBuilder.GetProcessorBoardHardwareNode(this)?.GetProperty("SerialNumber")?.Value;
                    return serialNumber == null ? null : (object)Convert.ToUInt32(serialNumber);
                default:
                    return base.GetPlatformInformationInternal(poInformation);
            }
        }

        /// <summary>The board's verification: over the platform's Clib connection, its findings evaluated by the platform.</summary>
        protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
        {
            var helper = new PhsPlatformVerificationHelper(this, FeatureManager as IObjectFactory);
            helper.Initialize(clibAccessMgmt);
            helper.DriverResetDetected += verificationHelper_DriverResetDetected;
            helper.Verified += verificationHelper_Verified;
            return helper;
        }

        /// <summary>The value of the creation info, or null.</summary>
        protected object GetCreationInfo(string key)
        {
            return PlatformCreationInfo != null && PlatformCreationInfo.CreationInfo.TryGetValue(key, out object value) ? value : null;
        }

        /// <summary>The board as the Clib layer knows it.</summary>
        protected IClibPlatformInfo GetClibPlatformInfo()
        {
            return new ClibPlatformInfo { BoardIndex = BoardIndexInternal, ConnectionType = ClibConnectionType };
        }

        /// <summary>The board's loader (by its class name through the object factory).</summary>
        protected abstract IPNGLoader CreateLoaderWrapper();

        /// <summary>The download manager of the board: the class named like the platform, DownloadManager for Platform.</summary>
        protected override IPNGDownloadManager NewDownloadManager()
        {
            var type = GetType().Assembly.GetType(GetType().Namespace + "." + GetType().Name.Replace("Platform", "DownloadManager"));
            return type == null ? null : (IPNGDownloadManager)Activator.CreateInstance(type, Loader, this, MessageWrapper, new EventHandler<RtaLoadProgressEventArgs>((sender, e) => DownloadProgressed(e)), platformAccess);
        }

        /// <summary>
        /// The hardware tree of the board: the interface, the processor board (its properties read
        /// from the board), its application and its I/O boards.
        /// </summary>
        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            return new PhsHardwareNodesBuilder(this, XmlParserInternal, uniqueStringGetter, modifyHandler, () => platformAccess, BoardProperties);
        }

        /// <summary>The board answers again: its tree and state are read again.</summary>
        protected virtual void ConnectToHardware(int runningState)
        {
            PlugStateInternal = PlugState.Plugged;
            HardwareConnectionStateInternal = ConnectionState.Connected;
            InitHardwareTree(true);
            RefreshPlatformTree();
        }

        protected override void DisconnectFromHardware()
        {
            HardwareConnectionStateInternal = ConnectionState.Disconnected;
            base.DisconnectFromHardware();
        }

        /// <summary>The I/O boards of the hardware tree.</summary>
        protected IEnumerable<IOPlatform> GetIOPlatforms()
        {
            return FindNodes(node => node.HardwareType == "IOBoard").Select(node => new IOPlatform(node)).ToList();
        }

        protected void DestroyIOPlatforms()
        {
            foreach (var ioPlatform in ioPlatforms)
            {
                ioPlatform.Dispose();
            }
            ioPlatforms.Clear();
        }

        /// <summary>The board's messages are watched by the Clib adaptor of the message dispatcher.</summary>
        protected void AddToMessageDispatcher()
        {
            if (messageDispatcherId == Guid.Empty)
            {
                var result = MessageDispatcher.SubscribePlatform(new MessagePlatformInfo
                {
                    Family = MessagePlatformInfo.ClibPlatformInfo,
                    ConnectionInfo = BoardIndexInternal.ToString(),
                    InterfaceTypeInfo = ClibConnectionType == ConnectionType.Network ? "net" : "bus",
                    MessageAlias = PoName,
                    PlatformName = PoName,
                    // The Clib adaptor reads the MicroAutoBox's messages by its name DS1401 (the type's other names: MABX, Hardware).
                    PlatformType = ProvidedPlatformType == PlatformType.MABX ? "DS1401" : ProvidedPlatformType.ToString(),
                }, out Guid id);
                if (result.ReturnCode == MessageDispatcherReturnCode.OK || result.ReturnCode == MessageDispatcherReturnCode.AlreadyLoaded)
                {
                    messageDispatcherId = id;
                }
            }
        }

        protected void RemoveFromMessageDispatcher()
        {
            if (messageDispatcherId != Guid.Empty && MessageDispatcher.UnsubscribePlatform(messageDispatcherId).ReturnCode == MessageDispatcherReturnCode.OK)
            {
                messageDispatcherId = Guid.Empty;
            }
        }

        /// <summary>The message module of the platform's board is read from its start again (after a load).</summary>
        public static void ResetMessageCounter(IPlatformObject platform)
        {
            if (platform is PhsBasePlatformNG phsPlatform && phsPlatform.messageDispatcherId != Guid.Empty)
            {
                MessageDispatcher.ResetMessageCounter(phsPlatform.messageDispatcherId);
            }
        }

        /// <summary>The messages of the board go to the sinks now.</summary>
        public static void CollectMessages(IPlatformObject platform, IClibPlatformAccess platformAccess)
        {
            MessageDispatcher.CollectPlatformMessages();
        }

        /// <summary>The board's properties are read again.</summary>
        protected internal void UpdateProperties(IEnumerable<string> propertyNames)
        {
            foreach (var node in FindNodes(node => node.HardwareType == "ProcessorBoard"))
            {
                node.UpdateProperties(propertyNames);
            }
        }

        /// <summary>The application nodes below the processor boards are built again from the board.</summary>
        public void RefreshRealTimeApplications(IEnumerable<IHardwareNode> processorBoardNodes)
        {
            foreach (var node in processorBoardNodes.OfType<SimpleHardwareNode>())
            {
                (HardwareNodesBuilderInternal as PhsHardwareNodesBuilder)?.RefreshApplicationNode(node);
                node.UpdateProperties(null);
            }
            RefreshPlatformTree();
        }

        /// <summary>The application that the board holds, as a controllable application.</summary>
        public override IRealTimeApplications RTApplications
        {
            get
            {
                var applications = new RealTimeApplications();
                var board = PhsRealTimeApplication.Read(this, platformAccess);
                if (board != null)
                {
                    applications.Add(board);
                }
                return applications;
            }
            set
            {
                base.RTApplications = value;
            }
        }

        /// <summary>
        /// Loads the application file onto the board as the steerer decides (to flash, started or
        /// not): the file must exist and carry the board's application extension.
        /// </summary>
        protected override DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
        {
            application = null;
            if (string.IsNullOrEmpty(applicationFullPath) || !File.Exists(applicationFullPath))
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), PoName));
                return DownloadResult.DownloadFailed;
            }
            if (!CheckApplicationPath(applicationFullPath))
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorFileTypeNotSupported(Path.GetExtension(applicationFullPath)), PoName));
                return DownloadResult.DownloadFailed;
            }
            if (PlugStateInternal != PlugState.Plugged || !platformAccess.GetPlugState())
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(PoName), PoName));
                return DownloadResult.DownloadFailed;
            }

            var platforms = new[] { PoName };
            if (!requestTransactionFunctor(platforms) || !startTransactionFunctor(platforms, null))
            {
                return DownloadResult.DownloadAborted;
            }

            var manager = DownloadManager as PhsDownloadManager;
            MessageWrapper.Submit(NewMessageWithModuleName(new InfoLoadingApplication(applicationFullPath, PoName), PoName));
            var result = manager == null ? PNGDownloadResult.Error : manager.LoadRealTimeApplication(applicationFullPath, downloadSteerer as ISteerer ?? new AutomationDownloadSteerer(false, true));
            if (result != PNGDownloadResult.Success)
            {
                cancelTransactionFunctor(platforms, null);
                return result == PNGDownloadResult.UserCancelled || result == PNGDownloadResult.Cancelled ? DownloadResult.DownloadAborted : DownloadResult.DownloadFailed;
            }

            finishTransactionFunctor(platforms, null);
            MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadSucceeded(applicationFullPath), PoName));
            RefreshRealTimeApplications(FindNodes(node => node.HardwareType == "ProcessorBoard"));
            application = RTApplications.Cast<IRealTimeApplication>().FirstOrDefault();
            OnRealTimeApplicationLoaded(RtpArgs(application));
            return DownloadResult.Downloaded;
        }

        /// <summary>The load of the host's simple call: to flash and started as the options say.</summary>
        protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            var steerer = new AutomationDownloadSteerer((options & LoadOption.LoadToFlash) != 0, (options & LoadOption.LoadAndStart) != 0);
            LoadRealTimeApplicationInternal(GetFullApplicationPath(applicationFullPath), null, steerer, requestTransactionFunctor, startTransactionFunctor, finishTransactionFunctor, cancelTransactionFunctor, out IRealTimeApplication application);
            return application;
        }

        /// <summary>Loads the application of a multiprocessor member over the given board access.</summary>
        protected IRealTimeApplication LoadMPApplication(string applicationFullPath, LoadOption options, IClibPlatformAccess memberAccess)
        {
            var manager = DownloadManager as PhsDownloadManager;
            var steerer = new AutomationDownloadSteerer((options & LoadOption.LoadToFlash) != 0, (options & LoadOption.LoadAndStart) != 0);
            if (manager == null || manager.LoadMemberApplication(applicationFullPath, steerer, memberAccess ?? platformAccess) != PNGDownloadResult.Success)
            {
                return null;
            }
            return RTApplications.Cast<IRealTimeApplication>().FirstOrDefault();
        }

        /// <summary>Stops the board's application (resets its processor) within the functors' transaction.</summary>
        protected bool StopRtpInternal(LoadOption options, bool silent, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            var platforms = new[] { PoName };
            if (!startTransactionFunctor(platforms, null))
            {
                return false;
            }
            var stopped = (DownloadManager as PhsDownloadManager)?.StopRtp(platformAccess) ?? false;
            if (stopped)
            {
                finishTransactionFunctor(platforms, null);
                UpdateProperties(null);
                OnRealTimeApplicationStopped(RtpArgs(RTApplications.Cast<IRealTimeApplication>().FirstOrDefault()));
            }
            else
            {
                cancelTransactionFunctor(platforms, null);
            }
            return stopped;
        }

        /// <summary>Stops the board's application.</summary>
        public bool StopRtp()
        {
            return StopRtpInternal(LoadOption.None, false, (affected, tag) => true, (affected, tag) => { }, (affected, tag) => { });
        }

        /// <summary>Starts the application that the board holds.</summary>
        public bool StartRtp()
        {
            try
            {
                Loader.InitLoader(() => platformAccess.ClibAccess);
                platformAccess.ClibAccess.SetDSPApp(platformAccess.ClibAccess.GetDspApp(out string path), path);
                UpdateProperties(null);
                ResetMessageCounter(this);
                OnRealTimeApplicationStarted(RtpArgs(RTApplications.Cast<IRealTimeApplication>().FirstOrDefault()));
                return true;
            }
            catch (ClibAccessException ex)
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ClibError(ex.DspErrorCode, ex.Message), PoName));
                return false;
            }
        }

        /// <summary>
        /// Clears the board's flash: its flash application, and the areas named (FlightRecorder,
        /// NonVolatileData); the board's application is stopped first.
        /// </summary>
        public bool ClearFlash(FlashOption options)
        {
            return ClearFlash(new string[0]) && ((options & FlashOption.ClearEverything) == 0 || ClearFlash("FlightRecorder", "NonVolatileData"));
        }

        /// <summary>The applications in the board's flash: name and full path.</summary>
        public IDictionary<string, string> RTApplicationsInFlash => RTApplications.Cast<IRealTimeApplication>().OfType<PhsRealTimeApplication>().Where(a => a.InFlash).ToDictionary(a => a.Name, a => a.FullPath);

        public bool ClearFlash(params string[] areas)
        {
            try
            {
                if (!Loader.InitLoader(() => platformAccess.ClibAccess))
                {
                    return false;
                }
                PrepareForClearFlashStep(platformAccess.ClibAccess, Loader);
                var cleared = Loader.ClearFlash(areas);
                FinalizeClearFlashStep(platformAccess.ClibAccess, Loader);
                UpdateProperties(null);
                return cleared;
            }
            catch (ClibAccessException ex)
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ClibError(ex.DspErrorCode, ex.Message), PoName));
                return false;
            }
        }

        /// <summary>The first step of clearing the flash; nothing here.</summary>
        protected virtual void PrepareForClearFlashStep(IClibAccess clibAccess, IPNGLoader loader)
        {
        }

        /// <summary>The download manager's progress of a load.</summary>
        protected virtual void DownloadProgressed(RtaLoadProgressEventArgs e)
        {
            DownloadManager_DownloadProgressed(this, e);
        }

        /// <summary>The last step of clearing the flash: the board runs its firmware's check loop again.</summary>
        protected virtual void FinalizeClearFlashStep(IClibAccess clibAccess, IPNGLoader loader)
        {
            loader.StartHardwareCheckLoop();
        }

        /// <summary>Checks the board for errors (its messages).</summary>
        public override void CheckError(IDictionary<string, object> checkErrorInfo)
        {
            CollectMessages(this, platformAccess);
        }

        public override void Verify(IDictionary<string, object> verifyInfo)
        {
            if (!Disposed && VerificationHelper != null && VerificationHelper.VerificationEnabled)
            {
                VerificationHelper.Verify();
            }
        }

        /// <summary>The verification's findings: a board that is gone is disconnected, one that is back connected.</summary>
        protected override void EvaluatePlatformStates(PlatformVerificationEventArgs e, bool quiet)
        {
            if (!e.DetectionInfo.Detected && PlugStateInternal == PlugState.Plugged)
            {
                PlugStateInternal = PlugState.Unplugged;
                DisconnectFromHardware();
                if (!quiet)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(PoName), PoName));
                }
                OnPlatformUnplugged(this, new ConnectionEventArgs { RebootDetected = false });
            }
            else if (e.DetectionInfo.Detected && PlugStateInternal != PlugState.Plugged)
            {
                ConnectToHardware(e.DetectionInfo.RunningState);
            }
        }

        protected void verificationHelper_DriverResetDetected(object sender, PlatformVerificationEventArgs e)
        {
            EvaluatePlatformStates(e, false);
        }

        protected void verificationHelper_Verified(object sender, EventArgs e)
        {
            if (EnableDynamicProperties)
            {
                UpdateProperties(DynamicBoardProperties);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveFromMessageDispatcher();
                DestroyIOPlatforms();
                platformAccess?.Dispose();
                platformAccess = null;
                clibAccessMgmt?.Dispose();
                clibAccessMgmt = null;
            }
            base.Dispose(disposing);
        }

        private static RTPEventArgs RtpArgs(IRealTimeApplication application)
        {
            return new RTPEventArgs(application?.Name, application?.FullPath, (application as PhsRealTimeApplication)?.BuildTime ?? DateTime.MinValue, (application as PhsRealTimeApplication)?.InFlash ?? false);
        }

        private sealed class ClibPlatformInfo : IClibPlatformInfo
        {
            public int BoardIndex { get; set; }

            public ConnectionType ConnectionType { get; set; }
        }
    }

}
