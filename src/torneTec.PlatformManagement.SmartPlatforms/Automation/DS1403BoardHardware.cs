/*
 * Exposes a board's hardware details (processor type, processor frequency, flash drive size, RAM
 * size, core count and mainboard version) to COM automation by reading named properties off the
 * hardware node that the constructor's delegate returns. Each value has two getters: a public one
 * that checks accessibility and reads the node, and an explicit interface one that COM clients
 * reach through the default interface. The explicit getter first asks the shared STAInvoker
 * whether the call must be marshalled and, if so, runs itself again through it; otherwise it calls
 * the public getter inside an AutomationFlag scope. The node is fetched anew through the delegate
 * on every read, so nothing is cached.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1403HardwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1403BoardHardware : AccessibleHwNodeAutomationBase, IPmDS1403HardwareInformation
    {
        #region Private Fields

        /// <summary>
        /// One invoker per instance, shared by every explicit interface getter below both to decide
        /// whether a call must be marshalled and to carry it out.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The delegate is kept by the base class and called again on each property read; it may
        /// return null, which the getters turn into default values.
        /// </summary>
        public DS1403BoardHardware(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public string CPU
        {
            get
            {
                // Runs before any node access, so an inaccessible node fails through the
                // base-class check rather than quietly returning a default.
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pCPU = hwNodeGetter().GetProperty("ProcessorType");
                    if (pCPU != null)
                    {
                        // A missing node or property leaves the empty string, but a value that is
                        // present and not a string becomes null through the as cast, not empty.
                        result = pCPU.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403HardwareInformation.CPU
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The wrapped lambda calls this same interface getter, so when the invoker
                    // runs it the InvokeRequired check is made again there before the public
                    // getter is reached.
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403HardwareInformation)this).CPU);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                // The public getter runs while an AutomationFlag is alive; the using block
                // disposes it at the end, also when the getter throws.
                using (new AutomationFlag(true))
                {
                    return CPU;
                }
            }
        }

        public long FlashDriveSize
        {
            get
            {
                ThrowIfNotAccessible();

                long result = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pFlashDriveSize = hwNodeGetter().GetProperty("FlashDriveSize");
                    if (pFlashDriveSize != null)
                    {
                        // Convert.ToInt64 accepts boxed numbers or numeric strings: a stored
                        // "8192" yields 8192, a null value yields 0, and a non-numeric string
                        // throws FormatException.
                        result = Convert.ToInt64(pFlashDriveSize.Value);
                    }
                }
                return result;
            }
        }

        long IPmDS1403HardwareInformation.FlashDriveSize
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<long> action = new STAInvoker.STACallWrapper<long>(() => ((IPmDS1403HardwareInformation)this).FlashDriveSize);
                    return this.m_STAInvoker.Call<long>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return FlashDriveSize;
                }
            }
        }

        public double Frequency
        {
            get
            {
                ThrowIfNotAccessible();

                double result = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pFrequency = hwNodeGetter().GetProperty("ProcessorFrequency");
                    if (pFrequency != null)
                    {
                        result = Convert.ToDouble(pFrequency.Value);
                    }
                }
                return result;
            }
        }

        double IPmDS1403HardwareInformation.Frequency
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> action = new STAInvoker.STACallWrapper<double>(() => ((IPmDS1403HardwareInformation)this).Frequency);
                    return this.m_STAInvoker.Call<double>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return Frequency;
                }
            }
        }

        public bool IsMultiCoreHardware
        {
            get
            {
                ThrowIfNotAccessible();

                // Always true without reading the node; only the accessibility check can change
                // the outcome, by throwing.
                return true;
            }
        }

        bool IPmDS1403HardwareInformation.IsMultiCoreHardware
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> action = new STAInvoker.STACallWrapper<bool>(() => ((IPmDS1403HardwareInformation)this).IsMultiCoreHardware);
                    return this.m_STAInvoker.Call<bool>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return IsMultiCoreHardware;
                }
            }
        }

        public int NumberOfAvailableCores
        {
            get
            {
                ThrowIfNotAccessible();

                int result = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pApplicationCores = hwNodeGetter().GetProperty("ApplicationCores");
                    if (pApplicationCores != null)
                    {
                        // The core count comes from the "ApplicationCores" property; a value
                        // beyond the Int32 range throws OverflowException instead of being
                        // truncated.
                        result = Convert.ToInt32(pApplicationCores.Value);
                    }
                }
                return result;
            }
        }

        int IPmDS1403HardwareInformation.NumberOfAvailableCores
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> action = new STAInvoker.STACallWrapper<int>(() => ((IPmDS1403HardwareInformation)this).NumberOfAvailableCores);
                    return this.m_STAInvoker.Call<int>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return NumberOfAvailableCores;
                }
            }
        }

        public string ProductVersion
        {
            get
            {
                ThrowIfNotAccessible();

                string result = string.Empty;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pMainboardVersion = hwNodeGetter().GetProperty("MainboardVersion");
                    if (pMainboardVersion != null)
                    {
                        // The version is taken from the "MainboardVersion" property, with the same
                        // empty-or-null rules as CPU.
                        result = pMainboardVersion.Value as string;
                    }
                }
                return result;
            }
        }

        string IPmDS1403HardwareInformation.ProductVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> action = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403HardwareInformation)this).ProductVersion);
                    return this.m_STAInvoker.Call<string>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return ProductVersion;
                }
            }
        }

        public long RAMSize64
        {
            get
            {
                ThrowIfNotAccessible();

                long result = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty pGlobalRAMSize = hwNodeGetter().GetProperty("GlobalRAMSize");
                    if (pGlobalRAMSize != null)
                    {
                        // RAM size comes from "GlobalRAMSize" and is read as 64-bit, so sizes
                        // above Int32.MaxValue, for example 4294967296, are kept whole.
                        result = Convert.ToInt64(pGlobalRAMSize.Value);
                    }
                }
                return result;
            }
        }

        long IPmDS1403HardwareInformation.RAMSize64
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<long> action = new STAInvoker.STACallWrapper<long>(() => ((IPmDS1403HardwareInformation)this).RAMSize64);
                    return this.m_STAInvoker.Call<long>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return RAMSize64;
                }
            }
        }

        #endregion Public Properties
    }
}
