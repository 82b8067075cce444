/*
 * Lets one device or platform start and stop measurement on its own. The two Can methods report
 * whether each step is supported. A caller checks CanStartMeasurement before StartMeasurement and
 * CanStopMeasurement before StopMeasurement; this contract does not say what happens if the check
 * is skipped.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmIndividualMeasurementStateTransitionSupportingPlatform Interface")]
    public interface IPmIndividualMeasurementStateTransitionSupportingPlatform
    {
        [System.ComponentModel.Description("Returns True if the device/platform can start measurements individually.")]
        bool CanStartMeasurement();

        [System.ComponentModel.Description("Returns True if the device/platform can stop measurements individually.")]
        bool CanStopMeasurement();

        [System.ComponentModel.Description("Starts the measurement for individual devices/platforms.")]
        void StartMeasurement();

        [System.ComponentModel.Description("Stops the measurement for individual devices/platforms.")]
        void StopMeasurement();
    }
}
