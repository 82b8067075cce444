using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using torneTec.Common.Matlab;
using torneTec.InstallationManager.Core.Utils;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using torneTec.SessionManager.ServiceProxies;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManagerInterfaces.ServiceContracts;
using CommonServiceLocator;
using Prism.Commands;
using Timer = System.Timers.Timer;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// ViewModel of an installation/installation set.
    /// </summary>
    public sealed class InstallationViewModel : INotifyPropertyChanged, IArchiveExtractionServiceCallback
    {
        //#####################################################################
        //members

        /// <summary>
        /// Flag controlling whether decryption is necessary at all.
        /// </summary>
        static bool ignoreDecryptionState = false;

        /// <summary>
        /// The wrapped installation set.
        /// </summary>
        readonly InstallationSet installationSet;

        /// <summary>
        /// Flag storing the activation state.
        /// </summary>
        bool isActive;

        /// <summary>
        /// Flag indicating whether this ViewModel is selected in the UI.
        /// </summary>
        bool isSelected;

        /// <summary>
        /// Inner products collection.
        /// </summary>
        readonly ObservableCollection<ProductViewModel> innerProductsCollection = new ObservableCollection<ProductViewModel>();

        /// <summary>
        /// Collection of all the products.
        /// </summary>
        readonly ICollectionView products;

        /// <summary>
        /// Proxy for the ArchiveExtractionService.
        /// </summary>
        ArchiveExtractionServiceProxy archiveExtractionServiceProxy;

        /// <summary>
        /// Observable collection containing the app extensions.
        /// </summary>
        readonly ObservableCollection<AppExtensionViewModel> appExtensions = new ObservableCollection<AppExtensionViewModel>();

        /// <summary>
        /// Flag indicating whether another process is currently performing a decryption.
        /// </summary>
        bool decryptionIsRunning = false;

        /// <summary>
        /// Flag indicating whether the last decryption process failed.
        /// </summary>
        bool decryptionFailed = false;

        /// <summary>
        /// Short information about the last decryption.
        /// </summary>
        string decryptionShortResult = string.Empty;

        /// <summary>
        /// Long information about the last decryption.
        /// </summary>
        string decryptionLongResult = string.Empty;

        /// <summary>
        /// Progress information of a decryption.
        /// </summary>
        double decryptionProgressPercent;

        /// <summary>
        /// Encrypted archives of this installation.
        /// </summary>
        readonly List<EncryptedArchive> encryptedArchives;

        /// <summary>
        /// Inner collection of the Matlab integrations.
        /// </summary>
        readonly ObservableCollection<MatlabIntegrationViewModel> innerMatlabIntegrationCollection = new ObservableCollection<MatlabIntegrationViewModel>();

        /// <summary>
        /// Collection of Matlab integrations for this installation set.
        /// </summary>
        ICollectionView matlabIntegrations;

        /// <summary>
        /// Text to filter the products collection.
        /// </summary>
        string productFilterText = string.Empty;

        /// <summary>
        /// System.Version object representing the version of this installation set.
        /// </summary>
        readonly Version versionObject;

        /// <summary>
        /// Flag controlling whether only Matlab installations connectable by SLRT are shown.
        /// </summary>
        static bool showConnectableMatlabInstallationsOnly = true;

        /// <summary>
        /// Timer object for checking whether the extraction process is still alive.
        /// </summary>
        readonly Timer timer = new Timer();

        /// <summary>
        /// A Dispatcher object associated with this viewmodel instance.
        /// </summary>
        readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        //#####################################################################
        //events

        /// <summary>
        /// Implements INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Triggered when the archive extraction process has completed.
        /// </summary>
        public event EventHandler ArchiveExtractionCompleted;

        /// <summary>
        /// Triggered when the archive extraction process has been started.
        /// </summary>
        public event EventHandler ArchiveExtractionStarted;

        /// <summary>
        /// Triggered when the ShowConnectableMatlabInstallationsOnly flag has changed.
        /// </summary>
        static event EventHandler ShowConnectableMatlabInstallationsOnlyChanged;

        //#####################################################################
        //public functions

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="installationSet">the installation set to wrap.</param>
        internal InstallationViewModel(InstallationSet installationSet)
        {
            this.installationSet = installationSet;
            // The version object is computed once here; VersionObject returns this stored value.
            this.versionObject = VersionHelper.CreateVersion(this.installationSet);

            //get state
            this.isActive = this.installationSet.IsActive;
            //receive the state changes
            this.installationSet.PropertyChanged += this.InstallationSetOnPropertyChanged;

            //instance commands
            this.ActivateCommand = new DelegateCommand(this.Activate);
            this.DeactivateCommand = new DelegateCommand(this.Deactivate);
            this.RestoreCommand = new DelegateCommand(this.RestoreFactorySettings);

            //create the products
            List<ProductViewModel> products = new List<ProductViewModel>();

            // Hidden products get no view model, so neither sorting nor filtering can bring them
            // up.
            foreach (Product product in this.installationSet.Products)
            {
                if (!product.Hidden)
                {
                    products.Add(new ProductViewModel(this, product));
                }
            }

            this.innerProductsCollection.AddRange(products);

            this.products = new ListCollectionView(this.innerProductsCollection);
            // The view is sorted by DisplayName ascending. The filter applies on top of the sort
            // and is re-evaluated on each Refresh.
            this.products.SortDescriptions.Add(new SortDescription(nameof(ProductViewModel.DisplayName), ListSortDirection.Ascending));
            this.products.Filter = this.ProductFilter;

            //create the list of app extensions
            List<AppExtensionViewModel> appExtensions = new List<AppExtensionViewModel>();

            foreach (AppExtension appExtension in this.installationSet.AppExtensions)
            {
                // Hidden extensions are skipped, so HasExtensions counts only the visible ones.
                if (!appExtension.Hidden)
                {
                    appExtensions.Add(new AppExtensionViewModel(appExtension));
                }
            }

            this.appExtensions.AddRange(appExtensions);

            //create the list of encrypted archives
            //note: this step also touches the file system of all necessary (encrypted) archives
            this.encryptedArchives = this.installationSet.GetEncryptedArchives();

            //integrations
            if (this.DependsOnMatlab)
            {
                //initially collect all integrations
                this.CollectMatlabIntegrations();

                //... and collect them when Matlab installations changed or when integrations changed
                MatlabInstallationsViewModel matlabInstallationsViewModel = ServiceLocator.Current.GetInstance<MatlabInstallationsViewModel>();

                // Any property change on that view model, whatever its name, rebuilds the whole
                // list.
                matlabInstallationsViewModel.PropertyChanged += (sender, args) => this.CollectMatlabIntegrations();

                MatlabIntegrationManager integrationManager = ServiceLocator.Current.GetInstance<MatlabIntegrationManager>();

                integrationManager.PropertyChanged += this.MatlabIntegrationManagerOnPropertyChanged;
            }

            // The view is built even when DependsOnMatlab is false. It then wraps an empty
            // collection, so MatlabIntegrations is never null.
            this.matlabIntegrations = new ListCollectionView(this.innerMatlabIntegrationCollection) { Filter = this.MatlabIntegrationsFilter };

            // The flag and its event are static, so one change refreshes the integration view of
            // every instance constructed so far.
            ShowConnectableMatlabInstallationsOnlyChanged += (sender, args) => this.matlabIntegrations.Refresh();

            this.timer.Elapsed += this.TimerOnElapsed;
        }

        /// <summary>
        /// Creates Matlab integration viewmodels and fills them into <see cref="innerMatlabIntegrationCollection"/>.
        /// </summary>
        void CollectMatlabIntegrations()
        {
            // The collection is cleared before the lookup, so if the locator or the path listing
            // throws, it stays empty instead of keeping the old entries.
            this.innerMatlabIntegrationCollection.Clear();

            List<MatlabIntegrationViewModel> integrations = new List<MatlabIntegrationViewModel>();

            try
            {
                MatlabInstallationsViewModel matlabInstallationsViewModel = ServiceLocator.Current.GetInstance<MatlabInstallationsViewModel>();

                foreach (string matlabPath in matlabInstallationsViewModel.GetAllMatlabInstallationPaths())
                {
                    try
                    {
                        MatlabIntegrationViewModel matlabIntegrationViewModel = new MatlabIntegrationViewModel(this, matlabPath);

                        integrations.Add(matlabIntegrationViewModel);
                    }
                    catch (Exception exception)
                    {
                        // A failing path is logged and skipped; the remaining paths are still
                        // added.
                        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, $"Could not create a MatlabIntegrationViewModel instance for Matlab: '{matlabPath}'.", exception, nameof(this.CollectMatlabIntegrations));
                    }
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.CollectMatlabIntegrations));
            }

            // New entries are added only after the loop, from whatever was created successfully.
            this.innerMatlabIntegrationCollection.AddRange(integrations);
        }

        /// <summary>
        /// Flag controlling whether only Matlab installations connectable by SLRT are shown.
        /// </summary>
        public static bool ShowConnectableMatlabInstallationsOnly
        {
            get
            {
                return showConnectableMatlabInstallationsOnly;
            }
            set
            {
                showConnectableMatlabInstallationsOnly = value;

                // The event is raised on every set, even when the value is unchanged. The sender
                // is null because the event is static.
                ShowConnectableMatlabInstallationsOnlyChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Flag returning whether this installation depends on Matlab.
        /// </summary>
        public bool DependsOnMatlab
        {
            get
            {
                return this.WrappedItem.DependsOnMatlab();
            }
        }

        /// <summary>
        /// Collection of Matlab integrations for this installation set.
        /// </summary>
        public ICollectionView MatlabIntegrations
        {
            get
            {
                return this.matlabIntegrations;
            }
        }

        /// <summary>
        /// The wrapped installation set.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeNotNullable")]
        internal InstallationSet WrappedItem
        {
            get
            {
                return this.installationSet;
            }
        }

        /// <summary>
        /// Type of the installation.
        /// </summary>
        public string Type
        {
            get
            {
                return this.installationSet.Type.ToDisplayString();
            }
        }

        /// <summary>
        /// Gets the name of the torneTec installation set to be displayed. 
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.installationSet.DisplayName;
            }
        }

        /// <summary>
        /// Gets the current state of the torneTec installation set (active/not-active).
        /// </summary>
        public string State
        {
            get
            {
                if (!this.Active)
                {
                    return "not active";
                }

                return "active";
            }
        }

        /// <summary>
        /// Gets/returns the version of the installation set.
        /// </summary>
        public string Version
        {
            get
            {
                string version = this.installationSet.GetVersion();

                // Example: "2.1" becomes "2.1 pre-release".
                if (this.installationSet.IsPreRelease)
                {
                    version += " pre-release";
                }

                return version;
            }
        }

        /// <summary>
        /// Returns the VersionObject of the installation set or null if not possible.
        /// </summary>
        public Version VersionObject
        {
            get
            {
                return this.versionObject;
            }
        }

        /// <summary>
        /// Gets the version release of the torneTec installation set.
        /// </summary>
        public string Release
        {
            get
            {
                return this.installationSet.Release;
            }
        }


        /// <summary>
        /// Root directory of the installation set.
        /// </summary>
        public string Path
        {
            get
            {
                return this.installationSet.RootDirectory;
            }
        }

        /// <summary>
        /// Flag whether the installation set has been activated.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.isActive;
            }
            private set
            {
                this.isActive = value;
                // An empty property name tells WPF bindings that every property changed. State,
                // CanBeActivated and CanBeDeactivated are therefore re-read along with Active.
                this.OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Flag indicating whether this installation set can be activated by the current user.
        /// </summary>
        public bool CanBeActivated
        {
            get
            {
                // The && operator short-circuits, so write access is checked only for an inactive
                // set.
                return !this.Active && this.WrappedItem.HasWriteAccessForActivation(false) && this.installationSet.AllowsActivation;
            }
        }

        /// <summary>
        /// Flag indicating whether this installation set can be deactivated by the current user.
        /// </summary>
        public bool CanBeDeactivated
        {
            get
            {
                return this.Active && this.WrappedItem.HasWriteAccessForActivation(false) && this.installationSet.AllowsDeactivation;
            }
        }

        /// <summary>
        /// Flag indicating whether the installation set can be restored to factory settings or not.
        /// </summary>
        public bool CanBeRestored
        {
            get
            {
                // There is no Active check, so a restore is offered whether the set is active or
                // not.
                return this.WrappedItem.HasWriteAccessForRestore(false) && this.installationSet.CanRestoreToFactorySettings;
            }
        }

        /// <summary>
        /// Flag indicating whether this ViewModel is selected in the UI.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // The property change is raised even when the value is unchanged.
                this.isSelected = value;
                this.OnPropertyChanged(nameof(this.IsSelected));
            }
        }

        /// <summary>
        /// Activation command of an installation.
        /// </summary>
        public ICommand ActivateCommand { get; }

        /// <summary>
        /// Gets the deactivation command of the torneTec installation set.
        /// </summary>
        public ICommand DeactivateCommand { get; }

        /// <summary>
        /// Gets the Restore command of the torneTec installation.
        /// </summary>
        public ICommand RestoreCommand { get; }

        /// <summary>
        /// Gets the platform of the torneTec installation set.
        /// </summary>
        public string Platform
        {
            get
            {
                // Any other PlatformType value shows "--".
                switch (this.installationSet.PlatformType)
                {
                    case torneTec.SessionManagerInterfaces.Enums.PlatformType.X86:
                        return "32 Bit";
                    case torneTec.SessionManagerInterfaces.Enums.PlatformType.X64:
                        return "64 Bit";
                    default:
                        return "--";
                }
            }
        }

        /// <summary>
        /// Property giving access to the products.
        /// </summary>
        public ICollectionView Products
        {
            get
            {
                return this.products;
            }
        }

        /// <summary>
        /// Property returning the wrapped app extensions.
        /// </summary>
        public ObservableCollection<AppExtensionViewModel> AppExtensions
        {
            get
            {
                return this.appExtensions;
            }
        }

        /// <summary>
        /// Flag indicating whether app extensions exist.
        /// </summary>
        public bool HasExtensions
        {
            get
            {
                return this.AppExtensions.Count > 0;
            }
        }

        /// <summary>
        /// Property returning the wrapped encrypted archives.
        /// </summary>
        List<EncryptedArchive> EncryptedArchives
        {
            get
            {
                return this.encryptedArchives;
            }
        }

        /// <summary>
        /// Returns the decryption state of the installation.
        /// </summary>
        public string DecryptionState
        {
            get
            {
                return this.GetEncryptedArchivesState(false);
            }
        }

        /// <summary>
        /// Returns the decryption state of the installation with long info.
        /// </summary>
        public string DecryptionStateLongInfo
        {
            get
            {
                return this.GetEncryptedArchivesState(true);
            }
        }

        /// <summary>
        /// Flag controlling whether the decryption state shall be ignored.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToConstant.Global")]
        internal static bool IgnoreDecryptionState
        {
            get
            {
                return ignoreDecryptionState;
            }
            set
            {
                ignoreDecryptionState = value;
            }
        }

        /// <summary>
        /// Returns the number of encrypted archives.
        /// </summary>
        public int EncryptedArchivesCount
        {
            get
            {
                int count = 0;

                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        // Only archives flagged Installed are counted, not the length of the list.
                        // An exception mid-loop returns the count reached so far.
                        if (encryptedArchive.State.HasFlag(EncryptedArchiveState.Installed))
                        {
                            count++;
                        }
                    }
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.EncryptedArchivesCount));
                }

                return count;
            }
        }

        /// <summary>
        /// Returns the number of decrypted archives.
        /// </summary>
        public int DecryptedArchivesCount
        {
            get
            {
                int count = 0;

                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        // Any archive flagged Extracted is counted, regardless of Installed or
                        // version. An exception returns the partial count.
                        if (encryptedArchive.State.HasFlag(EncryptedArchiveState.Extracted))
                        {
                            count++;
                        }
                    }
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.DecryptedArchivesCount));
                }
                
                return count;
            }
        }

        /// <summary>
        /// Returns the relative conversion of decrypted and outdated versions of archives.
        /// </summary>
        public string DecryptedArchivesOutOfDateRelative
        {
            get
            {
                // Example: 2 outdated archives among 5 extracted ones gives "2/5". Each count
                // walks the archive list separately.
                return $"{this.DecryptedArchivesOutOfDateCount}/{this.DecryptedArchivesCount}";
            }
        }

        /// <summary>
        /// Returns how many archives are installed and decrypted but not up to date.
        /// </summary>
        public int DecryptedArchivesOutOfDateCount
        {
            get
            {
                int count = 0;

                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        EncryptedArchiveState state = encryptedArchive.State;

                        // Example: an archive flagged Installed and Extracted but without
                        // ComponentAndExtractedVersionEqual is counted. An archive flagged only
                        // Installed is missing rather than outdated and is not counted.
                        if (state.HasFlag(EncryptedArchiveState.Installed) &&
                            state.HasFlag(EncryptedArchiveState.Extracted) &&
                           !state.HasFlag(EncryptedArchiveState.ComponentAndExtractedVersionEqual))
                        {
                            count++;
                        }
                    }
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.DecryptedArchivesOutOfDateCount));
                }

                return count;
            }
        }

        /// <summary>
        /// Returns whether this installation set has encrypted archives to ensure its full integrity.
        /// </summary>
        public bool EncryptedArchivesRequired
        {
            get
            {
                // Every archive counts here, including those not installed.
                return this.EncryptedArchives.Count > 0;
            }
        }

        /// <summary>
        /// Returns whether the encrypted archives were successfully installed.
        /// </summary>
        public bool EncryptedArchivesInstalled
        {
            get
            {
                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        if (!encryptedArchive.State.HasFlag(EncryptedArchiveState.Installed))
                        {
                            return false;
                        }
                    }

                    // An empty list yields true because no archive can fail the check. An
                    // exception is logged and gives false.
                    return true;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.EncryptedArchivesInstalled));
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether the encrypted archives are extracted.
        /// </summary>
        public bool EncryptedArchivesExtracted
        {
            get
            {
                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        if (!encryptedArchive.State.HasFlag(EncryptedArchiveState.Extracted))
                        {
                            return false;
                        }
                    }

                    // An empty list yields true. An exception is logged and gives false.
                    return true;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.EncryptedArchivesExtracted));
                }
                
                return false;
            }
        }

        /// <summary>
        /// Returns whether the decrypted archives are out of date.
        /// </summary>
        public bool DecryptedArchivesOutOfDate
        {
            get
            {
                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        EncryptedArchiveState state = encryptedArchive.State;

                        // Same rule as DecryptedArchivesOutOfDateCount, but this stops at the
                        // first match. An empty list or an exception gives false.
                        if (state.HasFlag(EncryptedArchiveState.Installed) &&
                            state.HasFlag(EncryptedArchiveState.Extracted) &&
                           !state.HasFlag(EncryptedArchiveState.ComponentAndExtractedVersionEqual))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.DecryptedArchivesOutOfDate));
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether the decrypted archives are in sync with the expected installed archives.
        /// </summary>
        public bool DecryptedArchivesInSync
        {
            get
            {
                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        // Every archive must carry InSync, installed or not. An empty list yields
                        // true and an exception yields false.
                        if (!encryptedArchive.State.HasFlag(EncryptedArchiveState.InSync))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.DecryptedArchivesInSync));
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether the decrypted archives are in sync with the installed archives.
        /// </summary>
        public bool InstalledArchivesInSync
        {
            get
            {
                try
                {
                    foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                    {
                        // Archives without the Installed flag are skipped, so an empty list, or
                        // one holding only uninstalled archives, yields true. An exception yields
                        // false.
                        if (encryptedArchive.State.HasFlag(EncryptedArchiveState.Installed) && !encryptedArchive.State.HasFlag(EncryptedArchiveState.InSync))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.InstalledArchivesInSync));
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether a decryption can be executed at the moment.
        /// </summary>
        public bool DecryptionIsCurrentlySupported
        {
            get
            {
                // This is true when forced, or when any archive, installed or not, lacks InSync.
                // With no archives it is false unless forced.
                return IgnoreDecryptionState || !this.DecryptedArchivesInSync;
            }
        }

        /// <summary>
        /// Flag indicating whether another process is currently performing a decryption.
        /// </summary>
        public bool DecryptionIsRunning
        {
            get
            {
                return this.decryptionIsRunning;
            }
            private set
            {
                this.decryptionIsRunning = value;
                this.OnPropertyChanged(nameof(this.DecryptionIsRunning));
            }
        }

        /// <summary>
        /// Flag indicating whether the last decryption process failed.
        /// </summary>
        public bool DecryptionFailed
        {
            get
            {
                return this.decryptionFailed;
            }
            private set
            {
                this.decryptionFailed = value;
                this.OnPropertyChanged(nameof(this.DecryptionFailed));
            }
        }

        /// <summary>
        /// Contains short information about the last decryption.
        /// </summary>
        public string DecryptionShortResult
        {
            get
            {
                return this.decryptionShortResult;
            }
            private set
            {
                this.decryptionShortResult = value;
                this.OnPropertyChanged(nameof(this.DecryptionShortResult));
            }
        }

        /// <summary>
        /// Contains long information about the last decryption.
        /// </summary>
        public string DecryptionLongResult
        {
            get
            {
                return this.decryptionLongResult;
            }
            private set
            {
                this.decryptionLongResult = value;
                this.OnPropertyChanged(nameof(this.DecryptionLongResult));
            }
        }

        /// <summary>
        /// Contains the progress percentage of a decryption.
        /// </summary>
        public double DecryptionProgressPercent
        {
            get
            {
                return this.decryptionProgressPercent;
            }
            private set
            {
                this.decryptionProgressPercent = value;
                this.OnPropertyChanged(nameof(this.DecryptionProgressPercent));
            }
        }

        /// <summary>
        /// Indicates whether the decryption is currently running or not.
        /// </summary>
        public string DecryptionProgressState
        {
            get
            {
                if (this.DecryptionIsRunning)
                {
                    return "Running";
                }

                return "Not running";
            }
        }

        /// <summary>
        /// Product filter text.
        /// </summary>
        public string ProductFilterText
        {
            get
            {
                return this.productFilterText;
            }
            set
            {
                this.productFilterText = value;
                // There is no equality check, so every assignment re-runs ProductFilter over all
                // products.
                this.Products.Refresh();
            }
        }

        //#####################################################################
        //private functions

        /// <summary>
        /// Triggered when the content of MatlabIntegrationManager has changed.
        /// </summary>
        /// <param name="sender"><inheritdoc cref="PropertyChangedEventHandler"/></param>
        /// <param name="propertyChangedEventArgs"><inheritdoc cref="PropertyChangedEventHandler"/></param>
        void MatlabIntegrationManagerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only additions and removals rebuild the list; other changes on the manager are
            // ignored.
            if (propertyChangedEventArgs.PropertyName == nameof(MatlabIntegrationManager.InstallationAdded) ||
                propertyChangedEventArgs.PropertyName == nameof(MatlabIntegrationManager.InstallationRemoved))
            {
                this.CollectMatlabIntegrations();
            }
        }

        /// <summary>
        /// Filter function of the products.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool ProductFilter(object obj)
        {
            try
            {
                // Null or empty text shows every product without reading any product property.
                if (string.IsNullOrEmpty(this.ProductFilterText))
                {
                    return true;
                }

                if (obj is ProductViewModel productViewModel)
                {
                    // Matching is case-insensitive by upper-casing both sides with the current
                    // culture. Example: "dec" matches "Decryption required".
                    string filterText = this.ProductFilterText.ToUpper();

                    if (productViewModel.EncryptedArchivesStateInfo.ToUpper().Contains(filterText))
                    {
                        return true;
                    }

                    if (productViewModel.EncryptedArchivesStateAllowsStartInfo.ToUpper().Contains(filterText))
                    {
                        return true;
                    }

                    if (productViewModel.Version.ToUpper().Contains(filterText))
                    {
                        return true;
                    }

                    if (productViewModel.DisplayName.ToUpper().Contains(filterText))
                    {
                        return true;
                    }

                    // Only the values (Item2) are searched; the keys never match.
                    foreach (Tuple<string, string> keyValue in productViewModel.KeyValuePairs)
                    {
                        if (keyValue.Item2.ToUpper().Contains(filterText))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A throw, for example from a null text on the product, hides that product.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.ProductFilter));
            }
            
            return false;
        }

        /// <summary>
        /// Filter method for Matlab integrations.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        bool MatlabIntegrationsFilter(object o)
        {
            // When the flag is off, or the item is not a MatlabIntegrationViewModel, the item is
            // shown.
            if (ShowConnectableMatlabInstallationsOnly)
            {
                if (o is MatlabIntegrationViewModel integrationInstallationViewModel)
                {
                    return integrationInstallationViewModel.IsMatlabInstallationConnectable;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the state of all encrypted archives.
        /// </summary>
        /// <param name="longInfo">States wether a long sentence or short sentence is required.</param>
        /// <returns></returns>
        string GetEncryptedArchivesState(bool longInfo)
        {
            try
            {
                // The order sets the priority: missing items are reported before outdated ones.
                // With no archives, or all installed and current, the result is an empty string.
                if (!this.EncryptedArchivesInstalled)
                {
                    return longInfo ? "Some installation items are missing" : "Installation items missing";
                }

                if (this.DecryptedArchivesOutOfDate)
                {
                    return longInfo ? "Please decrypt. Probably an update has been installed." : "Decryption required";
                }

                return string.Empty;
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.GetEncryptedArchivesState));
            }
            
            return "Unknown";
        }

        /// <summary>
        /// Eventhandler for the property changed event of the installation set.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        void InstallationSetOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(InstallationSet.IsActive))
            {
                // Only IsActive is forwarded. Other changes on the set do not reach bindings
                // through this handler.
                this.Active = this.installationSet.IsActive;
            }
        }

        /// <summary>
        /// Invokes when a property of the class changed.
        /// </summary>
        /// <param name="propertyName"></param>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Restores this installation to factory settings.
        /// </summary>
        void RestoreFactorySettings()
        {
            try
            {
                // Any answer but Yes cancels before the running-program check.
                if (UserInteraction.ShowMessageBox($"Restore factory settings for '{this.DisplayName}'?", "Restore factory settings of torneTec installation?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                if (!UserInteraction.CheckForRunningPrograms())
                {
                    //no programs might be modifying the activation state
                    return;
                }

                BackgroundOperationLauncher.Instance.StartOperation($"Restoring factory settings for '{this.Path}'...", true, true, delegate(object sender, DoWorkEventArgs args)
                {
                    this.installationSet.RestoreToFactorySettings();
                }, null, delegate(object sender, RunWorkerCompletedEventArgs args)
                {
                    UserInteraction.ShowMessageBox($"Successfully restored factory settings for '{this.DisplayName}'.", "Restore succeeded", MessageBoxButton.OK);
                    // This is raised under the method name rather than a property name. Only
                    // listeners comparing against "RestoreFactorySettings" react.
                    this.OnPropertyChanged("RestoreFactorySettings");
                });
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.RestoreFactorySettings));
            }
        }

        /// <summary>
        /// Deactivates the torneTec installation.
        /// </summary>
        void Deactivate()
        {
            try
            {
                //ask the user if the answer is no end here
                if (UserInteraction.ShowMessageBox($"Deactivate '{this.DisplayName}'?", "Deactivate torneTec installation?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                if (!UserInteraction.CheckForRunningPrograms())
                {
                    //no programs might be modifying the activation state
                    return;
                }

                //otherwise deactivate and show status
                BackgroundOperationLauncher.Instance.StartOperation($"Deactivating '{this.Path}' ...", true, true, delegate(object sender, DoWorkEventArgs args)
                {
                    this.installationSet.Deactivate();
                }, null, delegate(object sender, RunWorkerCompletedEventArgs args)
                {
                    // Success is judged by Active, which changes only when the set raises an
                    // IsActive change that InstallationSetOnPropertyChanged picks up. If
                    // Deactivate returns without raising it, the failure box is shown.
                    if (!this.Active)
                    {
                        UserInteraction.ShowMessageBox($"Successfully deactivated '{this.DisplayName}'.", "Deactivation succeeded", MessageBoxButton.OK);
                    }
                    else
                    {
                        UserInteraction.ShowMessageBox($"Failed to deactivate '{this.DisplayName}'.", "Deactivation failed", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    // This is raised under the method name rather than a property name. Bindings
                    // ignore it; only listeners comparing against "Deactivate" react.
                    this.OnPropertyChanged("Deactivate");
                });
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.Deactivate));
            }
        }

        /// <summary>
        /// Activates the torneTec installation.
        /// </summary>
        void Activate()
        {
            try
            {
                //ask the user if the answer is no end here
                if (UserInteraction.ShowMessageBox($"Activate '{this.DisplayName}'?", "Activate torneTec installation?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                if (!UserInteraction.CheckForRunningPrograms())
                {
                    //no programs might be modifying the activation state
                    return;
                }

                //otherwise activate and show status
                BackgroundOperationLauncher.Instance.StartOperation($"Activating '{this.Path}' ...", true, true, delegate(object sender, DoWorkEventArgs args)
                {
                    this.installationSet.Activate();
                }, null, delegate(object sender, RunWorkerCompletedEventArgs args)
                {
                    // Same rule as in Deactivate: without an IsActive change raised by the set,
                    // Active stays false and the failure box is shown.
                    if (this.Active)
                    {
                        UserInteraction.ShowMessageBox($"Successfully activated '{this.DisplayName}'.", "Activation succeeded", MessageBoxButton.OK);
                    }
                    else
                    {
                        UserInteraction.ShowMessageBox($"Failed to activate '{this.DisplayName}'.", "Activation failed", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    // This is raised under the method name rather than a property name. Only
                    // listeners comparing against "Activate" react.
                    this.OnPropertyChanged("Activate");
                });
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.Activate));
            }
        }

        /// <summary>
        /// Activates this installation (if possible and necessary).
        /// </summary>
        internal void ActivateIfPossible()
        {
            try
            {
                // CanBeActivated already requires an inactive set, write access and
                // AllowsActivation, so an active set is left alone.
                if (this.CanBeActivated)
                {
                    this.installationSet.Activate();
                    // Unlike Activate, there is no confirmation and no running-program check, and
                    // the work runs synchronously on the calling thread. The empty name refreshes
                    // all bindings.
                    this.OnPropertyChanged(string.Empty);
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.ActivateIfPossible));
            }
        }

        /// <summary>
        /// Handles the results of the archive extraction service.
        /// </summary>
        /// <param name="success">Flag controlling whether the process succeeded or not.</param>
        /// <param name="resultSummary">Information about the results.</param>
        /// <param name="resultDetails">Details about the results.</param>
        void HandleArchiveExtractionResult(bool success, string resultSummary, string resultDetails)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.HandleArchiveExtractionResult));

                //reset proxy
                this.archiveExtractionServiceProxy = null;

                //refresh states
                this.RefreshArchivesState();

                //store results
                this.DecryptionShortResult = resultSummary;

                // The service may hand back a null or empty summary. A fallback chosen by success
                // is substituted so the UI never shows a blank result.
                if (string.IsNullOrEmpty(resultSummary))
                {
                    this.DecryptionShortResult = success ? "All items decrypted" : "Some items not decrypted";
                }

                this.DecryptionLongResult = resultDetails;

                if (string.IsNullOrEmpty(resultDetails))
                {
                    // This is evaluated after RefreshArchivesState above, so the count reflects
                    // the states read after extraction. Moving the refresh below this line would
                    // report the count from before the run.
                    this.DecryptionLongResult = success ? $"According to your licenses {this.DecryptedArchivesCount} decrypted." : "Some items could not be decrypted e.g. due to missing license(s).";
                }

                //communicate results
                this.DecryptionIsRunning = false;
                this.DecryptionFailed = !success;

                // An empty name tells WPF that every property changed, so derived values such as
                // DecryptionState, DecryptedArchivesOutOfDateRelative and DecryptionProgressState
                // are re-read. DecryptionIsRunning is cleared before ArchiveExtractionCompleted
                // fires, so a handler that starts a new run is not rejected by the already-running
                // guard.
                this.OnPropertyChanged(string.Empty);

                //trigger event
                this.ArchiveExtractionCompleted?.Invoke(this, EventArgs.Empty);

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.HandleArchiveExtractionResult));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.HandleArchiveExtractionResult));
            }
        }

        /// <summary>
        /// Triggered when the timer elapses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="elapsedEventArgs"></param>
        void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // When already on the dispatcher thread, the check runs directly.
            if (!this.dispatcher.CheckAccess())
            {
#pragma warning disable CS0618
                // System.Timers.Timer raises Elapsed on a thread-pool thread. The check is
                // therefore marshalled to the dispatcher captured when this instance was created,
                // because it reads and writes the proxy field and raises PropertyChanged for
                // bindings.
                this.dispatcher.Invoke(this.CheckExtractionProxy);
#pragma warning restore CS0618
            }
            else
            {
                this.CheckExtractionProxy();
            }
        }

        /// <summary>
        /// Checks whether the extraction service is still alive and handles it in case of not being alive.
        /// </summary>
        void CheckExtractionProxy()
        {
            //it seems that the proxies InnerChannel object was closed, i.e. the service host must have been closed
            if (this.archiveExtractionServiceProxy != null && this.archiveExtractionServiceProxy.State != CommunicationState.Opened)
            {
                // The proxy is nulled before the result handler runs, and the handler nulls it
                // again. Once it is null, later ticks pass this check without effect, so a dead
                // channel produces one result only.
                this.archiveExtractionServiceProxy = null;
                this.HandleArchiveExtractionResult(false, "Decryption failed", "Decryption failed: The started service is not ready to be used. Probably a timeout has been reached.");
                // The timer is disabled only on this path. After a normal completion it keeps
                // ticking, but each tick finds the proxy null and does nothing.
                this.timer.Enabled = false;
            }
        }

        /// <summary>
        /// Performs the extraction of all installed, encrypted archives.
        /// </summary>
        internal async Task PerformExtractionAsync()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.PerformExtractionAsync));

                //reject method call if a decryption is already running
                if (this.DecryptionIsRunning)
                {
                    // This instance holds a single proxy field and a single timer, so a second run
                    // would replace the first proxy.
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "A decryption for this installation is already running. Method does nothing.", nameof(this.PerformExtractionAsync));
                    return;
                }

                //reject method call if nothing has to be decrypted
                if (!IgnoreDecryptionState && this.InstalledArchivesInSync)
                {
                    // Unless forced, a run happens only if some installed archive lacks InSync.
                    // Archives without the Installed flag never trigger a run.
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No items need to be decrypted. Method does nothing because the property 'IgnoreDecryptionState' is false.", nameof(this.PerformExtractionAsync));
                    return;
                }

                //reject method call when decryption is currently not allowed
                if (!this.installationSet.DecryptionApiAllowsDecryption)
                {
                    // This is reported as a failure without setting DecryptionIsRunning and
                    // without raising ArchiveExtractionStarted or ArchiveExtractionCompleted. Only
                    // the result properties inform the UI.
                    this.DecryptionFailed = true;
                    this.DecryptionLongResult = "A decryption is currently not allowed for this installation, probably because another process is currently executing a decryption.";
                    this.DecryptionShortResult = "Decryption currently not allowed.";
                    return;
                }

                //flag states
                this.DecryptionIsRunning = true;
                // Results of the previous run are cleared before ArchiveExtractionStarted fires,
                // so listeners never see old result text next to the running flag.
                this.DecryptionFailed = false;
                this.DecryptionLongResult = string.Empty;
                this.DecryptionShortResult = string.Empty;
                this.DecryptionProgressPercent = 0;

                //trigger event
                this.ArchiveExtractionStarted?.Invoke(this, EventArgs.Empty);

                //create proxy on different thread to avoid deadlocks
                await Task.Run(() => this.archiveExtractionServiceProxy = new ArchiveExtractionServiceProxy(this, this.installationSet.DetermineDecryptionLogFileName()));

                // This runs after the await resumes. The proxy was given this instance as its
                // callback target, so progress and completion arrive through the
                // IArchiveExtractionServiceCallback members below. IgnoreDecryptionState is passed
                // on so a forced run also reaches the service.
                this.archiveExtractionServiceProxy.Extract(IgnoreDecryptionState, this.installationSet.RootDirectory);

                // At 10000 ms the channel state is checked every 10 seconds, so a closed service
                // is reported roughly 10 s after it stops being Opened at the latest. The timer is
                // armed only after Extract returns.
                this.timer.Interval = 10000;
                this.timer.Enabled = true;

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.PerformExtractionAsync));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.PerformExtractionAsync));

                if (this.DecryptionIsRunning)
                {
                    this.HandleArchiveExtractionResult(false, "Decryption failed", exception.Message);
                }
            }
        }

        /// <summary>
        /// Updates the states of all encrypted archives within this installation.
        /// </summary>
        internal void RefreshArchivesState()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.RefreshArchivesState));

                foreach (EncryptedArchive encryptedArchive in this.EncryptedArchives)
                {
                    // Each archive is re-read before the product view refreshes, because
                    // ProductFilter matches against the products' archive state texts.
                    encryptedArchive.Refresh(true);
                }

                //we use the application dispatcher
                //-> it is an application-wide thread and cannot be garbage collected
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    // A ListCollectionView must be refreshed on the thread that owns it. The else
                    // branch marshals when this is called from another thread.
                    this.Products.Refresh();
                }
                else
                {
#pragma warning disable CS0618
                    Application.Current.Dispatcher.Invoke(this.Products.Refresh);
#pragma warning restore CS0618
                }

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.RefreshArchivesState));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.RefreshArchivesState));
            }
        }

        //#####################################################################
        //event handlers

        /// <summary>
        /// Indicates the progress of the running extraction process.
        /// </summary>
        /// <param name="percentageProgress">The current progress of the extraction process.</param>
        void IArchiveExtractionServiceCallback.OnProgressChanged(double percentageProgress)
        {
            // The progress value is forwarded as reported, without a range check.
            this.DecryptionProgressPercent = percentageProgress;
        }

        /// <summary>
        /// Indicates an error within the running extraction process.
        /// </summary>
        /// <param name="errorSummary">An error information message.</param>
        /// <param name="errorDetails">A detailed error information message.</param>
        void IArchiveExtractionServiceCallback.OnErrorOccurred(string errorSummary, string errorDetails)
        {
            //nothing to do here
        }

        /// <summary>
        /// Indicates the completion of the extraction process.
        /// </summary>
        /// <param name="success">Flag indicating success or failure of the extraction process.</param>
        /// <param name="resultSummary">An information message.</param>
        /// <param name="resultDetails">A detailed information message.</param>
        void IArchiveExtractionServiceCallback.OnOperationCompleted(bool success, string resultSummary, string resultDetails)
        {
            // This is the normal completion path. The dead-channel path in CheckExtractionProxy
            // calls the same handler with success false.
            this.HandleArchiveExtractionResult(success, resultSummary, resultDetails);
        }
    }
}
