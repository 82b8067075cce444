/*
 * Groups flash maintenance for a platform: three separate clear operations for the application,
 * flight recorder and nonvolatile areas, plus an upload of flight recorder data. Each is a void
 * call with no arguments.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmFlightRecorderSupportingPlatform Interface")]
    public interface IPmFlightRecorderSupportingPlatform
    {
        [System.ComponentModel.Description("Clears the real-time application from the flash memory.")]
        void ClearFlashApplicationMemory();

        [System.ComponentModel.Description("Clears the flight recorder from the flash memory.")]
        void ClearFlightRecorderMemory();

        [System.ComponentModel.Description("Clears the nonvolatile data from the flash memory.")]
        void ClearNonvolatileData();

        [System.ComponentModel.Description("Uploads the flight recorder data.")]
        void UploadFlightRecorderData();
    }
}
