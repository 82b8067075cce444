/*
 * Lists returnable borrowed licenses from the local license containers, lets the user check which
 * ones to return, runs the return, and then hands control to the finish step. Whenever the
 * LicenseContainers singleton raises PropertyChanged, UpdateInnerCollection rebuilds
 * innerBorrowedLicensesCollection through CollectLicenses and AddLicenses, and then reapplies
 * grouping on the BorrowedLicenses view. Grouping and sorting are kept in currentGrouping and
 * currentSorting, applied to the view's descriptions, and saved to Settings; LoadSettings restores
 * them at construction. ConfirmNavigationRequest intercepts navigation to the finish view, asks
 * for confirmation, starts ReturnBorrowedLicenses and cancels that navigation. The completion
 * callback fills the returned collection, sets Failed and Finished, and executes the parent's
 * NextCommand, which now passes because Finished is true.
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
using Prism.Commands;
using Prism.Regions;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Types;
using torneTec.InstallationManager.Views;
using Settings = torneTec.InstallationManager.Licensing.Properties.Settings;
using MessageBox = System.Windows.MessageBox;
using Resources = torneTec.InstallationManager.Licensing.Properties.Resources;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// Implements IConfirmNavigationRequest so the navigation step to the finish view can be held
    /// back until the user confirms and the return has completed.
    /// </summary>
    public sealed class ReturnBorrowedViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        #region Fields

        /// <summary>
        /// One entry per license handled in the last return run, shown through ReturnedCollection;
        /// it is cleared by Reset and at the start of each completion.
        /// </summary>
        private readonly ObservableCollection<ReturnedBorrowedLicenseViewModel> innerReturnedCollection = 
            new ObservableCollection<ReturnedBorrowedLicenseViewModel>();

        /// <summary>
        /// Backing list of the BorrowedLicenses view; it is cleared and refilled as a whole by
        /// UpdateInnerCollection and emptied by RescanContainers.
        /// </summary>
        private readonly ObservableCollection<LicenseViewModel> innerBorrowedLicensesCollection = 
            new ObservableCollection<LicenseViewModel>();

        /// <summary>
        /// Created lazily by BorrowedLicenses; group and sort descriptions live on this view, so
        /// they survive the inner collection being cleared and refilled.
        /// </summary>
        private ListCollectionView borrowedLicenses;

        private ListCollectionView returnedCollection;

        /// <summary>
        /// When false, ReturnBorrowedLicensesCompleted ignores the completion, so Finished stays
        /// false and no result list is built.
        /// </summary>
        private bool returnLicenses = true;

        /// <summary>
        /// Either "None" or one of the other SupportedGroupings entries; the constructor sets a
        /// default, and LoadSettings assigns the stored value directly.
        /// </summary>
        private string currentGrouping;

        /// <summary>
        /// Last item sort property; ConfigureSorting never stores the grouping property here.
        /// </summary>
        private string currentSorting;

        /// <summary>
        /// Snapshot of the checked licenses taken when a return starts; the completion callback
        /// reads each license's result from this list, not from the live collection.
        /// </summary>
        private readonly List<LicenseViewModel> licensesForReturn = new List<LicenseViewModel>();

        /// <summary>
        /// Applied while collecting, not as a view filter, so changing it needs a full rebuild of
        /// the list.
        /// </summary>
        private bool showOnlyItemsWithAvailableBorrowSource = true;
        #endregion

        #region Construction

        /// <summary>
        /// The subscription happens before the refresh request, so the refreshed data can reach
        /// UpdateInnerCollection. LoadSettings runs last and replaces whatever grouping
        /// UpdateInnerCollection applied.
        /// </summary>
        public ReturnBorrowedViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            // "None" means no group description; each other entry is passed as a property name to
            // PropertyGroupDescription and SortDescription.
            this.SupportedGroupings = new List<string>
            {
                "None",
                "Name",
                "BorrowSourceCmContainer",
                "CmContainer", 
                "CmContainerName",
                "CmContainerType",
                "BorrowServerName",
                "BorrowServerAddress"
            };

            this.currentGrouping = "BorrowSourceCmContainer";

            this.UpdateLicenseSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(this.UpdateLicensesSelection);
            this.SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(this.ConfigureSorting);
            this.RescanCommand = new DelegateCommand(this.RescanContainers);

            this.ConfigureLicenseVisibilityCommand = new DelegateCommand(this.ConfigureLicenseVisibility);

            // ObservesCanExecute re-evaluates the command whenever IsAnyLicenseSelected is
            // reported as changed, which UpdateLicensesSelection does after every selection
            // change.
            this.ToggleSelectedLicensesCommand =
                new DelegateCommand(this.ToggleSelectedLicenses).ObservesCanExecute(
                    o => this.IsAnyLicenseSelected);

            this.CheckAllLicensesCommand =
                new DelegateCommand(this.CheckAllLicenses).ObservesCanExecute(o => this.IsAnyLicenseAvailable);

            this.UncheckAllLicensesCommand =
                new DelegateCommand(this.UncheckAllLicenses).ObservesCanExecute(o => this.IsAnyLicenseAvailable);

            // IsAnyLicenseAvailable is computed, so it has to be raised on every add, remove or
            // clear; this also re-evaluates the check-all and uncheck-all commands.
            this.innerBorrowedLicensesCollection.CollectionChanged += (sender, args) =>
            {
                this.OnPropertyChanged("IsAnyLicenseAvailable");
            };

            LicenseContainers.Instance.PropertyChanged += this.LicenseContainersOnPropertyChanged;

            // Before LAN containers have been collected, a local refresh is requested and the list
            // is filled later from the PropertyChanged handler; otherwise the list is filled at
            // once.
            if (!LicenseContainers.Instance.LanContainersCollected)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
            }
            else
            {
                this.UpdateInnerCollection();
            }

            this.LoadSettings();
        }
        #endregion

        public override string DisplayNameFinish
        {
            get
            {
                // The finish caption depends only on Failed, which the return completion or a
                // failed start sets.
                if (this.Failed)
                {
                    return Resources.ReturnBorrowedViewModel_DisplayNameFinish_Return_Borrowed_Licenses_Failed;
                }

                return Resources.ReturnBorrowedViewModel_DisplayNameFinish_Return_Borrowed_Licenses_Completed_;
            }
        }

        public string DisplayNameReturnableLicenses
        {
            get
            {
                return Resources.ReturnBorrowedViewModel_DisplayNameReturnableLicenses_Return_Borrowed_Licenses;
            }
        }

        public bool ShowResultOverviewLabel
        {
            get
            {
                return true;
            }
        }

        public string ResultOverviewLabel
        {
            get
            {
                return Resources.ResultOverviewLabel_State_of_your_processed_licenses;
            }
        }

        public string LongDescriptionReturnableLicenses
        {
            get
            {
                return Resources.ReturnBorrowedViewModel_LongDescriptionReturnableLicenses_Choose_the_borrowed_license_s__to_be_returned__;
            }
        }

        /// <summary>
        /// Never returns null: the first read creates the view over
        /// innerBorrowedLicensesCollection.
        /// </summary>
        public ICollectionView BorrowedLicenses
        {
            get
            {
                if (this.borrowedLicenses == null)
                {
                    this.borrowedLicenses = new ListCollectionView(this.innerBorrowedLicensesCollection);
                }

                return this.borrowedLicenses;
            }
        }

        public ICollectionView ReturnedCollection
        {
            get
            {
                if (this.returnedCollection == null)
                {
                    this.returnedCollection = new ListCollectionView(this.innerReturnedCollection);
                }
                return this.returnedCollection;
            }
        }

        public bool ReturnLicenses
        {
            get
            {
                return this.returnLicenses;
            }
            set
            {
                // Raises the notification even when the value does not change.
                this.returnLicenses = value;
                this.OnPropertyChanged("ReturnLicenses");
            }
        }

        public ICommand UpdateLicenseSelectionCommand { get; }

        public ICommand SortingCommand { get; }

        /// <summary>
        /// Computed on every read, so it does not notify by itself; UpdateLicensesSelection raises
        /// its change.
        /// </summary>
        public bool IsAnyLicenseSelected
        {
            get
            {
                return this.SelectedLicenses.Count > 0;
            }
        }

        public ICommand ToggleSelectedLicensesCommand { get; }

        public ICommand CheckAllLicensesCommand { get; }

        public ICommand UncheckAllLicensesCommand { get; }

        public List<string> SupportedGroupings { get; }

        public bool IsAnyLicenseAvailable
        {
            get
            {
                return this.innerBorrowedLicensesCollection.Count > 0;
            }
        }

        public ICommand RescanCommand { get; }

        /// <summary>
        /// Builds a new list on each read. IsSelected mirrors the DataGrid row selection and is
        /// separate from IsChecked, which marks licenses for return.
        /// </summary>
        public List<LicenseViewModel> SelectedLicenses
        {
            get
            {
                var selectedLicenses = this.innerBorrowedLicensesCollection.Where(license => license.IsSelected).ToList();
                return selectedLicenses;
            }
        }

        public string CurrentGrouping
        {
            get
            {
                return this.currentGrouping;
            }
            set
            {
                // Values not in SupportedGroupings are ignored without notification. An accepted
                // value is stored first, because ConfigureGrouping tests the field and not its
                // argument. The current item sort is then reapplied with toggling off, so the sort
                // order stays in step with the new grouping.
                if (this.SupportedGroupings.Contains(value))
                {
                    this.currentGrouping = value;

                    this.ConfigureGrouping(value);

                    this.ConfigureSorting(this.currentSorting, false);

                    this.OnPropertyChanged("CurrentGrouping");
                }
            }
        }

        public ICommand ConfigureLicenseVisibilityCommand { get; }

        public bool ShowOnlyItemsWithAvailableBorrowSource
        {
            get
            {
                return this.showOnlyItemsWithAvailableBorrowSource;
            }
            set
            {
                // Rebuilds only on a real change, because the filter is applied inside
                // AddLicenses.
                if (this.showOnlyItemsWithAvailableBorrowSource != value)
                {
                    this.showOnlyItemsWithAvailableBorrowSource = value;
                    this.UpdateInnerCollection();
                    this.OnPropertyChanged("ShowOnlyItemsWithAvailableBorrowSource");
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read; it is used both for the confirmation count and for the
        /// return snapshot.
        /// </summary>
        public List<LicenseViewModel> CheckedLicenses
        {
            get
            {
                return this.innerBorrowedLicensesCollection.Where(licenseViewModel => licenseViewModel.IsChecked).ToList();
            }
        }

        /// <summary>
        /// Edited in the modal dialog opened by ConfigureLicenseVisibility.
        /// </summary>
        public BorrowedLicenseVisisbilityViewModel LicenseVisibility { get; } = new BorrowedLicenseVisisbilityViewModel();

        #region Methods

        /// <summary>
        /// Returns a fresh collection, so the caller can swap contents in one step. If an exception
        /// is thrown, it is logged and whatever was collected up to then is returned, possibly
        /// nothing.
        /// </summary>
        private ObservableCollection<LicenseViewModel> CollectLicenses()
        {
            var licenseViewModels = new ObservableCollection<LicenseViewModel>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "CollectLicenses");

                this.AddLicenses(licenseViewModels, LicenseContainers.Instance.AllLocalContainers);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "CollectLicenses");
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "CollectLicenses");
            }

            return licenseViewModels;
        }

        /// <summary>
        /// For example, a container with three accessible entries, two of them returnable borrowed
        /// and one of those with an unavailable borrow source, adds one view model with the filter
        /// on and two with it off. An exception ends the loop and keeps the items already added.
        /// </summary>
        private void AddLicenses(ObservableCollection<LicenseViewModel> target, ObservableCollection<CmContainer> source)
        {
            try
            {
                foreach (var container in source)
                {
                    foreach (var license in container.LicenseEntriesAccessibleOnly)
                    {
                        if (license.IsReturnableBorrowed)
                        {
                            var licenseViewModel = new LicenseViewModel(license);
                            if (!this.ShowOnlyItemsWithAvailableBorrowSource ||
                                licenseViewModel.IsBorrowSourceAvailable)
                            {
                                target.Add(licenseViewModel);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "AddLicenses");
            }
        }

        /// <summary>
        /// Any property change of the singleton triggers a full rebuild, whatever the property
        /// name.
        /// </summary>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.UpdateInnerCollection();
        }

        private void UpdateInnerCollection()
        {
            // Clearing first means existing LicenseViewModel instances, with their IsChecked and
            // IsSelected flags, are replaced by new wrappers on every rebuild.
            this.innerBorrowedLicensesCollection.Clear();
            this.innerBorrowedLicensesCollection.AddRange(this.CollectLicenses());

            // An empty property name tells bindings that every property may have changed, which
            // refreshes computed values such as SelectedLicenses and CheckedLicenses.
            this.OnPropertyChanged(string.Empty);

            this.ApplyGrouping();
        }

        /// <summary>
        /// Replaces all group descriptions with at most one, built from currentGrouping; "None"
        /// leaves the view ungrouped.
        /// </summary>
        private void ApplyGrouping()
        {
            try
            {
                if (this.BorrowedLicenses != null)
                {
                    var groupDescriptions = this.BorrowedLicenses.GroupDescriptions;
                    groupDescriptions.Clear();

                    if (this.currentGrouping != "None")
                    {
                        groupDescriptions.Add(new PropertyGroupDescription(this.currentGrouping));
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ApplyGrouping");
            }
        }

        /// <summary>
        /// Copies the DataGrid's selection delta into the IsSelected flags; null arguments do
        /// nothing. Items that are not LicenseViewModel are skipped.
        /// </summary>
        private void UpdateLicensesSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                if (selectionChangedEventArgs != null)
                {
                    foreach (var addedItem in selectionChangedEventArgs.AddedItems)
                    {
                        if (addedItem is LicenseViewModel licenseToAdd)
                        {
                            licenseToAdd.IsSelected = true;
                        }
                    }

                    foreach (var removedItem in selectionChangedEventArgs.RemovedItems)
                    {
                        if (removedItem is LicenseViewModel licenseToRemove)
                        {
                            licenseToRemove.IsSelected = false;
                        }
                    }

                    this.OnPropertyChanged("IsAnyLicenseSelected");
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "UpdateLicensesSelection");
            }
        }

        /// <summary>
        /// Takes the clicked column's SortMemberPath with toggling allowed, and sets Handled so the
        /// DataGrid does not apply its own sort on top of the view's.
        /// </summary>
        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                var sortingProperty = args.Column.SortMemberPath;

                this.ConfigureSorting(sortingProperty, true);
                args.Handled = true;
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfigureSorting");
            }
        }

        /// <summary>
        /// Delegates to the ConfigureSorting extension on the view's SortDescriptions, passing the
        /// previous sort and the grouping; the column path passes allowToggle true and the grouping
        /// setter passes false. It then saves settings and raises "Sorting".
        /// </summary>
        private void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            try
            {
                this.BorrowedLicenses.SortDescriptions.ConfigureSorting(
                    sortingProperty,
                    allowToggle,
                    this.currentSorting,
                    this.currentGrouping);

                // grouping must not get grouping as sorting
                if (sortingProperty != this.currentGrouping)
                {
                    this.currentSorting = sortingProperty;
                }

                this.SaveSettings();
                this.OnPropertyChanged("Sorting");
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfigureSorting");
            }
        }

        /// <summary>
        /// Checks currentGrouping rather than the argument against "None", so callers must update
        /// the field first; each caller shown here does so before calling.
        /// </summary>
        private void ConfigureGrouping(string grouping)
        {
            try
            {
                if (this.SupportedGroupings.Contains(grouping))
                {
                    var groupDescriptions = this.BorrowedLicenses.GroupDescriptions;
                    groupDescriptions.Clear();

                    if (this.currentGrouping != "None")
                    {
                        groupDescriptions.Add(new PropertyGroupDescription(grouping));
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfigureGrouping");
            }
        }

        /// <summary>
        /// Rebuilds the sort descriptions from scratch: the group property first, then the item
        /// sort, so groups are ordered first and items within them second.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                this.BorrowedLicenses.SortDescriptions.Clear();

                var sortingGroupingProperty = Settings.Default.ReturnBorrowedViewModel_GroupSortName;
                SortDescription sortDescription;

                if (!string.IsNullOrEmpty(sortingGroupingProperty))
                {
                    this.currentGrouping = sortingGroupingProperty;
                    this.ConfigureGrouping(sortingGroupingProperty);

                    // The direction is parsed case-insensitively. For example, "descending" yields
                    // Descending for the group property; an empty or unknown text falls back to
                    // Ascending and logs it.
                    if (Enum.TryParse(Settings.Default.ReturnBorrowedViewModel_GroupSortDirection, true, out ListSortDirection groupSortDirection))
                    {
                        sortDescription = new SortDescription(sortingGroupingProperty, groupSortDirection);
                        this.BorrowedLicenses.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortDirection' found.", "LoadSettings");
                        this.BorrowedLicenses.SortDescriptions.Add(new SortDescription(sortingGroupingProperty, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    // Without a stored group name, the default grouping is applied and no group
                    // sort description is added.
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortName' found.", "LoadSettings");
                    this.ConfigureGrouping(this.CurrentGrouping);
                }

                // Restores currentSorting even when the direction text is invalid, so later
                // regrouping reapplies this property.
                var sortingProperty = Settings.Default.ReturnBorrowedViewModel_SortName;

                if (!string.IsNullOrEmpty(sortingProperty))
                {
                    this.currentSorting = sortingProperty;

                    if (Enum.TryParse(Settings.Default.ReturnBorrowedViewModel_SortDirection, true, out ListSortDirection sortDirection))
                    {
                        sortDescription = new SortDescription(sortingProperty, sortDirection);
                        this.BorrowedLicenses.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortDirection' found.", "LoadSettings");
                        this.BorrowedLicenses.SortDescriptions.Add(new SortDescription(sortingProperty, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortName' found.", "LoadSettings");
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "LoadSettings");
            }
        }

        /// <summary>
        /// Saves the grouping name, including "None". Each sort description on the grouping
        /// property saves the group direction, and any other description overwrites SortName and
        /// SortDirection, so with several item sorts the last one wins.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Settings.Default.ReturnBorrowedViewModel_GroupSortName = this.CurrentGrouping;

                foreach (var sortDescription in this.BorrowedLicenses.SortDescriptions)
                {
                    if (sortDescription.PropertyName == this.CurrentGrouping)
                    {
                        Settings.Default.ReturnBorrowedViewModel_GroupSortDirection = sortDescription.Direction.ToString();
                    }
                    else
                    {
                        Settings.Default.ReturnBorrowedViewModel_SortName = sortDescription.PropertyName;
                        Settings.Default.ReturnBorrowedViewModel_SortDirection = sortDescription.Direction.ToString();
                    }
                }

                Settings.Default.Save();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "SaveSettings");
            }
        }

        /// <summary>
        /// Empties the list right away, so the view stays empty until the singleton raises
        /// PropertyChanged and UpdateInnerCollection refills it.
        /// </summary>
        private void RescanContainers()
        {
            this.innerBorrowedLicensesCollection.Clear();
            LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
        }

        /// <summary>
        /// Shows a modal dialog bound to LicenseVisibility; its result is not read.
        /// </summary>
        private void ConfigureLicenseVisibility()
        {
            try
            {
                var dialog = new ConfigureBooleanPropertiesDialog
                {
                    DataContext = this.LicenseVisibility
                };
                dialog.ShowDialog();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfigureLicenseVisibility");
            }
        }

        /// <summary>
        /// Because SelectedLicenses holds only selected items, the IsSelected tests are always
        /// true. With A checked and B unchecked, checkingRequired is true and uncheckingRequired is
        /// false, so both become checked. When all are checked, all become unchecked. Licenses
        /// whose borrow source is unavailable keep their state.
        /// </summary>
        private void ToggleSelectedLicenses()
        {
            try
            {
                var checkingRequired = this.SelectedLicenses.Any(licenseViewModel => licenseViewModel.IsSelected && !licenseViewModel.IsChecked);
                var uncheckingRequired = this.SelectedLicenses.All(licenseViewModel => licenseViewModel.IsSelected && licenseViewModel.IsChecked);

                foreach (var licenseViewModel in this.SelectedLicenses)
                {
                    if (licenseViewModel.IsBorrowSourceAvailable)
                    {
                        licenseViewModel.IsChecked = checkingRequired && !uncheckingRequired;
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ToggleSelectedLicenses");
            }
        }

        /// <summary>
        /// Clears every flag regardless of borrow source, while CheckAllLicenses skips licenses
        /// whose source is unavailable.
        /// </summary>
        private void UncheckAllLicenses()
        {
            try
            {
                foreach (var licenseViewModel in this.innerBorrowedLicensesCollection)
                {
                    licenseViewModel.IsChecked = false;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "UncheckAllLicenses");
            }
        }

        private void CheckAllLicenses()
        {
            try
            {
                foreach (var licenseViewModel in this.innerBorrowedLicensesCollection)
                {
                    if (licenseViewModel.IsBorrowSourceAvailable)
                    {
                        licenseViewModel.IsChecked = true;
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "CheckAllLicenses");
            }
        }

        /// <summary>
        /// Takes a snapshot of the checked licenses and hands it to BackgroundOperations with the
        /// completion callback. "End." is logged after handing off the work, not after it finishes.
        /// An exception sets Failed but leaves Finished false.
        /// </summary>
        private void ReturnBorrowedLicenses()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "ReturnBorrowedLicenses");

                this.licensesForReturn.Clear();
                this.licensesForReturn.AddRange(this.CheckedLicenses);

                BackgroundOperations.ReturnBorrowedLicenses(
                    this.licensesForReturn,
                    this.ReturnBorrowedLicensesCompleted);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "ReturnBorrowedLicenses");
            }
            catch (Exception e)
            {
                this.Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ReturnBorrowedLicenses");
            }
        }

        /// <summary>
        /// The signature matches a BackgroundWorker completion, but args is not read; the outcome
        /// depends only on each license's BorrowResult.
        /// </summary>
        private void ReturnBorrowedLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (this.ReturnLicenses)
                {
                    this.innerReturnedCollection.Clear();

                    var success = true;

                    foreach (var borrowedLicenseViewModel in this.licensesForReturn)
                    {
                        // A single non-Success result marks the whole run failed; an empty
                        // snapshot leaves success true.
                        if (borrowedLicenseViewModel.BorrowResult.Type != CallResultType.Success)
                        {
                            success = false;
                        }

                        this.innerReturnedCollection.Add(
                            new ReturnedBorrowedLicenseViewModel(borrowedLicenseViewModel, borrowedLicenseViewModel.WrappedItem.LatestNewBorrowInfo));
                    }

                    this.Result = string.Empty;
                    this.Failed = !success;
                    this.Finished = true;

                    LicenseContainers.Instance.RefreshAll(false);

                    this.OnPropertyChanged(string.Empty);

                    // Finished is set before this call, so ConfirmNavigationRequest lets the
                    // resulting navigation pass instead of intercepting it again.
                    this.ParentViewModel.NextCommand.Execute(null);
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ReturnBorrowedLicensesCompleted");
            }
        }

        /// <summary>
        /// Clears only the outcome state so the scenario can run again; the borrowed list and its
        /// check flags are kept.
        /// </summary>
        protected internal override void Reset()
        {
            this.Result = string.Empty;
            this.Failed = false;
            this.Finished = false;
            this.innerReturnedCollection.Clear();

            this.OnPropertyChanged(string.Empty);
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                // Only intercepts navigation to the finish view that carries this instance as
                // "ViewModel" and happens while not finished; every other navigation proceeds.
                if (this == navigationContext.Parameters["ViewModel"] &&
                    navigationContext.Uri.OriginalString == "ReturnBorrowedFinishView" &&
                    !this.Finished)
                {
                    if (this.CheckedLicenses.Count < 1)
                    {
                        UserInteraction.ShowMessageBox(
                            Resources.ReturnBorrowedViewModel_ConfirmNavigationRequest_Specify_at_least_one_license_to_be_returned_,
                            Resources.ReturnBorrowedViewModel_ConfirmNavigationRequest_No_License_checked,
                            MessageBoxButton.OK,
                            MessageBoxImage.Asterisk);

                        continuationCallback(false);
                        return;
                    }

                    // The count is formatted into the confirmation text, for example "2" when two
                    // licenses are checked.
                    var message = string.Format(Resources.ReturnBorrowedViewModel_ConfirmNavigationRequest_Do_you_really_want_to_return_the__0__checked_license_s___, this.CheckedLicenses.Count);

                    var result = UserInteraction.ShowMessageBox(
                        message,
                        Resources.ReturnBorrowedViewModel_ConfirmNavigationRequest_Return_borrowed_licenses_,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question);

                    if (MessageBoxResult.Yes != result)
                    {
                        continuationCallback(false);
                        return;
                    }

                    this.ReturnBorrowedLicenses();

                    // The navigation is cancelled even after the user agrees, because the
                    // completion callback navigates again once Finished is set.
                    continuationCallback(false);
                    return;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfirmNavigationRequest");
            }

            // Reached for navigation that is not intercepted, after finishing, or after an
            // exception, which is logged but does not block navigation.
            continuationCallback(true);
        }

        #endregion
    }
}
