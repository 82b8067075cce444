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

        int MajorVersion { get; }

        int MinorVersion { get; }

        int MaintenanceVersion { get; }

        IEnumerable<IEncryptedArchive> EncryptedArchives { get; }

        IEnumerable<IProductExtension> Extensions { get; }
    }
}
