namespace torneTec.InstallationSetArchive
{
  internal abstract class BaseFilter : IArchiveFilter
  {
    private readonly IArchiveFilter parentFilter;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseFilter" /> class.
    /// </summary>
    /// <param name="parentFilter">The parent filter.</param>
    protected BaseFilter(IArchiveFilter parentFilter)
    {
      this.parentFilter = parentFilter;
    }

    public virtual bool Passed(IArchive sourceArchive)
    {
      return this.parentFilter?.Passed(sourceArchive) ?? true;
    }
  }
}
