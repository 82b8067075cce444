namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// How a call into the XIL API implementation is synchronized.
/// </summary>
public enum SynchronizationType
{
    /// <summary>No valid setting was read.</summary>
    Undefined,

    /// <summary>The call runs on the calling thread.</summary>
    None,

    /// <summary>The call runs on the thread that created the access.</summary>
    Thread,

    /// <summary>The call is serialized with the start of a measurement.</summary>
    OnMeasurementStart,

    /// <summary>The call is serialized with the other calls that are not part of a measurement.</summary>
    NonMeasurementRelated,
}
