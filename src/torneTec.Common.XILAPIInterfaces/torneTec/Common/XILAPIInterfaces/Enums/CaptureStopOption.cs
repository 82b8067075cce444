namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// How a capture is stopped. Wait stops it and keeps it for the next start; Stop stops it and
/// clears it; Dispose releases it. The other names stand for the value they are set to.
/// </summary>
public enum CaptureStopOption
{
    Wait,
    Stop,
    StopCapturingAndResetErrors,
    Dispose,

    WaitForTrigger = Wait,
    Suspend = Wait,
    Default = Stop,
    StopCapturing = Stop,
    RestartCapturing = Stop,
}
