/*
 * Runs a WPF wizard for borrowing licenses. It lists borrowable license entries from local and LAN
 * containers and lets the user select, check, group and sort them. It then asks for a borrow
 * period, offers local target containers whose activation id matches the checked licenses, and
 * hands the work to a background borrow operation. Prism asks ConfirmNavigationRequest before each
 * page change; it validates the checked licenses and reads the period on the way to the
 * target-container page, and on the way to the finish page it starts the borrow instead of
 * navigating. PropertyChanged events from the shared LicenseContainers singleton rebuild the inner
 * observable collections, which the grids see through lazily created ListCollectionView wrappers.
 * BorrowLicensesCompleted records success or failure, sets Finished and executes the parent's next
 * command; from then on container refreshes no longer rebuild the lists.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Licensing.Views;
using torneTec.InstallationManager.Types;
using torneTec.InstallationManager.Views;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Prism.Commands;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// Implementing IConfirmNavigationRequest lets this view model approve, block or replace every
    /// Prism navigation request that carries it as the "ViewModel" parameter.
    /// </summary>
    public sealed class LicenseBorrowingViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        /// <summary>
        /// Lazily created view over _innerBorrowableLicenseCollection; code reads it through
        /// BorrowableLicenses so the view exists before grouping or sorting is applied.
        /// </summary>
        private ListCollectionView _borrowableLicenses = null;
        /// <summary>
        /// Property name the license view is grouped by, or "None" for no grouping; set by the
        /// CurrentGrouping setter and by LoadSettings.
        /// </summary>
        private string _currentGrouping;
        /// <summary>
        /// Property name of the last column sort that is not the grouping property; stays null
        /// until LoadSettings finds a saved name or the user sorts a column.
        /// </summary>
        private string _currentSorting;
        private ListCollectionView _borrowedLicenses = null;
        /// <summary>
        /// Backing field of TargetContainer; the setter keeps the IsSelected flag of the old and
        /// new containers in step with this field.
        /// </summary>
        private ContainerViewModel _targetContainer = null;
        private readonly ICollectionView _containers = null;
        /// <summary>
        /// Activation id shared by all checked licenses; CollectContainers keeps only local
        /// containers whose ActId equals it.
        /// </summary>
        private string _targetActId;
        private ListCollectionView _newBorrowedLicenses = null;
        /// <summary>
        /// Serial returned by the last successful container creation. SelectCreatedContainer uses
        /// it after each re-collection to make that container the target again; an empty string
        /// means nothing was created.
        /// </summary>
        private string _serialOfCreatedCmContainer = string.Empty;
        private bool _showBorrowedItems = false;

        /// <summary>
        /// The four inner collections are readonly and only cleared and refilled, never replaced,
        /// so the ListCollectionViews built over them stay attached for the lifetime of this view
        /// model.
        /// </summary>
        private readonly ObservableCollection<LicenseViewModel> _innerBorrowableLicenseCollection = new ObservableCollection<LicenseViewModel>();
        private readonly ObservableCollection<BorrowedLicenseViewModel> _innerBorrowedLicensesCollection = new ObservableCollection<BorrowedLicenseViewModel>();
        private readonly ObservableCollection<ContainerViewModel> _innerContainerCollection = new ObservableCollection<ContainerViewModel>();
        /// <summary>
        /// Results shown on the finish page; rebuilt in BorrowLicensesCompleted and cleared by
        /// Reset.
        /// </summary>
        private readonly ObservableCollection<BorrowedLicenseViewModel> _innerNewBorrowedLicenses = new ObservableCollection<BorrowedLicenseViewModel>();

        /// <summary>
        /// Snapshot of the checked licenses, taken when the user confirms the borrow period; the
        /// borrow call and the success check both use this list, so checking or unchecking rows
        /// afterwards does not change what is borrowed.
        /// </summary>
        private readonly List<LicenseViewModel> _licensesToBeBorrowed = new List<LicenseViewModel>();

        /// <summary>
        /// Edited through the modal dialog opened by ConfigureLicenseVisibility.
        /// </summary>
        public BorrowLicenseVisisbilityViewModel LicenseVisibility { get; } = new BorrowLicenseVisisbilityViewModel();

        #region Construction

        public LicenseBorrowingViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            // "None" means no grouping; every other entry is used as a property path for
            // PropertyGroupDescription, so it has to name a property reachable from
            // LicenseViewModel.
            SupportedGroupings = new List<string> { "None", "Name", "Accessibility", "CmContainer", "CmContainerName", "CmContainerType", "Location", "ServerAddress", "ServerName" };
            _currentGrouping = "None";

            // Commands built with ObservesCanExecute re-query CanExecute only when the observed
            // property raises PropertyChanged, which is why IsAnyLicenseSelected and
            // IsAnyLicenseAvailable are raised explicitly elsewhere.
            RescanCommand = new DelegateCommand(RescanContainers);
            ConfigureLicenseVisibilityCommand = new DelegateCommand(ConfigureLicenseVisibility);
            SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(ConfigureSorting);
            UpdateLicenseSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(UpdateLicensesSelection);
            CreateCmActContainerCommand = new DelegateCommand(CreateCmActContainer);
            UpdateFirmwareCommand = new DelegateCommand(UpdateFirmware);
            FlashLedCommand = new DelegateCommand(FlashContainerLed);
            ToggleSelectedLicensesCommand = new DelegateCommand(ToggleSelectedLicenses).ObservesCanExecute(o => IsAnyLicenseSelected);
            ChooseTargetContainerTypeCommand = new DelegateCommand(ChooseTargetContainerType);
            CheckAllLicensesCommand = new DelegateCommand(CheckAllLicenses).ObservesCanExecute(o => IsAnyLicenseAvailable);
            UncheckAllLicensesCommand = new DelegateCommand(UncheckAllLicenses).ObservesCanExecute(o => IsAnyLicenseAvailable);

            // Every add, remove or clear on the license list raises IsAnyLicenseAvailable again,
            // so the check-all and uncheck-all commands enable and disable together with the list.
            _innerBorrowableLicenseCollection.CollectionChanged += (sender, args) => { OnPropertyChanged(nameof(IsAnyLicenseAvailable)); };

            // Any property change on the shared registry re-collects containers and licenses; the
            // subscription has to exist before OnNavigatedTo triggers the first refresh.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersOnPropertyChanged;
            _containers = new ListCollectionView(_innerContainerCollection);

            // Runs last so that SupportedGroupings and _currentGrouping are set before saved
            // settings are applied; the first read of BorrowableLicenses inside it creates the
            // view.
            LoadSettings();
        }

        #endregion //Construction

        #region Overrides
        public override string DisplayNameFinish
        {
            get
            {
                // The finish-page title follows Failed, which BorrowLicensesCompleted sets once
                // the borrow has finished.
                if (Failed)
                {
                    return Resources.LicenseBorrowingViewModel_DisplayNameFinish_LicenseBorrowingFailed;
                }
                else
                {
                    return Resources.LicenseBorrowingViewModel_DisplayNameFinish_LicenseBorrowingSucceeded;
                }
            }
        }
        #endregion

        #region Public properties

        public string DisplayNameBorrowableLicenses => Resources.LicenseBorrowingViewModel_DisplayNameBorrowableLicenses;

        public string LongDescriptionBorrowableLicenses => Resources.LicenseBorrowingViewModel_LongDescriptionBorrowableLicenses;

        public bool ShowResultOverviewLabel => true;
        public string ResultOverviewLabel => Resources.LicenseBorrowingViewModel_ResultOverviewLabel;

        public string LongDescriptionBorrowedLicenses => Resources.LicenseBorrowingViewModel_LongDescriptionBorrowedLicenses;

        /// <summary>
        /// Recomputed from the flags on every access, so each read returns a new list in list
        /// order; IsSelected mirrors the grid selection through UpdateLicensesSelection, while
        /// IsChecked follows the check boxes.
        /// </summary>
        public List<LicenseViewModel> SelectedLicenses => _innerBorrowableLicenseCollection.Where(license => license.IsSelected).ToList();

        public List<LicenseViewModel> CheckedLicenses => _innerBorrowableLicenseCollection.Where(license => license.IsChecked).ToList();

        public ICollectionView BorrowableLicenses
        {
            get
            {
                if (_borrowableLicenses == null)
                {
                    // Moving to null right after creation leaves no row current until the user
                    // picks one.
                    _borrowableLicenses = new ListCollectionView(_innerBorrowableLicenseCollection);
                    _borrowableLicenses.MoveCurrentTo(null);
                }

                return _borrowableLicenses;
            }
        }

        public List<string> SupportedGroupings { get; }

        /// <summary>
        /// Values that are not in SupportedGroupings are ignored with no change notification. A
        /// valid value regroups the view and reapplies the current column sort without toggling it,
        /// and that sort path also saves the settings.
        /// </summary>
        public string CurrentGrouping
        {
            get => _currentGrouping;
            set
            {
                if (SupportedGroupings.Contains(value))
                {
                    _currentGrouping = value;
                    ConfigureGrouping(value);
                    ConfigureSorting(_currentSorting, false);
                    OnPropertyChanged(nameof(CurrentGrouping));
                }
            }
        }

        /// <summary>
        /// Product codes that AddLicenses leaves out of the borrowable list.
        /// </summary>
        private List<uint> HiddenProductCodes => Licenses.HiddenProductCodes;

        public ICommand RescanCommand { get; }

        public bool IsAnyLicenseAvailable => _innerBorrowableLicenseCollection.Count > 0;

        public bool IsAnyLicenseSelected => SelectedLicenses.Count > 0;

        public ICommand ConfigureLicenseVisibilityCommand { get; }

        public ICommand SortingCommand { get; }

        public ICommand UpdateLicenseSelectionCommand { get; }

        public ICommand ToggleSelectedLicensesCommand { get; }

        public ICommand CheckAllLicensesCommand { get; }

        public ICommand UncheckAllLicensesCommand { get; }


        /// <summary>
        /// Returns the view's current item only while exactly one license is selected; with none or
        /// several selected it yields null.
        /// </summary>
        public LicenseViewModel CurrentLicense
        {
            get
            {
                if (SelectedLicenses.Count == 1)
                {
                    return BorrowableLicenses.CurrentItem as LicenseViewModel;
                }

                return null;
            }
        }

        public ICommand ChooseTargetContainerTypeCommand { get; }

        public ICollectionView BorrowedLicenses
        {
            get
            {
                if (_borrowedLicenses == null)
                {
                    _borrowedLicenses = new ListCollectionView(_innerBorrowedLicensesCollection);
                }

                return _borrowedLicenses;
            }
        }

        public ICollectionView NewBorrowedLicenses
        {
            get
            {
                if (_newBorrowedLicenses == null)
                {
                    _newBorrowedLicenses = new ListCollectionView(_innerNewBorrowedLicenses);
                }

                return _newBorrowedLicenses;
            }
        }


        public string DisplayNameChooseTargetContainer => "Select Target CmContainer";

        /// <summary>
        /// A new target clears IsSelected on the previous container and sets it on the new one, and
        /// null only clears it. Raising PropertyChanged with an empty name makes WPF re-read every
        /// bound property, including FirmwareUpdateEnabled and FlashLedEnabled.
        /// </summary>
        public ContainerViewModel TargetContainer
        {
            get => _targetContainer;
            set
            {
                if (_targetContainer != null)
                {
                    _targetContainer.IsSelected = false;
                }

                _targetContainer = value;

                if (_targetContainer != null)
                {
                    _targetContainer.IsSelected = true;
                }

                OnPropertyChanged(string.Empty);
            }
        }

        public string LongDescriptionChooseTargetContainer => Resources.LicenseBorrowingViewModel_LongDescriptionChooseTargetContainer;

        /// <summary>
        /// FileBasedProcessing is fixed to false, so ContainerBasedProcessing is always true.
        /// </summary>
        public bool ContainerBasedProcessing => !FileBasedProcessing;

        public bool FileBasedProcessing => false;

        public ICollectionView Containers => _containers;

        /// <summary>
        /// Only a real change re-collects Containers and refreshes all bindings; Reset writes
        /// _targetActId directly and so skips both.
        /// </summary>
        private string TargetActId
        {
            get => _targetActId;
            set
            {
                if (_targetActId != value)
                {
                    _targetActId = value;
                    CollectContainers();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public ICommand CreateCmActContainerCommand { get; }

        public ICommand UpdateFirmwareCommand { get; }

        /// <summary>
        /// The firmware update is offered only for a local target container that reports it needs
        /// one.
        /// </summary>
        public bool FirmwareUpdateEnabled => TargetContainer != null && TargetContainer.IsLocal && TargetContainer.FirmwareUpdateRequired;

        public bool FlashLedEnabled => Containers != null && TargetContainer is { IsLocal: true, SupportsFlashLed: true };

        public ICommand FlashLedCommand { get; }

        /// <summary>
        /// True when the checked licenses' target container types name exactly one distinct
        /// CmActId. Two licenses both on id X give one distinct id and true; ids X and Y give two
        /// and false; no checked licenses give zero and false.
        /// </summary>
        private bool TargetActIdIsUnique
        {
            get
            {
                var actIds = CheckedLicenses.Select(license => license.TargetBorrowCmContainer.CmActId);
                return actIds.Distinct().Count() == 1;
            }
        }

        public bool ShowBorrowedItems
        {
            get => _showBorrowedItems;
            set
            {
                _showBorrowedItems = value;
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// A type choice is offered only when more than one container type is common to all
        /// selected licenses.
        /// </summary>
        public bool CanChooseTargetContainerType => SupportedTargetContainerTypes.Count > 1;

        /// <summary>
        /// Builds the intersection of the container types supported by every selected license. Each
        /// TargetContainerViewModel is passed to Contains as its own equality comparer, so equality
        /// is whatever that type defines. Example: license A supports X and Y, license B supports Y
        /// and Z; the first pass collects X, Y and Z once each, and the second keeps only Y. With
        /// no selected licenses the result is empty.
        /// </summary>
        public List<TargetContainerViewModel> SupportedTargetContainerTypes
        {
            get
            {
                List<TargetContainerViewModel> targetContainerViewModels = new List<TargetContainerViewModel>(); // Collects all TCVMs of all selected licenses

                List<TargetContainerViewModel> supportedTargetContainerViewModels = new List<TargetContainerViewModel>(); // Collects all TCVMs supported by all selected licenses
                foreach (var licenseViewModel in SelectedLicenses) //Check all selected licenses
                {
                    foreach (TargetContainerViewModel targetContainerViewModel in licenseViewModel.SupportedBorrowTargetCmContainers) // check license TCVMS
                    {
                        if (!targetContainerViewModels.Contains(targetContainerViewModel, targetContainerViewModel))
                        {
                            targetContainerViewModels.Add(targetContainerViewModel);
                        }
                    }
                }

                foreach (TargetContainerViewModel targetContainerViewModel in targetContainerViewModels)
                {
                    bool allLicensesSupportThisType = true;
                    foreach (var licenseViewModel in SelectedLicenses) // iterate over all selected licenses
                    {
                        if (!licenseViewModel.SupportedBorrowTargetCmContainers.Contains(
                            targetContainerViewModel,
                            targetContainerViewModel))
                        {
                            allLicensesSupportThisType = false;
                            break;
                        }
                    }

                    if (allLicensesSupportThisType)
                    {
                        supportedTargetContainerViewModels.Add(targetContainerViewModel);
                    }
                }
                return supportedTargetContainerViewModels;
            }
        }

        #endregion

        #region Borrow Process
        /// <summary>
        /// Borrow period in seconds, taken from the period dialog in ConfirmNavigationRequest and
        /// passed to BorrowLicenses.
        /// </summary>
        private uint BorrowPeriod { get; set; }
        #endregion

        #region CmContainer handling and settings

        /// <summary>
        /// Gathers entries from five container groups in a fixed order: local Act, local dongles,
        /// local borrow containers, LAN Act, LAN dongles. An exception is logged and whatever was
        /// collected before it is still returned.
        /// </summary>
        private ObservableCollection<LicenseViewModel> CollectLicenses()
        {
            var result = new ObservableCollection<LicenseViewModel>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(CollectLicenses));

                AddLicenses(result, LicenseContainers.Instance.LocalTornetecAct);
                AddLicenses(result, LicenseContainers.Instance.LocalTornetecDongles);
                AddLicenses(result, LicenseContainers.Instance.LocalBorrowContainers);
                AddLicenses(result, LicenseContainers.Instance.LanTornetecAct);
                AddLicenses(result, LicenseContainers.Instance.LanTornetecDongles);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(CollectLicenses));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CollectLicenses));
            }

            return result;
        }

        /// <summary>
        /// Adds all licenses that are borrowable and whose product code is not hidden by the program settings to the 
        /// specified collection output.
        /// </summary>
        /// <param name="target">The target collection where the user interface-able license wrappers of borrowable 
        /// license entries are added to.</param>
        /// <param name="source">All CmContainers to be analyzed for borrowable license entries.</param>
        private void AddLicenses(ObservableCollection<LicenseViewModel> target, ObservableCollection<CmContainer> source)
        {
            // Only accessible entries whose BorrowType is Unlimited qualify. An exception stops
            // the rest of this source only, because CollectLicenses still goes on with the next
            // source.
            try
            {
                foreach (CmContainer cmContainer in source)
                {
                    foreach (CmLicenseEntry license in cmContainer.LicenseEntriesAccessibleOnly)
                    {
                        if (license.BorrowType == BorrowType.Unlimited &&
                            !HiddenProductCodes.Contains(license.ProductCode))
                        {
                            target.Add(new LicenseViewModel(license));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(AddLicenses));
            }
        }

        /// <summary>
        /// Rebuilds the group descriptions straight from _currentGrouping, without checking
        /// SupportedGroupings; "None" leaves the view ungrouped.
        /// </summary>
        private void ApplyGrouping()
        {
            try
            {
                if (BorrowableLicenses != null)
                {
                    // Clear the grouping description of the view.
                    ObservableCollection<GroupDescription> groupDescriptions = BorrowableLicenses.GroupDescriptions;
                    groupDescriptions.Clear();

                    if (_currentGrouping != "None")
                    {
                        // Apply the current grouping to the view.
                        groupDescriptions.Add(new PropertyGroupDescription(_currentGrouping));
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ApplyGrouping));
            }
        }

        /// <summary>
        /// Refills the list with fresh LicenseViewModel instances built by CollectLicenses. It then
        /// rebuilds the borrowed-items list for the selection as it now stands, refreshes every
        /// binding and reapplies grouping to the refilled view.
        /// </summary>
        private void UpdateInnerCollection()
        {
            _innerBorrowableLicenseCollection.Clear();
            _innerBorrowableLicenseCollection.AddRange(CollectLicenses());

            UpdateInnerBorrowedLicensesCollection();

            OnPropertyChanged(string.Empty);
            ApplyGrouping();
        }

        /// <summary>
        /// Skipped once Finished is set, so registry refreshes after a completed borrow leave the
        /// lists on the finish page as they are.
        /// </summary>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!Finished)
            {
                CollectContainers();
                UpdateInnerCollection();
            }
        }

        /// <summary>
        /// Empties the list at once; it is filled again only when the registry raises
        /// PropertyChanged and LicenseContainersOnPropertyChanged runs.
        /// </summary>
        private void RescanContainers()
        {
            _innerBorrowableLicenseCollection.Clear();
            LicenseContainers.Instance.RefreshAll();
        }
        #endregion

        #region Settings handling

        /// <summary>
        /// Shows the visibility options modally with LicenseVisibility as data context, so edits in
        /// the dialog go straight to that object.
        /// </summary>
        private void ConfigureLicenseVisibility()
        {
            try
            {
                var dialog = new ConfigureBooleanPropertiesDialog { DataContext = LicenseVisibility };
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureLicenseVisibility));
            }
        }


        /// <summary>
        /// The group sort description is added before the column sort, so rows are ordered by group
        /// first and by the saved column within each group. Directions are parsed ignoring case,
        /// and a missing or unparsable direction falls back to Ascending. With no saved grouping
        /// the default "None" is applied and no group sort is added.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Clearing first keeps saved sorts from stacking on top of any existing
                // description.
                BorrowableLicenses.SortDescriptions.Clear();

                var grouping = Settings.Default.LicenseBorrowingViewModel_GroupSortName;
                if (!string.IsNullOrEmpty(grouping))
                {
                    _currentGrouping = grouping;
                    ConfigureGrouping(grouping);

                    if (Enum.TryParse(Settings.Default.LicenseBorrowingViewModel_GroupSortDirection, true, out ListSortDirection sortDirection))
                    {
                        var sortDescription = new SortDescription(grouping, sortDirection);
                        BorrowableLicenses.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortDirection' found.", nameof(LoadSettings));
                        BorrowableLicenses.SortDescriptions.Add(new SortDescription(grouping, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortName' found.", nameof(LoadSettings));
                    ConfigureGrouping(CurrentGrouping);
                }

                var sortName = Settings.Default.LicenseBorrowingViewModel_SortName;
                if (!string.IsNullOrEmpty(sortName))
                {
                    _currentSorting = sortName;

                    if (Enum.TryParse(Settings.Default.LicenseBorrowingViewModel_SortDirection, true, out ListSortDirection sortDirection))
                    {
                        var sortDescription = new SortDescription(sortName, sortDirection);
                        BorrowableLicenses.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortDirection' found.", nameof(LoadSettings));
                        BorrowableLicenses.SortDescriptions.Add(new SortDescription(sortName, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortName' found.", nameof(LoadSettings));
                }


            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(LoadSettings));
            }
        }

        /// <summary>
        /// Writes the grouping name, then sorts each sort description by whether it belongs to the
        /// grouping. Example: grouping "Location" with sorts Location ascending and Name descending
        /// stores GroupSortDirection "Ascending", SortName "Name" and SortDirection "Descending".
        /// If several non-group sorts exist, the last one wins. If no description matches the
        /// grouping, as with "None", the stored group direction keeps its previous value.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Settings.Default.LicenseBorrowingViewModel_GroupSortName = CurrentGrouping;

                foreach (var sortDescription in BorrowableLicenses.SortDescriptions)
                {
                    if (sortDescription.PropertyName == CurrentGrouping)
                    {
                        Settings.Default.LicenseBorrowingViewModel_GroupSortDirection = sortDescription.Direction.ToString();
                    }
                    else
                    {
                        // If not all sortings have been cleared, there should be only one sorting besides grouping.
                        Settings.Default.LicenseBorrowingViewModel_SortName = sortDescription.PropertyName;
                        Settings.Default.LicenseBorrowingViewModel_SortDirection = sortDescription.Direction.ToString();
                    }
                }


                // Values written above stay in memory only until Save persists them.
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(SaveSettings));
            }
        }

        #endregion //Settings handling

        #region Sorting/Grouping
        /// <summary>
        /// Names outside SupportedGroupings leave the view as it is. Whether a group description is
        /// added depends on _currentGrouping, so callers set that field before calling, as
        /// CurrentGrouping and LoadSettings do.
        /// </summary>
        private void ConfigureGrouping(string grouping)
        {
            try
            {
                if (SupportedGroupings.Contains(grouping))
                {
                    // Clear the grouping description of the view.
                    ObservableCollection<GroupDescription> groupDescriptions = BorrowableLicenses.GroupDescriptions;
                    groupDescriptions.Clear();

                    if (_currentGrouping != "None")
                    {
                        // Apply the current grouping to the view.
                        groupDescriptions.Add(new PropertyGroupDescription(grouping));
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureGrouping));
            }
        }

        /// <summary>
        /// Hands the previous sort property and the grouping to the SortDescriptions extension
        /// method, which updates the view's list. A sort on the grouping property is not remembered
        /// as the column sort. Every call saves the settings, including the one made by the
        /// CurrentGrouping setter.
        /// </summary>
        private void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            try
            {
                BorrowableLicenses.SortDescriptions.ConfigureSorting(sortingProperty, allowToggle, _currentSorting, _currentGrouping);

                if (sortingProperty != _currentGrouping)
                {
                    _currentSorting = sortingProperty;
                }

                SaveSettings();

                OnPropertyChanged("Sorting");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureSorting));
            }
        }

        /// <summary>
        /// Handles the DataGrid Sorting event: the clicked column's SortMemberPath becomes the sort
        /// property, passed with allowToggle true, unlike the regrouping path.
        /// </summary>
        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                // Set the sorting for the view.
                var sortMemberPath = args.Column.SortMemberPath;
                ConfigureSorting(sortMemberPath, true);

                // Marking the event handled stops the DataGrid from applying its own sort, so the
                // view's sort descriptions stay the only source of row order.
                args.Handled = true;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureSorting));
            }
        }
        #endregion //Sorting/Grouping

        #region Update License Selection for Operation

        /// <summary>
        /// The grid reports only the rows added to and removed from its selection, so each change
        /// is copied into IsSelected on the affected LicenseViewModel; null arguments are ignored.
        /// Afterwards the borrowed-items list is rebuilt for the new selection, and the two raised
        /// properties re-evaluate the toggle command and the container-type chooser.
        /// </summary>
        private void UpdateLicensesSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                if (selectionChangedEventArgs != null)
                {
                    foreach (var item in selectionChangedEventArgs.AddedItems)
                    {
                        if (item is LicenseViewModel license)
                        {
                            license.IsSelected = true;
                        }
                    }

                    foreach (var item in selectionChangedEventArgs.RemovedItems)
                    {
                        if (item is LicenseViewModel license)
                        {
                            license.IsSelected = false;
                        }
                    }

                    UpdateInnerBorrowedLicensesCollection();

                    OnPropertyChanged(nameof(IsAnyLicenseSelected));
                    OnPropertyChanged(nameof(CanChooseTargetContainerType));
                }

            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(UpdateLicensesSelection));
            }
        }
        #endregion

        #region Update BorrowedLicenseViewModels

        /// <summary>
        /// Returns the smallest MaxBorrowPeriod among the checked licenses, in seconds. Example:
        /// limits of 86400 and 3600 give 3600, one hour. ConfirmNavigationRequest calls it only
        /// after making sure at least one license is checked, so the uint.MaxValue seed is replaced
        /// by a real limit there.
        /// </summary>
        private int GetMaximumSupportedBorrowPeriodForLicenses()
        {
            uint maximalBorrowPeriod = uint.MaxValue;

            foreach (var license in CheckedLicenses)
            {
                maximalBorrowPeriod = Math.Min(maximalBorrowPeriod, license.WrappedItem.MaxBorrowPeriod);
            }

            return (int)maximalBorrowPeriod;
        }

        /// <summary>
        /// Shows the borrowed items already held by each selected license, one after another in
        /// list order.
        /// </summary>
        private void UpdateInnerBorrowedLicensesCollection()
        {
            _innerBorrowedLicensesCollection.Clear();

            foreach (var selectedLicenseViewModel in SelectedLicenses)
            {
                _innerBorrowedLicensesCollection.AddRange(selectedLicenseViewModel.BorrowedItems);
            }

            OnPropertyChanged(nameof(BorrowedLicenses));
        }

        #endregion

        #region Target Container/Target ActId handling

        /// <summary>
        /// Offers only local containers (Act, dongles, borrow containers) whose ActId equals
        /// TargetActId; with an empty TargetActId, only containers with an empty ActId match. After
        /// refilling, SelectCreatedContainer makes a freshly created container the target again.
        /// </summary>
        private void CollectContainers()
        {
            try
            {
                _innerContainerCollection.Clear();

                // Collect all available CmContainers (only local ones).
                List<CmContainer> cmContainers = new List<CmContainer>();
                cmContainers.AddRange(LicenseContainers.Instance.LocalTornetecAct);
                cmContainers.AddRange(LicenseContainers.Instance.LocalTornetecDongles);
                cmContainers.AddRange(LicenseContainers.Instance.LocalBorrowContainers);

                var collectedContainers = new ObservableCollection<ContainerViewModel>();

                foreach (CmContainer cmContainer in cmContainers)
                {
                    // Only add containers to the list whose CmActId is the same as the ActId of the borrowable licenses.
                    if (cmContainer.ActId == TargetActId)
                    {
                        collectedContainers.Add(new ContainerViewModel(cmContainer));
                    }
                }

                _innerContainerCollection.AddRange(collectedContainers);

                SelectCreatedContainer();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CollectContainers));
            }
        }
        #endregion //Target Container/Target ActId handling

        #region Container Creation
        /// <summary>
        /// Asks for confirmation and starts the creation only when the user answers Yes and
        /// CmContainer.IsCreatableCmActContainer accepts TargetActId. The serial is cleared first,
        /// so a failed creation does not reselect an older container. The two-element argument
        /// array is exactly what CreateCmActContainerDoWork expects.
        /// </summary>
        private void CreateCmActContainer()
        {
            try
            {
                var popUpResult = UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_CreateCmActContainer_MessageBoxText,
                    Resources.LicenseBorrowingViewModel_CreateCmActContainer_MessageBoxCaption,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (popUpResult == MessageBoxResult.Yes && TargetContainerIsCreatable)
                {
                    _serialOfCreatedCmContainer = string.Empty;

                    // Only one license needed to create a CmActContainer (they all have the same ActId, so just use the first one).
                    BackgroundOperationLauncher.Instance.StartOperation("Creating new CmContainer. Please wait...", true, true, CreateCmActContainerDoWork, null, CreateCmActContainerCompleted, new object[] { TargetActId, string.Empty });
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateCmActContainer));
            }
        }

        /// <summary>
        /// A null or empty result means failure, including when the worker threw or got arguments
        /// of the wrong shape. On success the serial is stored and local containers are refreshed;
        /// the resulting registry change runs CollectContainers, which selects the new container
        /// through SelectCreatedContainer.
        /// </summary>
        private void CreateCmActContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var serial = (string)args.Result;

                if (string.IsNullOrEmpty(serial))
                {
                    UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_CreateCmActContainerFailed_MessageBoxText,
                        Resources.LicenseBorrowingViewModel_CreateCmActContainerFailed_MessageBoxCaption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                else
                {
                    _serialOfCreatedCmContainer = serial;

                    UserInteraction.ShowMessageBox(string.Format(Resources.LicenseBorrowingViewModel_CreateCmActContainerSucceeded_MessageBoxText, serial),
                        Resources.LicenseBorrowingViewModel_CreateCmActContainerSucceeded_MessageBoxCaption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);

                    LicenseContainers.Instance.Refresh(CmContainerLocation.Local);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateCmActContainerCompleted));
            }
        }

        /// <summary>
        /// Runs on the background worker and returns the new serial through args.Result. Arguments
        /// that are not a two-element array leave Result unset, which the completion handler
        /// reports as failure.
        /// </summary>
        private void CreateCmActContainerDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments && arguments.Length == 2)
                {
                    var uniqueActId = (string)(arguments[0]);
                    var product = (string)(arguments[1]);
                    var serial = CmContainer.CreateCmActContainer(uniqueActId, product);
                    args.Result = serial;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateCmActContainerDoWork));
            }
        }

        /// <summary>
        /// Does nothing while no container has been created. Otherwise it makes the container with
        /// the stored serial the target; if several match, the last one wins.
        /// </summary>
        private void SelectCreatedContainer()
        {
            if (!string.IsNullOrEmpty(_serialOfCreatedCmContainer))
            {
                foreach (var item in Containers)
                {
                    if (item is ContainerViewModel containerViewModel && containerViewModel.Serial == _serialOfCreatedCmContainer)
                    {
                        TargetContainer = containerViewModel;
                    }
                }
            }
        }

        #endregion //Container Creation

        #region Container Firmware Update/LED Blink

        /// <summary>
        /// Runs the update on the current target and then refreshes every binding, so
        /// FirmwareUpdateEnabled is read again.
        /// </summary>
        private void UpdateFirmware()
        {
            if (TargetContainer != null)
            {
                TargetContainer.PerformFirmwareUpdate();

                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// The target is copied to a local before the await, so changing the selection while the
        /// LEDs flash does not affect this call; exceptions thrown by the awaited task are caught
        /// and logged here.
        /// </summary>
        private async void FlashContainerLed()
        {
            try
            {
                var selectedContainer = TargetContainer;
                if (selectedContainer != null)
                {
                    await selectedContainer.FlashLeds();
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(FlashContainerLed));
            }
        }

        #endregion

        #region BorrowingProcedure

        /// <summary>
        /// Takes the CmActId of the first checked license's target container type when all checked
        /// licenses share one id, and an empty string otherwise. Through the TargetActId setter, a
        /// changed id re-collects Containers.
        /// </summary>
        private void UpdateTargetActId()
        {
            if (CheckedLicenses.Count > 0 && TargetActIdIsUnique && CheckedLicenses[0].TargetBorrowCmContainer != null)
            {
                TargetActId = CheckedLicenses[0].TargetBorrowCmContainer.CmActId;
            }
            else
            {
                TargetActId = string.Empty;
            }
        }

        /// <summary>
        /// Starts the borrow for the snapshot in _licensesToBeBorrowed on the chosen container with
        /// the entered period; the outcome arrives in BorrowLicensesCompleted. Only an exception
        /// thrown by the call itself sets Failed here.
        /// </summary>
        private void PerformLicenseBorrowing()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(PerformLicenseBorrowing));

                BackgroundOperations.BorrowLicenses(TargetContainer.WrappedItem,
                                                    _licensesToBeBorrowed,
                                                    BorrowPeriod,
                                                    BorrowLicensesCompleted);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(PerformLicenseBorrowing));
            }
            catch (Exception ex)
            {
                Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(PerformLicenseBorrowing));
            }
        }

        /// <summary>
        /// Expects a five-element result array whose last element maps each borrowed
        /// LicenseViewModel to its resulting license entry. Any other shape keeps
        /// allActivationsSucceeded false, so the run is reported as failed.
        /// </summary>
        private void BorrowLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var allActivationsSucceeded = false;

                if (args.Result is object[] results && results.Length == 5)
                {
                    var resultDictionary = (Dictionary<LicenseViewModel, CmLicenseEntry>)(results[4]);
                    

                    // Success requires, for every license in the snapshot, a Success call result
                    // and a non-null mapped entry that is returnable-borrowed; one license that
                    // falls short marks the whole run as failed.
                    allActivationsSucceeded = true;
                    foreach (var licenseToBeBorrowed in _licensesToBeBorrowed)
                    {
                        // Check if all activations succeeded
                        if (licenseToBeBorrowed.BorrowResult.Type != CallResultType.Success ||
                            resultDictionary[licenseToBeBorrowed] == null ||
                            !resultDictionary[licenseToBeBorrowed].IsReturnableBorrowed)
                        {
                            allActivationsSucceeded = false;
                        }
                    }

                    // One row per snapshot license: the mapped entry is attached when the
                    // dictionary has one, otherwise the row is built from the borrow info alone.
                    _innerNewBorrowedLicenses.Clear();

                    // Update _innerNewBorrowedLicenses View
                    foreach (var licenseToBeBorrowed in _licensesToBeBorrowed)
                    {
                        if (resultDictionary.TryGetValue(licenseToBeBorrowed, out CmLicenseEntry borrowedLicenseEntry))
                        {
                            _innerNewBorrowedLicenses.Add(new BorrowedLicenseViewModel(licenseToBeBorrowed,
                                licenseToBeBorrowed.WrappedItem.LatestNewBorrowInfo, borrowedLicenseEntry));
                        }
                        else
                        {
                            // No operation made -- just created the BorrowedLicenseViewModel
                            _innerNewBorrowedLicenses.Add(new BorrowedLicenseViewModel(licenseToBeBorrowed,
                                licenseToBeBorrowed.WrappedItem.LatestNewBorrowInfo));
                        }
                    }
                }


                //Result
                Result = string.Empty;
                if (!allActivationsSucceeded)
                {
                    Result = string.Format(Resources.LicenseBorrowingViewModel_BorrowLicensesFailed_ErrorOccurred,
                        TargetContainer.Serial);
                }

                // Finished is set before the next command runs, so the finish-page navigation it
                // raises passes ConfirmNavigationRequest instead of starting another borrow. Once
                // Finished is set, later registry changes no longer rebuild the lists.
                RescanContainers();
                Failed = !allActivationsSucceeded;
                Finished = true;
                OnPropertyChanged(string.Empty);

                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(BorrowLicensesCompleted));
            }
        }

        #endregion //BorrowingProcedure

        #region Checking and Unchecking Licenses
        /// <summary>
        /// Works only on selected licenses that can be borrowed. If any of them is unchecked, all
        /// of them become checked; if all are already checked, all become unchecked. Example: three
        /// selected rows with two checked become three checked, and pressing again unchecks all
        /// three. Selected rows that cannot be borrowed keep their state.
        /// </summary>
        private void ToggleSelectedLicenses()
        {
            try
            {
                var selectedBorrowableLicenses = SelectedLicenses.Where(license => license.CanBeBorrowed).ToList();


                bool toggle = selectedBorrowableLicenses.Any(licenseViewModel => licenseViewModel.IsSelected && !licenseViewModel.IsChecked);

                // If all selected licenses are checked, all licenses should be unchecked afterwards.
                bool toggle2 = selectedBorrowableLicenses.All(licenseViewModel => licenseViewModel.IsSelected && licenseViewModel.IsChecked);

                foreach (var license in selectedBorrowableLicenses)
                {
                    if (license.CanBeBorrowed)
                    {
                        license.IsChecked = toggle && !toggle2;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ToggleSelectedLicenses));
            }
        }

        /// <summary>
        /// Clears the check on every license, including ones that cannot be borrowed, while
        /// CheckAllLicenses only checks borrowable ones.
        /// </summary>
        private void UncheckAllLicenses()
        {
            try
            {

                foreach (var license in _innerBorrowableLicenseCollection)
                {
                    license.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(UncheckAllLicenses));
            }
        }

        private void CheckAllLicenses()
        {
            try
            {
                foreach (var license in _innerBorrowableLicenseCollection)
                {
                    if (license.CanBeBorrowed)
                    {
                        license.IsChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CheckAllLicenses));
            }
        }
        #endregion

        #region Target Container Type Selection
        /// <summary>
        /// The dialog lists only the types common to all selected licenses. On OK with a choice,
        /// that type becomes the borrow target of every selected license, whether or not it is
        /// checked. ShowDialog returns a nullable bool, so only an explicit true counts.
        /// </summary>
        private void ChooseTargetContainerType()
        {
            try
            {
                var dialog = new ChooseTargetContainerTypeDialog
                {
                    Owner = Application.Current.MainWindow,
                    SupportedContainerTypes = SupportedTargetContainerTypes
                };

                var result = dialog.ShowDialog();
                if (result == true)
                {
                    if (dialog.CurrentContainerType != null)
                    {
                        foreach (var selectedLicense in SelectedLicenses)
                        {
                            selectedLicense.TargetBorrowCmContainer = dialog.CurrentContainerType;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ChooseTargetContainerType));
            }
        }
        #endregion

        #region INavigationAware Members

        /// <summary>
        /// Asked by CreateCmActContainer before it starts a creation for the current TargetActId.
        /// </summary>
        public bool TargetContainerIsCreatable => CmContainer.IsCreatableCmActContainer(TargetActId);

        #endregion

        #region Common Reset Method

        /// <summary>
        /// Clears result state, the activation id, the snapshot and the result rows, then refreshes
        /// all bindings. TargetContainer, BorrowPeriod and the license lists keep their values.
        /// </summary>
        protected internal override void Reset()
        {
            Result = string.Empty;
            Failed = false;
            Finished = false;

            _targetActId = string.Empty;
            _licensesToBeBorrowed.Clear();
            _innerNewBorrowedLicenses.Clear();

            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region IConfirmNavigationRequest Members

        public bool SupportsFileBasedContainerAccess => false;

        public bool SupportsContainerAccessConfiguration => false;

        public bool LanLicenseContainerAccessSupported => true;

        /// <inheritdoc/>
        /// <remarks>
        /// The borrowing and returning scenarios depend on the visibility options (filter) and on the process level 
        /// (navigation) that the current view is on. The navigation within this scenario happens between the following 
        /// pages (in this order):
        ///     1. LicenseBorrowingChooseLicensesView
        ///     2. ChooseTargetContainerView
        ///     3. LicenseBorrowingFinishView
        /// </remarks>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // Requests whose "ViewModel" parameter is another instance are not checked and are
            // allowed at the end. An exception in any check is logged and the request is then
            // allowed as well.
            try
            {
                if (this == navigationContext.Parameters["ViewModel"])
                {
                    // On the way to the target-container page: at least one checked license and a
                    // single shared activation id are required, then the borrow period is entered.
                    if (navigationContext.Uri.OriginalString == "ChooseTargetContainerView")
                    {
                        // Ask for borrow period
                        if (CheckedLicenses.Count < 1)
                        {
                            UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_Specify_at_least_one_license_to_be_borrowed_,
                                Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_No_License_specified,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        if (!TargetActIdIsUnique) // All checked licenses must have the same ActId and thus the same Target CmContainer Type to be used in the next step.
                        {
                            UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_Not_all_licenses_have_the_same__Target_CmContainer_Type,
                                Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_No_Unique_Target_CmContainer_Type,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;

                        }

                        // Open TimeSpanDialog
                        TimeSpan maximumSupported = new TimeSpan(0, 0, 0, GetMaximumSupportedBorrowPeriodForLicenses());
                        var dialog = new EnterTimeSpanDialog(maximumSupported.Days, maximumSupported.Hours, maximumSupported.Minutes)
                        {
                            Owner = Application.Current.MainWindow
                        };

                        var result = dialog.ShowDialog();
                        if (result == true)
                        {
                            // Check for overshoot
                            if (maximumSupported < dialog.OverallTimeSpan)
                            {
                                var popUpAnswer = UserInteraction.ShowMessageBox(
                                    Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_EnteredBorrowPeriodExceedsMaximum,
                                    Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_BorrowPeriodTooLong,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Exclamation,
                                    MessageBoxResult.OK);
                                if (popUpAnswer != MessageBoxResult.OK)
                                {
                                    continuationCallback(false);
                                    return;
                                }
                            }

                            // From here the activation id is fixed, which re-collects Containers
                            // for the next page.
                            BorrowPeriod = dialog.OverallSeconds;

                            // Get target CmActId
                            UpdateTargetActId();

                            // Borrowing operations must be started before changing to the next view as this would generate new BorrowedItemViewModels
                            _licensesToBeBorrowed.Clear();
                            // Taken as a copy, so the licenses borrowed later are exactly the ones
                            // checked at this moment.
                            _licensesToBeBorrowed.AddRange(CheckedLicenses);
                        }
                        else
                        {
                            continuationCallback(false);
                            return;
                        }

                    }
                    else if (navigationContext.Uri.OriginalString == "LicenseBorrowingFinishView" && !Finished)
                    {
                        // Check if container field is filled
                        if (TargetContainer == null)
                        {
                            UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_You_must_select_a_target_CmContainer_,
                                Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_No_Target_CmContainer_Selected,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        // Check for firmware update
                        if (TargetContainer.FirmwareUpdateRequired)
                        {
                            UserInteraction.ShowMessageBox(Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_The_selected_target_CmContainer_needs_a_firmware_update_before_you_can_borrow_licenses_on_it_,
                                Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_Firmware_Update_Required,
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                            continuationCallback(false);
                            return;
                        }

                        // Open last info dialog to ask for the user's okay
                        var dialogText = string.Format(Resources.LicenseBorrowingViewModel_ConfirmNavigationRequest_Do_you_really_want_to_borrow__0__license_s__on_the_selected_CmContainer__, _licensesToBeBorrowed.Count);
                        // The count shown comes from the snapshot taken when the period was
                        // entered, not from the current checks.
                        var popUp = UserInteraction.ShowMessageBox(dialogText,
                            "Borrow licenses?",
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question);

                        if (popUp != MessageBoxResult.Yes)
                        {
                            continuationCallback(false);
                            return;
                        }

                        // Start borrow operations
                        PerformLicenseBorrowing();
                        // Navigation is refused even though the borrow has started;
                        // BorrowLicensesCompleted later sets Finished and runs the next command,
                        // and that request passes because Finished is then true.
                        continuationCallback(false);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
            }

            // Reached by requests that passed every check, by requests for other view models, by
            // the finish page after Finished is set, and after a logged exception.
            continuationCallback(true);
            return;
        }
        #endregion INavigationAware Members

        #region INavigationAware Members

        /// <summary>
        /// Only the license-selection page triggers loading here.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (navigationContext.Uri.OriginalString == "LicenseBorrowingChooseLicensesView")
            {
                // Retrieve all CmContainers (also the ones on LAN!) (if not already retrieved)
                if (!LicenseContainers.Instance.LanContainersCollected)
                {
                    LicenseContainers.Instance.Refresh(CmContainerLocation.Lan);
                }
                else // Otherwise if all CmContainer were already retrieved, update the inner collections immediately
                {
                    UpdateInnerCollection();
                }
            }
        }

        #endregion
    }
}
