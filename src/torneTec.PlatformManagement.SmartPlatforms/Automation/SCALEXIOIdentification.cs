/*
 * Exposes identification data of a SCALEXIO board to OLE Automation clients, covering its name,
 * network address, serial number and MAC address, by reading properties from its hardware node.
 * Each public getter calls ThrowIfNotAccessible, fetches the node through hwNodeGetter, looks up
 * one key and converts its Value. It falls back to an empty string or 0 when the node or the
 * property is missing. The explicit IPmSCALEXIOIdentificationInformation members dispatch through
 * m_STAInvoker when InvokeRequired is true, and otherwise call the public getter inside an
 * AutomationFlag scope. BoardType yields no value and throws once the object is accessible.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using torneTec.Common.Automation;
    using static torneTec.Common.Automation.STAInvoker;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Properties;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// OLE Automation class - a platform automation class to support SCALEXIO boards in OLE Automation clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmSCALEXIOIdentificationInformation)), ComVisible(true)]
    public sealed class SCALEXIOIdentification : AccessibleHwNodeAutomationBase, IPmSCALEXIOIdentificationInformation
    {
        #region Fields

        /// <summary>
        /// Shared by the five interface members below to decide when a call is forwarded through
        /// Call.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Set once from the node's HardwareTree when the object is constructed.
        /// </summary>
        private IPlatformObject ownerPlatform;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a SCALEXIO board automation object.
        /// </summary>
        /// <param name="hwNodeGetter">function to get related hardware node</param>
        public SCALEXIOIdentification(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
            // hwNodeGetter is invoked immediately, so it must return a non-null node at
            // construction; the as cast leaves ownerPlatform null if HardwareTree is not an
            // IPlatformObject.
            ownerPlatform = hwNodeGetter().HardwareTree as IPlatformObject;
        }

        #endregion

        #region internal members

        /// <summary>
        /// Board Name
        /// </summary>
        public string BoardName
        {
            get
            {
                ThrowIfNotAccessible();
                string name = string.Empty;
                // hwNodeGetter is called again for the lookup, so the node is fetched twice; a
                // null node leaves the empty-string default.
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty prop = hwNodeGetter().GetProperty("BoardName");
                    if (prop != null)
                    {
                        name = prop.Value as string;
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Type name of board (e.g. DS1005).
        /// Attention: the BoardType property is not supported anymore. This property will throw an exception when it is accessed.
        /// </summary>
        public string BoardType
        {
            get
            {
                ThrowIfNotAccessible();
                // Once accessible, the getter always throws a COMException built from a fixed
                // resource message; unlike RAMSize on the hardware class, no replacement property
                // name is supplied.
                throw new COMException(String.Format(Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <summary>
        /// IP V4 address of board (dotted decimal)
        /// </summary>
        public string IPAddress
        {
            get
            {
                ThrowIfNotAccessible();
                string addr = string.Empty;
                if (hwNodeGetter() != null)
                {
                    // The address is read from the NetClient key and returned exactly as stored,
                    // with no check of its format.
                    IHardwareProperty prop = hwNodeGetter().GetProperty("NetClient");
                    if (prop != null)
                    {
                        addr = prop.Value as string;
                    }
                }
                return addr;
            }
        }

        /// <summary>
        /// Serial number of board
        /// </summary>
        public int Identifier
        {
            get
            {
                ThrowIfNotAccessible();
                int id = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty prop = hwNodeGetter().GetProperty("SerialNumber");
                    if (prop != null)
                    {
                        // Convert.ToInt32 turns a null Value into 0, parses numeric strings, and
                        // throws OverflowException for values outside int range, such as
                        // 3000000000.
                        id = Convert.ToInt32(prop.Value);
                    }
                }
                return id;
            }
        }

        /// <summary>
        /// IEEE Network identifier of board (mac address)
        /// </summary>
        public string MACAddress
        {
            get
            {
                ThrowIfNotAccessible();
                string macAddr = string.Empty;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty prop = hwNodeGetter().GetProperty("MACAddress");
                    if (prop != null)
                    {
                        // As in the other string getters, a non-string Value gives null rather
                        // than the empty default.
                        macAddr = prop.Value as string;
                    }
                }
                return macAddr;
            }
        }

        #endregion

        #region IPmSCALEXIOIDentificationInformation member

        string IPmSCALEXIOIdentificationInformation.BoardName
        {
            get
            {
                // A true InvokeRequired sends the lambda, which re-enters this member, to
                // m_STAInvoker.Call; the direct path below runs when it is false.
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOIdentificationInformation)this).BoardName;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return BoardName;
                }
            }
        }

        string IPmSCALEXIOIdentificationInformation.BoardType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOIdentificationInformation)this).BoardType;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // The COMException from BoardType is raised inside the AutomationFlag scope,
                    // and the flag is disposed as the exception propagates to the client.
                    return BoardType;
                }
            }
        }

        string IPmSCALEXIOIdentificationInformation.IPAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOIdentificationInformation)this).IPAddress;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return IPAddress;
                }
            }
        }

        /// <summary>
        /// The only numeric member in this interface; its int result comes from the SerialNumber
        /// conversion, including its overflow behavior.
        /// </summary>
        int IPmSCALEXIOIdentificationInformation.Identifier
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<int> callWrapper = () => ((IPmSCALEXIOIdentificationInformation)this).Identifier;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return Identifier;
                }
            }
        }

        string IPmSCALEXIOIdentificationInformation.MACAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOIdentificationInformation)this).MACAddress;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return MACAddress;
                }
            }
        }

        #endregion
    }
}
