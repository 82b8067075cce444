/*
 * Exposes processor, flash, RAM and version details of a SCALEXIO board to OLE Automation clients
 * by reading named properties from its hardware node. Each public getter first calls
 * ThrowIfNotAccessible. It then fetches the node through hwNodeGetter, looks up one property by
 * key and converts its Value. When the node or the property is absent it returns an empty string
 * or zero. The explicit IPmSCALEXIOHardwareInformation members are the COM entry points: each
 * routes through m_STAInvoker when InvokeRequired is true, and otherwise calls the matching public
 * getter inside an AutomationFlag scope. RAMSize returns no data and throws once the object is
 * accessible.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using torneTec.Common.Automation;
    using static torneTec.Common.Automation.STAInvoker;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.SmartPlatforms.Properties;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// OLE Automation class - a platform automation class to support SCALEXIO boards in OLE Automation clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComDefaultInterface(typeof(IPmSCALEXIOHardwareInformation)), ComVisible(true)]
    public sealed class SCALEXIOBoardHardware : AccessibleHwNodeAutomationBase, IPmSCALEXIOHardwareInformation
    {
        #region Fields

        /// <summary>
        /// One invoker per instance, shared by all six interface members to decide whether a call
        /// is handed to m_STAInvoker.Call or run directly.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a SCALEXIO board automation object.
        /// </summary>
        /// <param name="hwNodeGetter">function to get related hardware node</param>
        public SCALEXIOBoardHardware(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {

        }

        #endregion

        #region Internal members

        /// <summary>
        /// The processor name
        /// </summary>
        public string CPU
        {
            get
            {
                // The accessibility check runs before the node is fetched, so an inaccessible
                // object throws even when the node would be null.
                ThrowIfNotAccessible();
                string cpuString = string.Empty;
                // hwNodeGetter is called again for the lookup below, so the node is fetched twice
                // per read; a null node leaves the empty-string default in place.
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty cpuTypeProperty = hwNodeGetter().GetProperty("ProcessorType");
                    if (cpuTypeProperty != null)
                    {
                        // The as cast yields null, not the empty default, when Value is not a
                        // string, for example a boxed number.
                        cpuString = cpuTypeProperty.Value as string;
                    }
                }
                return cpuString;
            }
        }

        /// <summary>
        /// The size of the flash drive in kB
        /// </summary>
        public long FlashDriveSize
        {
            get
            {
                ThrowIfNotAccessible();
                long flashDriveSize = 0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty sizeProperty = hwNodeGetter().GetProperty("FlashDriveSize");
                    if (sizeProperty != null)
                    {
                        // Convert.ToInt64 maps a null Value to 0 and parses numeric strings, so
                        // "2048" gives 2048; a non-numeric string throws FormatException.
                        flashDriveSize = Convert.ToInt64(sizeProperty.Value);
                    }
                }
                return flashDriveSize;
            }
        }

        /// <summary>
        /// The processor frequency in MHz
        /// </summary>
        public double Frequency
        {
            get
            {
                ThrowIfNotAccessible();
                double cpuFrequency = 0.0;
                if (hwNodeGetter() != null)
                {
                    IHardwareProperty frequencyProperty = hwNodeGetter().GetProperty("ProcessorFrequency");
                    if (frequencyProperty != null)
                    {
                        cpuFrequency = Convert.ToDouble(frequencyProperty.Value);
                    }
                }
                return cpuFrequency;
            }
        }

        /// <summary>
        /// The product version
        /// </summary>
        public string ProductVersion
        {
            get
            {
                ThrowIfNotAccessible();
                string productVersion = string.Empty;
                if (hwNodeGetter() != null)
                {
                    // The product version is read from the MainboardVersion key, not a key named
                    // after the property.
                    IHardwareProperty productVersionProperty = hwNodeGetter().GetProperty("MainboardVersion");
                    if (productVersionProperty != null)
                    {
                        productVersion = productVersionProperty.Value as string;
                    }
                }
                return productVersion;
            }
        }

        /// <summary>
        /// The size of the RAM in kB
        /// </summary>
        public int RAMSize
        {
            get
            {
                ThrowIfNotAccessible();
                // Once accessible, the getter always throws a COMException; its message comes from
                // a resource format with "RAMSize64" as the argument, pointing callers to the
                // 64-bit property.
                throw new COMException(string.Format(Resources.COMExceptionNoLongerSupportedUseOther, "RAMSize64"));
            }
        }

        /// <summary>
        /// The 64 bit size of the RAM in kB
        /// </summary>
        public long RAMSize64
        {
            get
            {
                ThrowIfNotAccessible();
                long ramSize = 0;
                if (hwNodeGetter() != null)
                {
                    // RAM size comes from the GlobalRAMSize key; converting to long keeps sizes
                    // above int range, such as 3000000000 kB, intact.
                    IHardwareProperty sizeProperty = hwNodeGetter().GetProperty("GlobalRAMSize");
                    if (sizeProperty != null)
                    {
                        ramSize = Convert.ToInt64(sizeProperty.Value);
                    }
                }
                return ramSize;
            }
        }

        #endregion

        #region IPmSCALEXIOHardwareInformation member

        /// <summary>
        /// When InvokeRequired is true, the lambda re-enters this same interface member through
        /// m_STAInvoker.Call; the direct branch below runs once InvokeRequired reports false.
        /// </summary>
        string IPmSCALEXIOHardwareInformation.CPU
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).CPU;
                    return m_STAInvoker.Call(callWrapper);
                }
                // The AutomationFlag is created before the public getter runs and disposed when it
                // returns or throws, so it also spans exceptions from ThrowIfNotAccessible.
                using (new AutomationFlag(true))
                {
                    return CPU;
                }
            }
        }

        long IPmSCALEXIOHardwareInformation.FlashDriveSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<long> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).FlashDriveSize;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return FlashDriveSize;
                }
            }
        }

        double IPmSCALEXIOHardwareInformation.Frequency
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<double> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).Frequency;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return Frequency;
                }
            }
        }

        string IPmSCALEXIOHardwareInformation.ProductVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).ProductVersion;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return ProductVersion;
                }
            }
        }

        /// <summary>
        /// Uses the same dispatch as the other members, so the COMException from RAMSize reaches
        /// the client from inside the AutomationFlag scope.
        /// </summary>
        int IPmSCALEXIOHardwareInformation.RAMSize
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<int> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).RAMSize;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return RAMSize;
                }
            }
        }

        /// <summary>
        /// The long return type matches RAMSize64, so large RAM sizes cross the COM boundary
        /// without narrowing.
        /// </summary>
        long IPmSCALEXIOHardwareInformation.RAMSize64
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<long> callWrapper = () => ((IPmSCALEXIOHardwareInformation)this).RAMSize64;
                    return m_STAInvoker.Call(callWrapper);
                }
                using (new AutomationFlag(true))
                {
                    return RAMSize64;
                }
            }
        }

        #endregion
    }
}
