namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Paths and identity of the running product installation.
    /// </summary>
    [System.Runtime.InteropServices.Guid("AC2367B0-F539-430D-B628-D71853D899BB")]
    public interface IEnvironmentAccessor
    {
        /// <summary>
        /// Folder of the running executable.
        /// </summary>
        string ExecutablePath { get; }

        string ProductName { get; }

        string InstallationGuid { get; }

        /// <summary>
        /// Per-user settings folder of the product.
        /// </summary>
        string ApplicationSettingsPath { get; }

        /// <summary>
        /// Settings folder shared by all users of the product.
        /// </summary>
        string CommonApplicationSettingsPath { get; }

        IReadSettings ReadSettings { get; }

        IReadSettingsGlobal ReadSettingsGlobal { get; }
    }

    /// <summary>
    /// Adds the user's work and log folders.
    /// </summary>
    public interface IEnvironmentAccessor2 : IEnvironmentAccessor
    {
        string UserWorkFolder { get; }

        /// <summary>
        /// Folder the product log files go to.
        /// </summary>
        string LogFilePath { get; }
    }
}
