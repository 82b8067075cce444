/*
 * Makes the DS1202 board's hardware details readable by COM automation clients: CPU, flash drive
 * size, frequency, multi-core flag, available core count, product version and RAM size. The values
 * come from the inherited hybrid processor board members, which draw on the hardware node supplied
 * by the constructor's delegate. Each explicit accessor either hands a delegate bound to itself to
 * its STAInvoker when a hand-off is required, or returns the inherited value inside an
 * AutomationFlag scope. The class adds no state beyond its invoker.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Runtime.InteropServices;

    using torneTec.Common.Automation;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Automation;

    /// <summary>
    /// Implements IPmDS1202HardwareInformation.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1202HardwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202HardwareInformation : HybridProcessorBoardHardwareInformation, IPmDS1202HardwareInformation
    {
        /// <summary>
        /// Backing field for the STA invoker.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202HardwareInformation"/> class.
        /// </summary>
        /// <param name="hwNodeGetter">A delegate that can provide the root node.</param>
        public DS1202HardwareInformation(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
        }

        /// <inheritdoc/>
        string IPmDS1202HardwareInformation.CPU
        {
            get
            {
                // The invoker check is repeated in every accessor, so each property read decides
                // independently whether to route through the invoker.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The generic argument of STACallWrapper must match the property type: string
                    // here, and long, double, bool or int below. CreateDelegate checks the named
                    // getter's signature against the delegate type.
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_CPU");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // An unqualified CPU refers to the inherited public member; the explicit
                        // member is reachable only through the interface, so this does not
                        // recurse.
                        return this.CPU;
                    }
                }
            }
        }

        /// <inheritdoc/>
        long IPmDS1202HardwareInformation.FlashDriveSize
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<long>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<long>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_FlashDriveSize");
                    // Call<long> returns the value produced by the delegated getter, already typed
                    // to match the interface, so no cast is needed.
                    return this.m_STAInvoker.Call<long>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The size and its units are exactly what the inherited FlashDriveSize
                        // provides; nothing is converted here.
                        return this.FlashDriveSize;
                    }
                }
            }
        }

        /// <inheritdoc/>
        double IPmDS1202HardwareInformation.Frequency
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_Frequency");
                    return this.m_STAInvoker.Call<double>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The frequency is passed through as the double the base class reports.
                        return this.Frequency;
                    }
                }
            }
        }

        /// <inheritdoc/>
        bool IPmDS1202HardwareInformation.IsMultiCoreHardware
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_IsMultiCoreHardware");
                    return this.m_STAInvoker.Call<bool>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The multi-core flag and the core count below are read by separate calls,
                        // each with its own hand-off check and flag scope, so they are not read
                        // together as one snapshot.
                        return this.IsMultiCoreHardware;
                    }
                }
            }
        }

        /// <inheritdoc/>
        int IPmDS1202HardwareInformation.NumberOfAvailableCores
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_NumberOfAvailableCores");
                    return this.m_STAInvoker.Call<int>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.NumberOfAvailableCores;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1202HardwareInformation.ProductVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_ProductVersion");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.ProductVersion;
                    }
                }
            }
        }

        /// <inheritdoc/>
        int IPmDS1202HardwareInformation.RAMSize
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1202HardwareInformation.get_RAMSize");
                    return this.m_STAInvoker.Call<int>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The RAM size comes straight from the inherited int property.
                        return this.RAMSize;
                    }
                }
            }
        }
    }
}
