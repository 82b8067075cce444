/*
 * Publishes the DS1007 board's software details to COM automation clients: FPGA core, FPGA and
 * firmware versions, plus the last FPGA and firmware update values. All values come from the
 * inherited hybrid processor board implementation, fed by the hardware-node delegate passed to the
 * constructor. Every explicit accessor follows one pattern. If its STAInvoker reports that a
 * hand-off is needed, it wraps itself in a delegate and returns what the invoker's Call yields;
 * otherwise it reads the inherited property inside an AutomationFlag scope. No member here changes
 * state.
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
    /// Implements IPmDS1007SoftwareInformation.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1007SoftwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1007Software : HybridProcessorBoardSoftwareInformation, IPmDS1007SoftwareInformation
    {
        /// <summary>
        /// Backing field for the STA invoker.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1007Software"/> class.
        /// </summary>
        /// <param name="hwNodeGetter">A delegate that can provide the root node.</param>
        public DS1007Software(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
        }

        /// <inheritdoc/>
        string IPmDS1007SoftwareInformation.FPGACoreVersion
        {
            get
            {
                // Each instance owns its invoker, so the hand-off decision is made per object and
                // not shared with the other information objects.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The delegate is bound by name on every routed call. The name must match this
                    // explicit getter's compiled name exactly, or CreateDelegate throws.
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007SoftwareInformation.get_FPGACoreVersion");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // This resolves to the inherited public FPGACoreVersion, not to this
                        // explicit member, so the call does not loop.
                        return this.FPGACoreVersion;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1007SoftwareInformation.FPGAVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007SoftwareInformation.get_FPGAVersion");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // As above, the explicit member adds only the hand-off check and the flag
                        // scope; the value is not converted.
                        return this.FPGAVersion;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1007SoftwareInformation.FirmwareVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007SoftwareInformation.get_FirmwareVersion");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Any exception from the inherited getter propagates to the caller after
                        // the flag has been disposed.
                        return this.FirmwareVersion;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1007SoftwareInformation.LastFPGAUpdate
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007SoftwareInformation.get_LastFPGAUpdate");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.LastFPGAUpdate;
                    }
                }
            }
        }

        /// <inheritdoc/>
        string IPmDS1007SoftwareInformation.LastFirmwareUpdate
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var delegateInstance = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1007SoftwareInformation.get_LastFirmwareUpdate");
                    return this.m_STAInvoker.Call<string>(delegateInstance);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // This is the last of the five forwarders. A new interface member needs
                        // its own copy of this pattern, including a matching name string.
                        return this.LastFirmwareUpdate;
                    }
                }
            }
        }
    }
}
