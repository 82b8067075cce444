/*
 * Lets one device or platform start and stop online calibration on its own. The two Can methods
 * report whether each step is supported. A caller checks CanStartOnlineCalibration before
 * StartOnlineCalibration and CanStopOnlineCalibration before StopOnlineCalibration; this contract
 * does not say what happens otherwise.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmIndividualOnlineStateTransitionSupportingPlatform Interface")]
    public interface IPmIndividualOnlineStateTransitionSupportingPlatform
    {
        [System.ComponentModel.Description("Returns True if the device/platform can start online calibrations individually.")]
        bool CanStartOnlineCalibration();

        [System.ComponentModel.Description("Returns True if the device/platform can stop online calibrations individually.")]
        bool CanStopOnlineCalibration();

        [System.ComponentModel.Description("Starts online calibration for individual devices/platforms.")]
        void StartOnlineCalibration();

        [System.ComponentModel.Description("Stops online calibration for individual devices/platforms.")]
        void StopOnlineCalibration();
    }
}
