namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// How a configuration is applied to the port: Attach tries to attach and asks before forcing;
/// Fallback attaches and forces when that fails; NoFallback forces at once;
/// DisableStateDetection only attaches.
/// </summary>
public enum ForceConfigMode
{
    Attach,
    Fallback,
    NoFallback,
    DisableStateDetection,

    EnableStateDetection = Attach,
    LimitedForceLoad = Fallback,
    YES = NoFallback,
    NO = DisableStateDetection,
}
