/*
 * Contract for a platform that loads a real-time application from a full file path and then
 * exposes the loaded result through a controllable application property.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmControllableRealTimeApplicationSupportingPlatform Interface")]
    public interface IPmControllableRealTimeApplicationSupportingPlatform
    {
        void LoadRealtimeApplication(string ApplicationFullPath);

        IPmControllableRealTimeApplication RealTimeApplication
        { get; }
    }
}
