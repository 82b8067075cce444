/*
 * Passes archives whose ProductUniqueName exactly equals any entry of the given name list, then
 * defers to the parent chain.
 */
namespace torneTec.InstallationSetArchive
{
  using System.Collections.Generic;
  using System.Linq;

  internal sealed class ProductNamesFilter : BaseFilter
  {
    private readonly IEnumerable<string> productNames;

    internal static IArchiveFilter Factor(IEnumerable<string> productNames, IArchiveFilter parentFilter)
    {
      return new ProductNamesFilter(productNames, parentFilter);
    }

    private ProductNamesFilter(IEnumerable<string> productNames, IArchiveFilter parentFilter) : base(parentFilter)
    {
      this.productNames = productNames;
    }

    public override bool Passed(IArchive sourceArchive)
    {
      // A null list rejects every archive, and so does an empty one, since Any over no elements is
      // false.
      return !(sourceArchive == null)
        && !(this.productNames == null)
        && !(sourceArchive.ProductUniqueName == null)
        && this.productNames.Any(name => sourceArchive.ProductUniqueName.Equals(name))
        && base.Passed(sourceArchive);
    }
  }
}
