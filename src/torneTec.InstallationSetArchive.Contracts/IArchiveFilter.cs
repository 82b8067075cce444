/*
 * A predicate that decides whether an archive belongs to a selection.
 */
namespace torneTec.InstallationSetArchive
{
    internal interface IArchiveFilter
    {
        bool Passed(IArchive sourceArchive);
    }
}
