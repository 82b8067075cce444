using System;
using System.Collections.Generic;
using System.Threading;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.PlatformNodes;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The base of the platforms: the platform management creates a platform by its class name with
    /// its creation info and name, then <see cref="Create"/> hands it the feature manager and the
    /// settings of its platform type.
    /// </summary>
    public abstract partial class BasePlatform : DisposableClass, ICommonPlatform, IPlatformInformation
    {
        /// <summary>The class of the platform's automation facade, created over the platform.</summary>
        protected Type automationFacadeType;

        private string displayName;

        protected BasePlatform()
        {
        }

        protected BasePlatform(IPlatformCreationInfo creationInfo, string platformName)
        {
            PlatformCreationInfo = creationInfo;
            PoName = platformName;
        }

        public string PoName { get; protected set; }

        public virtual string PoDisplayName { get => DisplayNameInternal; set => DisplayNameInternal = value; }

        /// <summary>The extension (an experiment's adapter) that is assigned to the platform.</summary>
        public IAssociatedExtension AssociatedExtension { get; set; }

        public PlatformType PlatformType => ProvidedPlatformType;

        public PlatformType ProvidedPlatformType => PlatformTypeInternal;

        public IFeatureManager FeatureManager { get; private set; }

        /// <summary>The platform that owns this object: the platform itself, null once it is disposed.</summary>
        public IPlatformObject OwnerPlatform => Disposed ? null : this;

        public string PlatformName => PoName;

        protected string PlatformNameInternal => PoName;

        /// <summary>
        /// The platform's message wrapper, under the platform management's module number, the
        /// platform's sub module number and its name; created at the first use.
        /// </summary>
        public torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper => TLSMessageWrapper;

        protected TLSMessageWrapper TLSMessageWrapper
        {
            get { return tlsMessageWrapper ?? (tlsMessageWrapper = new TLSMessageWrapper(PlatformManagementConstants.s_PlatformManagement, GetSubModuleNumber(), PoName)); }
            set { tlsMessageWrapper = value; }
        }

        private TLSMessageWrapper tlsMessageWrapper;

        /// <summary>The message wrapper where one is there or a message handler can be had, else null.</summary>
        protected torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapperIfAny
        {
            get
            {
                try
                {
                    return MessageWrapper;
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        protected IPlatformCreationInfo PlatformCreationInfo { get; }

        /// <summary>The register info the platform was registered with (creation-info key "RegisterInfo").</summary>
        public object RegistrationInfo => PlatformCreationInfo != null && PlatformCreationInfo.CreationInfo.TryGetValue("RegisterInfo", out var info) ? info : null;

        /// <summary>The settings of the platform type in the product's platform configuration.</summary>
        protected IDictionary<string, string> PlatformConfiguration { get; private set; }

        protected virtual string DisplayNameInternal
        {
            get { return displayName ?? PoName; }
            set { displayName = value; }
        }

        protected abstract PlatformType PlatformTypeInternal { get; }

        protected virtual IPlatformRegisterInfo PlatformRegisterInfoInternal { get; set; }

        /// <summary>Checks the platform's state; the platform management calls it now and then.</summary>
        public virtual void Verify(IDictionary<string, object> verifyInfo)
        {
        }

        public virtual bool Create(object featureManager, object configuration)
        {
            FeatureManager = featureManager as IFeatureManager;
            PlatformConfiguration = configuration as IDictionary<string, string> ?? new Dictionary<string, string>();
            if (FeatureManager is ITransactionStateEvents events)
            {
                events.TransactionStateChanging += OnTransactionStateChanging;
                events.TransactionStateChanged += OnTransactionStateChanged;
            }
            return true;
        }

        /// <summary>
        /// The automation facade of the platform (an instance of <see cref="automationFacadeType"/>
        /// over it), or the platform where it has none.
        /// </summary>
        public virtual object CreateAutomationFacade()
        {
            return automationFacadeType == null ? this : Activator.CreateInstance(automationFacadeType, this);
        }

        public bool HasPlatformInformation(PlatformInformation poInformation) => HasPlatformInformationInternal(poInformation);

        public object GetPlatformInformation(PlatformInformation poInformation) => GetPlatformInformationInternal(poInformation);

        /// <summary>The sub module number of the platform's messages.</summary>
        protected virtual int GetSubModuleNumber() => 0;

        protected virtual bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            return poInformation == PlatformInformation.Name || poInformation == PlatformInformation.PlatformName || poInformation == PlatformInformation.PlatformType;
        }

        protected virtual object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.Name:
                case PlatformInformation.PlatformName:
                    return PoName;
                case PlatformInformation.PlatformType:
                    return ProvidedPlatformType;
                case PlatformInformation.InterfaceConnectionType:
                    return PlatformCreationInfo != null && PlatformCreationInfo.CreationInfo.TryGetValue("ConnectionType", out var connectionType) ? connectionType : InterfaceConnectionType.Bus;
                default:
                    return null;
            }
        }

        protected virtual void TransactionStateChanging(TransactionStateEventArgs e)
        {
        }

        protected virtual void TransactionStateChanged(TransactionStateEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (FeatureManager is ITransactionStateEvents events)
            {
                events.TransactionStateChanging -= OnTransactionStateChanging;
                events.TransactionStateChanged -= OnTransactionStateChanged;
            }
            base.Dispose(disposing);
        }

        private void OnTransactionStateChanging(object sender, TransactionStateEventArgs e) => TransactionStateChanging(e);

        private void OnTransactionStateChanged(object sender, TransactionStateEventArgs e) => TransactionStateChanged(e);
    }

    /// <summary>
    /// The base of the platforms of the current generation: it keeps the platform's hardware tree
    /// (built on first use by the builder of <see cref="NewHardwareNodesBuilder"/>) and, from it,
    /// the platform's navigator tree (by the builder of <see cref="NewPlatformNodesBuilder"/>).
    /// </summary>
    public abstract partial class BasePlatformNG : BasePlatform, IHardwareTree, IPlatformNodes, IRTApplicationSupportingPlatform
    {
        private PlatformXmlParser xmlParser;

        private PlatformTree<IHardwareNode> platformTree;

        protected BasePlatformNG()
        {
        }

        protected BasePlatformNG(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
        }

        /// <summary>The platform's node types: &lt;PlatformNodes&gt;&lt;Node Type DisplayText&gt;&lt;Property .../&gt;.</summary>
        public virtual string PlatformNodes => "<PlatformNodes />";

        public virtual ChildNodesSort<IPlatformNode> ChildNodesSorter => null;

        public event EventHandler<RTPEventArgs> RealTimeApplicationLoaded, RealTimeApplicationUnloaded, RealTimeApplicationStarted, RealTimeApplicationStopped;

        public IHardwareNode Root
        {
            get
            {
                if (HardwareTreeInternal == null) InitHardwareTree(false);
                return HardwareTreeInternal?.Root;
            }
        }

        public IPlatformTree PlatformTree
        {
            get
            {
                if (platformTree == null)
                {
                    CreatePlatformTree();
                }
                return platformTree;
            }
        }

        protected HardwareNodesBuilder HardwareNodesBuilderInternal { get; set; }

        protected HardwareTree HardwareTreeInternal { get; set; }

        protected PlatformXmlParser XmlParserInternal => xmlParser ?? (xmlParser = new PlatformXmlParser(PlatformNodes));

        protected UniqueStringGenerator StringGeneratorInternal { get; } = new UniqueStringGenerator();

        public IEnumerable<IHardwareNode> FindNodes(Func<IHardwareNode, bool> predicate)
        {
            if (HardwareTreeInternal == null) InitHardwareTree(false);
            return HardwareTreeInternal?.FindNodes(predicate) ?? new IHardwareNode[0];
        }

        /// <summary>
        /// Adds the nodes below the start node (itself included) that match to the list.
        /// </summary>
        public void FindNodes(IHardwareNode startNode, Predicate<IHardwareNode> match, ref List<IHardwareNode> list)
        {
            if (match(startNode))
            {
                list.Add(startNode);
            }
            foreach (var child in startNode.Children)
            {
                FindNodes(child, match, ref list);
            }
        }

        /// <summary>The real-time applications on the platform; none here.</summary>
        public virtual IRealTimeApplications RTApplications
        {
            get { return rtApplications ?? new RealTimeApplications(DownloadManager?.GetLoadedApplications() ?? new IRealTimeApplication[0]); }
            set { rtApplications = value; }
        }

        private IRealTimeApplications rtApplications;

        public virtual IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options)
        {
            return LoadRTApplication(applicationFullPath, options, false);
        }

        public virtual bool GetMenuItemEnabled(object source, int commandId) => false;

        public virtual bool GetMenuItemVisible(object source, int commandId) => false;

        public virtual string GetMenuItemText(object source, int commandId) => null;

        /// <summary>Runs the command of the platform's menu; its result.</summary>
        public virtual object InvokeMenuCommand(object source, int commandId) => null;

        public virtual object InvokeMenuCommand(object source, int commandId, object parameter) => InvokeMenuCommand(source, commandId);

        public bool RefreshPlatformTree()
        {
            ClearPlatformTree();
            CreatePlatformTree();
            return true;
        }

        /// <summary>
        /// The message, as a message of the module (the platform) of the name.
        /// </summary>
        public static BaseMessage NewMessageWithModuleName(BaseMessage message, string moduleName)
        {
            message.ModuleName = moduleName;
            return message;
        }

        /// <summary>The extension of the platform's application files (without the dot).</summary>
        protected virtual string RTApplicationExtension => string.Empty;

        /// <summary>The filter of the file dialog that selects an application.</summary>
        protected virtual string RTApplicationFileFilter => string.Empty;

        protected virtual string InteractiveSelectApplicationHeader => string.Empty;

        /// <summary>The board properties that the platform shows.</summary>
        protected virtual IEnumerable<string> BoardProperties => new string[0];

        /// <summary>
        /// Loads the application within a download transaction on the platform (silent: no message
        /// where another transaction runs); null where it is not loaded.
        /// </summary>
        protected virtual IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options, bool silent)
        {
            using (var helper = new TransactionHelperAdvanced(FeatureManager as ITransactionState, TransactionType.DownloadApplication, MessageWrapperIfAny, silent))
            {
                return LoadRtApplicationInternal(applicationFullPath, options, helper.RequestTransaction, helper.StartTransaction, helper.FinishTransaction, helper.CancelTransaction);
            }
        }

        /// <summary>
        /// Loads the application, asking for, starting, finishing or cancelling the transaction
        /// through the functions; a platform that loads applications overrides it.
        /// </summary>
        protected virtual IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, Func<IEnumerable<string>, bool> requestTransactionFunctor, Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor, Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            throw new NotImplementedException("The platform " + PoName + " loads no applications.");
        }

        /// <summary>The application path that the user selects; null where none.</summary>
        protected virtual string GetRTApplicationPathInterActive() => null;

        protected virtual void DisconnectFromHardware()
        {
        }

        /// <summary>
        /// Builds the hardware tree by the platform's builder, or refreshes the nodes below its root once it is built.
        /// </summary>
        protected virtual void InitHardwareTree(bool connected)
        {
            if (HardwareNodesBuilderInternal == null)
            {
                HardwareNodesBuilderInternal = NewHardwareNodesBuilder(StringGeneratorInternal.Generate, HandleModification);
            }
            if (HardwareTreeInternal == null)
            {
                HardwareTreeInternal = new HardwareTree(this) { Root = HardwareNodesBuilderInternal.CreateHardwareNodes() };
            }
            else
            {
                HardwareNodesBuilderInternal.RefreshHardwareNodes(HardwareTreeInternal.Root);
            }
        }

        protected virtual HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            return new HardwareNodesBuilder(this, XmlParserInternal, uniqueStringGetter, modifyHandler, null);
        }

        protected virtual PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, PlatformNodes);
        }

        /// <summary>
        /// Whether the hardware tree may change so; every change is allowed here.
        /// </summary>
        protected virtual bool HandleModification(HardareNodeModifyReason reason, IHardwareNode node, object value)
        {
            return true;
        }

        protected virtual void OnRealTimeApplicationLoaded(RTPEventArgs e) => RealTimeApplicationLoaded?.Invoke(this, e);

        protected virtual void OnRealTimeApplicationUnloaded(RTPEventArgs e) => RealTimeApplicationUnloaded?.Invoke(this, e);

        protected virtual void OnRealTimeApplicationStarted(RTPEventArgs e) => RealTimeApplicationStarted?.Invoke(this, e);

        protected virtual void OnRealTimeApplicationStopped(RTPEventArgs e) => RealTimeApplicationStopped?.Invoke(this, e);

        protected void CreatePlatformTree()
        {
            platformTree = NewPlatformNodesBuilder().CreatePlatformTree(Root);
        }

        protected void ClearPlatformTree()
        {
            platformTree = null;
        }

        protected override void Dispose(bool disposing)
        {
            HardwareNodesBuilderInternal?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The real-time applications of a platform.
    /// </summary>
    public class RealTimeApplications : List<IRealTimeApplication>, IRealTimeApplications
    {
        public RealTimeApplications()
        {
        }

        public RealTimeApplications(IEnumerable<IRealTimeApplication> applications) : base(applications)
        {
        }

        public IRealTimeApplication Item(int index) => this[index];
    }

    /// <summary>
    /// A real-time application that was loaded from a file.
    /// </summary>
    public class RealTimeApplication : IRealTimeApplication
    {
        public RealTimeApplication(string fullPath, string name, DateTime buildDateTime)
        {
            FullPath = fullPath;
            Name = name;
            BuildDateTime = buildDateTime;
        }

        public string FullPath { get; }

        public string Name { get; }

        public DateTime BuildDateTime { get; }
    }

    /// <summary>
    /// Gives names that are unique in the process: the prefix and a number.
    /// </summary>
    public class UniqueStringGenerator
    {
        private int last;

        public string Generate(string prefix) => prefix + "_" + Interlocked.Increment(ref last);
    }

    /// <summary>
    /// The base of the platforms that an outside API drives.
    /// </summary>
    public abstract class APIBasedPlatformNG : BasePlatformNG
    {
        protected APIBasedPlatformNG()
        {
        }

        protected APIBasedPlatformNG(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
        }

        /// <summary>Loads the API's configuration file and configures the platform with it; false where it can't.</summary>
        public virtual bool LoadAndConfigure(string configurationFile) => false;
    }
}
