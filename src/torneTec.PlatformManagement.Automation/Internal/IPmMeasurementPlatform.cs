/*
 * Contract for a platform that reports its current measurement state as a read-only
 * MeasurementState value.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmMeasurementPlatform Interface")]
    public interface IPmMeasurementPlatform
    {
        MeasurementState MeasurementState
        { [System.ComponentModel.Description("Returns the measurement state of the platform.")] get; }
    }
}
