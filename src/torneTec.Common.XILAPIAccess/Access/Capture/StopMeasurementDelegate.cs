using torneTec.Common.XILAPIInterfaces.Enums;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// Delegate for StopMeasurement method from Capture class.
    /// </summary>
    public delegate void StopMeasurementDelegate(Capture capture, CaptureStopOption captureStopOption);
}
