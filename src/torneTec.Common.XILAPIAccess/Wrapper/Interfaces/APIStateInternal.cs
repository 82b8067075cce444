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

    // The names the port wrapper uses for the states above.
    NOT_CONNECTED = Disconnected,
    CONFIGURED = SimulationStopped,
    CONNECTED = SimulationStarted,
    PROBLEM = Exception,
}
