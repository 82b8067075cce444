using System;
using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// A product of an installation set.
    /// </summary>
    public interface IProduct
    {
        string UniqueName { get; }

        string DisplayName { get; }

        string RootDirectory { get; }

        Guid ProductCode { get; }

        /// <summary>
        /// Gets the version as recorded, e.g. "3.4.5".
        /// </summary>
        string Version { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        int MaintenanceVersion { get; }

        /// <summary>
        /// Gets the date the product was installed, as recorded.
        /// </summary>
        string InstallationDate { get; }

        string Description { get; }

        /// <summary>
        /// Gets a value indicating whether the product is left out of the lists shown to users.
        /// </summary>
        bool Hidden { get; }

        /// <summary>
        /// Gets a value indicating whether the product works with MATLAB.
        /// </summary>
        bool DependsOnMatlab { get; }

        IEnumerable<IEncryptedArchive> EncryptedArchives { get; }

        IEnumerable<IProductExtension> ProductExtensions { get; }
    }
}
