/*
 * Passes only non-null archives whose IsInstalled returns true, and then only if the parent chain
 * passes; the short-circuit order skips the parent for rejected archives.
 */
namespace torneTec.InstallationSetArchive
{
  internal sealed class InstalledFilter : BaseFilter
  {
    internal static IArchiveFilter Factor(IArchiveFilter parentFilter)
    {
      return new InstalledFilter(parentFilter);
    }

    private InstalledFilter(IArchiveFilter parentFilter) : base(parentFilter)
    {
    }

    public override bool Passed(IArchive sourceArchive)
    {
      return !(sourceArchive == null)
        && sourceArchive.IsInstalled()
        && base.Passed(sourceArchive);
    }
  }
}
