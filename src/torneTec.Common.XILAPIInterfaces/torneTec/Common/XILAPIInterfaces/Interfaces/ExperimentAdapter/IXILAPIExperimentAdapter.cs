namespace torneTec.Common.XILAPIInterfaces.Interfaces.ExperimentAdapter;

/// <summary>
/// The experiment that an XIL API platform is assigned to.
/// </summary>
public interface IXILAPIExperimentAdapter
{
    /// <summary>
    /// Whether the experiment's active variable description file has the given extension.
    /// </summary>
    bool CheckActiveVariableDescriptionFileExtension(string fileExtension);

    /// <summary>
    /// Whether the platform may configure itself again with its last configuration.
    /// </summary>
    bool ResumeConfigurationEnabled();
}
