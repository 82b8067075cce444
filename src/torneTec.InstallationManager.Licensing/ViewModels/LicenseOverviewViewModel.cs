/*
 * Builds a flat, sortable list of licence rows from the accessible licence entries of every local
 * and then every LAN container, and rebuilds the whole list whenever the shared LicenseContainers
 * instance raises PropertyChanged. The grid's sorting event reaches ConfigureSorting through
 * SortingCommand, which updates the view's sort descriptions, remembers the column and writes
 * column and direction to the user settings; LoadSettings restores them once, at the end of
 * construction. Rescan empties the list and asks the containers to refresh, and rows come back
 * only through UpdateInnerCollection. The visibility command opens a modal dialog on
 * LicenseVisibility.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Prism.Commands;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Types;
using torneTec.InstallationManager.Views;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// The licence overview tab: the accessible licences of all local and LAN containers, sorted
    /// by a column (saved in the settings) and shown in the columns the column dialog selects.
    /// </summary>
    [Export]
    public class LicenseOverviewViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store of Licenses; only UpdateInnerCollection and Rescan change it, and the view
        /// over it applies the sort descriptions.
        /// </summary>
        private readonly ObservableCollection<LicenseViewModel> innerCollection = new ObservableCollection<LicenseViewModel>();

        /// <summary>
        /// Sort member path of the column sorted last, or null until one is loaded or chosen; it is
        /// handed to the sorting helper as the previous column before being overwritten.
        /// </summary>
        private string currentSorting;

        public LicenseOverviewViewModel()
        {
            this.Licenses = new ListCollectionView(this.innerCollection);
            this.SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(this.ConfigureSorting);
            this.RescanCommand = new DelegateCommand(this.Rescan);
            this.ConfigureLicenseVisibilityCommand = new DelegateCommand(this.ConfigureLicenseVisibility);
            // The handler ignores the property name, so any change of the containers rebuilds the
            // full list.
            LicenseContainers.Instance.PropertyChanged += (sender, args) => this.UpdateInnerCollection();
            this.UpdateInnerCollection();
            // Sort descriptions added here apply to the rows already in the view and to every row
            // added later.
            this.LoadSettings();
        }

        public ListCollectionView Licenses { get; }

        public string Sorting => this.currentSorting;

        public LicenseVisisbilityViewModel LicenseVisibility { get; } = new LicenseVisisbilityViewModel();

        public ICommand SortingCommand { get; }

        public ICommand RescanCommand { get; }

        public ICommand ConfigureLicenseVisibilityCommand { get; }

        internal void UpdateInnerCollection()
        {
            try
            {
                // Clearing first keeps a rebuild from duplicating rows; if enumeration throws, the
                // rows added so far stay and the error is only logged.
                this.innerCollection.Clear();
                foreach (var source in new[] { LicenseContainers.Instance.AllLocalContainers, LicenseContainers.Instance.AllLanContainers })
                {
                    foreach (var container in source)
                    {
                        foreach (var license in container.LicenseEntriesAccessibleOnly)
                        {
                            this.innerCollection.Add(new LicenseViewModel(license));
                        }
                    }
                }

                // An empty property name tells WPF bindings that every property of this object may
                // have changed.
                this.OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(this.UpdateInnerCollection));
            }
        }

        private void Rescan()
        {
            // The list is emptied before the refresh and is filled again only by
            // UpdateInnerCollection.
            this.innerCollection.Clear();
            LicenseContainers.Instance.RefreshAll();
        }

        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                this.ConfigureSorting(args.Column.SortMemberPath, true);
                // Marking the event handled stops the DataGrid's own sorting, so the sort
                // descriptions set here are the only ones applied.
                args.Handled = true;
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "ConfigureSorting");
            }
        }

        internal void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            this.Licenses.SortDescriptions.ConfigureSorting(sortingProperty, allowToggle, this.currentSorting, null);
            // Stored only after the helper call, which still needs the previous column.
            this.currentSorting = sortingProperty;
            this.SaveSettings();
            this.OnPropertyChanged(nameof(this.Sorting));
        }

        private void LoadSettings()
        {
            var sortingProperty = Settings.Default.LicenseOverviewViewModel_SortName;
            if (!string.IsNullOrEmpty(sortingProperty))
            {
                this.currentSorting = sortingProperty;
                // If the stored direction does not parse, for example a misspelled value,
                // sortDirection keeps its default, Ascending.
                Enum.TryParse(Settings.Default.LicenseOverviewViewModel_SortDirection, true, out ListSortDirection sortDirection);
                this.Licenses.SortDescriptions.Add(new SortDescription(sortingProperty, sortDirection));
            }
        }

        private void SaveSettings()
        {
            try
            {
                // With several sort descriptions each one overwrites the last, so only the final
                // one is saved, and LoadSettings restores that single column.
                foreach (var sortDescription in this.Licenses.SortDescriptions)
                {
                    Settings.Default.LicenseOverviewViewModel_SortName = sortDescription.PropertyName;
                    Settings.Default.LicenseOverviewViewModel_SortDirection = sortDescription.Direction.ToString();
                }

                // Save still runs when there are no sort descriptions, leaving the previously
                // stored column in place.
                Settings.Default.Save();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(this.SaveSettings));
            }
        }

        private void ConfigureLicenseVisibility()
        {
            try
            {
                // ShowDialog blocks until the dialog closes; the dialog gets LicenseVisibility as
                // its data context.
                new ConfigureBooleanPropertiesDialog { DataContext = this.LicenseVisibility }.ShowDialog();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(this.ConfigureLicenseVisibility));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name; callers pass string.Empty to
        /// refresh all bindings.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
