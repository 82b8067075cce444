using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.InstallationManager.Core.Utils;

using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces.Enums;

using Resources = torneTec.InstallationManager.Core.Properties.Resources;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// A view model encapsulating a torneTec installation product (<see cref="Product"/>).
    /// </summary>
    public class ProductViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Parent view model; only its EncryptedArchivesRequired flag is read here.
        /// </summary>
        private readonly InstallationViewModel installationViewModel;
        private readonly Product wrappedItem;
        /// <summary>
        /// Both collections are created once and only filled in the constructor, so bound views
        /// keep the same instances for the object's lifetime.
        /// </summary>
        private ObservableCollection<ProductExtensionViewModel> productExtensions = new ObservableCollection<ProductExtensionViewModel>();
        private ObservableCollection<Tuple<string, string>> keyValuePairs = new ObservableCollection<Tuple<string, string>>();

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="installationViewModel">The parent installation view model.</param>
        /// <param name="product">The product to be encapsulated.</param>
        internal ProductViewModel(InstallationViewModel installationViewModel, Product product)
        {
            this.installationViewModel = installationViewModel;
            wrappedItem = product;
            // This local list shadows the field. Extension view models and their rows are
            // collected first and then appended to the fields, one call per collection.
            List<ProductExtensionViewModel> productExtensions = new List<ProductExtensionViewModel>();
            var allPairs = new List<Tuple<string, string>>();
            foreach (ProductExtension productExtension in wrappedItem.ProductExtensions)
            {
                ProductExtensionViewModel productExtensionViewModel = new ProductExtensionViewModel(productExtension);
                productExtensions.Add(productExtensionViewModel);
                // One row per extension, keyed by its kind plus a colon: kind "X" with version
                // "1.0" gives ("X:", "1.0"). Rows keep the order of the product's extensions.
                allPairs.Add(
                    new Tuple<string, string>(
                        productExtensionViewModel.Kind + ":",
                        productExtensionViewModel.Version));
            }
            keyValuePairs.AddRange(allPairs);
            this.productExtensions.AddRange(productExtensions);
        }

        #region Public properties

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return wrappedItem.DisplayName;
            }
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        public string Version
        {
            get
            {
                // Built from the product on every read; not cached.
                return wrappedItem.CreateVersionString();
            }
        }

        /// <summary>
        /// Gets the list of product extension view models.
        /// </summary>
        public ObservableCollection<ProductExtensionViewModel> ProductExtensions
        {
            get
            {
                return productExtensions;
            }
        }

        /// <summary>
        /// Gets the list of product extension display properties.
        /// </summary>
        public ObservableCollection<Tuple<string, string>> KeyValuePairs
        {
            get
            {
                return keyValuePairs;
            }
        }

        /// <summary>
        /// Checks whether this product belongs to an installation with encrypted installation archives.
        /// </summary>
        public bool InstalltionHasEncryptedArchives
        {
            get
            {
                // This reflects the whole installation, not this product, so it can be true while
                // HasEncryptedArchives is false.
                return installationViewModel.EncryptedArchivesRequired;
            }
        }

        /// <summary>
        /// Checks whether this product has encrypted installation archives.
        /// </summary>
        public bool HasEncryptedArchives
        {
            get
            {
                // An empty list means the product has no encrypted parts; the state checks below
                // treat that case specially.
                return wrappedItem.EncryptedArchives.Count > 0;
            }
        }

        /// <summary>
        /// Gets a user info for the encrypted archive state.
        /// </summary>
        public string EncryptedArchivesStateInfo
        {
            get
            {
                // Order matters here. EncryptedArchivesStateInstalledOnly is true for an empty
                // list, so the empty case must come first. Otherwise a product without encrypted
                // parts would report that none are decrypted.
                if (!HasEncryptedArchives)
                    return Resources.ProductViewModel_EncryptedArchivesStateInfo_ProductHasNoEncryptedParts;

                // This case and the installed-only case exclude each other, since installed-only
                // requires every item to be installed.
                if (EncryptedArchivesStateMissingInstalledItems)
                    return Resources.ProductViewModel_EncryptedArchivesStateInfo_SomeExpectedItemsAreNotInstalled;

                if (EncryptedArchivesStateInstalledOnly)
                    return Resources.ProductViewModel_EncryptedArchivesStateInfo_NoItemDecrypted;

                if (EncryptedArchivesStateInSync)
                    return Resources.ProductViewModel_EncryptedArchivesStateInfo_AllItemsDecrypted_;

                return Resources.ProductViewModel_EncryptedArchivesStateInfo_SomeItemsAreOutOfDateOrNotYetDecrypted;
            }
        }

        /// <summary>
        /// Checks whether all encrypted installation archives are installed and decrypted.
        /// </summary>
        public bool EncryptedArchivesStateInSync
        {
            get
            {
                if (!HasEncryptedArchives)
                    return true;

                // HasFlag with a combined value is true only if all three bits are set. Each item
                // must be installed, match its archive and be unchanged since unlock.
                foreach (EncryptedArchive item in wrappedItem.EncryptedArchives)
                    if (!item.State.HasFlag(EncryptedArchiveState.Installed | EncryptedArchiveState.SameAsArchive | EncryptedArchiveState.UnchangedSinceUnlock))
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Checks whether all encrypted installation archives are installed, but zero are decrypted.
        /// </summary>
        public bool EncryptedArchivesStateInstalledOnly
        {
            get
            {
                // Vacuously true for an empty list. Any item lacking Installed, or already having
                // SameAsArchive, makes this false.
                foreach (EncryptedArchive item in wrappedItem.EncryptedArchives)
                    if (!item.State.HasFlag(EncryptedArchiveState.Installed) || item.State.HasFlag(EncryptedArchiveState.SameAsArchive))
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Checks whether some of the installation extensions are no longer installed.
        /// </summary>
        public bool EncryptedArchivesStateMissingInstalledItems
        {
            get
            {
                // False for an empty list; one uninstalled item is enough to return true.
                foreach (EncryptedArchive item in wrappedItem.EncryptedArchives)
                    if (!item.State.HasFlag(EncryptedArchiveState.Installed))
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Allow product run only if all required encrypted parts are in sync with installed product parts.
        /// </summary>
        public bool EncryptedArchivesStateAllowsStart
        {
            get
            {
                // Only items marked RequiredToStart are checked, with the same three-flag rule as
                // EncryptedArchivesStateInSync. An empty list, or one with no required items,
                // allows a start.
                foreach (EncryptedArchive item in wrappedItem.EncryptedArchives)
                    if (item.RequiredToStart && !item.State.HasFlag(EncryptedArchiveState.Installed | EncryptedArchiveState.SameAsArchive | EncryptedArchiveState.UnchangedSinceUnlock))
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Gets a user info that a product run is not allowed at the moment.
        /// </summary>
        public string EncryptedArchivesStateAllowsStartInfo
        {
            get
            {
                // The bool is inserted into the format string, giving text such as "Is the product
                // allowed to start: True."
                return string.Format(Resources.ProductViewModel_EncryptedArchivesStateAllowsStartInfo_AllowedToStart, EncryptedArchivesStateAllowsStart);
            }
        }

        /// <summary>
        /// Gets the encrypted archive state tooltip.
        /// </summary>
        public string EncryptedArchivesStateToolTip
        {
            get
            {
                // Same case order as EncryptedArchivesStateInfo, so info and tooltip describe the
                // same state. Every case except "no encrypted parts" and "in sync" appends whether
                // the product may still start.
                if (!HasEncryptedArchives)
                {
                    return Resources.ProductViewModel_EncryptedArchivesStateToolTip_ProductHasNoEncryptedParts;
                }
                else if (EncryptedArchivesStateMissingInstalledItems)
                {
                    string result = Resources.ProductViewModel_EncryptedArchivesStateToolTip_SomeExpectedEncryptedPartsNotInstalled;
                    if (EncryptedArchivesStateAllowsStart)
                        return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ButThisDoesNotForbidAProductStart;
                    else
                        return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ThisForbidsAProductStart;
                }
                else if (EncryptedArchivesStateInstalledOnly)
                {
                    string result = Resources.ProductViewModel_EncryptedArchivesStateToolTip_NoEncryptedPartsDecrypted;
                    if (EncryptedArchivesStateAllowsStart)
                        return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ButThisDoesNotForbidAProductStart;
                    else
                        return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ThisForbidsAProductStart;
                }
                else
                {
                    // At this point every item is installed and at least one has SameAsArchive. In
                    // sync still needs all three flags on every item.
                    if (EncryptedArchivesStateInSync)
                        return Resources.ProductViewModel_EncryptedArchivesStateToolTip_AllEncryptedPartsInSync;
                    else
                    {
                        string result = Resources.ProductViewModel_EncryptedArchivesStateToolTip_SomeEncryptedPartsOutOfDate;
                        if (EncryptedArchivesStateAllowsStart)
                            return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ButThisDoesNotForbidAProductStart;
                        else
                            return result + Resources.ProductViewModel_EncryptedArchivesStateToolTip_ThisForbidsAProductStart;
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// INotifyPropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// "Raises" the <see cref="PropertyChanged"/> event (if required).
        /// </summary>
        /// <param name="propertyName">Name of property which value has changed.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When omitted, the name comes from CallerMemberName; with no subscribers nothing
            // happens.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
