namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// Where a configuration is applied from.
/// </summary>
public enum ConfigureEnvironment
{
    Default,
    DedicatedSession,
    ConnectTime,
}
