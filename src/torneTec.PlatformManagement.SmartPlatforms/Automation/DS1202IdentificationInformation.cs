/*
 * Exposes DS1202 identification details to COM automation clients: board type, IP address, MAC
 * address and serial number. Each is forwarded to the inherited hybrid processor board
 * identification member after the usual STAInvoker hand-off check and inside an AutomationFlag
 * scope. Board type is the exception. The override here makes it fail with a no-longer-supported
 * COMException, and the interface accessor forwards to that override, so automation reads of
 * BoardType fail as well.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Runtime.InteropServices;

    using torneTec.Common.Automation;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Properties;

    /// <summary>
    /// Implements IPmDS1202IdentificationInformation.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1202IdentificationInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202IdentificationInformation : HybridProcessorBoardIdentificationInformation, IPmDS1202IdentificationInformation
    {
        /// <summary>
        /// Backing field for the STA invoker.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202IdentificationInformation"/> class.
        /// </summary>
        /// <param name="hwNodeGetter">A delegate that can provide the root node.</param>
        public DS1202IdentificationInformation(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
        }

        /// <inheritdoc/>
        public override string BoardType
        {
            get
            {
                // Accessibility is checked first, so a caller on an inaccessible object gets that
                // exception rather than the unsupported-member one.
                this.ThrowIfNotAccessible();
                // This is thrown on every call that passes the access check; no board type value
                // is returned.
                throw new COMException(string.Format(Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <inheritdoc/>
        string IPmDS1202IdentificationInformation.BoardType
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1202IdentificationInformation.get_BoardType");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // This binds to the override above, so this path ends in the COMException
                        // after the flag scope is disposed.
                        return this.BoardType;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1202IdentificationInformation.IPAddress
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1202IdentificationInformation.get_IPAddress");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The IP and MAC addresses pass through as the strings the base class
                        // produces, with no formatting applied.
                        return this.IPAddress;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1202IdentificationInformation.MACAddress
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1202IdentificationInformation.get_MACAddress");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.MACAddress;
                    }
                }
            }
        }

        /// <inheritdoc/>
        int IPmDS1202IdentificationInformation.SerialNumber
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1202IdentificationInformation.get_SerialNumber");
                    return this.m_STAInvoker.Call<int>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The serial number is returned as an int straight from the inherited
                        // property.
                        return this.SerialNumber;
                    }
                }
            }
        }
    }
}
