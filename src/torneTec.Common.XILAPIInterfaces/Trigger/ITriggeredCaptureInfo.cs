using torneTec.Common.XILAPIInterfaces.Enums;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

/// <summary>
/// The interface that exposes the trigger configuration that are defined in tools.
/// The stop trigger and start trigger can be null if the trigger is not defined in tools.
/// </summary>
public interface ITriggeredCaptureInfo
{
    /// <summary>
    /// Requested repeat flag, which only takes effect as AutoRepeadBehavior allows.
    /// </summary>
    bool AutoRepead { get; }

    /// <summary>
    /// Specifies the configuration when the measurement should be repeated automatically by the application.
    /// If AutoRepeat is not supported by the triggered measurement, it should be set in the constructors of triggered capture as not supported.
    /// </summary>
    AutoRepeadBehavior AutoRepeadBehavior { get; }

    /// <summary>
    /// Unit applied to trigger durations and delays in this capture.
    /// </summary>
    DurationUnit DurationUnit { get; }

    /// <summary>
    /// May be null; callers must check before reading the trigger kind.
    /// </summary>
    ITriggerInfo StartTrigger { get; }

    /// <summary>
    /// May be null, like StartTrigger.
    /// </summary>
    ITriggerInfo StopTrigger { get; }
}
