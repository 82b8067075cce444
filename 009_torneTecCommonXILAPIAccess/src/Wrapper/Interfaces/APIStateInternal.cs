namespace torneTec.Common.XILAPIAccess.Wrapper.Interfaces;

/// <summary>
/// Connection and simulation state reported by the port, with a separate value for a failed state.
/// </summary>
public enum APIStateInternal
{
    Disconnected,
    SimulationStarted,
    SimulationStopped,
    Exception,
}
