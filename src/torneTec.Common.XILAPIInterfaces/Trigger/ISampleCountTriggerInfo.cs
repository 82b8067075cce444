/*
 * Extends the base trigger's delay with a sample count held as a long.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

public interface ISampleCountTriggerInfo : ITriggerInfo
{
    long SampleCount { get; }
}
