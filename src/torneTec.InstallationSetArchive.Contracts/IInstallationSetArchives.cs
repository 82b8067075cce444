/*
 * A read-only view of a set of archives, where an optional filter narrows both enumeration and the
 * existence check.
 */
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive
{
    internal interface IInstallationSetArchives
    {
        int Count { get; }

        IEnumerable<IArchive> AllArchives(IArchiveFilter filter = null);

        bool AnyArchive(IArchiveFilter filter = null);
    }
}
