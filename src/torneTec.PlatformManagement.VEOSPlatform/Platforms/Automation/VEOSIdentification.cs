using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// COM clients see this class through IPmVEOSIdentificationInformation; each explicit member
    /// forwards to the public property of the same name, which performs the actual work.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmVEOSIdentificationInformation))]
    public sealed class VEOSIdentification : BaseAutomation, IPmVEOSIdentificationInformation
    {
        #region Member variables
        STAInvoker m_STAInvoker = new STAInvoker();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VEOSIdentification" /> class. 
        /// </summary>
        /// <param name="VEOSPlatform">The platform object to get the access from</param>
        public VEOSIdentification(IPlatformObject VEOSPlatform) : base(VEOSPlatform)
        {
        }
        #endregion

        #region IPmVEOSIdentificationInformation members
        /// <summary>
        /// Gets the type of the platform hardware.
        /// </summary>
        string IPmVEOSIdentificationInformation.BoardType
        {
            get
            {
                // A call from a thread other than the automation thread is passed to that thread
                // and re-enters this same getter there, so the lookup below only runs on the
                // automation thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmVEOSIdentificationInformation)this).BoardType;
                    return m_STAInvoker.Call(stringCall);
                }
                else
                {
                    // The AutomationFlag scope covers only the inner call, so the public property
                    // runs marked as an automation call and the flag is released even if it
                    // throws.
                    using (new AutomationFlag(true))
                    {
                        return BoardType;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the VEOS platform running on the processor board.
        /// </summary>
        string IPmVEOSIdentificationInformation.BoardName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmVEOSIdentificationInformation)this).BoardName;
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
        string IPmVEOSIdentificationInformation.IPAddress
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stringCall = () => ((IPmVEOSIdentificationInformation)this).IPAddress;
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
        /// VEOS platform name (empty string if not running or accessible)
        /// </returns>
        public String BoardName
        {
            get
            {
                // The access check runs before any lookup, so an inaccessible platform throws here
                // rather than returning an empty string.
                ThrowIfNotAccessible();
                string boardName = string.Empty;
                // The owner is expected to implement IPlatformInformation; if it does not, the
                // cast gives null and the next line throws NullReferenceException.
                IPlatformInformation platformInfo = OwnerPlatform as IPlatformInformation;
                if (platformInfo.HasPlatformInformation(PlatformInformation.Name))
                {
                    // The "as string" cast yields null if the stored value is not a string, so the
                    // result can be null as well as empty.
                    boardName = platformInfo.GetPlatformInformation(PlatformInformation.Name) as string;
                }

                return boardName;
            }
        }

        /// <summary>
        /// Gets the type of the platform hardware (e.g. MicroAutoBox II, DS1006).
        /// </summary>
        /// <returns>
        /// Type of platform hardware (empty string if not running or accessible)
        /// </returns>
        public String BoardType
        {
            get
            {
                ThrowIfNotAccessible();
                string boardType = string.Empty;
                // With no processor node, or with no MainboardType property on it, the result
                // stays empty.
                IHardwareNode puNode = GetProcessorNode();
                if (puNode != null)
                {
                    IHardwareProperty boardTypeProp = ((IHardwareProperties) puNode).GetProperty("MainboardType");
                    if (boardTypeProp != null)
                    {
                        // ToString is used here, so any property value type gives text, but a null
                        // Value throws.
                        boardType = boardTypeProp.Value.ToString();
                    }
                }

                return boardType;
            }
        }
        /// <summary>
        /// Gets the IP address of the VEOS platform running on the processor board.
        /// </summary>
        /// <returns>
        /// VEOS platform IP address (empty string if not running or accessible)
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
                    // Unlike BoardName, the value is converted with ToString, so a non-string
                    // address still gives text, while a stored null throws.
                    ipAddress = platformInfo.GetPlatformInformation(PlatformInformation.IPAddress).ToString();
                }

                return ipAddress;
            }
        }
        #endregion
    }
}
