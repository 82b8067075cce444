namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// What happens with the files related to a configuration.
/// </summary>
public enum RelatedFileBehavior
{
    Ask,
    Ignore,
    Load,
}
