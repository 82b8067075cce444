/*
 * Exposes a board's hardware values to COM automation clients through an explicitly implemented
 * interface, with each value coming from the base class. Every getter follows one pattern built on
 * the shared STAInvoker field. If the invoker reports that the call must be marshalled, the getter
 * wraps a lambda that calls the same interface property again and hands it to the invoker.
 * Otherwise it reads the base value inside an AutomationFlag scope. All seven getters differ only
 * in the property read and the value type.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// ComDefaultInterface makes IPmDS1007HardwareInformation the default interface COM clients
    /// see, and AutoDispatch gives the class an IDispatch-only class interface.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1007HardwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1007BoardHardware : HybridProcessorBoardHardwareInformation, IPmDS1007HardwareInformation
    {
        /// <summary>
        /// Each instance has one invoker, and every getter uses it to decide whether the current
        /// call has to be handed over before the base value is read.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #region IPmDS1007HardwareInformation Members

        string IPmDS1007HardwareInformation.CPU
        {
            get
            {
                // The lambda casts this to the interface, so it runs this explicit getter again
                // rather than reading base.CPU directly. On the invoker's side that call takes the
                // else branch whenever InvokeRequired is false there.
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1007HardwareInformation)this).CPU);
                    return m_STAInvoker.Call<string>(stacw);
                }
                else
                {
                    // The flag is created with true and disposed by the using block, so it covers
                    // only the base read and is released even if the base getter throws.
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.CPU;
                    }
                }
            }
        }

        long IPmDS1007HardwareInformation.FlashDriveSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The type argument of the wrapper and of Call must match the property type,
                    // here long, for the returned value to type-check.
                    var stacw = new STAInvoker.STACallWrapper<long>(() => ((IPmDS1007HardwareInformation)this).FlashDriveSize);
                    return m_STAInvoker.Call<long>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.FlashDriveSize;
                    }
                }
            }
        }

        double IPmDS1007HardwareInformation.Frequency
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1007HardwareInformation)this).Frequency);
                    return m_STAInvoker.Call<double>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.Frequency;
                    }
                }
            }
        }

        bool IPmDS1007HardwareInformation.IsMultiCoreHardware
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<bool>(() => ((IPmDS1007HardwareInformation)this).IsMultiCoreHardware);
                    return m_STAInvoker.Call<bool>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.IsMultiCoreHardware;
                    }
                }
            }
        }

        int IPmDS1007HardwareInformation.NumberOfAvailableCores
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1007HardwareInformation)this).NumberOfAvailableCores);
                    return m_STAInvoker.Call<int>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.NumberOfAvailableCores;
                    }
                }
            }
        }

        string IPmDS1007HardwareInformation.ProductVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1007HardwareInformation)this).ProductVersion);
                    return m_STAInvoker.Call<string>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.ProductVersion;
                    }
                }
            }
        }

        int IPmDS1007HardwareInformation.RAMSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var stacw = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1007HardwareInformation)this).RAMSize);
                    return m_STAInvoker.Call<int>(stacw);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return base.RAMSize;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Hands the node getter to the base unchanged; the only other state this class adds is the
        /// invoker created by the field initializer.
        /// </summary>
        public DS1007BoardHardware(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
        }
    }
}
