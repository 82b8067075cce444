namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using torneTec.InstallationManager.Licensing.Models;
    using torneTec.InstallationManager.Licensing.Properties;
    using torneTec.InstallationManager.Licensing.Views;

    using torneTec.InstallationManager.Types;

    using torneTec.InstallationManager.Views;

    using torneTec.SessionManager;
    using torneTec.SessionManager.Licensing;

    using Prism.Commands;

    /// <summary>
    /// This view model is the main view model for the license management license containers tab.
    /// </summary>
    [System.ComponentModel.Composition.Export]
    public class ContainersViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Stores the CmContainers, currently displayed
        /// </summary>
        private readonly ObservableCollection<ContainerViewModel> innerCollection = new ObservableCollection<ContainerViewModel>();

        /// <summary>
        /// The controllable list of CmContainers for the UI
        /// </summary>
        private System.Windows.Data.ListCollectionView containers;

        /// <summary>
        /// This flag indicates if the InstallationManager should display only the CmContainers in the local LAN or CmContainers in both
        /// </summary>
        private bool showLocalContainersOnly = true;

        /// <summary>
        /// The currently chosen grouping or 'None'
        /// </summary>
        private string currentGrouping;

        /// <summary>
        /// A flag to remember if the InstallationManager is currently displaying only standard license containers or license containers and borrow containers as well.
        /// </summary>
        private bool showOnlyStandardLicenseContainers;

        private readonly List<string> supportedGroupings;

        private readonly ICommand updateFirmwareCommand;

        /// <summary>
        /// Used to rescan for license containers
        /// </summary>
        private readonly ICommand rescanCommand;

        private ContainerVisibilityViewModel containerVisibility = new ContainerVisibilityViewModel();

        /// <summary>
        /// Remember the current sorting
        /// </summary>
        private string currentSorting;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ContainersViewModel()
        {
            // Entries other than "None" are ContainerViewModel property names. They are used
            // directly as group and sort paths and are stored in the settings, so renaming such a
            // property makes previously stored values unknown. "None" stands for no grouping.
            this.supportedGroupings = new List<string>
                                          {
                                              "None",
                                              nameof(ContainerViewModel.Name),
                                              nameof(ContainerViewModel.Type),
                                              nameof(ContainerViewModel.Version),
                                              nameof(ContainerViewModel.Location), 
                                              nameof(ContainerViewModel.FirmwareUpdate),
                                              nameof(ContainerViewModel.ServerAddress),
                                              nameof(ContainerViewModel.ServerName)
                                          };

            // Default value
            this.currentGrouping = nameof(ContainerViewModel.ServerName);

            // The view wraps innerCollection for the lifetime of this object. The list is refilled
            // in place instead of being replaced, so the view keeps its grouping and sort
            // descriptions.
            this.containers = new System.Windows.Data.ListCollectionView(this.innerCollection);
            // The *Enabled flags are computed from CurrentItem and raise nothing of their own, so
            // a selection change has to refresh them.
            this.containers.CurrentChanged += this.ContainersCurrentChanged;
            this.updateFirmwareCommand = new DelegateCommand(this.UpdateFirmware);
            this.rescanCommand = new DelegateCommand(this.RescanContainers);
            this.RenameContainerCommand = new DelegateCommand(this.RenameContainer);
            this.FlashLedCommand = new DelegateCommand(this.FlashContainerLed);
            this.ConfigureContainerVisibilityCommand = new DelegateCommand(this.ConfigureContainerVisibility);
            this.SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(this.ConfigureSorting);
            this.DeleteContainerCommand = new DelegateCommand(this.DeleteContainer);

            // Any property change on the singleton triggers a full rebuild. The handler is never
            // removed, so the singleton keeps this view model reachable.
            LicenseContainers.Instance.PropertyChanged += this.LicenseContainersOnPropertyChanged;

            // LoadSettings needs this.containers to exist. Its descriptions apply to whatever the
            // collection holds later.
            this.UpdateInnerCollection();
            this.LoadSettings();
        }

        public string LongDescription => Resources.ContainersViewModel_LongDescription;

        /// <summary>
        /// Gets the current containers to display
        /// </summary>
        public System.ComponentModel.ICollectionView Containers => this.containers;

        /// <summary>
        /// Gets the currently chosen grouping or 'None'.
        /// Setting the value to a defined grouping results in a new view model that will be used.
        /// </summary>
        public string CurrentGrouping
        {
            get
            {
                return this.currentGrouping;
            }

            set
            {
                // Values not in SupportedGroupings are ignored, and no property change is raised.
                if (this.SupportedGroupings.Contains(value))
                {
                    // Must be assigned before ConfigureGrouping, which decides between grouping
                    // and no grouping from this field rather than from its argument.
                    // ConfigureSorting is then called with toggling off, with the remembered
                    // column sort and the new grouping, and it saves the settings.
                    this.currentGrouping = value;
                    this.ConfigureGrouping(value);
                    this.ConfigureSorting(this.currentSorting, false);
                    this.OnPropertyChanged("CurrentGrouping");
                }
            }
        }

        /// <summary>
        /// Gets the container view model of the currently selected container
        /// Can be null if current item is from a different type
        /// </summary>
        private ContainerViewModel CurrentItem => this.Containers?.CurrentItem as ContainerViewModel;

        /// <summary>
        /// Gets the visibility of the custom tab item header 
        /// </summary>
        public Visibility CustomTabItemHeaderVisibility => Visibility.Visible;

        /// <summary>
        /// Gets the visibility of the default tabitem header
        /// </summary>
        public Visibility DefaultTabItemHeaderVisibility => Visibility.Collapsed;

        /// <summary>
        /// Gets a flag if the FirmwareUpdate button should be enabled
        /// </summary>
        public bool FirmwareUpdateEnabled
        {
            get
            {
                if (this.Containers != null)
                {
                    ContainerViewModel current = this.CurrentItem;
                    // Network containers never enable the firmware update button, even when they
                    // report an update as required.
                    if (current != null && current.IsLocal)
                    {
                        return current.FirmwareUpdateRequired;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a flag if renaming the CmContainer is ok
        /// </summary>
        public bool RenameContainerEnabled
        {
            get
            {
                if (this.Containers != null)
                {
                    ContainerViewModel current = this.CurrentItem;
                    return current != null && current.SupportsRename;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a flag if flashing the CmContainer led is ok
        /// </summary>
        public bool FlashLedEnabled
        {
            get
            {
                if (this.Containers != null)
                {
                    ContainerViewModel current = this.CurrentItem;
                    return current != null && current.SupportsFlashLed;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a flag if the CmContainer can be deleted
        /// </summary>
        public bool DeleteContainerEnabled
        {
            get
            {
                if (this.Containers != null)
                {
                    ContainerViewModel current = this.CurrentItem;
                    return current != null && current.CanBeDeleted;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or a flag if the InstallationManager should display only local containers
        /// </summary>
        public bool ShowLocalContainersOnly
        {
            get => this.showLocalContainersOnly;

            set
            {
                if (value != this.showLocalContainersOnly)
                {
                    this.showLocalContainersOnly = value;
                    // showLocalContainersOnly starts as true, so LAN containers are only scanned
                    // the first time the user asks for them. The network refresh raises
                    // PropertyChanged on the singleton, which rebuilds the list through
                    // LicenseContainersOnPropertyChanged.
                    if (!this.showLocalContainersOnly && !LicenseContainers.Instance.LanContainersCollected)
                    {
                        LicenseContainers.Instance.Refresh(CmContainerLocation.Network, false);
                    }
                    else
                    {
                        // Also taken when switching back to local only: the cached data is
                        // filtered again without a rescan.
                        this.UpdateInnerCollection();
                    }

                    this.OnPropertyChanged("ShowLocalContainersOnly");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag if only standard license containers should be displayed or also borrow containers 
        /// </summary>
        public bool ShowOnlyStandardLicenseContainers
        {
            get
            {
                return this.showOnlyStandardLicenseContainers;
            }

            set
            {
                if (value != this.showOnlyStandardLicenseContainers)
                {
                    this.showOnlyStandardLicenseContainers = value;
                    this.OnPropertyChanged("ShowOnlyStandardLicenseContainers");
                    // The rebuild reads ShowOnlyStandardLicenseContainers, so the field must be
                    // set before it.
                    this.UpdateInnerCollection();
                }
            }
        }

        /// <summary>
        /// List of grouping terms the user can use to display CmContainers
        /// </summary>
        public List<string> SupportedGroupings => this.supportedGroupings;

        public string Title => "CmContainer";

        /// <summary>
        /// Gets the delete container command
        /// </summary>
        public ICommand DeleteContainerCommand { get; }

        /// <summary>
        /// Gets the firmware update command. Starts the CodeMeter control center to perform the firmware update.
        /// </summary>
        public ICommand UpdateFirmwareCommand => this.updateFirmwareCommand;

        /// <summary>
        /// Gets the rename container command. Open a dialog to ask for the new name.
        /// </summary>
        public ICommand RenameContainerCommand { get; }

        /// <summary>
        /// Gets the flash led command. Let the selected CmContainer's leds flash.
        /// </summary>
        public ICommand FlashLedCommand { get; }

        /// <summary>
        /// Gets the rescan command. Starts a rescan of all local and network license containers.
        /// </summary>
        public ICommand RescanCommand => this.rescanCommand;

        /// <summary>
        /// Gets the command to configure the CmContainer visibility properties
        /// </summary>
        public ICommand ConfigureContainerVisibilityCommand { get; }

        /// <summary>
        /// Gets the container visibility view model that is used to display the fields to configure CmContainer visibility settings
        /// </summary>
        public ContainerVisibilityViewModel ContainerVisibility => this.containerVisibility;

        /// <summary>
        /// Gets the command to change sorting
        /// </summary>
        public ICommand SortingCommand { get; }

        public string Sorting => this.currentSorting;

        /// <summary>
        /// Loads the stored grouping and sorting settings (not failing if they are not usable)
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Cleared first so that the descriptions added below are the only ones. The group
                // sort is added before the column sort, so items are ordered by group first and by
                // column only within a group.
                this.containers.SortDescriptions.Clear();

                // Load grouping
                string settingsGrouping = Settings.Default.ContainersViewModel_GroupSortName;
                if (!string.IsNullOrEmpty(settingsGrouping))
                {
                    // The stored name is not checked against SupportedGroupings here.
                    // ConfigureGrouping skips an unknown name, but currentGrouping and the sort
                    // description still use it.
                    this.currentGrouping = settingsGrouping;
                    this.ConfigureGrouping(settingsGrouping);

                    // Enum.TryParse ignores case here. A missing or unparsable direction falls
                    // back to Ascending.
                    var wasSorted = Enum.TryParse(
                        Settings.Default.ContainersViewModel_GroupSortDirection,
                        true,
                        out System.ComponentModel.ListSortDirection groupSortDirection);
                    if (wasSorted)
                    {
                        System.ComponentModel.SortDescription sortDescription =
                            new System.ComponentModel.SortDescription(settingsGrouping, groupSortDirection);
                        this.containers.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No setting for 'GroupSortDirection' found.", "LoadSettings");
                        this.containers.SortDescriptions.Add(new System.ComponentModel.SortDescription(
                            settingsGrouping,
                            System.ComponentModel.ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No setting for 'GroupSortName' found.", "LoadSettings");
                    // With no stored grouping, the constructor default (ServerName) is applied
                    // without a sort description for it.
                    this.ConfigureGrouping(this.CurrentGrouping);
                }

                // Now sorting...
                string sortName = Settings.Default.ContainersViewModel_SortName;
                if (!string.IsNullOrEmpty(sortName))
                {
                    this.currentSorting = sortName;

                    var wasSorted = Enum.TryParse(
                        Settings.Default.ContainersViewModel_SortDirection,
                        true,
                        out System.ComponentModel.ListSortDirection sortDirection);
                    if (wasSorted)
                    {
                        System.ComponentModel.SortDescription sortDescription =
                            new System.ComponentModel.SortDescription(sortName, sortDirection);
                        this.containers.SortDescriptions.Add(sortDescription);
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No setting for 'SortDirection' found.", "LoadSettings");
                        this.containers.SortDescriptions.Add(
                            new System.ComponentModel.SortDescription(sortName, System.ComponentModel.ListSortDirection.Ascending));
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No setting for 'SortName' found.", "LoadSettings");
                }
            }
            catch (Exception e)
            {
                // An exception keeps whatever descriptions were added up to that point. It is only
                // logged, so construction still completes.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "LoadSettings");
            }
        }

        /// <summary>
        /// Save current grouping, sorting properties
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Settings.Default.ContainersViewModel_GroupSortName = this.CurrentGrouping;
                // For example, with descriptions [ServerName Ascending, Version Descending] and
                // grouping ServerName, this stores GroupSortDirection "Ascending", SortName
                // "Version" and SortDirection "Descending". Every description that does not match
                // the grouping overwrites SortName, so only the last one is kept. If there is
                // none, the previously stored column sort stays as it was.
                foreach (var sortDescription in this.containers.SortDescriptions)
                {
                    if (sortDescription.PropertyName == this.CurrentGrouping)
                    {
                        Settings.Default.ContainersViewModel_GroupSortDirection =
                            sortDescription.Direction.ToString();
                    }
                    else
                    {
                        Settings.Default.ContainersViewModel_SortName = sortDescription.PropertyName;
                        Settings.Default.ContainersViewModel_SortDirection =
                            sortDescription.Direction.ToString();
                    }
                }

                Settings.Default.Save();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "SaveSettings");
            }
        }

        /// <summary>
        /// Let the associated CmContainer's led flash
        /// </summary>
        private async void FlashContainerLed()
        {
            // This method is async void, so an exception escaping it would be rethrown on the
            // dispatcher with no caller to observe it. The catch limits a failing LED call to a
            // log entry.
            try
            {
                ContainerViewModel item = this.CurrentItem;
                if (item != null)
                {
                    await item.FlashLeds();
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "FlashContainerLed");
            }
        }

        /// <summary>
        /// Rename the container
        /// </summary>
        private void RenameContainer()
        {
            try
            {
                ContainerViewModel item = this.CurrentItem;
                if (item != null)
                {
                    RenameContainerDialog dlg = new RenameContainerDialog {Owner = Application.Current.MainWindow, ContainerName = item.Name};
                    bool? dialogResult = dlg.ShowDialog();
                    // Only a true result renames. False or null, from cancelling or closing the
                    // dialog, leaves the name unchanged.
                    if (dialogResult == true)
                    {
                        item.Rename(dlg.ContainerName);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "RenameContainer");
            }
        }

        /// <summary>
        /// Gets a list of CmContainer view models
        /// </summary>
        /// <returns>List of CmContainer view models</returns>
        private ObservableCollection<ContainerViewModel> CollectContainers()
        {
            ObservableCollection<ContainerViewModel> result = new ObservableCollection<ContainerViewModel>();
            // A failure part way through returns the containers collected so far rather than an
            // empty list. Local containers always come before network ones.
            try
            {
                // Collect all local
                if (this.ShowOnlyStandardLicenseContainers)
                {
                    foreach (CmContainer container in LicenseContainers.Instance.LocalTornetecDongles)
                    {
                        result.Add(new ContainerViewModel(container));
                    }

                    foreach (CmContainer container in LicenseContainers.Instance.LocalTornetecAct)
                    {
                        result.Add(new ContainerViewModel(container));
                    }

                    foreach (CmContainer container in LicenseContainers.Instance.LocalBorrowContainers)
                    {
                        result.Add(new ContainerViewModel(container));
                    }

                    // Network lists are appended only when local-only display is off, and the same
                    // rule applies in the other branch.
                    if (!this.ShowLocalContainersOnly)
                    {
                        foreach (CmContainer container in LicenseContainers.Instance.LanTornetecDongles)
                        {
                            result.Add(new ContainerViewModel(container));
                        }

                        foreach (CmContainer container in LicenseContainers.Instance.LanTornetecAct)
                        {
                            result.Add(new ContainerViewModel(container));
                        }

                        foreach (CmContainer container in LicenseContainers.Instance.LanBorrowContainers)
                        {
                            result.Add(new ContainerViewModel(container));
                        }
                    }
                }
                else
                {
                    foreach (CmContainer container in LicenseContainers.Instance.AllLocalContainers)
                    {
                        result.Add(new ContainerViewModel(container));
                    }

                    if (!this.ShowLocalContainersOnly)
                    {
                        foreach (CmContainer container in LicenseContainers.Instance.AllLanContainers)
                        {
                            result.Add(new ContainerViewModel(container));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "CollectContainers");
            }

            return result;
        }

        /// <summary>
        /// Clear the collection (will also clear the view)
        /// </summary>
        private void UpdateInnerCollection()
        {
            // Every rebuild creates new ContainerViewModel wrappers, so IsSelected, IsChecked and
            // AssociatedTickets set on the old ones are not carried over.
            this.innerCollection.Clear();
            this.innerCollection.AddRange(this.CollectContainers());
        }

        /// <summary>
        /// Current selected item changed, notify property changed on empty string to let all bindings be reevaluated
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">event arguments</param>
        private void ContainersCurrentChanged(object sender, EventArgs e)
        {
            // This keeps FirmwareUpdateEnabled, RenameContainerEnabled, FlashLedEnabled and
            // DeleteContainerEnabled in step with the selection.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Will start the Codemeter Control Center (after a first user confirmation)
        /// </summary>
        private void UpdateFirmware()
        {
            ContainerViewModel currentItem = this.CurrentItem;
            if (currentItem != null)
            {
                // Whether the Control Center is launched is decided inside, after the required
                // flag and two message boxes.
                currentItem.PerformFirmwareUpdate();
            }
        }

        /// <summary>
        /// Tries to delete the selected container
        /// </summary>
        private void DeleteContainer()
        {
            ContainerViewModel currentItem = this.CurrentItem;
            // CanBeDeleted is checked again inside Delete, together with the user confirmation.
            if (currentItem != null && currentItem.CanBeDeleted)
            {
                currentItem.Delete();
            }
        }

        /// <summary>
        /// License containers changed, so change our view model lists as well
        /// </summary>
        /// <param name="sender">CmContainers list</param>
        /// <param name="propertyChangedEventArgs">event arguments</param>
        private void LicenseContainersOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.UpdateInnerCollection();
        }

        #region ICommand members

        /// <summary>
        /// Rescans all local and network license containers
        /// </summary>
        private void RescanContainers()
        {
            // Clearing first empties the grid at once. It is refilled only when the refresh raises
            // PropertyChanged on the singleton.
            this.innerCollection.Clear();
            if (this.ShowLocalContainersOnly)
            {
                // This will indirectly call this.UpdateInnerCollection();
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
            }
            else
            {
                // This will indirectly call this.UpdateInnerCollection();
                LicenseContainers.Instance.RefreshAll(false);
            }
        }

        /// <summary>
        /// Shows a dialog to configure which CmContainer properties should be visible
        /// </summary>
        private void ConfigureContainerVisibility()
        {
            try
            {
                // The dialog is bound to the same ContainerVisibility instance this view model
                // exposes, so there is no copy to write back.
                var dlg = new ConfigureBooleanPropertiesDialog { DataContext = this.ContainerVisibility };
                dlg.ShowDialog();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ConfigureContainerVisibility");
            }
        }

        #endregion

        /// <summary>
        /// Create a new grouping description based on the given grouping string
        /// </summary>
        /// <param name="grouping">Grouping term</param>
        private void ConfigureGrouping(string grouping)
        {
            try
            {
                if (this.SupportedGroupings.Contains(grouping))
                {
                    var currentDescriptions = this.containers.GroupDescriptions;
                    // Clearing before adding keeps at most one grouping level. With "None" the
                    // list stays empty.
                    currentDescriptions.Clear();

                    // Add new grouping description
                    if (this.currentGrouping != "None")
                    {
                        System.Windows.Data.PropertyGroupDescription description =
                            new System.Windows.Data.PropertyGroupDescription(grouping);
                        currentDescriptions.Add(description);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ConfigureGrouping");
            }
        }

        /// <summary>
        /// Changes the sorting property
        /// </summary>
        /// <param name="sortingProperty">The new sorting property</param>
        /// <param name="allowToggle">set to true if you want to check current sorting descriptions and toggle ascending/descending sorting</param>
        private void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            try
            {
                this.containers.SortDescriptions.ConfigureSorting(
                    sortingProperty,
                    allowToggle,
                    this.currentSorting,
                    this.currentGrouping);
                // Sorting by the grouping column only changes the group order and leaves the
                // remembered column sort as it was. currentSorting is passed above before this
                // update, so the extension sees the previous column.
                if (sortingProperty != this.currentGrouping)
                {
                    this.currentSorting = sortingProperty;
                }

                // Every sorting or grouping change is persisted immediately.
                this.SaveSettings();
                this.OnPropertyChanged("Sorting");
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ConfigureSorting");
            }
        }

        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                // A column without a sort member path passes null or empty on as it is.
                string sortingProperty = args.Column.SortMemberPath;

                this.ConfigureSorting(sortingProperty, true);

                // Marking the event handled stops the DataGrid from applying its own sort on top
                // of the descriptions set here. If reading the column throws first, Handled stays
                // false and the DataGrid sorts by itself.
                args.Handled = true;
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ConfigureSorting");
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Event if this state changes (needs to be triggered manually)
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
