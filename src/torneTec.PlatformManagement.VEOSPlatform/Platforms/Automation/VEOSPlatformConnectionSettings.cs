using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Foundation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// COM wrapper exposing the board name and IP address of a platform; it has the same shape as
    /// VEOSIdentification but without the board type.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmVEOSPlatformConnectionSettings))]
    public sealed class VEOSPlatformConnectionSettings : BaseAutomation, IPmVEOSPlatformConnectionSettings
    {
        #region Member variables
        STAInvoker m_STAInvoker = new STAInvoker();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VEOSPlatformConnectionSettings" /> class. 
        /// </summary>
        /// <param name="veosPlatform">The platform object to get the access from</param>
        public VEOSPlatformConnectionSettings(IPlatformObject veosPlatform) : base(veosPlatform)
        {
        }
        #endregion

        #region IPmVEOSPlatformConnectionSettings members
        /// <summary>
        /// Gets the name of the VEOS platform running on the processor board.
        /// </summary>
        string IPmVEOSPlatformConnectionSettings.BoardName
        {
            get
            {
                // A call from another thread is marshalled to the automation thread and re-enters
                // this getter there before reaching the public property.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmVEOSPlatformConnectionSettings)this).BoardName;
                    return m_STAInvoker.Call(stringCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return BoardName;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the IP address of the VEOS platform running on the processor board.
        /// </summary>
        string IPmVEOSPlatformConnectionSettings.IPAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmVEOSPlatformConnectionSettings)this).IPAddress;
                    return m_STAInvoker.Call(stringCall);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return IPAddress;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the VEOS platform running on the processor board.
        /// </summary>
        /// <returns>
        /// VEOS platform name
        /// </returns>
        public String BoardName
        {
            get
            {
                ThrowIfNotAccessible();
                string boardName = string.Empty;
                IPlatformInformation platformInfo = OwnerPlatform as IPlatformInformation;
                // The owner must implement IPlatformInformation, or this line throws
                // NullReferenceException; a missing Name entry gives an empty string.
                if (platformInfo.HasPlatformInformation(PlatformInformation.Name))
                {
                    boardName = platformInfo.GetPlatformInformation(PlatformInformation.Name) as string;
                }

                return boardName;
            }
        }
        /// <summary>
        /// Gets the IP address of the VEOS platform running on the processor board.
        /// </summary>
        /// <returns>
        /// VEOS platform IP address
        /// </returns>
        public String IPAddress
        {
            get
            {
                ThrowIfNotAccessible();
                string ipAddress = string.Empty;
                IPlatformInformation platformInfo = OwnerPlatform as IPlatformInformation;
                if (platformInfo.HasPlatformInformation(PlatformInformation.IPAddress))
                {
                    // Here the address is cast with "as string", so a value that is not a string
                    // gives null, unlike the ToString conversion in VEOSIdentification.
                    ipAddress = platformInfo.GetPlatformInformation(PlatformInformation.IPAddress) as string;
                }

                return ipAddress;
            }
        }
        #endregion
    }
}
