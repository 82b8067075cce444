/*
 * Inverse of the extracted check: passes non-null archives whose ExtractionState does not report
 * IsExtracted, then defers to the parent chain, which is not consulted once an earlier test fails.
 */
namespace torneTec.InstallationSetArchive
{
  internal sealed class NotExtractedArchiveFilter : BaseFilter
  {
    internal static IArchiveFilter Factor(IArchiveFilter parentFilter)
    {
      return new NotExtractedArchiveFilter(parentFilter);
    }

    private NotExtractedArchiveFilter(IArchiveFilter parentFilter) : base(parentFilter)
    {
    }

    public override bool Passed(IArchive sourceArchive)
    {
      return !(sourceArchive == null)
        && !sourceArchive.ExtractionState.IsExtracted()
        && base.Passed(sourceArchive);
    }
  }
}
