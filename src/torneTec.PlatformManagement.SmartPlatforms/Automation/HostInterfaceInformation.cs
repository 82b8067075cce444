using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents SCALEXIO G5 HostInterfaceInformation.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmHostInterfaceInformation))]
    public class HostInterfaceInformation : AccessibleHwNodeAutomationBase, IPmHostInterfaceInformation
    {
        /// <summary>
        /// STAInvoker for STA invoke calls
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Get the IP address for the SCALEXIO Host Interface.
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the IP address for the SCALEXIO Host Interface.</remarks>
        string IPmHostInterfaceInformation.IPAddress
        {
            get
            {
                // Off the STA thread, the read is re-dispatched to the STA thread through the same
                // interface member.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmHostInterfaceInformation)this).IPAddress);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                // The automation flag is set only while the public getter runs.
                using (new AutomationFlag(true))
                    return IPAddress;
            }
        }

        /// <summary>
        /// Get the IP mode for the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the IP mode for the SCALEXIO Host Interface.</remarks>
        string IPmHostInterfaceInformation.IPMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmHostInterfaceInformation)this).IPMode);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return IPMode;
            }
        }

        /// <summary>
        /// Get the MAC address for the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the MAC address for the SCALEXIO Host Interface.</remarks>
        string IPmHostInterfaceInformation.MACAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmHostInterfaceInformation)this).MACAddress);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return MACAddress;
            }
        }

        /// <summary>
        /// Get the subnet mask for the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the subnet mask for the SCALEXIO Host Interface.</remarks>
        string IPmHostInterfaceInformation.SubnetMask
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCallWrapper = new STAInvoker.STACallWrapper<string>(() => ((IPmHostInterfaceInformation)this).SubnetMask);
                    return m_STAInvoker.Call(staCallWrapper);
                }
                using (new AutomationFlag(true))
                    return SubnetMask;
            }
        }

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <remarks>Construct a new instance.</remarks>
        public HostInterfaceInformation(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {

        }

        /// <summary>
        /// Get the IP address for the SCALEXIO Host Interface.
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the IP address for the SCALEXIO Host Interface.</remarks>
        public string IPAddress
        {
            get
            {
                // The accessibility check runs before the node is touched, so an inaccessible
                // object throws instead of returning an empty string.
                ThrowIfNotAccessible();
                string ip = string.Empty;
                // Unlike the adapter and switch, the node is fetched from the getter on every
                // read, so the current node is used; the getter is invoked twice per read.
                if (this.hwNodeGetter.Invoke() != null)
                {
                    // The IP address is read from the node property named "NetClient", not
                    // "IPAddress".
                    IHardwareProperty property = this.hwNodeGetter.Invoke().GetProperty("NetClient");
                    if (property != null)
                        ip = (property.Value as string);
                }
                return ip;
            }
        }

        /// <summary>
        /// Get the MAC address of the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the MAC address for the SCALEXIO Host Interface.</remarks>
        public string MACAddress
        {
            get
            {
                // The accessibility check comes first, as in the other getters.
                ThrowIfNotAccessible();
                string mac = string.Empty;
                if (this.hwNodeGetter.Invoke() != null)
                {
                    IHardwareProperty property = this.hwNodeGetter.Invoke().GetProperty("MACAddress");
                    if (property != null)
                        mac = (property.Value as string);
                }
                return mac;
            }
        }

        /// <summary>
        /// Get the subnet mask for the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the subnet mask for the SCALEXIO Host Interface.</remarks>
        public string SubnetMask
        {
            get
            {
                // Same pattern: check accessibility, then read "SubnetMask" from a freshly fetched
                // node.
                ThrowIfNotAccessible();
                string subnetMask = string.Empty;
                if (this.hwNodeGetter.Invoke() != null)
                {
                    IHardwareProperty property = this.hwNodeGetter.Invoke().GetProperty("SubnetMask");
                    if (property != null)
                        subnetMask = (property.Value as string);
                }
                return subnetMask;
            }
        }

        /// <summary>
        /// Get the IP mode for the SCALEXIO Host Interface
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>Get the IP mode for the SCALEXIO Host Interface.</remarks>
        public string IPMode
        {
            get
            {
                // The IP mode is returned as the raw string stored in the "IPMode" property, with
                // no conversion.
                ThrowIfNotAccessible();
                string ipMode = string.Empty;
                if (this.hwNodeGetter.Invoke() != null)
                {
                    IHardwareProperty property = this.hwNodeGetter.Invoke().GetProperty("IPMode");
                    if (property != null)
                        ipMode = (property.Value as string);
                }
                return ipMode;
            }
        }
    } // class HostInterfaceInformation
}
