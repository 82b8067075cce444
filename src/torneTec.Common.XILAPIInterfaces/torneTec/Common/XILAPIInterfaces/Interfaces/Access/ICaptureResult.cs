using System.Collections.ObjectModel;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Access;

/// <summary>
/// One fetch of a capture: the sample rows as bytes and the events that occurred meanwhile.
/// </summary>
public interface ICaptureResult
{
    bool CaptureStateFinished { get; }

    ReadOnlyCollection<IEventStateInfo> EventStates { get; }

    /// <summary>
    /// Signals that got no value in this fetch.
    /// </summary>
    ReadOnlyCollection<string> InvalidSignals { get; }

    byte[] Result { get; }

    bool UnexpectedErroroccurred { get; }
}
