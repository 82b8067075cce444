namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Paths and identity of the running product installation.
    /// </summary>
    [System.Runtime.InteropServices.Guid("c8e2b4d6-5f1a-4b3c-9d7e-1a6f3e8b2c95")]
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
