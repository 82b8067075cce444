namespace torneTec.InstallationSetArchive
{
  using System.IO;

  internal class ArchiveSourcePathFilter : BaseFilter
  {
    private readonly string fullSourcePath;

    internal static IArchiveFilter Factor(string sourcePath, IArchiveFilter parentFilter)
    {
      return new ArchiveSourcePathFilter(sourcePath, parentFilter);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveSourcePathFilter" /> class.
    /// </summary>
    /// <param name="sourcePath">The source path.</param>
    /// <param name="parentFilter">The parent filter for chaining.</param>
    private ArchiveSourcePathFilter(string sourcePath, IArchiveFilter parentFilter) : base(parentFilter)
    {
      this.fullSourcePath = Path.GetFullPath(sourcePath);
    }

    public override bool Passed(IArchive sourceArchive)
    {
      var fullExamplePath = Path.GetFullPath(sourceArchive.ArchiveFullFilePath);
      var result = this.fullSourcePath.Equals(fullExamplePath);

      if (result)
      {
        result = base.Passed(sourceArchive);
      }

      return result;
    }
  }
}
