/*
 * Contract for a platform that writes a real-time application file into flash, given its full
 * path, and can also erase the whole flash.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmFlashRealTimeApplicationSupportingPlatform Interface")]
    public interface IPmFlashRealTimeApplicationSupportingPlatform
    {
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        void ClearCompleteFlash();
    }
}
