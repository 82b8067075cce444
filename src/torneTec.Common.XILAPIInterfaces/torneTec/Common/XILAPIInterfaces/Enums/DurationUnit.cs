namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// Unit of trigger durations and delays.
/// </summary>
public enum DurationUnit
{
    Second,
    Sample,

    Seconds = Second,
}
