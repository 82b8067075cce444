/*
 * Wraps one product extension for display. It passes the issue id through and turns the
 * extension's kind and version numbers into readable labels, and the owning ProductViewModel
 * builds one per extension of its product.
 */
using System;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using System.Globalization;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    public class ExtensionViewModel
    {
        private ProductViewModel pvModel = null;
        private IProductExtension productExtension = null;

        public ExtensionViewModel(ProductViewModel pvModel, IProductExtension extension)
        {
            this.pvModel = pvModel;
            this.productExtension = extension;
        }

        public string IssueId
        {
            get { return productExtension.IssueId; }
        }

        /// <summary>
        /// Kinds not listed here fall back to the generic "Product Extension" label instead of
        /// failing.
        /// </summary>
        public string Kind
        {
            get 
            {
                switch (productExtension.Kind)
                {
                    case ExtensionKind.Hotfix: return "Hotfix";
                    case ExtensionKind.ServicePack: return "Service Pack";
                    case ExtensionKind.Patch: return "Patch";
                    default: return "Product Extension";
                }
            }
        }

        /// <summary>
        /// A sub-build of zero or less is left out, so version "2.1" with sub-build 3 gives "2.1
        /// (Build 3)". The number is formatted with the invariant culture so its digits do not
        /// depend on the user's locale.
        /// </summary>
        public string Version
        {
            get 
            {
                string retVal = productExtension.Version;
                if (productExtension.SubBuildVersion > 0)
                {
                    retVal = retVal + " (Build " + productExtension.SubBuildVersion.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                }
                return retVal;
            }
        }
    }
}
