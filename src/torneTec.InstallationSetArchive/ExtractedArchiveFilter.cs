namespace torneTec.InstallationSetArchive
{
  internal sealed class ExtractedArchiveFilter : BaseFilter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractedArchiveFilter" /> class.
    /// </summary>
    /// <remarks>
    /// Prevents a default instance of the <see cref="ExtractedArchiveFilter">ExtractedArchiveFilter</see> class from being created.
    /// </remarks>.
    internal static IArchiveFilter Factor(IArchiveFilter parentFilter)
    {
      return new ExtractedArchiveFilter(parentFilter);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractedArchiveFilter" /> class.
    /// </summary>
    /// <param name="parentFilter">The parent filter for chaining.</param>
    private ExtractedArchiveFilter(IArchiveFilter parentFilter) : base(parentFilter)
    {
    }

    public override bool Passed(IArchive sourceArchive)
    {
      return !(sourceArchive == null)
        && sourceArchive.ExtractionState.IsExtracted()
        && base.Passed(sourceArchive);
    }
  }
}
