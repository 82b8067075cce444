using System.Collections.Generic;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An installation set: one installed release of a product family under one root directory.
    /// </summary>
    public interface IInstallationSet
    {
        /// <summary>
        /// Gets the GUID of the set, as text.
        /// </summary>
        string GUID { get; }

        InstallationSetKind Type { get; }

        string DisplayName { get; }

        string RootDirectory { get; }

        string Release { get; }

        bool IsActive { get; }

        bool IsPreRelease { get; }

        /// <summary>
        /// Gets the version as recorded, e.g. "2.1.0".
        /// </summary>
        string Version { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        int MaintenanceVersion { get; }

        IEnumerable<IProduct> Products { get; }

        IEnumerable<IAppExtension> AppExtensions { get; }

        /// <summary>
        /// Gets the paths of the set's licence files.
        /// </summary>
        IEnumerable<string> LicenseFilePaths { get; }
    }
}
