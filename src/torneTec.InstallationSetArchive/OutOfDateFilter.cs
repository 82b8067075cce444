namespace torneTec.InstallationSetArchive
{
  internal sealed class OutOfDateFilter : BaseFilter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OutOfDateFilter" /> class.
    /// </summary>
    /// <remarks>
    /// Prevents a default instance of the <see cref="OutOfDateFilter">OutOfDateFilter</see> class from being created.
    /// </remarks>.
    internal static IArchiveFilter Factor(IArchiveFilter parentFilter)
    {
      return new OutOfDateFilter(parentFilter);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OutOfDateFilter" /> class.
    /// </summary>
    /// <param name="parentFilter">The parent filter.</param>
    private OutOfDateFilter(IArchiveFilter parentFilter) : base(parentFilter)
    {
    }

    public override bool Passed(IArchive sourceArchive)
    {
      return !(sourceArchive == null)
      && sourceArchive.IsOutOfDate()
      && base.Passed(sourceArchive);
    }
  }
}
