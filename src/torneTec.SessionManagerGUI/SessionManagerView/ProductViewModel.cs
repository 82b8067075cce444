/*
 * Keeps one shared static list of view models for the products of an installation set, each
 * wrapping a product and its extensions for display. ReInit rebuilds the list from an
 * InstallationSetInfo and Clear empties it. Since the constructor is private, ReInit is the only
 * place where entries are created.
 */
using System;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.Utils;
using System.Collections.ObjectModel;
using System.Windows;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    public class ProductViewModel
    {
        #region member
        private IProduct product = null;
        #endregion

        #region creation
        
        private ProductViewModel(IProduct product)
        {
            // Extensions is filled only here, once per product, so later changes to the product's
            // extension list are not reflected.
            Extensions = new ObservableCollection<ExtensionViewModel>();
            
            this.product = product;

            // A product without an extension list gets an empty Extensions collection rather than
            // null.
            if(product.ProductExtensions != null)
            {
                foreach (IProductExtension extension in product.ProductExtensions)
                {
                    var extViewModel = new ExtensionViewModel(this, extension);
                    Extensions.Add(extViewModel);
                }
            }
        }
        #endregion

        #region public Members
       
        private static ObservableCollection<ProductViewModel> table = new ObservableCollection<ProductViewModel>();
        public static ObservableCollection<ProductViewModel> Table
        {
            get { return table; }
        }

        public static void ReInit(InstallationSetInfo instSet)
        {
            // The list is cleared in place rather than replaced, so anything holding the Table
            // reference sees the new contents.
            table.Clear();

            foreach (IProduct p in instSet.Products)
            {
                // Hidden products are skipped. The rest keep the order in which the installation
                // set lists them.
                if (p.Hidden == false)
                {
                    table.Add(new ProductViewModel(p));
                }
            }
        }

        public static void Clear()
        {
            table.Clear();
        }

        public static bool IsEmpty
        {
            get
            {
                return table.Count == 0;
            }
        }

        public string DisplayName
        {
            get { return product.DisplayName; }
        }

        public string Version
        {
            get
            {
                return product.Version;
            }
        }

        public ObservableCollection<ExtensionViewModel> Extensions { get; private set; }

        /// <summary>
        /// Recomputed from the current count on each read.
        /// </summary>
        public bool HasExtensions
        {
            get
            {
                return Extensions.Count != 0;
            }
        }

        /// <summary>
        /// Returns Collapsed rather than Hidden, so a product without extensions takes up no layout
        /// space.
        /// </summary>
        public Visibility ShowExtensions
        {
            get 
            {
                if (Extensions.Count != 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
        #endregion

    }
}
