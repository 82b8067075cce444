/*
 * Matches an archive's Name against a pattern in which a leading or trailing asterisk, or both,
 * selects a starts-with, ends-with, contains or exact comparison, then hands matching archives on
 * to the parent filter chain. The constructor strips the asterisks once and records the comparison
 * kind, so Passed runs only one case-sensitive string test per archive.
 */
namespace torneTec.InstallationSetArchive
{
  using System;

  internal sealed class ArchiveContainsNameFilter : BaseFilter
  {
    private const char wildcard = '*';

    /// <summary>
    /// Stays empty when the pattern is null or whitespace; the variant then keeps its default
    /// Start, and StartsWith with an empty string matches every name, so only the parent chain
    /// decides.
    /// </summary>
    private readonly string nameFilter = string.Empty;

    private readonly FilterVariant currentFilterVariant;

    internal static IArchiveFilter Factor(string archiveNamePart, IArchiveFilter parentFilter)
    {
      return new ArchiveContainsNameFilter(archiveNamePart, parentFilter);
    }

    private ArchiveContainsNameFilter(string nameFilter, IArchiveFilter parentFilter) : base(parentFilter)
    {
      if (!string.IsNullOrWhiteSpace(nameFilter))
      {
        if (nameFilter[0] == wildcard && nameFilter[nameFilter.Length - 1] == wildcard)
        {
          // Math.Max covers a lone "*": length 1 gives Substring(1, 0), an empty Contain pattern
          // that matches any name; "*Setup*" gives "Setup".
          this.nameFilter = nameFilter.Substring(1, Math.Max(nameFilter.Length - 2, 0));
          this.currentFilterVariant = FilterVariant.Contain;
        }
        else if (nameFilter[0] == wildcard)
        {
          this.nameFilter = nameFilter.Substring(1);
          this.currentFilterVariant = FilterVariant.End;
        }
        else if (nameFilter[nameFilter.Length - 1] == wildcard)
        {
          this.nameFilter = nameFilter.Substring(0, nameFilter.Length - 1);
          this.currentFilterVariant = FilterVariant.Start;
        }
        else
        {
          this.nameFilter = nameFilter;
          this.currentFilterVariant = FilterVariant.Equal;
        }
      }
    }

    public override bool Passed(IArchive sourceArchive)
    {
      bool fitFilter = false;
      switch (this.currentFilterVariant)
      {
        case FilterVariant.Start:
        {
          fitFilter = sourceArchive.Name.StartsWith(this.nameFilter);
        }

        break;
        case FilterVariant.Contain:
        {
          fitFilter = sourceArchive.Name.Contains(this.nameFilter);
        }

        break;
        case FilterVariant.End:
        {
          fitFilter = sourceArchive.Name.EndsWith(this.nameFilter);
        }

        break;
        case FilterVariant.Equal:
        {
          fitFilter = sourceArchive.Name.Equals(this.nameFilter);
        }

        break;
      }

      if (fitFilter)
      {
        fitFilter = base.Passed(sourceArchive);
      }

      return fitFilter;
    }

    private enum FilterVariant
    {
      Start,

      Contain,

      End,

      Equal
    }
  }
}
