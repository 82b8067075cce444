/*
 * Creates the archive filters, each optionally wrapping a parent so that calls can be nested into
 * an AND chain. Each filter tests its own condition first and asks its parent only on success; a
 * null parent ends the chain and passes. For example, CreateProductNameFilter("A",
 * CreateExtractedFilter()) passes only extracted archives whose ProductUniqueName equals "A".
 */
namespace torneTec.InstallationSetArchive
{
  using System.Collections.Generic;

  internal static class FilterCollection
  {
    internal static IArchiveFilter CreateInstalledFilter(IArchiveFilter parentFilter = null)
    {
      return InstalledFilter.Factor(parentFilter);
    }

    internal static IArchiveFilter CreateExtractedFilter(IArchiveFilter parentFilter = null)
    {
      return ExtractedArchiveFilter.Factor(parentFilter);
    }

    internal static IArchiveFilter CreateNotExtractedFilter(IArchiveFilter parentFilter = null)
    {
      return NotExtractedArchiveFilter.Factor(parentFilter);
    }

    internal static IArchiveFilter CreateOutOfDateFilter(IArchiveFilter parentFilter = null)
    {
      return OutOfDateFilter.Factor(parentFilter);
    }

    internal static IArchiveFilter CreateProductNameFilter(string productName, IArchiveFilter parentFilter = null)
    {
      return ProductNameFilter.Factor(productName, parentFilter);
    }

    internal static IArchiveFilter CreateProductNamesFilter(IEnumerable<string> productNames, IArchiveFilter parentFilter = null)
    {
      return ProductNamesFilter.Factor(productNames, parentFilter);
    }

    /// <summary>
    /// A leading or trailing asterisk in archiveNamePart selects starts-with, ends-with or contains
    /// matching on the archive name.
    /// </summary>
    internal static IArchiveFilter CreateArchiveContainsNameFilter(string archiveNamePart, IArchiveFilter parentFilter = null)
    {
      return ArchiveContainsNameFilter.Factor(archiveNamePart, parentFilter);
    }

    internal static IArchiveFilter CreateArchiveSourcePathFilter(string sourcePath, IArchiveFilter parentFilter = null)
    {
      return ArchiveSourcePathFilter.Factor(sourcePath, parentFilter);
    }
  }
}
