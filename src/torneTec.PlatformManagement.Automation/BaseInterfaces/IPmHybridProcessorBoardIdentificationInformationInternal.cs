using System;
using System.Runtime.InteropServices; 
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmHybridProcessorBoardIdentificationInformationInternal interface.
    /// </summary>
    [ComVisible(false)]
    [Description("IPmHybridProcessorBoardIdentificationInformationInternal interface.")]
    public interface IPmHybridProcessorBoardIdentificationInformationInternal
    {
        /// <summary>
        /// Gets the board type of the processor board hardware.
        /// </summary>
        string BoardType
        {
            // The board type is a string, not a PlatformType value.
            [Description("Gets the board type of the processor board hardware.")]
            get;
        }
        
        /// <summary>
        /// Gets the serial number of the processor board hardware.
        /// </summary>
        Int32 SerialNumber
        {
            // The serial number is a signed 32-bit integer.
            [Description("Gets the serial number of the processor board hardware.")]
            get;
        }        
        
        /// <summary>
        /// Gets the IP address of the processor board hardware.
        /// </summary>
        string IPAddress
        {
            // The board's IP address is returned as a string.
            [Description("Gets the IP address of the processor board hardware.")]
            get;
        }
        
        /// <summary>
        /// Gets the MAC address of the processor board hardware.
        /// </summary>
        string MACAddress
        {
            // The board's MAC address is returned as a string in whatever format the
            // implementation produces.
            [Description("Gets the MAC address of the processor board hardware.")]
            get;
        }
    }
}
