namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// How an automatically repeated triggered capture is restarted.
/// </summary>
public enum AutoRepeadBehavior
{
    Undefined,
    MeasurementBased,
    Trial,
    Delayed,
    ThrowIfNotSupported,
}
