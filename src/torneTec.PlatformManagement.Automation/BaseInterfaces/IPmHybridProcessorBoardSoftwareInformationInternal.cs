using System.Runtime.InteropServices; 
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmHybridProcessorBoardSoftwareInformationInternal interface.
    /// </summary>
    [ComVisible(false)]
    [Description("IPmHybridProcessorBoardSoftwareInformationInternal interface.")]
    public interface IPmHybridProcessorBoardSoftwareInformationInternal
    {
        /// <summary>
        /// Gets the version of the firmware.
        /// </summary>
        string FirmwareVersion
        {
            // Firmware versions are strings and are not ordered numerically.
            [Description("Gets the version of the firmware.")]
            get;
        }

        /// <summary>
        /// Gets the date of the last firmware update as a string.
        /// </summary>
        string LastFirmwareUpdate
        {
            // The update date is a string, so parse it before comparing dates.
            [Description("Gets the date of the last firmware update as a string.")]
            get;
        }

        /// <summary>
        /// Gets the version of the FPGA.
        /// </summary>
        string FPGAVersion
        {
            // The FPGA version is kept apart from the core FPGA version.
            [Description("Gets the version of the FPGA.")]
            get;
        }

        /// <summary>
        /// Gets the date of the last FPGA update as a string.
        /// </summary>
        string LastFPGAUpdate
        {
            // Like LastFirmwareUpdate, this date is returned as a string.
            [Description("Gets the date of the last FPGA update as a string.")]
            get;
        }

        /// <summary>
        /// Gets the version of the core FPGA.
        /// </summary>
        string FPGACoreVersion
        {
            // This is the core FPGA version, as opposed to FPGAVersion.
            [Description("Gets the version of the core FPGA.")]
            get;
        }
    }
}
