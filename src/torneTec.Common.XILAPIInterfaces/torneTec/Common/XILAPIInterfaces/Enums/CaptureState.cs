namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// State of a capture as the measurement sees it.
/// </summary>
public enum CaptureState
{
    Configured,
    Activated,
    Running,
    Finished,

    Started = Activated,
    ImplicitlyDefined = Configured,
}
