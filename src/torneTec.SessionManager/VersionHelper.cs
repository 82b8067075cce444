using System;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    public static class VersionHelper
    {
        /// <summary>
        /// Gets the set's version as major.minor.maintenance.
        /// </summary>
        public static Version CreateVersion(IInstallationSet installationSet)
        {
            return new Version(installationSet.MajorVersion, installationSet.MinorVersion, installationSet.MaintenanceVersion);
        }

        /// <summary>
        /// Gets a recorded version such as "3.4.5"; 0.0 where it is none.
        /// </summary>
        public static Version CreateVersion(string version)
        {
            return InstallationSet.ParseVersion(version);
        }
    }
}
