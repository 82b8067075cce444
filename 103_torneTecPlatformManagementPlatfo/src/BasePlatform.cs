using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The base of the platforms: the platform management creates a platform by its class name with
    /// its creation info and name, then <see cref="Create"/> hands it the feature manager and the
    /// settings of its platform type.
    /// </summary>
    public abstract class BasePlatform : DisposableClass, ICommonPlatform, IPlatformInformation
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

        public string PoDisplayName => DisplayNameInternal;

        public PlatformType ProvidedPlatformType => PlatformTypeInternal;

        public IFeatureManager FeatureManager { get; private set; }

        /// <summary>The platform that owns this object: the platform itself, null once it is disposed.</summary>
        public IPlatformObject OwnerPlatform => Disposed ? null : this;

        public string PlatformName => PoName;

        /// <summary>
        /// The platform's message wrapper, under the platform management's module number, the
        /// platform's sub module number and its name; created at the first use.
        /// </summary>
        public torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper => TLSMessageWrapper ?? (TLSMessageWrapper = new TLSMessageWrapper(PlatformManagementConstants.s_PlatformManagement, GetSubModuleNumber(), PoName));

        protected TLSMessageWrapper TLSMessageWrapper { get; set; }

        protected IPlatformCreationInfo PlatformCreationInfo { get; }

        /// <summary>The settings of the platform type in the product's platform configuration.</summary>
        protected IDictionary<string, string> PlatformConfiguration { get; private set; }

        protected virtual string DisplayNameInternal
        {
            get { return displayName ?? PoName; }
            set { displayName = value; }
        }

        protected abstract PlatformType PlatformTypeInternal { get; }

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
    /// The base of the platforms of the current generation.
    /// </summary>
    public abstract class BasePlatformNG : BasePlatform
    {
        protected BasePlatformNG()
        {
        }

        protected BasePlatformNG(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
        }

        /// <summary>
        /// The message, as a message of the module (the platform) of the name.
        /// </summary>
        public static BaseMessage NewMessageWithModuleName(BaseMessage message, string moduleName)
        {
            message.ModuleName = moduleName;
            return message;
        }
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
    }
}
