using torneTec.SetupGen.MasterSetup.Base;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// View model of the products page
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class ProductsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        #region commands

        /// <summary>
        /// Gets the show products set instance command.
        /// </summary>
        /// <value>
        /// The show products set instance command.
        /// </value>
        public ICommand __ShowProductsSetInstanceCommand { get; private set; }

        /// <summary>
        /// Gets the select product set command.
        /// </summary>
        /// <value>
        /// The select product set command.
        /// </value>
        public ICommand __SelectProductSetCommand { get; private set; }

        /// <summary>
        /// Gets the select product set dependency command.
        /// </summary>
        /// <value>
        /// The select product set dependency command.
        /// </value>
        public ICommand __SelectProductSetDependencyCommand { get; private set; }

        /// <summary>
        /// Gets the select all product set command.
        /// </summary>
        /// <value>
        /// The select all product set command.
        /// </value>
        public ICommand __SelectAllProductSetCommand { get; private set; }

        /// <summary>
        /// Gets the load pre selection command.
        /// </summary>
        /// <value>
        /// The load pre selection command.
        /// </value>
        public ICommand __LoadPreSelectionCommand { get; private set; }
        #endregion
        #region properties and fields
        #region read only fields

        /// <summary>
        /// Gets the detail product title.
        /// </summary>
        /// <value>
        /// The detail product title.
        /// </value>
        public string __DetailProductTitle { get; private set; }
        #endregion
        #region additional fields controlled by set

        /// <summary>
        /// The detail product list visible field of the products page.
        /// </summary>
        private Visibility _detailProductListVisible;

        /// <summary>
        /// Gets or sets the detail product list visible.
        /// </summary>
        /// <value>
        /// The detail product list visible.
        /// </value>
        public Visibility __DetailProductListVisible
        {
            get
            {
                return this._detailProductListVisible;
            }
            set
            {
                if (this._detailProductListVisible == value)
                {
                    return;
                }
                this._detailProductListVisible = value;
                this.OnPropertyChanged("__DetailProductListVisible");
            }
        }

        /// <summary>
        /// The load preselection visibility field of the the products page.
        /// </summary>
        private Visibility _loadPreSelectionVisibility;

        /// <summary>
        /// Gets or sets the visibility of the [load pre selection] button.
        /// </summary>
        /// <value>
        /// The visibility of the [load pre selection] button.
        /// </value>
        public Visibility __LoadPreSelectionVisibility
        {
            get
            {
                return this._loadPreSelectionVisibility;
            }
            set
            {
                if (this._loadPreSelectionVisibility == value)
                {
                    return;
                }
                this._loadPreSelectionVisibility = value;
                this.OnPropertyChanged("__LoadPreSelectionVisibility");
            }
        }

        /// <summary>
        /// Gets the detail product dependency title.
        /// </summary>
        /// <value>
        /// The detail product dependency title.
        /// </value>
        public string __DetailProductDependencyTitle { get; private set; }
        
        /// <summary>
        /// Gets the detail product description title.
        /// </summary>
        /// <value>
        /// The detail product description title.
        /// </value>
        public string __DetailProductDescriptionTitle { get; private set; }
        
        /// <summary>
        /// The detail name field of the current products page.
        /// </summary>
        private string _detailName = string.Empty;

        /// <summary>
        /// Gets or sets the detail name.
        /// </summary>
        /// <value>
        /// The detail name.
        /// </value>
        public string __DetailName 
        {
            get
            {
                return this._detailName;
            }
            set
            {
                if(this._detailName == value)
                {
                    return;
                }
                this._detailName = value;
                this.OnPropertyChanged("__DetailName");
            }
        }

        /// <summary>
        /// The item text field of the the current products page.
        /// </summary>
        private string __itemText = string.Empty;

        /// <summary>
        /// Gets or sets the item text.
        /// </summary>
        /// <value>
        /// The item text.
        /// </value>
        public string __ItemText
        {
            get
            {
                return this.__itemText;
            }
            set
            {
                if (this.__itemText == value)
                {
                    return;
                }
                this.__itemText = value;
                this.OnPropertyChanged("__ItemText");
            }
        }

        /// <summary>
        /// Indicates whether a product item is selected on the the current products page.
        /// </summary>
        public bool __DetailSelected
        {
            get
            {
                return this._detailSelected;
            }
            set
            {
                if (this._detailSelected == value)
                {
                    return;
                }
                this._detailSelected = value;
                this.OnPropertyChanged("__DetailSelected");
            }
        }
        /// <summary>
        /// Indicates whether a product item is selected on the the current products page.
        /// </summary>
        private bool _detailSelected;

        /// <summary>
        /// The detail product list field of the current products page.
        /// </summary>
        private string _detailProductList = string.Empty;

        /// <summary>
        /// Gets or sets the detail product list of the current item.
        /// </summary>
        /// <value>
        /// The detail product list.
        /// </value>
        public string __DetailProductList
        {
            get
            {
                return this._detailProductList;
            }
            set
            {
                if (this._detailProductList == value)
                {
                    return;
                }
                this._detailProductList = value;
                this.OnPropertyChanged("__DetailProductList");
            }
        }

        /// <summary>
        /// The detail product dependency list field of the current products page.
        /// </summary>
        private string _detailProductDependencyList = string.Empty;

        /// <summary>
        /// Gets or sets the detail product dependency list of the current item.
        /// </summary>
        /// <value>
        /// The detail product dependency list.
        /// </value>
        public string __DetailProductDependencyList
        {
            get
            {
                return this._detailProductDependencyList;
            }
            set
            {
                if (this._detailProductDependencyList == value)
                {
                    return;
                }
                this._detailProductDependencyList = value;
                this.OnPropertyChanged("__DetailProductDependencyList");
            }
        }

        /// <summary>
        /// The detail product description field of the current products page.
        /// </summary>
        private string _detailProductDescription = string.Empty;

        /// <summary>
        /// Gets or sets the detail product description of the item.
        /// </summary>
        /// <value>
        /// The detail product description.
        /// </value>
        public string __DetailProductDescription
        {
            get
            {
                return this._detailProductDescription;
            }
            set
            {
                if (this._detailProductDescription == value)
                {
                    return;
                }
                this._detailProductDescription = value;
                this.OnPropertyChanged("__DetailProductDescription");
            }
        }

        /// <summary>
        /// The detail products image field of the current products page.
        /// </summary>
        private Uri _detailProductImage;
 
       /// <summary>
        /// Gets or sets the detail product image of the current item.
        /// </summary>
        /// <value>
        /// The detail product image.
        /// </value>
        public Uri __DetailProductImage
        {
            get
            {
                return this._detailProductImage;
            }
            set
            {
                if (this._detailProductImage == value)
                {
                    return;
                }
                this._detailProductImage = value;
                this.OnPropertyChanged("__DetailProductImage");
                // The value must be an absolute, non-null Uri. LocalPath throws for a relative
                // Uri, and a null value fails here after the change notification has already been
                // raised.
                FileInfo fileInfo = new FileInfo(value.LocalPath);
                // The image is shown only if the file exists when the Uri is assigned. Assigning
                // the same Uri again returns early, so a file created later is not picked up until
                // a different Uri is set.
                this.__DetailProductImageVisibility = fileInfo.Exists ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The detail products image visibility field of the current products page.
        /// </summary>
        private Visibility _detailProductImageVisibility = Visibility.Collapsed;

        /// <summary>
        /// Gets or sets the detail product image visibility of the item.
        /// </summary>
        /// <value>
        /// The detail product image visibility.
        /// </value>
        public Visibility __DetailProductImageVisibility 
        {
            get
            {
                return this._detailProductImageVisibility;
            }
            set
            {
                if (this._detailProductImageVisibility == value)
                {
                    return;
                }
                this._detailProductImageVisibility = value;
                this.OnPropertyChanged("__DetailProductImageVisibility");
            }
        }

        /// <summary>
        /// Gets the title selection of the current page.
        /// </summary>
        /// <value>
        /// The title selection.
        /// </value>
        public string __TitleSelection
        {
            get
            {
                // This is read straight from the dialog connector and never raises a change
                // notification. Bindings therefore only see the value the connector holds when
                // they read it.
                return DialogConnector.Obj.SelectionPageTitle;
            }
        }

        /// <summary>
        /// The products title field of the products page with rendered variables.
        /// </summary>
        private string _productsTitle;

        /// <summary>
        /// Gets the products title.
        /// </summary>
        /// <value>
        /// The products title.
        /// </value>
        public string __ProductsTitle 
        {
            get
            {
                return this._productsTitle;
            }
            private set
            {
                // The ordinal string compare skips the notification when a recomputed title is
                // identical to the current one.
                if(this._productsTitle == value)
                {
                    return;
                }
                this._productsTitle = value;
                this.OnPropertyChanged("__ProductsTitle");
            }
        }

        /// <summary>
        /// The product load link field of the products page.
        /// </summary>
        private string _productLoadLink;

        /// <summary>
        /// Gets or sets the product load link.
        /// </summary>
        /// <value>
        /// The product load link.
        /// </value>
        public string __ProductLoadLink
        {
            get
            {
                return this._productLoadLink;
            }
            set
            {
                if (this._productLoadLink == value)
                {
                    return;
                }
                this._productLoadLink = value;
                this.OnPropertyChanged("__ProductLoadLink");
            }
        }

        /// <summary>
        /// The product select all link field of the products page.
        /// </summary>
        private string _productSelectAllLink;

        /// <summary>
        /// Gets or sets the product select all link.
        /// </summary>
        /// <value>
        /// The product select all link. Values: select or revert
        /// </value>
        public string __ProductSelectAllLink
        {
            get
            {
                return this._productSelectAllLink;
            }
            set
            {
                if (this._productSelectAllLink == value)
                {
                    return;
                }
                this._productSelectAllLink = value;
                this.OnPropertyChanged("__ProductSelectAllLink");
            }
        }

        /// <summary>
        /// The product load tooltip field of the products page.
        /// </summary>
        private string _productLoadTooltip;

        /// <summary>
        /// Gets or sets the product load tooltip.
        /// </summary>
        /// <value>
        /// The product load tooltip.
        /// </value>
        public string __ProductLoadTooltip
        {
            get
            {
                return this._productLoadTooltip;
            }
            set
            {
                if (this._productLoadTooltip == value)
                {
                    return;
                }
                this._productLoadTooltip = value;
                this.OnPropertyChanged("__ProductLoadTooltip");
            }
        }

        /// <summary>
        /// The product select all tooltip of the products page.
        /// </summary>
        private string _productSelectAllTooltip;

        /// <summary>
        /// Gets or sets the product select all tooltip.
        /// </summary>
        /// <value>
        /// The product select all tooltip.
        /// </value>
        public string __ProductSelectAllTooltip
        {
            get
            {
                return this._productSelectAllTooltip;
            }
            set
            {
                if (this._productSelectAllTooltip == value)
                {
                    return;
                }
                this._productSelectAllTooltip = value;
                this.OnPropertyChanged("__ProductSelectAllTooltip");
            }
        }
        /// <summary>
        /// The detail product set restrictions visible field of the products page.
        /// </summary>
        private Visibility _detailProductSetRestrictionsVisible;

        /// <summary>
        /// Gets or sets the visibility of the detail product set restrictions.
        /// </summary>
        /// <value>
        /// The visibility of the detail product set restrictions.
        /// </value>
        public Visibility __DetailProductSetRestrictionsVisible
        {
            get
            {
                return this._detailProductSetRestrictionsVisible;
            }
            set
            {
                if (this._detailProductSetRestrictionsVisible == value)
                {
                    return;
                }
                this._detailProductSetRestrictionsVisible = value;
                this.OnPropertyChanged("__DetailProductSetRestrictionsVisible");
            }
        }

        /// <summary>
        /// The product restriction error (ps error) expanded field of the products page.
        /// </summary>
        private bool _psErrorExpanded;

        /// <summary>
        /// Gets or sets the ps error expanded.
        /// </summary>
        /// <value>
        /// The ps error expanded.
        /// </value>
        public bool __PsErrorExpanded
        {
            get
            {
                return this._psErrorExpanded;
            }
            set
            {
                if (this._psErrorExpanded == value)
                {
                    return;
                }
                this._psErrorExpanded = value;
                this.OnPropertyChanged("__PsErrorExpanded");
            }
        }

        /// <summary>
        /// The detail product set restrictions details field of the products page.
        /// </summary>
        private string _detailProductSetRestrictionsDetails;

        /// <summary>
        /// Gets or sets the detail product set restrictions details.
        /// </summary>
        /// <value>
        /// The detail product set restrictions details.
        /// </value>
        public string __DetailProductSetRestrictionsDetails
        {
            get
            {
                return this._detailProductSetRestrictionsDetails;
            }
            set
            {
                if (this._detailProductSetRestrictionsDetails == value)
                {
                    return;
                }
                this._detailProductSetRestrictionsDetails = value;
                this.OnPropertyChanged("__DetailProductSetRestrictionsDetails");
            }
        }
        /// <summary>
        /// The detail product set restrictions first comment field of the products page.
        /// </summary>
        private string _detailProductSetRestrictionsFirstComment;

        /// <summary>
        /// Gets or sets the detail product set restrictions first comment.
        /// </summary>
        /// <value>
        /// The detail product set restrictions first comment.
        /// </value>
        public string __DetailProductSetRestrictionsFirstComment
        {
            get
            {
                return this._detailProductSetRestrictionsFirstComment;
            }
            set
            {
                if (this._detailProductSetRestrictionsFirstComment == value)
                {
                    return;
                }
                this._detailProductSetRestrictionsFirstComment = value;
                this.OnPropertyChanged("__DetailProductSetRestrictionsFirstComment");
            }
        }

        /// <summary>
        /// The detail product set restrictions second comment field of the products page.
        /// </summary>
        private string _detailProductSetRestrictionsSecondComment;

        /// <summary>
        /// Gets or sets the detail product set restrictions second comment.
        /// </summary>
        /// <value>
        /// The detail product set restrictions second comment.
        /// </value>
        public string __DetailProductSetRestrictionsSecondComment
        {
            get
            {
                return this._detailProductSetRestrictionsSecondComment;
            }
            set
            {
                if (this._detailProductSetRestrictionsSecondComment == value)
                {
                    return;
                }
                this._detailProductSetRestrictionsSecondComment = value;
                this.OnPropertyChanged("__DetailProductSetRestrictionsSecondComment");
            }
        }
        #endregion
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsViewModel"/> class.
        /// </summary>
        /// <param name="listcontainer"></param>
        public ProductsViewModel(ref StackPanel listcontainer)
        {
            // All four selection commands below receive the same panel instance, so they act on
            // one shared product list.
            this.__ShowProductsSetInstanceCommand = new ShowProductsSetInstanceCommand();
            this.__SelectProductSetCommand = new SelectProductsSetCommand(listcontainer);
            this.__SelectProductSetDependencyCommand = new SelectProductSetDependencyCommand(listcontainer);
            this.__SelectAllProductSetCommand = new SelectAllProductSetsCommand(listcontainer);
            this.__LoadPreSelectionCommand = new LoadPreSelectionCommand(listcontainer);
            // The product detail title is fixed at construction and has no change notification, so
            // later edits to it would not reach the view.
            this.__DetailProductTitle = 
                Properties.Resources.TitleProducts;
            this.__DetailProductListVisible = Visibility.Visible;
            // The singular item name from the connector fills the placeholder, so the connector
            // must be set up before this view model is created.
            this.__DetailProductDependencyTitle = string.Format(Resources.DetailProductDependencyTitle, DialogConnector.Obj.ItemNameSingular);
            this.__DetailProductDescriptionTitle = string.Format(Resources.DetailProductDescriptionTitle, DialogConnector.Obj.ItemNameSingular);
            // Hidden, not Collapsed, keeps the load button's layout space reserved while it cannot
            // be seen.
            this.__LoadPreSelectionVisibility = Visibility.Hidden;
            this.__ProductLoadLink = Resources.ProductsViewModel_ProductsViewModel_load;
            this.__ProductLoadTooltip = Resources.ProductsViewModel_ProductsViewModel_Loads_a_preselection_file;
            // The restriction error section starts expanded. The equality guard means setting it
            // to true again does not raise another notification.
            this.__PsErrorExpanded = true;
        }
        #endregion
        #region methods

        /// <summary>
        /// Sets the product title and product selecti all/revert link depending of the run mode which is set.
        /// </summary>
        public void SetProductsTitle()
        {
            // The run mode's enum name is lower-cased into the title format, so UPDATE is inserted
            // as "update". Call this again whenever the run mode changes, because the title is not
            // recomputed on its own.
            this.__ProductsTitle = string.Format(Resources.ProductsTitle, DialogConnector.Obj.RunMode.ToString().ToLower());
            // Update mode sets the select-all link to "revert" and sets its tooltip here.
            // Other modes set the link to "select" and clear the tooltip.
            if (DialogConnector.Obj.RunMode == InstallStateEnum.UPDATE)
            {
                this.__ProductSelectAllLink = "revert";
                this.__ProductSelectAllTooltip = Resources.Revert_to_start_configuration;
            }
            else
            {
                // Outside update mode the details are reset with null instead, and the select-all
                // link is set to "select".
                this.__ProductSelectAllLink = "select";
                this.__ProductSelectAllTooltip = null;
                SelectProductSetDependencyCommand.SetDetails(null);
            }
        }
        #endregion
    }
}
