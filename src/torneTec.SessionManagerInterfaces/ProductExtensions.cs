using System.IO;

namespace torneTec.SessionManagerInterfaces
{
    public static class ProductExtensions
    {
        /// <summary>
        /// The folder with the product's MATLAB files: <c>Matlab</c> in its root.
        /// </summary>
        public static string GetProductMatlabIntegrationFolder(this IProduct product) => Path.Combine(product.RootDirectory, "Matlab");
    }
}
