/*
 * Parameterless callback type for IMAPortWrapper's SimulationStartedEvent, passing no sender or
 * arguments.
 */
namespace torneTec.Common.XILAPIAccess.Wrapper;

public delegate void SimulationStartedEventHandler();
