/*
 * Pairs an event state with a timestamp held as a long.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

public interface IEventStateInfo
{
    EventState EventState { get; }

    long TimeStamp { get; }
}
