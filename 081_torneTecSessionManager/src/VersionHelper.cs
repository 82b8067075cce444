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
    }
}
