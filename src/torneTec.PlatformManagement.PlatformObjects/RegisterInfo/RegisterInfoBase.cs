using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.PlatformObjects.RegisterInfo
{
    /// <summary>
    /// The base of the register infos that automation clients fill in to register a platform of
    /// their type; the platform management creates them by their class name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class RegisterInfoBase : PlatformRegisterInfo, IPlatformObjectBase
    {
        string IPlatformObjectBase.PoName => Name;

        string IPlatformObjectBase.PoDisplayName => Name;

        PlatformType IPlatformObjectBase.ProvidedPlatformType => Type;

        void System.IDisposable.Dispose()
        {
        }

        protected string m_ProcessorName;

        /// <summary>The processor name (a multiprocessor member's); kept in the configuration, which registers it.</summary>
        public virtual string ProcessorName
        {
            get { return m_ProcessorName; }
            set
            {
                m_ProcessorName = value;
                Configuration["ProcessorName"] = value;
            }
        }

        /// <summary>The register info of the system that holds this one (a multiprocessor system's), or null.</summary>
        public RegisterInfoBase Parent { get; set; }

        public abstract PlatformType Type { get; }

        public override string PlatformType
        {
            get { return Type.ToString(); }
            set { }
        }

        public IFeatureManager FeatureManager { get; private set; }

        public override InterfaceConnectionType ConnectionType
        {
            get { return ConnectionTypeInternal; }
            set { ConnectionTypeInternal = value; }
        }

        /// <summary>The connection of the platform; a register info of a fixed connection overrides it.</summary>
        public virtual InterfaceConnectionType ConnectionTypeInternal { get; set; }

        /// <summary>The network client (host name or IP address) of the platform.</summary>
        public virtual string NetClient
        {
            get { return NetClientInternal; }
            set { NetClientInternal = value; }
        }

        public virtual string NetClientInternal
        {
            get { return IPAddress; }
            set { IPAddress = value; }
        }

        /// <summary>
        /// Sets the register info up with the feature manager and the settings of its platform type.
        /// </summary>
        public virtual bool Create(object featureManager, object configuration)
        {
            FeatureManager = featureManager as IFeatureManager;
            return true;
        }
    }
}
