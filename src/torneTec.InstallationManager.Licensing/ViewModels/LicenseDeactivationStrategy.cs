/*
 * Base class for the license deactivation wizard strategies. It owns one ticket collection and
 * exposes three views of it. Tickets is sorted by name, CheckedTickets is filtered to checked
 * items and grouped by container, and ProcessedTickets holds the tickets sent for deactivation.
 * Subclasses fill the collection and implement the navigation, rescan and deactivation hooks. This
 * class supplies the check and selection commands, the Result, Succeeded and Finished state with
 * change notification, reset, report creation and the post-deactivation ticket refresh. Create
 * chooses the subclass from the container info source.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using torneTec.InstallationManager.Licensing.Misc;
    using torneTec.InstallationManager.Licensing.Models;
    using torneTec.SessionManager;
    using torneTec.SessionManager.Licensing;

    using CommonServiceLocator;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Regions;

    using myResources = torneTec.InstallationManager.Licensing.Properties.Resources;

    #region LicenseDeactivationStrategy
    public abstract class LicenseDeactivationStrategy : INotifyPropertyChanged {
        /// <summary>
        /// Both filtered views wrap the same ObservableCollection, so subclasses only fill
        /// InnerTicketsCollection.
        /// </summary>
        protected LicenseDeactivationStrategy() {
            this.checkedTickets = new ListCollectionView(this.innerTicketsCollection);
            // A ListCollectionView filter is evaluated on Refresh, not when IsChecked changes on
            // an item, which is why the CheckedTickets getter refreshes on every read.
            this.checkedTickets.Filter = item => ((TicketViewModel)item).IsChecked;
            this.processedTickets = new ListCollectionView(this.processedTicketsCollection);

            this.checkedTickets.GroupDescriptions.Add(new PropertyGroupDescription("CurrentContainer"));

            this.RescanCommand = new DelegateCommand(this.Rescan);
            this.UpdateTicketsSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(this.UpdateTicketsSelection);
            // Toggling is enabled only while some ticket is selected; UpdateTicketsSelection
            // raises the IsAnyTicketSelected notification that this observes.
            this.ToggleSelectedTicketsCommand = new DelegateCommand(this.ToggleSelectedTickets).ObservesCanExecute(o => this.IsAnyTicketSelected);
            this.CheckAllTicketsCommand = new DelegateCommand(this.CheckAllTickets).ObservesCanExecute(o => this.IsAnyTicketAvailable);
            this.UncheckAllTicketsCommand = new DelegateCommand(this.UncheckAllTickets).ObservesCanExecute(o => this.IsAnyTicketAvailable);

            // Check All and Uncheck All depend on IsAnyTicketAvailable, which has no backing
            // field, so each change to the collection (including Clear in Reset) raises its
            // notification.
            this.innerTicketsCollection.CollectionChanged += (sender, args) => this.OnPropertyChanged(nameof(this.IsAnyTicketAvailable));
        }

        /// <summary>
        /// Any source value other than the three handled ones yields null.
        /// </summary>
        internal static LicenseDeactivationStrategy Create(LicenseContainerInfoSource licenseContainerInfoSource) {
            switch (licenseContainerInfoSource) {
                case LicenseContainerInfoSource.Direct:
                return new LicenseDeactivationDirectStrategy();
                case LicenseContainerInfoSource.FileBased:
                return new LicenseDeactivationFileBasedStrategy();
                case LicenseContainerInfoSource.ImplicitFileBased:
                return new LicenseDeactivationImplicitFileBasedStrategy();
            }

            return null;
        }

        public string LongDescriptionChooseLicenses => myResources.LicenseDeactivationViewModel_LongDescriptionChooseLicenses;

        public string DisplayNameChooseLicenses => myResources.LicenseDeactivationStrategy_DisplayNameChooseLicenses_Select_Licenses_for_Deactivation;

        public string ResultOverviewLabel => myResources.LicenseDeactivationStrategy_ResultOverviewLabel_State_of_your_processed_licenses_;

        public abstract string DisplayNameFinish { get; }

        protected internal ObservableCollection<TicketViewModel> InnerTicketsCollection => this.innerTicketsCollection;

        protected ObservableCollection<TicketViewModel> ProcessedTicketsCollection => this.processedTicketsCollection;

        /// <summary>
        /// Gets (creates during the first call) a collection view of the active licenses.
        /// </summary>
        public ListCollectionView Tickets {
            get {
                if (this.tickets == null) {
                    this.tickets = new ListCollectionView(this.innerTicketsCollection);
                    this.tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));
                    // Moving the current item marks it selected. This is in addition to the
                    // selection changes passed in through UpdateTicketsSelectionCommand.
                    this.tickets.CurrentChanged += this.TicketsCurrentChanged;
                }

                return this.tickets;
            }
        }

        /// <summary>
        /// Refreshing on each read keeps the filter and counts current with the latest IsChecked
        /// values, which ConfirmNavigationRequest and CreateReport depend on.
        /// </summary>
        public ListCollectionView CheckedTickets {
            get {
                this.checkedTickets.Refresh();
                return this.checkedTickets;
            }
        }

        public ListCollectionView ProcessedTickets => this.processedTickets;

        /// <summary>
        /// These setters raise PropertyChanged, while Reset writes the backing fields directly and
        /// raises nothing for them.
        /// </summary>
        protected internal bool Succeeded {
            get => this.succeeded;

            set {
                this.succeeded = value;
                this.OnPropertyChanged(nameof(this.Succeeded));
            }
        }

        protected internal bool Finished {
            get => this.finished;

            set {
                this.finished = value;
                this.OnPropertyChanged(nameof(this.Finished));
            }
        }

        protected internal string Result {
            get => this.result;

            set {
                this.result = value;
                this.OnPropertyChanged(nameof(this.Result));
            }
        }

        /// <summary>
        /// Set by the completion callback of RefreshTicketsForLicenseDeactivation and cleared by
        /// Reset; a subclass reads it to decide whether the finish view may be entered.
        /// </summary>
        protected bool TicketsRefreshedAfterDeactivation {
            get => this.ticketsRefreshedAfterDeactivation;
            set => this.ticketsRefreshedAfterDeactivation = value;
        }

        public bool IsAnyTicketSelected => this.innerTicketsCollection.Any(ticketViewModel => ticketViewModel.IsSelected);

        public bool IsAnyTicketAvailable => this.innerTicketsCollection.Count > 0;

        protected List<string> ContainersWithAvailableUpdates => this.containersWithAvailableUpdates;

        #region ICommand-Member
        public ICommand RescanCommand { get; }

        public ICommand ToggleSelectedTicketsCommand { get; }

        public ICommand CheckAllTicketsCommand { get; }

        public ICommand UncheckAllTicketsCommand { get; }

        public ICommand UpdateTicketsSelectionCommand { get; }
        #endregion ICommand-Member

        #region INotifyPropertyChanged-Member

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged-Member

        private void TicketsCurrentChanged(object sender, EventArgs e) {
            if ((sender as ICollectionView)?.CurrentItem is TicketViewModel licenseViewModel) {
                licenseViewModel.IsSelected = true;
            }
        }

        /// <summary>
        /// If any selected ticket is unchecked, every selected ticket becomes checked; otherwise
        /// every selected ticket becomes unchecked. For example, selected A unchecked, selected B
        /// checked and unselected C give true for A and B, while C is left as it is.
        /// </summary>
        private void ToggleSelectedTickets() {
            bool isAnySelectedTicketNotChecked = this.innerTicketsCollection.Any(ticketViewModel => ticketViewModel.IsSelected && !ticketViewModel.IsChecked);
            bool areAllSelectedTicketsChecked = this.innerTicketsCollection.All(ticketViewModel => ticketViewModel.IsSelected && ticketViewModel.IsChecked);

            foreach (TicketViewModel ticketViewModel in this.innerTicketsCollection) {
                if (ticketViewModel.IsSelected) {
                    ticketViewModel.IsChecked = isAnySelectedTicketNotChecked && !areAllSelectedTicketsChecked;
                }
            }
        }

        /// <summary>
        /// Unchecks every ticket regardless of selection; exceptions are only logged.
        /// </summary>
        private void UncheckAllTickets() {
            try {
                foreach (TicketViewModel ticketViewModel in this.innerTicketsCollection) {
                    ticketViewModel.IsChecked = false;
                }
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.UncheckAllTickets));
            }
        }

        /// <summary>
        /// Checks every ticket regardless of selection, with the same logging-only error handling.
        /// </summary>
        private void CheckAllTickets() {
            try {
                foreach (TicketViewModel ticketViewModel in this.innerTicketsCollection) {
                    ticketViewModel.IsChecked = true;
                }
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.CheckAllTickets));
            }
        }

        /// <summary>
        /// Copies the list control's selection changes into each ticket's IsSelected. A null
        /// argument changes nothing and raises no notification.
        /// </summary>
        private void UpdateTicketsSelection(SelectionChangedEventArgs selectionChangedEventArgs) {
            if (selectionChangedEventArgs != null) {
                foreach (object addedItem in selectionChangedEventArgs.AddedItems) {
                    if (addedItem is TicketViewModel addedTicketViewModel) {
                        addedTicketViewModel.IsSelected = true;
                    }
                }

                foreach (object removedItem in selectionChangedEventArgs.RemovedItems) {
                    if (removedItem is TicketViewModel removedTicketViewModel) {
                        removedTicketViewModel.IsSelected = false;
                    }
                }

                this.OnPropertyChanged(nameof(this.IsAnyTicketSelected));
            }
        }

        #region NotifyPropertyChanged

        /// <summary>
        /// With CallerMemberName a setter passes its own property name; an empty string, as the
        /// completion callback uses, refreshes all bindings.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Clears this strategy's state first, then publishes a RequestResetEvent carrying the
        /// startup view model type. Any failure, including service lookup, is only logged.
        /// </summary>
        protected void TriggerReset() {
            try {
                this.Reset();
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<RequestResetEvent>().Publish(typeof(LicenseDeactivationStartupViewModel));
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.TriggerReset));
            }
        }

        /// <summary>
        /// Builds the report from the wrapped tickets in the refreshed CheckedTickets view. A
        /// failure is logged and then shown to the user with the exception message.
        /// </summary>
        protected internal void CreateReport() {
            try {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", $"{nameof(this.CreateReport)}");
                List<CmTicket> list = new List<CmTicket>();
                foreach (TicketViewModel viewModel in this.CheckedTickets) {
                    list.Add(viewModel.WrappedItem);
                }

                UserInteraction.GenerateReport(list, "LicenseDeactivation", false);
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", $"{nameof(this.CreateReport)}");
            } catch (Exception ex) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.CreateReport));

                _ = UserInteraction.ShowMessageBox(
                        string.Format(
                            myResources.LicenseDeactivationViewModel_CreateReport_An_error_occurred_while_trying_to_generate_a_report_xml_file__The_following_message_was_received____0__,
                            ex.Message),
                        myResources.LicenseDeactivationViewModel_CreateReport_Could_not_generate_report_file,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Restores the initial state. Because the backing fields are written directly, bindings to
        /// Finished, Succeeded and Result are not notified; only the cleared ticket collection
        /// raises change events.
        /// </summary>
        protected internal virtual void Reset() {
            this.ticketsRefreshedAfterDeactivation = false;
            this.innerTicketsCollection.Clear();
            this.containersWithAvailableUpdates.Clear();
            this.processedTicketsCollection.Clear();
            this.finished = false;
            this.succeeded = false;
            this.result = string.Empty;
        }

        /// <summary>
        /// Sends the checked tickets to GatewayAccess for a refresh. The callback sets the
        /// refreshed flag before running the command, so re-entered navigation sees the finished
        /// state; a null command is skipped.
        /// </summary>
        protected internal void RefreshTicketsForLicenseDeactivation(ICommand executeCommandWhenFinished) {
            List<CmTicket> cmTickets = new List<CmTicket>();
            foreach (TicketViewModel ticketViewModel in this.CheckedTickets) {
                cmTickets.Add(ticketViewModel.WrappedItem);
            }

            GatewayAccess.RefreshTickets(cmTickets, (o, args) => {
                this.ticketsRefreshedAfterDeactivation = true;
                executeCommandWhenFinished?.Execute(null);
            });
        }

        /// <summary>
        /// Subclasses respond here to changes of the license container list, for example by
        /// rebuilding their ticket list or resetting the wizard.
        /// </summary>
        internal abstract void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs args);

        protected internal abstract void Rescan();

        protected internal abstract void OnNavigatedTo(NavigationContext navigationContext);

        protected internal abstract void PerformLicenseDeactivation(ICommand executeCommandWhenFinished);

        protected internal abstract bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView);
        #region member

        /// <summary>
        /// Single source for Tickets and CheckedTickets; subclasses reach it through
        /// InnerTicketsCollection.
        /// </summary>
        private readonly ObservableCollection<TicketViewModel> innerTicketsCollection = new ObservableCollection<TicketViewModel>();

        /// <summary>
        /// Filled by a subclass when deactivation starts and shown through ProcessedTickets in the
        /// result overview.
        /// </summary>
        private readonly ObservableCollection<TicketViewModel> processedTicketsCollection = new ObservableCollection<TicketViewModel>();

        /// <summary>
        /// Serial numbers of containers with pending updates, filled by a subclass and cleared on
        /// Reset.
        /// </summary>
        private readonly List<string> containersWithAvailableUpdates = new List<string>();

        /// <summary>
        /// Represents just the information which should be presented to end user whereas some members represent internal operations for license deactivation.
        /// </summary>
        private ListCollectionView tickets;

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to it stay valid across
        /// resets.
        /// </summary>
        private readonly ListCollectionView checkedTickets;

        private readonly ListCollectionView processedTickets;

        private bool ticketsRefreshedAfterDeactivation;

        private bool succeeded;

        private bool finished;

        private string result;
        #endregion member
    }
    #endregion LicenseDeactivationStrategy
}
