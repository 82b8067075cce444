/*
 * Presents the installations whose EncryptedArchivesRequired flag is set as a sortable, groupable
 * collection view, and runs archive extraction on all of them or on the selected ones. The
 * constructor filters the base class's shared InnerCollection into its own observable list and
 * wraps that list in a ListCollectionView. It then creates the commands and restores grouping and
 * sorting from Settings.Default. A grouping change runs ConfigureGrouping and then
 * ConfigureSorting, which persists the result through SaveSettings, so LoadSettings and
 * SaveSettings must agree on the four settings keys. Selection lives in each item's IsSelected
 * flag, which feeds SelectedInstallations, CurrentInstallation and the status bar text.
 */
using torneTec.InstallationManager.Events;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using torneTec.InstallationManager.Core.Properties;
using torneTec.InstallationManager.Core.Utils;
using torneTec.InstallationManager.Views;
using torneTec.InstallationManager.Interfaces;
using CommonServiceLocator;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// Defines a ViewModel for encrypted installations
    /// </summary>

    [Export]
    public class EncryptedInstallationsViewModel:InstallationsBaseViewModel
    {
        /// <summary>
        /// Created once per instance and used as the DataContext of the visibility dialog opened by
        /// ConfigureInstallationVisibility.
        /// </summary>
        readonly EncryptedInstallationsVisisbilityViewModel installationVisibility = new EncryptedInstallationsVisisbilityViewModel();

        /// <summary>
        /// All grouping and sorting is applied to this view; the order of the underlying observable
        /// list is left unchanged.
        /// </summary>
        private readonly ListCollectionView installations;
        private readonly ObservableCollection<InstallationViewModel> innerCollectionOfEncryptedInstallations;
        private readonly List<string> supportedGroupings;
        /// <summary>
        /// Holds either "None" or the name of the grouping property, and is compared against sort
        /// description property names when sorting and saving.
        /// </summary>
        private string currentGrouping;
        /// <summary>
        /// The last sort property that is not the grouping property; it stays null until
        /// LoadSettings finds a stored name or the user sorts a column.
        /// </summary>
        private string currentSorting;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EncryptedInstallationsViewModel()
            : base()
        {
            innerCollectionOfEncryptedInstallations = new ObservableCollection<InstallationViewModel>();

            // The base constructor has already run, so InnerCollection is filled here; ToList
            // takes a snapshot, so installations added to InnerCollection later do not appear in
            // this view.
            var collection = InnerCollection.Where(installation => installation.EncryptedArchivesRequired).ToList();
            innerCollectionOfEncryptedInstallations.AddRange(collection);

            foreach(var installationViewModel in collection)
            {
                // An empty property name tells WPF bindings that every property may have changed,
                // so values such as CurrentInstallation are read again when extraction starts or
                // finishes.
                installationViewModel.ArchiveExtractionCompleted += (sender, args) => OnPropertyChanged(string.Empty);
                installationViewModel.ArchiveExtractionStarted += (sender, args) => OnPropertyChanged(string.Empty);
            }

            installations = new ListCollectionView(innerCollectionOfEncryptedInstallations);
            // Starts with no current item, so no row is preselected.
            installations.MoveCurrentTo(null);
            // The handler is attached after MoveCurrentTo, so clearing the current item during
            // construction does not write to the status bar.
            installations.CurrentChanged += InstallationsOnCurrentChanged;

            // These strings serve both as choices and as property names for
            // PropertyGroupDescription; "None" is the one value that means no grouping.
            supportedGroupings = new List<string>() { "None", "DecryptionState", "Type", "Release", "State" };
            currentGrouping = "None";

            ExtractAllCommand = new DelegateCommand(PerformExtractionForAll);
            ExtractSelectedCommand = new DelegateCommand(PerformExtractionForSelected);
            UpdateInstallationSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(UpdateInstallationSelection);
            RescanCommand = new DelegateCommand(Rescan);
            SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(ConfigureSorting);
            ConfigureInstallationVisibilityCommand = new DelegateCommand(ConfigureInstallationVisibility);

            // An installation is marked as selected only if the view has a current item at this
            // point.
            if (installations.CurrentItem is InstallationViewModel currentInstallation)
            {
                currentInstallation.IsSelected = true;
            }

            // Runs last because it needs the collection view and relies on currentGrouping already
            // being "None" for its fallback branch.
            LoadSettings();
        }

        #region ITabItemViewModel

        public string Title {
            get
            {
                return "Encrypted Parts";
            }
        }

        public Visibility CustomTabItemHeaderVisibility {
            get
            {
                return Visibility.Visible;
            }
        }

        public Visibility DefaultTabItemHeaderVisibility {
            get
            {
                return Visibility.Collapsed;
            }
        }

        public string LongDescription
        {
            get
            {
                return Resources.EncryptedInstallationsViewModel_LongDescription;
            }
        }
        #endregion

        /// <summary>
        /// The View of the <see cref="EncryptedInstallationsViewModel.innerCollectionOfEncryptedInstallations"/> that will be bound to the UI.
        /// </summary>
        public ICollectionView Installations
        {
            get
            {
                return installations;
            }
        }

        /// <summary>
        /// Returns a list of selected installations.
        /// </summary>
        public List<InstallationViewModel> SelectedInstallations
        {
            get
            {
                // Recomputed on every get, so each read returns a new list built from the
                // IsSelected flags.
                var collection = innerCollectionOfEncryptedInstallations.Where(installation => installation.IsSelected).ToList();

                return collection;
            }
        }

        /// <summary>
        /// List of all supported grouping strings
        /// </summary>
        public List<string> SupportedGroupings
        {
            get
            {
                return supportedGroupings;
            }
        }

        /// <summary>
        /// Grouping currently used for sorting.
        /// </summary>
        public string CurrentGrouping
        {
            get
            {
                return currentGrouping;
            }
            set
            {
                // Unsupported values are ignored without any notification; for example, setting
                // "Type" stores it, groups the view by the Type property, reapplies the sort and
                // saves the settings, while "Foo" changes nothing.
                if(SupportedGroupings.Contains(value))
                {
                    currentGrouping = value;
                    ConfigureGrouping(value);
                    // allowToggle is false, so reapplying the remembered sort after a grouping
                    // change keeps its direction instead of flipping it.
                    ConfigureSorting(currentSorting, false);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// <c>True</c>, if the extraction of all installations is executable, <c>False</c> otherwise.
        /// </summary>
        public bool ExtractionForAllSupported
        {
            get
            {
                // Both extraction flags read the same write-access right, so they always report
                // the same value.
                return PreconditionRequest.Instance.HasGeneralWriteAccessRight;
            }
        }
        /// <summary>
        /// <c>True</c>, if the extraction of the selected installations is executable, <c>False</c> otherwise.
        /// </summary>
        public bool ExtractionForSelectedSupported
        {
            get
            {
                return PreconditionRequest.Instance.HasGeneralWriteAccessRight;
            }
        }

        /// <summary>
        /// Command to execute the extraction of the archives of all encrypted installations.
        /// </summary>
        public ICommand ExtractAllCommand{get;}

        /// <summary>
        /// Command to execute the extraction of the archives of those encrypted installations which are part of SelectedInstallations 
        /// </summary>
        public ICommand ExtractSelectedCommand { get; }

        /// <summary>
        /// Wrapper to access the static decryption state check flag.
        /// </summary>
        public bool IgnoreDecryptionState
        {
            get
            {
                // The flag is static on InstallationViewModel, so setting it here changes it for
                // every installation, and the empty-name notification refreshes all bindings.
                return InstallationViewModel.IgnoreDecryptionState;
            }
            set
            {
                InstallationViewModel.IgnoreDecryptionState = value;
                OnPropertyChanged(String.Empty);
            }
        }
        /// <summary>
        /// Command to update the <see cref="InstallationViewModel.IsSelected"/> when the user has changed a selection.
        /// </summary>
        public ICommand UpdateInstallationSelectionCommand { get; }

        /// <summary>
        /// Command to rescan the current state of the encrypted installations.
        /// </summary>
        public ICommand RescanCommand { get; }

        /// <summary>
        /// Command to realize sorting by clicking on a column header.
        /// </summary>
        public ICommand SortingCommand { get; }

        /// <summary>
        /// Command to show dialog for changing the installation visibility.
        /// </summary>
        public ICommand ConfigureInstallationVisibilityCommand { get; }

        /// <summary>
        /// The user selected, single installationViewModel. 
        /// If 0 or more than 1 items are selected null will be returned 
        /// </summary>
        public InstallationViewModel CurrentInstallation
        {
            get
            {
                InstallationViewModel result;

                // For example, with two rows selected this returns null even though the view still
                // has a current item; with exactly one selected, it returns the view's current
                // item.
                if (SelectedInstallations.Count == 1)
                {
                    result = installations.CurrentItem as InstallationViewModel;
                }
                else
                {
                    result = null;
                }

                return result;
            }

        }
        /// <summary>
        /// The config window uses this property to bind the visibility of the encrypted installations ui controls.
        /// </summary>
        public EncryptedInstallationsVisisbilityViewModel InstallationVisibility
        {
            get
            {
                return installationVisibility;
            }
        }

        /// <summary>
        /// Rescans the current state of the encrypted installations.
        /// </summary>
        private void Rescan()
        {
            try
            {
                // The first delegate refreshes the archive state of every encrypted installation;
                // the second runs on completion, logs any reported error and then refreshes the
                // view.
                BackgroundOperationLauncher.Instance.StartOperation("Retrieving state of encrypted parts...", false, true, (sender, args) =>
                {
                    foreach (var installation in innerCollectionOfEncryptedInstallations)
                    {
                        installation.RefreshArchivesState();
                    }
                }, null, (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), "The following error occurred while refreshing the archive states: " + args.Error.ToString(), "Rescan");
                    }

                    // Refresh re-sorts and regroups the view, because the refreshed states can
                    // change values used for grouping, such as DecryptionState.
                    Installations.Refresh();
                    OnPropertyChanged(String.Empty);
                }, null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "Rescan");
            }
        }

        /// <summary>
        /// SelectionChanged-Event-Handler
        /// </summary>
        /// <param name="selectionChangedEventArgs">Event arguments of the user installation selection event.</param>
        private void UpdateInstallationSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                if (selectionChangedEventArgs != null)
                {
                    // Mirrors the DataGrid's selection into the IsSelected flags; items that are
                    // not InstallationViewModel instances are skipped.
                    foreach (var item in selectionChangedEventArgs.AddedItems)
                    {
                        if (item is InstallationViewModel instal)
                        {
                            instal.IsSelected = true;
                        }
                    }

                    foreach (var item in selectionChangedEventArgs.RemovedItems)
                    {
                        if (item is InstallationViewModel instal)
                        {
                            instal.IsSelected = false;
                        }
                    }

                    OnPropertyChanged(string.Empty);
                }

                // Runs even when the arguments are null, so the status bar still reflects the
                // current selection.
                WriteToStatusBar();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "UpdateInstallationSelection");
            }
        }

        /// <summary>
        /// Performs extraction of all installations
        /// </summary>
        private async void PerformExtractionForAll()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformExtractionForAll");

                // Extraction runs only when the running-programs check returns true; any other
                // result skips it but still logs "End.".
                if(UserInteraction.CheckForRunningPrograms() == true)
                {
                    foreach (var item in innerCollectionOfEncryptedInstallations)
                    {
                        // Installations are extracted one after another; an exception stops the
                        // remaining ones, is logged by the catch, and "End." is then not written.
                        await item.PerformExtractionAsync();
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformExtractionForAll");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "PerformExtractionForAll");
            }
        }

        /// <summary>
        /// Performs extraction of all selected installations.
        /// </summary>
        private async void PerformExtractionForSelected()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformExtractionForSelected");

                if (UserInteraction.CheckForRunningPrograms() == true)
                {
                    // SelectedInstallations is read once, as a new list, so selection changes made
                    // while extracting do not alter which items are processed.
                    foreach (var item in SelectedInstallations)
                    {
                        await item.PerformExtractionAsync();
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformExtractionForSelected");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "PerformExtractionForSelected");
            }
        }

        private void InstallationsOnCurrentChanged(object sender, EventArgs eventArgs)
        {
            // CurrentInstallation depends on the view's current item, so a change of the current
            // item updates the status bar and notifies all bindings.
            WriteToStatusBar();
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Tries to apply the given grouping string. If the grouping is supported by this ViewModel the Grouping will be applied else it will be ignored,
        /// </summary>
        /// <param name="grouping"></param>
        private void ConfigureGrouping(string grouping)
        {
            try
            {

                if (SupportedGroupings.Contains(grouping))
                {
                    // Clear any existing grouping
                    var groupDescriptions = installations.GroupDescriptions;
                    // Any previous grouping is removed, so at most one group description exists at
                    // a time.
                    groupDescriptions.Clear();

                    // Add custom grouping as the only one 
                    if (currentGrouping != "None")
                    {
                        // Groups by the named property, for example "Release"; whether a
                        // description is added depends on currentGrouping, which callers set
                        // before calling this method.
                        groupDescriptions.Add(new PropertyGroupDescription(grouping));
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ConfigureGrouping");
            }

        }

        private void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            try
            {
                // Passes the previous sort property and the grouping to the extension method;
                // allowToggle is true only when the user clicked a column header.
                installations.SortDescriptions.ConfigureSorting(sortingProperty, allowToggle,currentSorting,currentGrouping);

                // For example, with grouping "Type", clicking the Type header leaves
                // currentSorting unchanged, while clicking the Path header sets it to "Path".
                if(sortingProperty != currentGrouping)
                {
                    currentSorting = sortingProperty;
                }

                SaveSettings();
                OnPropertyChanged("Sorting");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ConfigureSorting");
            }

        }

        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                // The clicked column's SortMemberPath is the property name used for the sort
                // description.
                var propertyName = args.Column.SortMemberPath;
                ConfigureSorting(propertyName, true);
                // Marking the event handled stops the DataGrid from applying its own sort, so only
                // the view model's sort descriptions take effect.
                args.Handled = true;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ConfigureSorting");
            }

        }

        /// <summary>
        /// Load the stored settings (Persistence) for the grouping and sorting.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Sort descriptions are rebuilt from scratch, so the group sort, when present, is
                // always added first.
                installations.SortDescriptions.Clear();

                // Using settings
                var groupSortName = Settings.Default.EncryptedInstallationsViewModel_GroupSortName;

                if (!string.IsNullOrEmpty(groupSortName))
                {
                    currentGrouping = groupSortName;
                    ConfigureGrouping(groupSortName);

                    // Parsing ignores case, so "descending" also works; a missing or unparsable
                    // value falls back to Ascending.
                    if (Enum.TryParse<ListSortDirection>(Settings.Default.EncryptedInstallationsViewModel_GroupSortDirection, true, out ListSortDirection direction) == true)
                    {
                        var sort = new SortDescription(groupSortName, direction);
                        installations.SortDescriptions.Add(sort);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortDirection' found.", "LoadSettings");
                        installations.SortDescriptions.Add(new SortDescription(groupSortName, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'GroupSortName' found.", "LoadSettings");
                    // With no stored group name, currentGrouping is still "None" from the
                    // constructor, so this only clears the group descriptions.
                    ConfigureGrouping(currentGrouping);
                }

                var sortName = Settings.Default.EncryptedInstallationsViewModel_SortName;

                if(!string.IsNullOrEmpty(sortName))
                {
                    currentSorting = sortName;
                    if (Enum.TryParse<ListSortDirection>(Settings.Default.EncryptedInstallationsViewModel_SortDirection, true, out ListSortDirection direction) == true)
                    {
                        var sort = new SortDescription(sortName, direction);
                        // Added after the group sort description, so items are ordered by this
                        // property within each group.
                        installations.SortDescriptions.Add(sort);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortDirection' found.", "LoadSettings");
                        installations.SortDescriptions.Add(new SortDescription(sortName, ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "No setting for 'SortName' found.", "LoadSettings");
                }               
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "LoadSettings");
            }
        }

        /// <summary>
        /// Save the current grouping and sorting-settings.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // Currently there is no UI for user defined grouping.
                // Therefore we do not use the SortDescriptions foreach definition, but use the value from the ViewModel
                Settings.Default.EncryptedInstallationsViewModel_GroupSortName = CurrentGrouping;

                foreach (var sortDescription in installations.SortDescriptions)
                {
                    // For example, with grouping "Type" and sort descriptions [Type Descending,
                    // Path Ascending], GroupSortDirection becomes "Descending", SortName "Path"
                    // and SortDirection "Ascending"; if several non-group descriptions exist, the
                    // last one is stored.
                    if (sortDescription.PropertyName == CurrentGrouping)
                    {
                        Settings.Default.EncryptedInstallationsViewModel_GroupSortDirection = sortDescription.Direction.ToString();
                    }
                    else
                    {
                        Settings.Default.EncryptedInstallationsViewModel_SortName = sortDescription.PropertyName;
                        Settings.Default.EncryptedInstallationsViewModel_SortDirection = sortDescription.Direction.ToString();
                    }
                }
                // Every sorting change writes the settings store at once.
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "SaveSettings");
            }
        }

        /// <summary>
        /// Show dialog for changing the installation visibility.
        /// </summary>
        private void ConfigureInstallationVisibility()
        {
            try
            {
                var dialog = new ConfigureBooleanPropertiesDialog()
                {
                    DataContext = InstallationVisibility
                };

                // ShowDialog is modal, so this method returns only after the dialog is closed.
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "ConfigureInstallationVisibility");
            }
        }

        /// <summary>
        /// Insert the user selection to the Status bar.
        /// </summary>
        protected override void WriteToStatusBar()
        {
            try
            {
                // When no status bar instance is available, the method does nothing.
                var statusBar = ServiceLocator.Current.GetInstance<IStatusBar>();

                if (statusBar != null)
                {
                    var selectedInstallations = SelectedInstallations.Count;

                    // Zero selected clears the status bar, one shows the current item's path, and
                    // more shows a count such as "3 installations selected" with an empty detail.
                    if (selectedInstallations == 0)
                    {
                        statusBar.Clear();
                    }
                    else if (selectedInstallations == 1)
                    {
                        if (installations.CurrentItem is InstallationViewModel currentInstallatio)
                        {
                            statusBar.AddInfo("Selected installation:", currentInstallatio.Path);
                        }
                    }
                    else
                    {
                        statusBar.AddInfo($"{selectedInstallations} installations selected", string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, "WriteToStatusBar");
            }
        }
    }
}
