using System;
using System.Collections.Generic;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An installation set: one installed release of a product family under one root directory.
    /// </summary>
    public interface IInstallationSet
    {
        Guid Guid { get; }

        InstallationSetKind Type { get; }

        string DisplayName { get; }

        string RootDirectory { get; }

        string Release { get; }

        bool IsActive { get; }

        bool IsPreRelease { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        int MaintenanceVersion { get; }

        IEnumerable<IProduct> Products { get; }

        IEnumerable<IAppExtension> AppExtensions { get; }
    }
}
