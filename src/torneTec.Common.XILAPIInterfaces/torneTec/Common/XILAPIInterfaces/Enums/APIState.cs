namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// State of the XIL API model access port as the access layer reports it. Callers name the same
/// state in several ways; each alias stands for the value it is set to.
/// </summary>
public enum APIState
{
    Disconnected,
    SimulationStopped,
    SimulationStarted,
    Unkown,

    Configured = SimulationStopped,
    Simulation = SimulationStopped,
    SimulationState_STOPPED = SimulationStopped,
    Simulationrunning = SimulationStarted,
    SimulationState_RUNNING = SimulationStarted,
}
