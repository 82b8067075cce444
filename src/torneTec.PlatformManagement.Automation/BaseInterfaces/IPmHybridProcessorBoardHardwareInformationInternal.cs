using System.Runtime.InteropServices; 
using System.ComponentModel;
using torneTec.Common.Types.InterfaceGenerator;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmHybridProcessorBoardHardwareInformationInternal interface.
    /// </summary>
    [ComVisible(false)]
    [Description("IPmHybridProcessorBoardHardwareInformationInternal interface.")]
    interface IPmHybridProcessorBoardHardwareInformationInternal 
    {
        /// <summary>
        /// Gets the product version of the processor board hardware.
        /// </summary>
        string ProductVersion
        {
            // The product version is a string, so it should not be compared as a number.
            [Description("Gets the product version of the processor board hardware.")]
            get;
        }
        
        /// <summary>
        /// Gets the frequency of the processor board hardware.
        /// </summary>
        double Frequency
        {
            // The interface fixes no unit for the frequency, so check the implementation before
            // scaling it.
            [Description("Gets the frequency of the processor board hardware.")]
            get;
        }                
        
        /// <summary>
        /// Gets the CPU type of the processor board hardware.
        /// </summary>
        string CPU
        {
            // The CPU type is free text describing the board's processor.
            [Description("Gets the CPU type of the processor board hardware.")]
            get;
        }

        /// <summary>
        /// Gets the RAM size of board in byte
        /// </summary>
        int RAMSize
        {
            // The value is in bytes and fits in an int, so sizes above Int32.MaxValue cannot be
            // reported. Unlike its neighbours, this getter carries no Description attribute.
            get;
        }

        /// <summary>
        /// Gets the flash drive size of the processor board hardware.
        /// </summary>
        long FlashDriveSize
        {
            // Flash size uses a long, so its range is wider than that of RAMSize.
            [Description("Gets the flash drive size of the processor board hardware.")]
            get;
        }        
    }
}
