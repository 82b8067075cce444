using System.Globalization;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    ///  View model class for the ProductExtension entity.
    /// </summary>
    public class ProductExtensionViewModel
    {
        private readonly ProductExtension wrappedItem;

        /// <summary>
        /// Internal constructor for ProductExtension viewModel class.
        /// </summary>
        /// <param name="productExtension">Product Extension object to power the class.</param>
        internal ProductExtensionViewModel(ProductExtension productExtension)
        {
          this.wrappedItem = productExtension;
        }

        /// <summary>
        /// Gets the display text for the kind of the product extension.
        /// </summary>
        public string Kind
        {
            get
            {
                // Any kind other than the three listed falls back to the generic "Product
                // Extension" text.
                switch (this.wrappedItem.Kind)
                {
                    case ExtensionKind.Hotfix:
                        return "Hotfix";
                    case ExtensionKind.Patch:
                        return "Patch";
                    case ExtensionKind.ServicePack:
                        return "Service Pack";
                    default:
                        return "Product Extension";
                }
            }
        }

        /// <summary>
        /// Gets the version of the product extension.
        /// </summary>
        public string Version
        {
            get
            {
                string version = this.wrappedItem.Version;
                // A SubBuildVersion of zero or less is left out. For example, Version "2.1" with
                // SubBuildVersion 3 gives "2.1 (Build 3)". InvariantCulture keeps the digits
                // independent of the user's culture.
                if (this.wrappedItem.SubBuildVersion > 0)
                {
                    version += " (Build " + this.wrappedItem.SubBuildVersion.ToString(CultureInfo.InvariantCulture) + ")";
                }

                return version;
            }
        }
    }
}
