namespace torneTec.Common.Matlab
{
    /// <summary>
    /// Which MATLAB installations an installation set is integrated with, and which one it prefers.
    /// </summary>
    public interface IMatlabIntegrationInfo
    {
        bool IsIntegrated(string installationSetRoot, string matlabRootPath);

        bool IsPreferredMatlabInstallation(string installationSetRoot, string matlabRootPath);
    }
}
