/*
 * Passes archives whose ProductUniqueName equals the given name exactly, case-sensitively, then
 * defers to the parent chain.
 */
namespace torneTec.InstallationSetArchive
{
  internal sealed class ProductNameFilter : BaseFilter
  {
    private readonly string productName;

    internal static IArchiveFilter Factor(string productName, IArchiveFilter parentFilter)
    {
      return new ProductNameFilter(productName, parentFilter);
    }

    private ProductNameFilter(string productName, IArchiveFilter parentFilter) : base(parentFilter)
    {
      this.productName = productName;
    }

    public override bool Passed(IArchive sourceArchive)
    {
      // A null filter name or a null archive name rejects the archive rather than throwing, so a
      // filter built with null passes nothing.
      return !(sourceArchive == null)
        && !(this.productName == null)
        && !(sourceArchive.ProductUniqueName == null)
        && sourceArchive.ProductUniqueName.Equals(this.productName)
        && base.Passed(sourceArchive);
    }
  }
}
