/*
 * Connects the platform framework to a running VEOS simulation kernel. Create takes an IVeosAccess
 * connection from the creation info, subscribes to its ConnectionLost event and to the message
 * dispatcher, and wraps it in a VEOSSimulation. The simulation's PropertyChanged events then
 * rebuild or refresh the hardware tree and raise the base class's real-time application events.
 * Menu commands and the two load entry points lead to private start, stop, pause, step, reload and
 * unload helpers. Most of these run inside transactions obtained from the FeatureManager and
 * report their outcome through MessageWrapper. Dispose releases the simulation, the event handler,
 * the dispatcher subscription and the connection, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.Automation;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ComAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.Platforms.Properties;
using torneTec.PlatformManagement.VEOSPlatform.Messages;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Exposed to COM with an automatic dispatch interface and IRTApplicationSupportingPlatform as
    /// its default interface. A COM client creates it through the parameterless constructor and
    /// must then call Create, which is where the kernel connection and the Simulation object are
    /// set up.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VEOSPlatform : BasePlatformNG, IProcessingUnitOwningPlatform,
        ISimulationSettingsAccess, IComAccessibleProcessingUnitOwningPlatform
    {
        #region Data

        /// <summary>
        /// Kernel connection read from the creation info in Create. It is null before Create, when
        /// the key is missing, and after Dispose, which is why most members test it for null before
        /// use. The hardware nodes builder reads it through a lambda, so it always sees the field's
        /// current value.
        /// </summary>
        private IVeosAccess veosAccess;
        /// <summary>
        /// Dispatcher subscription id, set by AddToMessageDispatcher on OK or AlreadyLoaded and
        /// cleared by RemoveFromMessageDispatcher only when the unsubscribe returns OK.
        /// </summary>
        private Guid _messageDispatcherId;
        /// <summary>
        /// Serialises UpdateSimulationState, so two walks over the simulation nodes do not
        /// interleave their property refreshes.
        /// </summary>
        private readonly object lockUpdateSimStateObj = new object();

        private readonly object lockCreateApplication = new object();

        private object lockHWTree = new object();

        #endregion

        #region CTORs

        /// <summary>
        /// Default CTOR needed for COM creation. After this call Create must be done
        /// </summary>
        public VEOSPlatform()
        {
            // Both constructors record VEOSPlatformAutomation as the facade type, so COM creation
            // and framework creation end up with the same automation facade type.
            this.automationFacadeType = typeof(Automation.VEOSPlatformAutomation);
        }

        /// <summary>
        /// CTOR to create VEOSPlatform by Framework
        /// </summary>
        public VEOSPlatform(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
            this.automationFacadeType = typeof(Automation.VEOSPlatformAutomation);
        }

        #endregion

        #region Properties

        public Object AutomationFacade { get; set; }

        /// <summary>
        /// Created in Create only after the connection is confirmed, and set back to null in
        /// Dispose. RTApplications, GetMenuItemEnabled and the simulation helpers dereference it
        /// without a null check, so they need a successful Create to have run.
        /// </summary>
        private VEOSSimulation Simulation { get; set; }

        private string BoardName
        {
            get
            {
                string name = null;
                // Null when there is no ProcessorBoard node.
                var procBoard = FindNodes(p => p.HardwareType == "ProcessorBoard").FirstOrDefault();
                if (procBoard != null)
                {
                    // The value is read with "as string", so a property value of any other type
                    // also yields null.
                    name = procBoard.GetProperty("BoardName").Value as string;
                }

                return name;
            }
        }

        protected override string DisplayNameInternal
        {
            // The getter always returns PoName. The setter only forwards to the base, so a value
            // set here is not what this getter reports.
            get { return PoName; }
            set { base.DisplayNameInternal = value; }
        }

        /// <summary>
        /// An empty array is returned on every read, so this platform contributes no board-specific
        /// property names.
        /// </summary>
        protected override IEnumerable<string> BoardProperties => new string[] {};

        public override string PlatformNodes => Resources.PlatformNodes;

        protected override PlatformType PlatformTypeInternal
        {
            get { return PlatformType.Simulation; }
        }

        protected override string RTApplicationFileFilter
        {
            get { return Resources.VEOSFileFilter; }
        }

        /// <summary>
        /// Children are ordered as processor boards, offline simulations and processing units (each
        /// by display text), then application parts in their given order, then everything else.
        /// </summary>
        public override ChildNodesSort<IPlatformNode> ChildNodesSorter
        {
            get
            {
                return (parent, children) =>
                {
                    var sortedNodes = new List<IPlatformNode>();
                    // The input is materialised once because each category below enumerates it
                    // twice, once to sort and once to remove. For example, children
                    // [OfflineSimulation "B", ProcessorBoard "Z", other X, ApplicationPart p2,
                    // ApplicationPart p1, ProcessorBoard "A"] come out as [A, Z, B, p2, p1, X].
                    var childNodes = children as IPlatformNode[] ?? children.ToArray();
                    var remainingNodes = new List<IPlatformNode>(childNodes);

                    var processorBoards = childNodes.Where(x => x.Type == "ProcessorBoard");
                    if (processorBoards.Any())
                    {
                        sortedNodes.AddRange(processorBoards.OrderBy(x => x.DisplayText));
                        foreach (var node in processorBoards)
                        {
                            // List.Remove deletes the first equal element, so remainingNodes keeps
                            // the original relative order of everything not yet placed. That order
                            // is what ends up at the tail.
                            remainingNodes.Remove(node);
                        }
                    }

                    var offlineSimulations = childNodes.Where(x => x.Type == "OfflineSimulation");
                    if (offlineSimulations.Any())
                    {
                        sortedNodes.AddRange(offlineSimulations.OrderBy(x => x.DisplayText));
                        foreach (var node in offlineSimulations)
                        {
                            remainingNodes.Remove(node);
                        }
                    }

                    var processingUnits = childNodes.Where(x => x.Type == "ProcessingUnit");
                    if (processingUnits.Any())
                    {
                        sortedNodes.AddRange(processingUnits.OrderBy(x => x.DisplayText));
                        foreach (var node in processingUnits)
                        {
                            remainingNodes.Remove(node);
                        }
                    }

                    var applicationParts = childNodes.Where(x => x.Type == "ApplicationPart");
                    if (applicationParts.Any())
                    {
                        // Application parts are not sorted; they keep the order in which the
                        // caller supplied them.
                        sortedNodes.AddRange(applicationParts);
                        foreach (var node in applicationParts)
                        {
                            remainingNodes.Remove(node);
                        }
                    }

                    sortedNodes.AddRange(remainingNodes);
                    return sortedNodes;
                };
            }
        }

        protected override string InteractiveSelectApplicationHeader
        {
            get { return Resources.CaptionSelectOSA; }
        }
        #endregion

        #region Methods

        protected override void InitHardwareTree(bool connected)
        {
            if (HardwareNodesBuilderInternal == null)
            {
                // Builder and tree are created lazily once; the connected flag does not affect
                // them.
                HardwareNodesBuilderInternal = NewHardwareNodesBuilder(StringGeneratorInternal.Generate, HandleModification);
            }

            if (HardwareTreeInternal == null)
            {
                // The root is built by the builder only when no tree exists yet. Later calls keep
                // the same tree and rely on the builder's refresh and the PropertyChanged handler
                // to change it.
                HardwareTreeInternal = new HardwareTree(this) {Root = HardwareNodesBuilderInternal.CreateHardwareNodes()};
            }
        }

        public override IRealTimeApplications RTApplications
        {
            get
            {
                // Creates a new wrapper on every read; Simulation must already exist.
                return new RealTimeApplications(this.Simulation.VEOSExecutableApps);
            }
        }

        internal string GetDisplayName()
        {
            var displayName = this.PlatformType.ToString();
            // Adds the NetClient value, for example "Simulation (IP: x)", only when creation info
            // carries that key.
            if (this.PlatformCreationInfoInternal != null && this.PlatformCreationInfoInternal.CreationInfo.ContainsKey("NetClient"))
            displayName += " (IP: " + this.PlatformCreationInfoInternal.CreationInfo["NetClient"] + ")";

            return displayName;
        }

        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            var res = false;
            // These ten kinds are answered by this class, and everything else is delegated.
            // PlatformType is not listed here, yet GetPlatformInformationInternal answers it
            // itself.
            switch (poInformation)
            {
                case PlatformInformation.BoardName:
                case PlatformInformation.IpAddress:
                case PlatformInformation.OperatingSystem:
                case PlatformInformation.PlatformSubType:
                case PlatformInformation.PlatformTypeString:
                case PlatformInformation.TaskRatePossible:
                case PlatformInformation.HardwareConnectionState:
                case PlatformInformation.PlugState:
                case PlatformInformation.FullPlatformName:
                case PlatformInformation.FullCode:
                    res = true;
                    break;
                default:
                    res = base.HasPlatformInformationInternal(poInformation);
                    break;
            }
            return res;
        }

        protected override Object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            Object result = null;
            switch (poInformation)
            {
                case (PlatformInformation.BoardName):
                    result = BoardName;
                    break;
                case (PlatformInformation.IpAddress):
                    // The live endpoint address takes priority. When there is no connection or
                    // endpoint, the registered address is used, and the result stays null if
                    // neither exists.
                    if (veosAccess != null && veosAccess.EndPoint != null && veosAccess.EndPoint.IpAddress != null)
                        result = veosAccess.EndPoint.IpAddress.ToString();
                    else if (RegisterInfo != null)
                        result = RegisterInfo.IPAddress;
                    break;
                case (PlatformInformation.PlatformType):
                    result = PlatformType;
                    break;
                case (PlatformInformation.TaskRatePossible):
                    // A fixed value; no task rate is computed.
                    result = 123;
                    break;
                case (PlatformInformation.HardwareConnectionState):
                    // Returns straight away instead of using break; the effect is the same because
                    // nothing follows the switch but the return.
                    return HardwareConnectionStateInternal;
                case (PlatformInformation.PlugState):
                    // Reported as a bool that is true only for PlugState.Plugged; every other plug
                    // state gives false.
                    return PlugStateInternal == PlugState.Plugged;
                case (PlatformInformation.OperatingSystem):
                    result = InterfaceConnectionType.XIL;
                    break;
                case (PlatformInformation.PlatformTypeString):
                    result = Resources.PlatformTypeString;
                    break;
                case PlatformInformation.FullCode:
                    // FullCode is reported as false for this platform.
                    result = false;
                    break;
                case PlatformInformation.FullPlatformName:
                    result = GetDisplayName();
                    break;
                default:
                    result = base.GetPlatformInformationInternal(poInformation);
                    break;
            }

            return result;
        }

        public override object InvokeMenuCommand(object source, int commandId)
        {
            object result = null;
            // Sources that are not hardware nodes return null and skip the base handler entirely.
            // Handled commands also return null.
            var node = source as IHardwareNode;

            if (node != null)
            {
                switch ((MenuCommands)commandId)
                {
                    case MenuCommands.StartOfflineApplication:
                        if (veosAccess != null && veosAccess.IsConnected)
                        {
                            // Starts the first executable app of the simulation. If there is none,
                            // FirstOrDefault passes null, and StartOfflineSimulationApplication
                            // then reports a start failure.
                            this.StartOfflineSimulationApplication(this.Simulation.VEOSExecutableApps.FirstOrDefault(), false);
                        }
                        break;
                    case MenuCommands.StopOfflineApplication:
                        if (veosAccess != null && veosAccess.IsConnected)
                        {
                            this.StopOfflineSimulationApplication();
                        }
                        break;
                    case MenuCommands.PauseOfflineApplication:
                        if (veosAccess != null && veosAccess.IsConnected)
                        {
                            this.PauseOfflineSimulationApplication();
                        }
                        break;
                    case MenuCommands.StepOfflineApplication:
                        if (veosAccess != null && veosAccess.IsConnected)
                        {
                            this.StepOfflineSimulationApplication();
                        }
                        break;
                    case MenuCommands.UnloadOfflineApplication:
                        // Unload is the only simulation command here that does not check the
                        // connection first.
                        this.UnloadOfflineSimulationApplication();
                        break;
                    case MenuCommands.ShowProperties:
                        ShowProperties(node);
                        break;
                    case MenuCommands.ReloadOfflineApplicationInit:
                        // Reload also needs a loaded simulation, because
                        // ReloadOfflineSimulationApplication reads the path and name to reload
                        // from Simulation when it is given no application.
                        if (veosAccess != null && veosAccess.IsConnected && this.Simulation.HasSimulation)
                        {
                            this.ReloadOfflineSimulationApplication(LoadOption.InitializeTask);
                        }
                        break;
                    case MenuCommands.ReloadOfflineApplicationKeep:
                        if (veosAccess != null && veosAccess.IsConnected && this.Simulation.HasSimulation)
                        {
                            this.ReloadOfflineSimulationApplication(LoadOption.KeepInitialization);
                        }
                        break;
                    default:
                        result = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }

            return result;
        }

        public override bool GetMenuItemVisible(object source, int commandId)
        {
            var hwNode = source as IHardwareNode;
            if (hwNode != null && hwNode.HardwareType == "ProcessingUnit")
            {
                // For ProcessingUnit nodes, only ShowProperties is shown among the supported
                // commands.
                if (menuCommandSupport == MenuCommandSupport.DefaultOnly || SupportedMenuCommandsInternal.Contains(commandId))
                {
                    // The switch has only a default branch. For a supported command on a
                    // ProcessingUnit node, the answer is true for ShowProperties and false for
                    // everything else.
                    switch ((MenuCommands)commandId)
                    {
                        default:
                            return commandId == (int)MenuCommands.ShowProperties;
                    }
                }
            }
            // Nodes that are not processing units fall through to the base. So do processing-unit
            // commands that are not supported while support is not DefaultOnly.
            return base.GetMenuItemVisible(source, commandId);
        }

        public override bool GetMenuItemEnabled(object source, int commandId)
        {
            // Non-node sources are never enabled. The base handler is consulted only for hardware
            // nodes and only for commands not listed below.
            var result = false;
            var hwNode = source as IHardwareNode;

            if (hwNode != null)
            {
                if (hwNode.HardwareType == "ProcessingUnit" && commandId == (int)MenuCommands.ShowProperties)
                {
                    result = true;
                }
                else
                {

                    switch ((MenuCommands)commandId)
                    {
                        case MenuCommands.Connect:
                            // Connect is enabled while the connection state is Connected, and
                            // disabled otherwise.
                            result = HardwareConnectionStateInternal == ConnectionState.Connected;
                            break;
                        case MenuCommands.StartOfflineApplication:
                        case MenuCommands.StepOfflineApplication:
                            // Start and Step share one condition, so both are available exactly
                            // when the simulation reports a startable state.
                            result = this.Simulation.HasStartableSimulation;
                            break;
                        case MenuCommands.StopOfflineApplication:
                            result = this.Simulation.HasStopableApplication;
                            break;
                        case MenuCommands.PauseOfflineApplication:
                            result = this.Simulation.HasPausableApplication;
                            break;
                        case MenuCommands.UnloadOfflineApplication:
                        case MenuCommands.ReloadOfflineApplicationInit:
                        case MenuCommands.ReloadOfflineApplicationKeep:
                            // Unload and both reload variants need only a loaded simulation; the
                            // application state does not matter.
                            result = this.Simulation.HasSimulation;
                            break;
                        case MenuCommands.ShowProperties:
                            result = true;
                            break;
                        default:
                            result = base.GetMenuItemEnabled(source, commandId);
                            break;
                    }
                }
            }
            return result;
        }

        #region Internals

        void ShowProperties(IHardwareNode node)
        {
            // An available XGrid provider is preferred; the property pages are a fallback.
            var provider = FeatureManager.GetFeature("XGridProvider") as IXGridProvider;
            if (provider != null)
            {
                provider.BringToFront();
            }
            else
            {
                var internalProvider = FeatureManager.GetFeature(PlatformManagementConstants.s_FeatureProviderPropertyPages) as IPropertyPagesProvider;

                if (internalProvider != null)
                {
                    // The dialog title is the platform name followed by the localised properties
                    // caption.
                    internalProvider.dialogTitle = PoName + " " + Resources.CaptionProperties;
                    // The property pages open on the clicked node's name and block until they are
                    // closed.
                    internalProvider.ShowModalPropertyPages(this, node.Name);
                }
            }
        }

        protected override PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            // The node layout comes from the PlatformNodes resource, which is handed to the
            // builder together with this platform, the feature manager and the XML parser.
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, PlatformNodes);
        }


        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            // Simulation is passed as its reference at the moment the builder is made. veosAccess
            // is passed as a lambda, so the builder reads the field each time it calls it.
            return new VEOSHardwareNodesBuilder(this, this.XmlParserInternal, uniqueStringGetter, modifyHandler, null, () => veosAccess, Simulation);
        }

        protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
        {
            var helper = new VEOSVerificationHelper(this);
            // Initialize runs before the helper is handed back, so the caller receives a ready
            // helper.
            helper.Initialize();
            return helper;
        }

        protected override IPNGDownloadManager NewDownloadManager()
        {
            // The download manager keeps the Simulation reference current at creation and reports
            // progress through DownloadManager_DownloadProgressed.
            return new VEOSDownloadManager(Simulation, this, MessageWrapper, DownloadManager_DownloadProgressed);
        }

        protected override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options, bool silent)
        {
            IRealTimeApplication result = null;

            // The helper provides the four transaction callbacks and is disposed once the load
            // returns. The silent flag is passed on to it, so prompts follow the caller's choice.
            using (var helper = new TransactionHelperAdvanced(FeatureManager as ITransactionState,
                TransactionType.DownloadApplication, MessageWrapper, silent))
            {
                result = LoadRtApplicationInternal(applicationFullPath, options, helper.RequestTransaction,
                    helper.StartTransaction, helper.FinishTransaction, helper.CancelTransaction);
            }

            return result;
        }

        protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            IRealTimeApplication loadedApplication = null;

            // The affected list holds only this platform's name. It is what
            // startTransactionFunctor, finishTransactionFunctor and cancelTransactionFunctor
            // receive throughout this method.
            var affectedPlatformNames = GetAffectedPlatforms().ToList();

            // Nothing can be loaded while disconnected or unplugged. The transaction is requested
            // only so that it can be cancelled, which lets waiting parties see the load as
            // cancelled.
            if (HardwareConnectionStateInternal == ConnectionState.Disconnected || PlugStateInternal == PlugState.Unplugged)
            {
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ErrorUnplugged(PoName), PoName));

                if (requestTransactionFunctor(new[] { PoName }))
                {
                    cancelTransactionFunctor(affectedPlatformNames, applicationFullPath);
                }

                return null;
            }

            if (string.IsNullOrEmpty(applicationFullPath))
            {
                // An empty path opens the file dialog. An empty result, whether cancelled or
                // chosen after disposal, ends the load with null.
                applicationFullPath = GetRTApplicationPathInterActive();
                // The file dialog is modal, so the platform may be disposed while it is open. A
                // path chosen after disposal is therefore discarded.
                if (!string.IsNullOrEmpty(applicationFullPath) && base.Disposed)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new NoRegisteredPlatformAvailable(), PoName));
                    return null;
                }
                if (string.IsNullOrEmpty(applicationFullPath))
                {
                    return null;
                }
            }

            // The path is normalised before any check, so the extension tests below see the full
            // path.
            applicationFullPath = BasePlatformNG.GetFullApplicationPath(applicationFullPath);

            //Sdf Handling
            if (!string.IsNullOrEmpty(applicationFullPath) && File.Exists(applicationFullPath) && Path.GetExtension(applicationFullPath).ToLower() == ".sdf")
            {
                var sdfParser = FeatureManager.GetFeature("SdfParserProvider") as ISdfParser;
                if (sdfParser != null)
                {
                    var platformType = sdfParser.GetPlatformType(applicationFullPath);

                    // An sdf file is only accepted when its platform type matches this platform or
                    // is BypassPowerPc. When it matches, the path is replaced by the sdf target,
                    // which must then pass the .osa check below.
                    if (ProvidedPlatformType != (PlatformType)platformType && (int)PlatformType.BypassPowerPc != platformType)
                    {
                        if (requestTransactionFunctor(new[] { PoName }))
                        {
                            MessageWrapper.Submit(NewMessageWithModuleName(new CannotLoadApplicationToPlatform(applicationFullPath, PoName), PoName));
                            cancelTransactionFunctor(affectedPlatformNames, null);
                        }
                        return null;
                    }

                    // From here on the target path replaces the sdf path, so messages and the
                    // loaded-state check refer to the .osa file.
                    applicationFullPath = sdfParser.GetTargetPath(applicationFullPath);
                }
            }

            // This path only handles .osa files. Any other extension, including an sdf whose
            // parser is unavailable, ends in ErrorInvalidApplicationPath and returns null.
            if (CheckApplicationPath(applicationFullPath) && Path.GetExtension(applicationFullPath).ToLower().Equals(".osa"))
            {
                // ForceLoad or Unknown only suppresses the reload question further down. They do
                // not bypass the reuse branch when DecideIfAlwaysPromptingOrNot is set and the
                // file is already loaded.
                var bDontCheckLoaded = options.HasFlag(LoadOption.ForceLoad) ||
                                       options.HasFlag(LoadOption.Unknown);
                var loadApp = (LoadOption.InitializeTask & options) == LoadOption.InitializeTask;
                var loadAppAlways = (LoadOption.DecideIfAlwaysPromptingOrNot & options) == LoadOption.DecideIfAlwaysPromptingOrNot;
                var bStartApp = options.HasFlag(LoadOption.StartApp) ||
                                options.HasFlag(LoadOption.InitializeTask);
                // Asks the kernel whether this exact path is already downloaded. The tri-state
                // result is checked next.
                var bAlreadyLoaded = IsApplicationAlreadyLoaded(applicationFullPath);

                // A null result means IsSimulationDownloaded threw; the load is refused instead of
                // guessing the state.
                if (bAlreadyLoaded == null)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new UnableToPerformProcedure(), PoName));
                    return null;
                }
                // Already loaded and DecideIfAlwaysPromptingOrNot set: the first loaded
                // application is reused instead of downloaded again, and it is started only if
                // StartApp or InitializeTask is set and nothing is running yet.
                if (loadAppAlways && bAlreadyLoaded != null && bAlreadyLoaded.Value)
                {
                    // The loop takes the first element of a fresh RTApplications wrapper, so
                    // loadedApplication is the first executable app, or null if there is none.
                    foreach (IRealTimeApplication rtp in RTApplications)
                    {
                        loadedApplication = rtp;
                        break;
                    }
                    if (bStartApp && !IsApplicationRunning())
                    {
                        StartOfflineSimulationApplication(Simulation.VEOSExecutableApps.FirstOrDefault(), false);
                    }
                    return loadedApplication;
                }

                // This is reached whenever the reuse branch above did not return. The prompt below
                // appears only when something is already loaded and ForceLoad or Unknown is not
                // set.
                if (bDontCheckLoaded || !bAlreadyLoaded.Value || !loadAppAlways)
                {
                    //if it started -> ask if it really wanna unload -> if yes: unload -> load -> start
                    var expectedResult = System.Windows.Forms.DialogResult.Yes;
                    // The reload question is needed only when the kernel already holds an
                    // application. An empty kernel goes straight to the download with
                    // expectedResult still Yes.
                    if (!bDontCheckLoaded && RTApplications.Count > 0)
                    {
                        // An automation call cannot answer the reload question, so the load is
                        // cancelled instead of blocking on a dialog.
                        if (AutomationCallRunning)
                        {
                            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new LoadOffSimAppCancled(), PoName));
                            return null;
                        }
                        //transaction will be protected with ask dialog, the username is also changed at this point
                        var transactionSuccess = requestTransactionFunctor(new[] {PoName});

                        if (transactionSuccess)
                        {

                            var simState = Simulation.SimulationState.ToString();
                            var simName = Simulation.SimulationName;
                            // The question's dialog result comes back through Submit as an object
                            // and is cast to DialogResult. The simulation name and state shown are
                            // read just before it.
                            expectedResult = (DialogResult)MessageWrapper.Submit(NewMessageWithModuleName(
                                new torneTec.PlatformManagement.VEOSPlatform.Messages.QuestReload(simName, simState, PoName), PoName));
                            if (expectedResult != DialogResult.Yes)
                            {
                                cancelTransactionFunctor(affectedPlatformNames, applicationFullPath);
                                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new LoadOffSimAppCancled(), PoName));
                                return null;
                            }
                        }
                        else
                        {
                            // When the transaction is refused, an automated caller gets a
                            // COMException naming the path and platform. An interactive caller
                            // gets null without a message.
                            if (AutomationFlag.IsAutomated)
                            {
                                throw new COMException(
                                    string.Format(
                                        "The requested Transaction was not accepted, cannot load the application '{0}' to platform '{1}'.",
                                        applicationFullPath, PoName));
                            }
                            return null;
                        }
                    }

                    // Reached with Yes either because no question was needed or because the user
                    // confirmed. Every other answer has already returned.
                    if (expectedResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        BaseMessage informingMessage = new InfoLoadingOfflineSimulationApplication(applicationFullPath, PoName) { DialogFormat = DialogFormat.NonBlockingInformation };
                        var bPreventMessage = false;
                        // The context reports collected warnings or errors on close.
                        // bPreventMessage suppresses that report on the failure paths below, which
                        // have already sent their own message.
                        using (MessageWrapper.CreateContext(informingMessage, true, (a, b) => { return !bPreventMessage && a && (b.WorstUnreportedSeverity == Severity.Warning || b.WorstUnreportedSeverity == Severity.Error); }))
                        {
                            //Communication will be initialized, lock the transaction
                            if (startTransactionFunctor(affectedPlatformNames, applicationFullPath))
                            {
                                // The helper unloads any current simulation, waits for it to
                                // disappear and downloads the new file. Its failures send their
                                // own messages, which is why bPreventMessage is set right after.
                                loadedApplication = LoadOfflineSimulationApplication(applicationFullPath, true);
                                if (loadedApplication == null)
                                {
                                    cancelTransactionFunctor(affectedPlatformNames, applicationFullPath);
                                    bPreventMessage = true;
                                    return null;
                                }

                                // Loading with InitializeTask also starts the application. A
                                // failed start cancels the transaction even though the download
                                // succeeded.
                                if (loadApp && !this.StartOfflineSimulationApplication(loadedApplication as VEOSExecutableApplication))
                                {
                                    cancelTransactionFunctor(affectedPlatformNames, applicationFullPath);
                                    bPreventMessage = true;
                                    return null;
                                }
                                // The success message follows the optional start, so it is sent
                                // only when both the download and any requested start succeeded.
                                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new InfoLoadingOfflineSimulationApplicationSucceeded(), PoName));

                                // This check is never true, because a null application already
                                // returned above.
                                if (loadedApplication == null)
                                {
                                    cancelTransactionFunctor(affectedPlatformNames, applicationFullPath);
                                    return null;
                                }

                                // The transaction is finished only on the full success path. When
                                // startTransactionFunctor refuses, nothing is loaded and the
                                // method returns null through loadedApplication.
                                finishTransactionFunctor(affectedPlatformNames, applicationFullPath);
                            }
                        }
                    }
                }
            }
            else
            {
                // Covers paths that fail CheckApplicationPath and every extension other than .osa.
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), PoName));
            }

            return loadedApplication;
        }

        protected override string RTApplicationExtension => "osa";

        protected override IRealTimeApplication GetLoadedRTApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult)
        {
            var loadedApplicationPath = applicationFullPath;

            // An sdf result is used only when CheckRtpInfos accepts it without its second flag
            // set. Otherwise the given path is checked as it stands.
            if (sdfParseResult != null && CheckRtpInfos(sdfParseResult, false))
            {
                loadedApplicationPath = sdfParseResult.TargetPath;
            }

            // The extension is taken without its dot and lower-cased. For example, "model.OSA"
            // gives "osa" and matches, while a path without an extension gives "" and is rejected
            // as an unsupported file type.
            var extension = Path.GetExtension(loadedApplicationPath).Trim(new[] { '.' }).ToLower();
            if (!string.Equals(RTApplicationExtension.ToLower(), extension))
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorFileTypeNotSupported(extension), PoName));
                return null;
            }

            IRealTimeApplication app = null;
            // An application is reported as loaded only when the path is valid, a connection
            // object exists and the kernel says this path is downloaded.
            if (CheckApplicationPath(loadedApplicationPath) && veosAccess != null && this.Simulation.IsSimulationDownloaded(loadedApplicationPath))
            {
                app = this.Simulation.VEOSExecutableApps.FirstOrDefault();
            }

            // One of two information messages is always sent, naming the path the caller passed
            // rather than the sdf target.
            if (app != null)
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new InfoApplicationAlreadyLoaded(applicationFullPath, PoName), PoName));
            }
            else
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new InfoApplicationNotAlreadyLoaded(applicationFullPath, PoName), PoName));
            }

            return app;
        }

        protected override DownloadResult LoadRealTimeApplicationInternal(string applicationFullPath, ISdfParseResult2 sdfParseResult, IDownloadSteerer downloadSteerer, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor, out IRealTimeApplication application)
        {
            // Starts as ResultUnknown, and every early return keeps that value. The out
            // application is null unless an already-downloaded app or a successful download sets
            // it.
            var result = DownloadResult.ResultUnknown;
            application = null;

            // An sdf result that fails CheckRtpInfos ends the call with ResultUnknown and no
            // message from this method.
            if (sdfParseResult != null)
            {
                if (!CheckRtpInfos(sdfParseResult, true))
                {
                    return result;
                }

                applicationFullPath = sdfParseResult.TargetPath;
            }

            if (CheckApplicationPath(applicationFullPath))
            {
                // The file check shows ErrorWrongFileExtension for a single file with another
                // extension and returns ResultUnknown. The path is still the .osa target here when
                // an sdf was given.
                if (!CheckSelectedFiles(new[] { applicationFullPath }))
                {
                    return result;
                }

                // The steerer receives the path before any of its queries below, so its answers
                // can refer to it.
                downloadSteerer.ApplicationPath = applicationFullPath;
                bool loadAnyHow = false;

                var alreadyDownloaded = false;
                if (veosAccess != null && this.Simulation.IsSimulationDownloaded(applicationFullPath))
                {
                    alreadyDownloaded = true;
                    // First() assumes that a downloaded simulation exposes at least one executable
                    // app.
                    application = this.Simulation.VEOSExecutableApps.First();
                }
                // Already-downloaded paths: a terminated application prompts for unload; otherwise
                // the user may reload, start a stopped application, or keep it as it is. The
                // steerer's DownloadResult decides whether ResultUnknown still forces a load.
                if (alreadyDownloaded)
                {
                    var isTerminated = false;
                    var simName = string.Empty;
                    // When there is no connection or no simulation these defaults stay in place:
                    // the app counts as not terminated, and the question is built with empty name
                    // and state.
                    var state = string.Empty;

                    if (veosAccess != null && this.Simulation.HasSimulation)
                    {

                        simName = this.Simulation.VEOSExecutableApps.First().Name;
                        isTerminated = (this.Simulation.VEOSExecutableApps.First().State == ApplicationState.Terminated);
                        state = this.Simulation.VEOSExecutableApps.First().State.ToString();
                    }
                    if (isTerminated)
                    {
                        var quest = NewMessageWithModuleName(new QuestionUnloadApplication(
                            simName, state), PoName);
                        // The steerer answers under the key ApplicationAlreadyLoadedTerminated.
                        // Its reply is cast to bool, so it must return a boolean.
                        loadAnyHow = (bool)downloadSteerer.Query("ApplicationAlreadyLoadedTerminated",
                            new object[] {applicationFullPath, PoName, quest});
                        if (loadAnyHow)
                        {
                            quest = NewMessageWithModuleName(new InfoUnloadTerminatedApp(simName, PoName), PoName);
                            MessageWrapper.Submit(quest);
                            try
                            {
                                // An unload failure is only reported. loadAnyHow stays true, so
                                // the download further down is still attempted.
                                Simulation.UnloadSimulation();
                            }
                            catch (VeosAccessException exc)
                            {
                                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exc.Message), PoName));
                            }
                        }
                        else
                        {
                            if (downloadSteerer.DownloadResult == DownloadResult.DownloadAborted)
                            {
                                MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAborted(applicationFullPath), PoName));
                                result = DownloadResult.DownloadAborted;
                            }
                            // This runs even after DownloadAborted was set above, so an aborted
                            // result is overwritten by AlreadyDownloaded here.
                            if (downloadSteerer.DownloadResult == DownloadResult.ResultUnknown)
                            {
                                loadAnyHow = true;
                            }
                            else
                            {
                                MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded(applicationFullPath, PoName), PoName));
                                result = DownloadResult.AlreadyDownloaded;
                            }
                        }
                    }
                    else
                    {
                        // This question uses the PlatformObjects.Messages.QuestReload type, not
                        // the VEOS-specific QuestReload used in LoadRtApplicationInternal.
                        var quest = NewMessageWithModuleName(new torneTec.PlatformManagement.PlatformObjects.Messages.QuestReload(simName, state, PoName), PoName);

                        loadAnyHow = (bool)downloadSteerer.Query("ApplicationAlreadyLoaded",
                            new object[] { applicationFullPath, PoName, quest });
                        if (loadAnyHow)
                        {
                            try
                            {
                                // As in the terminated branch, a failed unload is only reported
                                // and the reload goes ahead.
                                Simulation.UnloadSimulation();
                            }
                            catch (VeosAccessException exc)
                            {
                                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exc.Message), PoName));
                            }
                        }
                        else
                        {
                            if (this.Simulation.VEOSExecutableApps.First().State != ApplicationState.Running)
                            {
                                // For a loaded application that is not running, the steerer is
                                // asked under ApplicationAlreadyLoadedStart whether to start it
                                // instead of reloading.
                                if ((bool)downloadSteerer.Query("ApplicationAlreadyLoadedStart",
                                new object[] { applicationFullPath, PoName }))
                                {
                                    try
                                    {
                                        Simulation.StartSimulation();
                                        // Success is judged by the state after StartSimulation
                                        // returns. Returning without an exception is not enough.
                                        if (this.Simulation.VEOSExecutableApps.First().State == ApplicationState.Running)
                                        {
                                            quest = NewMessageWithModuleName(new InfoStartSucceeded(simName, PoName), PoName);
                                            MessageWrapper.Submit(quest);
                                            result = DownloadResult.AlreadyDownloadedAndStarted;
                                        }
                                        else
                                        {
                                            quest = NewMessageWithModuleName(new ErrorStartFailed(simName, PoName), PoName);
                                            MessageWrapper.Submit(quest);
                                            // On a failed start the out application is cleared,
                                            // while result keeps ResultUnknown.
                                            application = null;
                                        }
                                    }
                                    catch (VeosAccessException exep)
                                    {
                                        MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exep.Message), PoName));
                                        quest = NewMessageWithModuleName(new ErrorStartFailed(simName, PoName), PoName);
                                        MessageWrapper.Submit(quest);
                                        application = null;
                                    }

                                }
                                else
                                {
                                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded(applicationFullPath, PoName), PoName));
                                    result = DownloadResult.AlreadyDownloaded;
                                }
                            }
                            else
                            {
                                // A running application whose reload was declined goes through the
                                // same steerer result logic as the terminated case.
                                if (downloadSteerer.DownloadResult == DownloadResult.DownloadAborted)
                                {
                                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAborted(applicationFullPath), PoName));
                                    result = DownloadResult.DownloadAborted;
                                }
                                if (downloadSteerer.DownloadResult == DownloadResult.ResultUnknown)
                                {
                                    loadAnyHow = true;
                                }
                                else
                                {
                                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAlreadyLoaded(applicationFullPath, PoName), PoName));
                                    result = DownloadResult.AlreadyDownloaded;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A file that is not downloaded yet always goes to the download step.
                    loadAnyHow = true;
                }

                //it is not loaded
                if (loadAnyHow)
                {
                    var allAffectedPlatformNames = GetAffectedPlatforms();

                    // A refused request leaves result unchanged and sends no message.
                    if (requestTransactionFunctor(allAffectedPlatformNames))
                    {
                        var uploadingInfo = NewMessageWithModuleName(new InfoLoadingApplication(applicationFullPath, PoName), PoName);
                        var bPreventMessage = false;
                        using (MessageWrapper.CreateContext(uploadingInfo,
                            true,
                            (a, b) => !bPreventMessage && a && (
                                    b.WorstUnreportedSeverity == Severity.Warning
                                    || b.WorstUnreportedSeverity == Severity.Error
                                )))
                        {
                            if (startTransactionFunctor(allAffectedPlatformNames, applicationFullPath))
                            {
                                try
                                {
                                    // The wait cursor is reset in finally, so a download that
                                    // throws does not leave it on.
                                    Cursor.Current = Cursors.WaitCursor;

                                    // The download manager performs the actual download under the
                                    // steerer and sets the out application. Its PNGDownloadResult
                                    // is mapped onto DownloadResult below.
                                    var res = DownloadManager.LoadRealTimeApplication(applicationFullPath, downloadSteerer as ISteerer, out application);

                                    if (res == PNGDownloadResult.Success)
                                    {
                                        finishTransactionFunctor(allAffectedPlatformNames, applicationFullPath);

                                        MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new InfoDownloadSucceeded(applicationFullPath), PoName));
                                        // Only this path reports Downloaded, and only after the
                                        // transaction has finished and the success message has
                                        // been queued.
                                        result = DownloadResult.Downloaded;
                                    }
                                    else if (res == PNGDownloadResult.NoSuccess)
                                    {
                                        // The autostart answer is read but not used. A NoSuccess
                                        // download still finishes the transaction, not cancels it,
                                        // and the context's own report is suppressed.
                                        var autostart = (bool)downloadSteerer.Query("AutoStart", null);

                                        finishTransactionFunctor(allAffectedPlatformNames, applicationFullPath);
                                        bPreventMessage = true;
                                        application = null;

                                        result = DownloadResult.DownloadFailed;
                                    }
                                    else
                                    {
                                        // Results other than Success and NoSuccess cancel the
                                        // transaction. Only Cancelled also sets DownloadAborted;
                                        // any other value leaves the result unknown.
                                        if (res == PNGDownloadResult.Cancelled)
                                        {
                                            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new InfoDownloadAborted(applicationFullPath), PoName));
                                            application = null;

                                            result = DownloadResult.DownloadAborted;
                                        }

                                        cancelTransactionFunctor(allAffectedPlatformNames, applicationFullPath);
                                    }
                                }
                                finally
                                {
                                    Cursor.Current = Cursors.Default;
                                }
                            }
                            else
                            {
                                // A refused start is reported as aborted, but result is not
                                // changed to DownloadAborted.
                                MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAborted(applicationFullPath), PoName));
                            }
                        }
                    }
                }
            }
            else
            {
                // An invalid path is reported and result stays ResultUnknown.
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), PoName));
            }

            return result;
        }
        #endregion


        #endregion

        #region VEOS Specific Methods

        private IEnumerable<string> GetAffectedPlatforms()
        {
            // Every transaction in this class is scoped to this single platform name.
            return new string[] { PoName };
        }

        #region RT Application / Simulation access methods

        private bool IsApplicationRunning()
        {
            // A stoppable application counts as running; both the reuse branch and the menu logic
            // rely on this.
            return this.Simulation.HasStopableApplication;
        }

        /// <summary>
        /// Any loaded simulation is unloaded first. An unload failure returns null without
        /// downloading. directUnload is not used.
        /// </summary>
        private VEOSExecutableApplication LoadOfflineSimulationApplication(string osaPath, bool directUnload = false)
        {
            // unload existing simulation
            if (this.Simulation.HasSimulation)
            {
                try
                {
                    this.Simulation.UnloadSimulation();
                }
                catch (VeosAccessException exp)
                {
                    MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                    // The failure message names the owner platform's PoName, while the error text
                    // before it uses this platform's PoName.
                    MessageWrapper.Submit(
                        NewMessageWithModuleName(new UnloadOffSimAppFailed(base.OwnerPlatform.PoName), base.OwnerPlatform
                            .PoName));
                    return null;
                }
            }
            // wait until unloading has definitively succeeded
            try
            {
                // Busy-waits in 10 ms steps until the unload shows up in HasSimulation, so
                // Download never runs while the old simulation is still present. There is no
                // timeout: if HasSimulation never turns false this loop does not return.
                while (this.Simulation.HasSimulation)
                {
                    Thread.Sleep(10);
                }

                // Download returns the new executable application, which becomes the load result.
                // Its exceptions are turned into the two messages below and a null result.
                return this.Simulation.Download(osaPath);
            }
            catch (VeosAccessException exp)
            {
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                MessageWrapper.Submit(
                    NewMessageWithModuleName(new LoadOfflineSimulationAppFailed(), base.OwnerPlatform.PoName));
                return null;
            }
        }

        /// <summary>
        /// Starts the given offline simulation application within a start transaction
        /// </summary>
        private bool StartOfflineSimulationApplication(VEOSExecutableApplication app, bool bHideDialogs = false)
        {
            bool retVal = true;
            // Disposing the helper ends the transaction scope. Each path inside finishes or
            // cancels explicitly, except when there is no app or the transaction is refused; then
            // only an error message is shown.
            using (TransactionHelper helper = new TransactionHelper((ITransactionState)FeatureManager, TransactionType.StartApplication))
            {
                using (
                    MessageWrapper.CreateContext(NewMessageWithModuleName(new InfoStartingApplication(app?.Name), PoName)))
                {
                    if (app != null && helper.StartTransaction(GetAffectedPlatforms(), null))
                    {
                        try
                        {
                            app.Start();
                        }
                        catch (VeosAccessException exp)
                        {
                            // bHideDialogs switches the error to DialogFormat.None, so
                            // automation-style callers get no dialog. The same flag governs the
                            // generic failure message.
                            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message) { DialogFormat = bHideDialogs ? DialogFormat.None : DialogFormat.NonBlockingInformation },
                                PoName));
                            retVal = false;
                        }
                        catch (Exception)
                        {
                            retVal = false;
                        }
                        if (retVal)
                        {
                            MessageWrapper.SubmitAndForget(
                                NewMessageWithModuleName(new InfoStartingApplicationSucceeded(), PoName));
                            helper.FinishTransaction(GetAffectedPlatforms(), null);
                            return retVal;
                        }
                        var errorMsg = NewMessageWithModuleName(new ErrorStartingApplicationFailed { DialogFormat = bHideDialogs ? DialogFormat.None : DialogFormat.NonBlockingInformation }, PoName);
                        MessageWrapper.Submit(errorMsg);
                        helper.CancelTransaction(GetAffectedPlatforms(), null);
                        return retVal;
                    }
                    else
                    {
                        var errorMsg = NewMessageWithModuleName(new ErrorStartingApplicationFailed { DialogFormat = bHideDialogs ? DialogFormat.None : DialogFormat.NonBlockingInformation }, PoName);
                        MessageWrapper.Submit(errorMsg);
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Stops the running offline simulation application within a stop transaction
        /// </summary>
        private void StopOfflineSimulationApplication()
        {
            using (TransactionHelper helper = new TransactionHelper((ITransactionState)FeatureManager, TransactionType.StopApplication))
            {
                // Success is judged by HasStopableApplication after the call, not just by the
                // absence of an exception. An application that is still stoppable counts as
                // failed.
                if (this.Simulation.HasStopableApplication && helper.StartTransaction(GetAffectedPlatforms(), null))
                {
                    using (
                        MessageWrapper.CreateContext(
                            NewMessageWithModuleName(new InfoStoppingApplication(this.Simulation.VEOSExecutableApps.First().Name), PoName)))
                    {
                        var failed = false;
                        try
                        {
                            this.Simulation.StopSimulation();
                        }
                        catch (VeosAccessException exp)
                        {
                            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                            failed = true;
                        }
                        if (this.Simulation.HasStopableApplication || failed)
                        {
                            MessageWrapper.Submit(
                                NewMessageWithModuleName(new ErrorStoppingApplicationFailed(), PoName));
                            helper.CancelTransaction(GetAffectedPlatforms(), null);
                        }
                        else
                        {
                            MessageWrapper.Submit(
                                NewMessageWithModuleName(new InfoStoppingApplicationSucceeded(), PoName));
                            helper.FinishTransaction(GetAffectedPlatforms(), null);
                        }
                    }
                }
                else
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new ErrorStoppingApplicationFailed(), PoName));
                }
            }
        }

        private void PauseOfflineSimulationApplication()
        {
            // Unlike stop, pause uses no transaction. When nothing is pausable, the method does
            // nothing and reports nothing.
            if (this.Simulation.HasPausableApplication)
            {
                using (MessageWrapper.CreateContext(NewMessageWithModuleName(new InfoPausingApplication(this.Simulation.VEOSExecutableApps.First().Name), PoName)))
                {
                    var failed = false;
                    try
                    {
                        this.Simulation.PauseSimulation();
                    }
                    catch (VeosAccessException exp)
                    {
                        MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                        failed = true;
                    }
                    // Success is judged the same way: the application must no longer be pausable
                    // after PauseSimulation.
                    if (this.Simulation.HasPausableApplication || failed)
                    {
                        MessageWrapper.Submit(NewMessageWithModuleName(new ErrorPausingApplicationFailed(), PoName));
                    }
                    else
                    {
                        MessageWrapper.Submit(NewMessageWithModuleName(new InfoPausingApplicationSucceeded(), PoName));
                    }
                }
            }
        }

        /// <summary>
        /// Unlike start, stop and unload, stepping runs without a transaction or a progress
        /// context; errors are only reported.
        /// </summary>
        private void StepOfflineSimulationApplication()
        {
            try
            {
                // Exceptions other than VeosAccessException are not caught here and reach the menu
                // command caller.
                this.Simulation.StepSimulation();
            }
            catch (VeosAccessException exp)
            {
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
            }
        }

        /// <summary>
        /// Stops the oSA and loads the oSA again
        /// The LOadOption and an existing IRealTimeApplication are needed, because we do not know if
        /// the method is called from automation context or not
        /// </summary>
        private void ReloadOfflineSimulationApplication(LoadOption loadOption, IRealTimeApplication realTimeApplication = null)
        {
            var osaPath = string.Empty;
            var osaName = string.Empty;

            // A lazy context is used, so the reloading message appears only if something is
            // reported inside it.
            using (MessageWrapper.CreateLazyContext(NewMessageWithModuleName(new InfoReloadingOfflineSimulationApplication(), PoName)))
            {
                // Without an application the path and name come from the kernel's current
                // simulation. If none is loaded, the reload stops with InfoUnlocatedOSAOnKernel.
                if (realTimeApplication == null)
                {
                    if (!this.Simulation.HasSimulation)
                    {
                        MessageWrapper.Submit(NewMessageWithModuleName(new InfoUnlocatedOSAOnKernel(), PoName));
                        return;
                    }
                    osaPath = this.Simulation.SimulationPath;
                    osaName = this.Simulation.SimulationName;
                }
                else
                {
                    osaPath = realTimeApplication.FullPath;
                    osaName = realTimeApplication.Name;
                }
                // The file must still exist on disk; otherwise ReloadFailedAppNotFound names both
                // the application and the path.
                if (!File.Exists(osaPath))
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new ReloadFailedAppNotFound(osaName, osaPath), PoName));
                    return;
                }
                // The reload goes through the full load path, so the same transaction, prompts and
                // start option rules apply.
                LoadRTApplication(osaPath, loadOption, false);
            }
        }

        /// <summary>
        /// Unload current simulation.
        /// </summary>
        private bool UnloadOfflineSimulationApplication()
        {
            bool unloadSucceeded = false;
            using (MessageWrapper.CreateLazyContext(NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplication(), PoName)))
            {
                // The helper is not silent, so a refused transaction may show its own prompt or
                // message.
                using (var helper = new TransactionHelperAdvanced(FeatureManager as ITransactionState, TransactionType.UnloadApplication, MessageWrapper, false))
                {
                    // A refused transaction is still cancelled before returning, so the helper
                    // does not stay requested.
                    if (!helper.StartTransaction(GetAffectedPlatforms(), null))
                    {
                        helper.CancelTransaction(GetAffectedPlatforms(), null);
                        return false;
                    }
                    // Name and state are read before the question so that the dialog shows what is
                    // about to be unloaded.
                    var simState = this.Simulation.SimulationState.ToString();
                    var simName = this.Simulation.SimulationName;
                    if (
                        (DialogResult)
                            MessageWrapper.Submit(
                                NewMessageWithModuleName(new QuestionUnloadApplication(simName, simState), PoName)) != DialogResult.Yes)
                    {
                        helper.CancelTransaction(GetAffectedPlatforms(), null);
                        return false;
                    }
                    // With no simulation loaded, unloadSucceeded stays false and the failure
                    // message is shown after the user confirmed.
                    if (this.Simulation.HasSimulation)
                    {
                        try
                        {
                            this.Simulation.UnloadSimulation();
                            unloadSucceeded = true;
                        }
                        catch (VeosAccessException exp)
                        {
                            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                        }
                    }
                    if (!unloadSucceeded)
                    {
                        MessageWrapper.Submit(NewMessageWithModuleName(new UnloadOffSimAppFailed(base.PoName), base.PoName));
                    }
                    else
                    {
                        MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplicationSucceeded(), PoName));
                    }
                    // The transaction finishes even when the unload failed or no simulation was
                    // loaded; the outcome only shows in the message and in the return value.
                    helper.FinishTransaction(GetAffectedPlatforms(), null);
                }
            }
            return unloadSucceeded;
        }

        #endregion

        #endregion

        /// <summary>
        /// Verification is switched off and the nodes are cleaned up before the kernel is
        /// disconnected. Connection and plug state are set only after the base disconnect.
        /// </summary>
        protected override void DisconnectFromHardware()
        {
            if (VerificationHelper != null)
                VerificationHelper.VerificationEnabled = false;

            var procHwNode = FindNodes(p => p.HardwareType == "ProcessingUnit").FirstOrDefault();
            if (procHwNode != null)
            {
                // The processing unit's IconNumber property is refreshed and the node is marked
                // dirty, so its display reflects the lost connection.
                procHwNode.UpdateProperties(new string[] { "IconNumber" });
                procHwNode.RefreshUpdateElements();
                var simpleHw = (procHwNode as SimpleHardwareNode);
                if (simpleHw != null)
                    simpleHw.SetDirty();
            }
            // The simulation and processing unit child nodes are removed under the tree lock
            // before the kernel connection is closed.
            this.RemoveApplicationNodes();

            MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ConnectionToVeosKernelLost(), PoName));

            if (this.veosAccess != null && this.veosAccess.IsConnected)
            {
                // Disconnect is called only while the connection still reports itself as
                // connected.
                this.veosAccess.Disconnect();
            }
            base.DisconnectFromHardware();

            HardwareConnectionStateInternal = ConnectionState.Disconnected;
            PlugStateInternal = PlugState.Unplugged;
        }

        public override bool Create(object featureManager, object configuration)
        {
            var creationSuccess = false;

            try
            {
                // The connection is taken from the creation info under the key VeosAccess. Without
                // it, or when it is not connected, Create returns false without subscribing to
                // anything.
                veosAccess = (IVeosAccess) PlatformCreationInfo.CreationInfo.FirstOrDefault(
                    x => x.Key == "VeosAccess").Value;

                if (veosAccess != null && veosAccess.IsConnected)
                {
                    veosAccess.ConnectionLost += OnSimulationConnectionLost;
                    // Subscribing to the message dispatcher needs the endpoint IP address, so it
                    // must come after the IsConnected check.
                    AddToMessageDispatcher();
                    // The simulation receives TriggerRTAppUnloadAttemptUpcoming as its callback
                    // for announcing upcoming unloads.
                    Simulation = new VEOSSimulation(veosAccess, TriggerRTAppUnloadAttemptUpcoming);
                    try
                    {
                        // A COMException from base creation is swallowed and Create returns false.
                        // The connection handler and the dispatcher subscription stay in place
                        // until Dispose.
                        creationSuccess = base.Create(featureManager, configuration);
                    }
                    catch (COMException)
                    {
                    }
                }
            }
            catch (VeosAccessException exp)
            {
                // A kernel access failure sends the kernel's own message first, then the generic
                // connect error.
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new UniversalStringError(exp.Message), PoName));
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ErrorConnectToKernel(), PoName));
            }
            catch (Exception)
            {
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new ErrorConnectToKernel(), PoName));
            }

            // Simulation exists here only if the try block got past its constructor, so the
            // handler is attached once per successful setup.
            if (Simulation != null)
            {
                Simulation.PropertyChanged += VEOSPlatform_PropertyChanged;
            }
            return creationSuccess;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the Simulation of a Veos platform.
        /// </summary>
        private void VEOSPlatform_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IEnumerable<IHardwareNode> hwNodes = null;
            VEOSExecutableApplication app = null;
            // Each case refreshes the part of the tree tied to the changed property. The
            // timing-setting forwarding after the switch runs regardless of which case matched.
            switch (e.PropertyName)
            {
                case "VEOSExecutableApps":
                    hwNodes =
                        FindNodes(z => z.HardwareType == "ProcessorBoard");
                    if (hwNodes.FirstOrDefault() != null)
                    {
                        // The existing simulation nodes are removed from the processor board
                        // first, so afterwards the board holds only the node created next.
                        foreach (var offSim in FindNodes(x => x.HardwareType == "OfflineSimulation"))
                        {
                            ((SimpleHardwareNode) hwNodes.First()).Remove(offSim);
                        }
                        // The cast holds because NewHardwareNodesBuilder in this class always
                        // returns a VEOSHardwareNodesBuilder. The builder may return null when
                        // there is nothing to show.
                        var simulation = ((VEOSHardwareNodesBuilder)HardwareNodesBuilderInternal).CreateSimulationNode(this.Simulation);
                        if (simulation != null)
                        {
                            ((SimpleHardwareNode)hwNodes.First()).Add(simulation);
                        }
                    }
                    hwNodes = FindNodes(z => z.HardwareType == "ProcessingUnit");
                    if (hwNodes.FirstOrDefault() != null)
                    {
                        // The first processing unit is rebuilt by the builder, so its children
                        // reflect the new app list.
                        HardwareNodesBuilderInternal.RefreshHardwareNodes(hwNodes.First());
                    }
                    if (this.Simulation.HasSimulation)
                    {
                        // HasSimulation is taken to mean that at least one executable app exists;
                        // app is not null-checked.
                        app = this.Simulation.VEOSExecutableApps.FirstOrDefault();

                        var rtp = new RTPEventArgs(app.Name, app.FullPath,
                            app.BuildDateTime, false,
                            app.ApplicationParts.Select(x => x.ID.ToString()));
                        base.OnRealTimeApplicationLoaded(rtp);
                    }
                    else
                    {
                        // An unload is announced with empty event arguments, since no application
                        // data is left to report.
                        var rtp = new RTPEventArgs();
                        base.OnRealTimeApplicationUnloaded(rtp);
                    }
                    break;
                case "SimulationState":
                    hwNodes =
                       FindNodes(z => z.HardwareType == "OfflineSimulation");
                    // The simulation node's properties are refreshed in full, because a null name
                    // list is passed.
                    if (hwNodes.FirstOrDefault() != null)
                    {
                        ((SimpleHardwareNode)hwNodes.First()).UpdateProperties(null);
                        ((SimpleHardwareNode)hwNodes.First()).SetDirty();
                    }
                    app = this.Simulation.VEOSExecutableApps.FirstOrDefault();
                    if (app != null)
                    {
                        var rtp = new RTPEventArgs(app.Name, app.FullPath, app.BuildDateTime, false,
                            app.ApplicationParts.Select(x => x.ID.ToString()));

                        // The app state is mapped to one base event: Paused to paused, Running to
                        // started, Ready to stopped and Terminated to terminated. Other states
                        // raise nothing.
                        switch (app.State)
                        {
                            case ApplicationState.Paused:
                                base.OnRealTimeApplicationPaused(rtp);
                                break;
                            case ApplicationState.Running:
                                base.OnRealTimeApplicationStarted(rtp);
                                break;
                            case ApplicationState.Ready:
                                base.OnRealTimeApplicationStopped(rtp);
                                break;
                            case ApplicationState.Terminated:
                                base.OnRealTimeApplicationTerminated(rtp);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "VEOSSimulationSettings":
                    hwNodes =
                        FindNodes(z => z.HardwareType == "ProcessorBoard");
                    // A settings change refreshes every property of the processor board, which is
                    // where the timing settings are shown.
                    if (hwNodes.FirstOrDefault() != null)
                    {
                        ((SimpleHardwareNode)hwNodes.First()).UpdateProperties(null);
                        ((SimpleHardwareNode)hwNodes.First()).SetDirty();
                    }
                    break;
                default:
                    break;

            }

            // Runs for every property change, after the tree update above. Only the four timing
            // settings are forwarded to SimulationSettingChanged; other names that parse as a
            // SimulationSettingType are dropped.
            SimulationSettingType ss = new SimulationSettingType();
            if (Enum.TryParse<SimulationSettingType>(e.PropertyName, out ss))
            {
                switch(ss)
                {
                    case SimulationSettingType.RealTimeAccelerationFactor:
                    case SimulationSettingType.SingleStepTime:
                    case SimulationSettingType.StopTime:
                    case SimulationSettingType.PauseTime:
                        // The event argument carries the raw property name, for example "StopTime"
                        // or "RealTimeAccelerationFactor".
                        SimulationSettingChanged?.Invoke(this, new SimulationSettingsAccessEventArgs() { SimulationSetting = e.PropertyName});
                        break;
                    default:
                        break;
                }
            }
        }
        private static readonly object lockSettingChanged = new object();

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return at once, so the release steps below run at most once.
            if (Disposed)
            {
                return;
            }

            // Everything here is released only when a connection object exists. The handler is
            // detached and the dispatcher unsubscribed before disconnecting, so no events arrive
            // during teardown.
            if (disposing && veosAccess != null)
            {
                if (Simulation != null)
                {
                    Simulation.PropertyChanged -= VEOSPlatform_PropertyChanged;
                    // The handler is detached before Dispose, so no PropertyChanged event reaches
                    // this platform from a simulation being torn down.
                    Simulation.Dispose();
                    Simulation = null;
                }

                veosAccess.ConnectionLost -= this.OnSimulationConnectionLost;
                RemoveFromMessageDispatcher();

                if (veosAccess.IsConnected)
                {
                    veosAccess.Disconnect();
                }

                // The connection object is disposed and cleared last, after the disconnect, so
                // members that test veosAccess for null treat the platform as unconnected from
                // then on.
                veosAccess.Dispose();
                veosAccess = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the simulation connection is lost
        /// </summary>
        private void OnSimulationConnectionLost(object sender, EventArgs args)
        {
            var verificationHelper = VerificationHelper as VEOSVerificationHelper;
            if (verificationHelper != null)
            {
                // The verification helper is told that the system is no longer visible before the
                // simulation is released.
                verificationHelper.SystemVisible = false;
            }

            // Only the simulation is disposed here. Simulation is not set to null, so Dispose
            // later disposes it again.
            Simulation.Dispose();
        }

        private void RemoveApplicationNodes()
        {
            // lockHWTree serialises removal of the OfflineSimulation nodes and ProcessingUnit
            // children.
            lock (lockHWTree)
            {
                var pbHwNode =
                FindNodes(p => p.HardwareType == "ProcessorBoard").FirstOrDefault() as SimpleHardwareNode;

                if (pbHwNode != null)
                {
                    foreach (var childNode in FindNodes(p => p.HardwareType == "OfflineSimulation"))
                    {
                        // Only simulation nodes on the first processor board are removed; the
                        // board itself stays in the tree.
                        pbHwNode.Remove(childNode);
                    }
                }

                var procHwNode =
                    FindNodes(p => p.HardwareType == "ProcessingUnit").FirstOrDefault() as SimpleHardwareNode;

                if (procHwNode != null)
                {
                    // All children of the processing unit are removed, while the unit node itself
                    // remains.
                    procHwNode.RemoveAll();
                }
            }
        }

        private void UpdateSimulationState(IHardwareNode hwNode)
        {
            lock (lockUpdateSimStateObj)
            {
                // Update simulation state property
                foreach (var simNode in HardwareTreeInternal.FindNodes(X => X.HardwareType == "VPU" || X.HardwareType == "VEcuVPU" || X.HardwareType == "OfflineSimulation"))
                {
                    simNode.UpdateProperties(new[] { "SimulationState", "ApplicationState" });

                    var tmpSimNode = simNode as SimpleHardwareNode;
                    if (tmpSimNode != null)
                    {
                        tmpSimNode.SetDirty();
                    }
                }

            }

        }

        #region private helper methods

        /// <summary>
        /// Returns null instead of throwing when the check fails, so callers can tell "unknown"
        /// from "not loaded".
        /// </summary>
        private bool? IsApplicationAlreadyLoaded(string simulation)
        {
            try
            {
                return this.Simulation.IsSimulationDownloaded(simulation);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override string GetRTApplicationPathInterActive()
        {
            var result = string.Empty;
            using (var openFileDlg = new OpenFileDialogWrapper())
            {
                openFileDlg.FileFilter = RTApplicationFileFilter;
                openFileDlg.Title = InteractiveSelectApplicationHeader;
                // The dialog validates the choice with CheckSelectedFiles, so a wrong extension is
                // reported while the dialog is still open.
                openFileDlg.FileValidatorFunctor = CheckSelectedFiles;

                // A selection made after the platform was disposed is ignored and an empty string
                // is returned.
                if (openFileDlg.ShowDialog() == DialogResult.OK && !base.Disposed)
                {
                    // The validator accepts only a single file, so this is the one chosen file.
                    result = openFileDlg.SelectedFiles.FirstOrDefault();
                }
            }

            return result;
        }

        private bool CheckSelectedFiles(string[] arg)
        {
            // Only a single file with an .sdf or .osa extension (any case) is accepted. Several
            // files, or none, return false without a message.
            if (arg.Count() == 1)
            {
                // Examples: ["run.OSA"] and ["cfg.sdf"] pass; ["run.txt"] shows
                // ErrorWrongFileExtension and fails; ["a.osa","b.osa"] fails silently.
                if (string.Equals(Path.GetExtension(arg[0]), ".sdf", StringComparison.InvariantCultureIgnoreCase)
                    ||
                    string.Equals(Path.GetExtension(arg[0]), ".osa", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                else
                {
                    MessageWrapper.Submit(
                        NewMessageWithModuleName(new ErrorWrongFileExtension(), PoName));
                }
            }

            return false;
        }
        #endregion
        #region Transaction

        protected override void TransactionStateChanged(TransactionStateEventArgs e)
        {
            // A failed DownloadApplication transaction is not passed to the base handler; every
            // other transaction and state is.
            if (e.Transaction != TransactionType.DownloadApplication || e.NewValue != TransactionState.Failed)
            {
                base.TransactionStateChanged(e);
            }
        }
        #endregion

        /// <summary>
        /// List of all available processing units of this platform instance.
        /// </summary>
        public IEnumerable<IProcessingUnit> ProcessingUnits
        {
            get
            {
                // Always returns exactly one unit. Its node may be null if the tree has no
                // ProcessingUnit.
                return new IProcessingUnit[] {
                    new VEOSProcessingUnit(
                        HardwareTreeInternal.FindNodes(z => z.HardwareType == "ProcessingUnit").FirstOrDefault()) };

            }
        }

        /// <summary>
        /// PauseTime and StopTime both read and write the same BreakAtTime property.
        /// </summary>
        string ISimulationSettingsAccess.PauseTime
        {
            get
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    // The getter reads the first processor board's BreakAtTime value as text and
                    // gives an empty string when there is no board.
                    return pbNode.FirstOrDefault().GetProperty("BreakAtTime").Value.ToString();
                }
                return string.Empty;
            }
            set
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    // The value is written as the raw string, with no parsing or range check here.
                    pbNode.FirstOrDefault().SetProperty("BreakAtTime", value);
                }

            }
        }

        string ISimulationSettingsAccess.StepTime
        {
            get
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    // StepTime is backed by the board's SingleStepTime property, and its change is
                    // forwarded under the name SingleStepTime.
                    return pbNode.FirstOrDefault().GetProperty("SingleStepTime").Value.ToString();
                }
                return string.Empty;
            }
            set
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    pbNode.FirstOrDefault().SetProperty("SingleStepTime", value);
                }
            }
        }

        string ISimulationSettingsAccess.StopTime
        {
            get
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    return pbNode.FirstOrDefault().GetProperty("BreakAtTime").Value.ToString();
                }
                return string.Empty;
            }
            set
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    pbNode.FirstOrDefault().SetProperty("BreakAtTime", value);
                }
            }
        }

        string ISimulationSettingsAccess.RealTimeAccelerationFactor
        {
            get
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    // The acceleration factor is kept as the board's AccelerationFactor property
                    // and exchanged as a string in both directions.
                    return pbNode.FirstOrDefault().GetProperty("AccelerationFactor").Value.ToString();
                }
                return string.Empty;
            }
            set
            {
                var pbNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (pbNode.Any())
                {
                    pbNode.FirstOrDefault().SetProperty("AccelerationFactor", value);
                }
            }
        }

        /// <summary>
        /// Raised from VEOSPlatform_PropertyChanged for the four timing settings only. It is raised
        /// on the thread that delivered the simulation's PropertyChanged event.
        /// </summary>
        public event EventHandler<SimulationSettingsAccessEventArgs> SimulationSettingChanged;

        /// <summary>
        /// Unsubscribes this platform from the message dispatcher - if it is subscribed
        /// </summary>
        private void RemoveFromMessageDispatcher()
        {
            // Guid.Empty marks "not subscribed". The id is cleared only on a successful
            // unsubscribe, so a failed attempt can be retried.
            if (_messageDispatcherId != Guid.Empty)
            {
                var unsubscribeResult = MessageDispatcher.UnsubscribePlatform(_messageDispatcherId);
                if (unsubscribeResult.ReturnCode == MessageDispatcherReturnCode.OK)
                {
                    _messageDispatcherId = Guid.Empty;
                }
            }
        }

        private bool AddToMessageDispatcher()
        {
            bool retVal = false;
            Guid dispatcherId;
            // The subscription uses family VEOS, the endpoint IP as connection info, PoName as
            // both alias and name, and the provided platform type as text.
            MessageDispatcherResult result = MessageDispatcher.SubscribePlatform(
                new MessagePlatformInfo()
                {
                    Family = PlatformFamily.VEOS,
                    ConnectionInfo = this.veosAccess.EndPoint.IpAddress.ToString(),
                    MessageAlias = PoName,
                    PlatformName = PoName,
                    PlatformType = this.ProvidedPlatformType.ToString(),
                }, out dispatcherId);

            // AlreadyLoaded counts as success too, so subscribing again keeps the returned id.
            if (result.ReturnCode == MessageDispatcherReturnCode.OK
              || result.ReturnCode == MessageDispatcherReturnCode.AlreadyLoaded)
            {
                _messageDispatcherId = dispatcherId;
                retVal = true;
            }

            return retVal;
        }

        IComAccessibleProcessingUnits IComAccessibleProcessingUnitOwningPlatform.ProcessingUnits
        {
            // The COM view wraps a single processing unit built from the first ProcessingUnit
            // node, just like the managed ProcessingUnits property.
            get { return new VeosComProcessingUnits(new VEOSProcessingUnit(HardwareTreeInternal.FindNodes(z => z.HardwareType == "ProcessingUnit").FirstOrDefault())); }
        }
        /// <summary>
        /// Raised before an unload while a simulation is loaded, with part GUIDs instead of the IDs
        /// used in the load events.
        /// </summary>
        private void TriggerRTAppUnloadAttemptUpcoming()
        {
            // Without a loaded simulation nothing is announced.
            if (this.Simulation.HasSimulation)
            {
                base.OnRealTimeApplicationUnloadAttemptUpcoming(
                    new RTPEventArgs(this.Simulation.SimulationName, this.Simulation.SimulationPath,
                        this.Simulation.SimulationDateTime, false,
                        this.Simulation.VEOSExecutableApps.FirstOrDefault().ApplicationParts.Select(x => x.GUID)));
            }

        }
    }
}
