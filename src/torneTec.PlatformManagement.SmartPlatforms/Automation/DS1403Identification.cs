/*
 * Exposes a board's identification details (board name, serial number, DS number, network client
 * address and MAC address) to COM automation by reading named properties off the hardware node the
 * constructor's delegate supplies. Each value has a public getter that checks accessibility and
 * reads one property, and an explicit interface getter that marshals through the STAInvoker when
 * required and otherwise calls the public getter inside an AutomationFlag scope. String values
 * fall back to the empty string when the node or property is missing, and the serial number falls
 * back to 0.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1403IdentificationInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1403Identification : AccessibleHwNodeAutomationBase, IPmDS1403IdentificationInformation
    {
        #region Private Fields

        /// <summary>
        /// Set once in the constructor from the node's hardware tree; holds null when that tree is
        /// not an IPlatformObject.
        /// </summary>
        private IPlatformObject ownerPlatform;
        private STAInvoker m_STAInvoker = new STAInvoker();
        
        #endregion Private Fields

        #region Public Constructors

        public DS1403Identification(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
            // Unlike the getters, the constructor calls the delegate and dereferences its result
            // without a null check, so the node must exist when the object is created; the as cast
            // leaves the field null rather than throwing for another tree type.
            ownerPlatform = hwNodeGetter().HardwareTree as IPlatformObject;
        }

        #endregion Public Constructors

        #region Public Properties

        public string BoardName
        {
            get
            {
                // Checked before each read, so an inaccessible node surfaces through the
                // base-class check instead of yielding an empty name.
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pBoardName = hwNodeGetter().GetProperty("BoardName");
                    if (pBoardName != null)
                    {
                        // Absence gives the empty string, but a present non-string value becomes
                        // null through the as cast.
                        result = pBoardName.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403IdentificationInformation.BoardName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The lambda re-enters this interface getter, so the marshalled call repeats
                    // the invoker check before reaching the public getter.
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403IdentificationInformation)this).BoardName);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return BoardName;
                }
            }
        }

        public int Identifier
        {
            get
            {
                ThrowIfNotAccessible();

                int result = 0;
                if (hwNodeGetter() != null)
                {
                    // Identifier is the "SerialNumber" property converted to Int32: a stored
                    // "123456" gives 123456, null gives 0, and a value above Int32.MaxValue throws
                    // OverflowException.
                    IHardwareProperty pSerialNumber = hwNodeGetter().GetProperty("SerialNumber");                    
                    if (pSerialNumber != null)
                    {
                        result = Convert.ToInt32(pSerialNumber.Value);
                    }
                }
                return result;
            }
        }

        int IPmDS1403IdentificationInformation.Identifier
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> action = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1403IdentificationInformation)this).Identifier);
                    return this.m_STAInvoker.Call<int>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return Identifier;
                }
            }
        }

        public string DSNumber
        {
            get
            {
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pDSNumber = hwNodeGetter().GetProperty("DSNumber");
                    if (pDSNumber != null)
                    {
                        result = pDSNumber.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403IdentificationInformation.DSNumber
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403IdentificationInformation)this).DSNumber);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return DSNumber;
                }
            }
        }

        public string IPAddress
        {
            get
            {
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    // The address comes from the "NetClient" property and is returned as stored,
                    // with no parsing or format check.
                    IHardwareProperty pNetClient = hwNodeGetter().GetProperty("NetClient");

                    if (pNetClient != null)
                    {
                        result = pNetClient.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403IdentificationInformation.IPAddress
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403IdentificationInformation)this).IPAddress);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return IPAddress;
                }
            }
        }

        public string MACAddress
        {
            get
            {
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    // Returned as stored; a missing node or property gives the empty string.
                    IHardwareProperty pMACAddress = hwNodeGetter().GetProperty("MACAddress");
                    if (pMACAddress != null)
                    {
                        result = pMACAddress.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403IdentificationInformation.MACAddress
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403IdentificationInformation)this).MACAddress);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                    // The flag scope is disposed on return, also when the public getter throws
                    // because the node is not accessible.
                    using (new AutomationFlag(true))
                    {
                        return MACAddress;
                    }
            }
        }

        #endregion Public Properties
    }
}
