/*
 * Exposes DS1202 firmware and FPGA version data to COM automation clients by wrapping inherited
 * version properties behind explicit IPmDS1202SoftwareInformation getters. Each getter first asks
 * m_STAInvoker whether the call must be redirected; if so, it hands a delegate for the same getter
 * to the invoker, otherwise it reads the inherited property inside an AutomationFlag scope. The
 * hardware node getter given to the constructor goes straight to the base class.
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
    /// Software information for DS1202
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmDS1202SoftwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202SoftwareInformation : HybridProcessorBoardSoftwareInformation, IPmDS1202SoftwareInformation
    {
        /// <summary>
        /// Explicit implementation, so only callers using the interface go through the invoker
        /// check, while code holding the class type reads the inherited FPGACoreVersion directly.
        /// </summary>
        string IPmDS1202SoftwareInformation.FPGACoreVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda re-enters this same interface getter, so the redirected call
                    // repeats the InvokeRequired check and returns its value back through Call.
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202SoftwareInformation)this).FPGACoreVersion;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    // The flag is disposed at the end of the using block, after the base value is
                    // read, even if that read throws.
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return FPGACoreVersion;
                    }
                }
            }
        }

        /// <summary>
        /// Same redirect-then-read pattern, returning the inherited FPGAVersion.
        /// </summary>
        string IPmDS1202SoftwareInformation.FPGAVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {   
                    // The cast to the interface makes the lambda call the explicit getter rather
                    // than the inherited property, which would skip the AutomationFlag scope.
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202SoftwareInformation)this).FPGAVersion;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return FPGAVersion;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, returning the inherited FirmwareVersion.
        /// </summary>
        string IPmDS1202SoftwareInformation.FirmwareVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202SoftwareInformation)this).FirmwareVersion;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return FirmwareVersion;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, returning the inherited LastFPGAUpdate as a string.
        /// </summary>
        string IPmDS1202SoftwareInformation.LastFPGAUpdate
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202SoftwareInformation)this).LastFPGAUpdate;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return LastFPGAUpdate;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, returning the inherited LastFirmwareUpdate as a string.
        /// </summary>
        string IPmDS1202SoftwareInformation.LastFirmwareUpdate
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> d = () => ((IPmDS1202SoftwareInformation)this).LastFirmwareUpdate;
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag())
                    {
                        return LastFirmwareUpdate;
                    }
                }
            }
        }

        /// <summary>
        /// STA Invoker for calls to automation methods
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1202SoftwareInformation" /> class.
        /// </summary>
        /// <param name="hwNodeGetter">Function to give access to hardware node of referencing unit</param>
        public DS1202SoftwareInformation(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
            
        }
    }
}
