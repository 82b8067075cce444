namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

/// <summary>
/// Defines the trigger configuration defined by the user in tools.
/// </summary>
public interface ITriggerInfo
{
    /// <summary>
    /// Every trigger kind inherits this delay.
    /// </summary>
    double Delay { get; }
}
