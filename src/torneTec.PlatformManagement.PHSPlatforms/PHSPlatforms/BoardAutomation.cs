/*
 * Provides automation objects that read a board's details, its memories and its inventory. Every
 * property first calls ThrowIfNotAccessible, then reads one of two sources. One is the platform's
 * own information through IPlatformInformation. The other is a property of the platform's first
 * hardware node of type "ProcessorBoard". Where a value is missing, most properties fall back to
 * 0, an empty string or a fixed default rather than throwing. The derived classes add no state:
 * every read goes back to the platform.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using AutomationProcessorState = torneTec.PlatformManagement.Automation.ProcessorState;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// The base of the automation objects of a board's details and memories: they read the
    /// properties of the platform's processor board node; once the platform is gone they throw.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class PhsBoardAutomationBase : torneTec.PlatformManagement.Foundation.Utils.DisposableClass
    {
        protected PhsBoardAutomationBase(IPlatformObject platform)
        {
            Platform = platform;
        }

        protected IPlatformObject Platform { get; }

        /// <summary>
        /// Null both when the platform is not a BasePlatform and when that BasePlatform has no
        /// owner.
        /// </summary>
        protected IPlatformObject OwnerPlatform => (Platform as PlatformObjects.BasePlatform)?.OwnerPlatform;

        protected void ThrowIfNotAccessible()
        {
            // A platform that is not a BasePlatform makes the null-conditional yield null, so it
            // throws as well. Reads therefore need an undisposed object whose BasePlatform still
            // has an owner platform.
            if (Disposed || Platform == null || (Platform as PlatformObjects.BasePlatform)?.OwnerPlatform == null)
            {
                throw new COMException("The platform is not accessible any more.");
            }
        }

        /// <summary>The platform's processor board node.</summary>
        protected IHardwareNode GetProcessorNode()
        {
            // Searches the hardware tree on each call and takes the first match. The result is
            // null where the platform is no IHardwareTree or has no ProcessorBoard node.
            return (Platform as IHardwareTree)?.FindNodes(node => node.HardwareType == "ProcessorBoard").FirstOrDefault();
        }

        protected object GetBoardValue(string property)
        {
            // Returns null when there is no processor node, no such property, or a null value.
            // Callers turn that null into 0 or a string through ?? and Convert.
            return GetProcessorNode()?.GetProperty(property)?.Value;
        }
    }

    /// <summary>
    /// The details of a board (type, serial number, frequencies, processor state, address).
    /// </summary>
    public abstract class BaseBoardDetails : PhsBoardAutomationBase
    {
        protected BaseBoardDetails(IPlatformObject platform)
            : base(platform)
        {
        }

        public virtual int PortAddress
        {
            get
            {
                ThrowIfNotAccessible();
                // Without IPlatformInformation, or with a null value, the port address is 0.
                return Convert.ToInt32((Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.PortAddress) ?? 0);
            }
        }

        public virtual string NetClient
        {
            get
            {
                ThrowIfNotAccessible();
                return Convert.ToString((Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.IPAddressOrHostname));
            }
        }

        public virtual InterfaceConnectionType ConnectionType
        {
            get
            {
                ThrowIfNotAccessible();
                // The boxed information is cast straight to the enum. Bus is used only where no
                // value comes back.
                return (InterfaceConnectionType)((Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.InterfaceConnectionType) ?? InterfaceConnectionType.Bus);
            }
        }

        public virtual PlatformType Type
        {
            get
            {
                ThrowIfNotAccessible();
                // Platform is dereferenced without a null check because ThrowIfNotAccessible has
                // just ruled out a null Platform.
                return Platform.ProvidedPlatformType;
            }
        }

        public string ProcessorType
        {
            get
            {
                ThrowIfNotAccessible();
                return Convert.ToString(GetBoardValue("ProcessorType"));
            }
        }

        public string ProcessorName
        {
            get
            {
                ThrowIfNotAccessible();
                // The platform information wins. The processor node's ProcessorName is read only
                // when that information is null, for example when the platform is no
                // IPlatformInformation.
                return Convert.ToString((Platform as IPlatformInformation)?.GetPlatformInformation(PlatformInformation.ProcessorName) ?? GetBoardValue("ProcessorName"));
            }
        }

        public double ProcessorFrequency
        {
            get
            {
                ThrowIfNotAccessible();
                // Invariant culture makes a string value such as "1.5" convert the same under any
                // locale. A missing value gives 0.0.
                return Convert.ToDouble(GetBoardValue("ProcessorFrequency") ?? 0, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public double BusFrequency
        {
            get
            {
                ThrowIfNotAccessible();
                return Convert.ToDouble(GetBoardValue("BusFrequency") ?? 0, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public int SerialNumber
        {
            get
            {
                ThrowIfNotAccessible();
                // A missing serial number gives 0, the same value the topology graph uses for an
                // unconnected port.
                return Convert.ToInt32(GetBoardValue("SerialNumber") ?? 0);
            }
        }

        public string BoardVersion
        {
            get
            {
                ThrowIfNotAccessible();
                return Convert.ToString(GetBoardValue("BoardVersion"));
            }
        }

        /// <summary>The processor state of the board: running, reset, in its detection loop, running from flash.</summary>
        public AutomationProcessorState ProcessorState
        {
            get
            {
                ThrowIfNotAccessible();
                // Only the exact text "Running" counts as running. Any other state, including a
                // missing one, maps to Reset, whatever the memory says. For example,
                // ApplicationState "Stopped" with ApplicationMemory "Flash" gives Reset.
                var running = Convert.ToString(GetBoardValue("ApplicationState")) == "Running";
                // Matters only when running: "Flash" selects RunningFromFlash, and any other
                // memory gives Running.
                var inFlash = Convert.ToString(GetBoardValue("ApplicationMemory")) == "Flash";
                return running ? (inFlash ? AutomationProcessorState.RunningFromFlash : AutomationProcessorState.Running) : AutomationProcessorState.Reset;
            }
        }
    }

    /// <summary>
    /// The memories of a board.
    /// </summary>
    public abstract class BaseMemoryInfo : PhsBoardAutomationBase
    {
        protected BaseMemoryInfo(IPlatformObject platform)
            : base(platform)
        {
        }

        public int GlobalRAMSize
        {
            get
            {
                ThrowIfNotAccessible();
                // A missing size gives 0.
                return Convert.ToInt32(GetBoardValue("GlobalRAMSize") ?? 0);
            }
        }
    }

    /// <summary>
    /// The inventory of a board (its firmware modules and their versions) for automation clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class InventoryInformation : PhsBoardAutomationBase, IPmInventoryInformation
    {
        public InventoryInformation(IPlatformObject platform)
            : base(platform)
        {
        }

        public string ModuleVersion
        {
            get
            {
                ThrowIfNotAccessible();
                // The module version comes from the board node's VcmModuleVersion property, not
                // from the platform information.
                return Convert.ToString(GetBoardValue("VcmModuleVersion"));
            }
        }

        /// <summary>The board's VCM inventory: its firmware modules with their versions.</summary>
        public string XMLInventoryInformation
        {
            get
            {
                ThrowIfNotAccessible();
                return Convert.ToString(GetBoardValue("Inventory")) ?? new XElement("Inventory").ToString();
            }
        }
    }
}
