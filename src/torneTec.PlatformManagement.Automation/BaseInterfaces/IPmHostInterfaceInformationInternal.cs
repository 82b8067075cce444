using System;
using System.Net;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.InterfaceGenerator;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmHostInterfaceInformationInternal interface.
    /// </summary>
    [ComVisible(false)]
    [InterfaceDeclaration("torneTec.PlatformManagement.Automation",
                          "IPmHostInterfaceInformation",
                           ComInterfaceType.InterfaceIsIDispatch)]
    [Description("IPmHostInterfaceInformationInternal interface.")]
    interface IPmHostInterfaceInformationInternal
    {
        /// <summary>
        /// Gets the IP mode of the hardware board's host interface.
        /// </summary>
        String IPMode
        {
            // The IP mode is a string, not an enumeration, so callers must compare its text.
            [Description("Gets the IP mode of the hardware board's host interface.")]
            get;
        }

        /// <summary>
        /// Gets the IP address of the hardware board's host interface.
        /// </summary>
        String IPAddress
        {
            // The address is returned as a string rather than as an IPAddress, so callers parse it
            // themselves.
            [Description("Gets the IP address of the hardware board's host interface.")]
            get;
        }
        /// <summary>
        /// Gets the MAC address of the hardware board's host interface.
        /// </summary>
        String MACAddress
        {
            // The MAC address is also a string, and this contract fixes no separator format.
            [Description("Gets the MAC address of the hardware board's host interface.")]
            get;
        }

        /// <summary>
        /// Gets the subnet mask of the hardware board's host interface.
        /// </summary>
        String SubnetMask
        {
            // The description attribute on this getter repeats the MAC address text, so tools that
            // read it show that text for the subnet mask.
            [Description("Gets the MAC address of the hardware board's host interface.")]
            get;
        }
    }
}
