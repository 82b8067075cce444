/*
 * Extends the base trigger, which carries only a delay, with a duration.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

public interface IDurationTriggerInfo : ITriggerInfo
{
    double Duration { get; }
}
