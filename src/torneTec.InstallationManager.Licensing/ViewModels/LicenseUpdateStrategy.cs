/*
 * Backs a WPF license-update wizard page, serving as the shared base for three concrete strategies
 * chosen by the source of container information. One observable list of ticket view models feeds a
 * sorted view for display and a filtered, grouped view of checked tickets. Commands set each
 * ticket's IsSelected and IsChecked flags, and property-change notifications keep command
 * availability current. Subclasses carry out scanning, navigation and the update itself, then
 * record the outcome through Succeeded, Finished and Result. Reset empties everything;
 * TriggerReset also asks the startup view to reset through the Prism event aggregator.
 */
using System;
using System.Collections;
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
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.ViewModels;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using CommonServiceLocator;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public abstract class LicenseUpdateStrategy : INotifyPropertyChanged
  {
    protected LicenseUpdateStrategy()
    {
      // The checked view reads the same list as Tickets, so checking a ticket in the main list
      // makes it eligible here once the filter is reapplied.
      this.checkedTickets = new ListCollectionView((IList)innerTicketsCollection);
      this.checkedTickets.Filter = e =>
        {
          var x = (TicketViewModel)e;
          return x.IsChecked;
        };

      // Processed tickets live in their own list and are cleared together with the main list in
      // Reset.
      this.processedTickets = new ListCollectionView((IList)processedTicketsCollection);

      // Groups the checked tickets by their CurrentContainer property, so the summary shows them
      // per container.
      this.checkedTickets.GroupDescriptions.Add(new PropertyGroupDescription("CurrentContainer"));

      this.RescanCommand = new DelegateCommand(this.Rescan);
      this.UpdateTicketsSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(this.UpdateTicketsSelection);
      // ObservesCanExecute re-queries these properties when PropertyChanged names them, which is
      // why IsAnyTicketSelected and IsAnyTicketAvailable are raised by hand elsewhere.
      this.ToggleSelectedTicketsCommand = new DelegateCommand(this.ToggleSelectedTickets).ObservesCanExecute(o => this.IsAnyTicketSelected);
      this.CheckAllTicketsCommand = new DelegateCommand(this.CheckAllTickets).ObservesCanExecute(o => this.IsAnyTicketAvailable);
      this.UncheckAllTicketsCommand = new DelegateCommand(this.UncheckAllTickets).ObservesCanExecute(o => this.IsAnyTicketAvailable);

      // IsAnyTicketAvailable is computed from Count, so any add, remove or clear must announce it
      // for the check-all and uncheck-all commands to update.
      this.innerTicketsCollection.CollectionChanged += (sender, args) =>
        {
          OnPropertyChanged("IsAnyTicketAvailable");
        };
    }

    internal static LicenseUpdateStrategy Create(LicenseContainerInfoSource licenseContainerInfoSource)
    {
      // Maps each known container-info source to its strategy; any other value falls through to
      // null, which callers must handle.
      switch (licenseContainerInfoSource)
      {
        case LicenseContainerInfoSource.Direct:
          return new LicenseUpdateDirectStrategy();
        case LicenseContainerInfoSource.FileBased:
          return new LicenseUpdateFileBasedStrategy();
        case LicenseContainerInfoSource.ImplicitFileBased:
          return new LicenseUpdateImplicitFileBasedStrategy();
      }

      return null;
    }

    public string LongDescriptionChooseLicenses
    {
      get { return Resources.LicenseUpdateViewModel_LongDescriptionChooseLicenses; }
    }

    public string DisplayNameChooseLicenses
    {
      get { return Resources.LicenseUpdateStrategy_DisplayNameChooseLicenses_Select_Licenses_for_Update; }
    }

    public string ResultOverviewLabel
    {
      get { return Resources.LicenseUpdateStrategy_ResultOverviewLabel_State_of_your_processed_licenses_; }
    }

    public abstract string DisplayNameFinish { get; }
    protected internal ObservableCollection<TicketViewModel> InnerTicketsCollection
    {
      get { return this.innerTicketsCollection; }
    }
    protected ObservableCollection<TicketViewModel> ProcessedTicketsCollection
    {
      get { return this.processedTicketsCollection; }
    }

    public ListCollectionView Tickets
    {
      get
      {
        // Built on first access only, so the sort and the CurrentChanged handler are attached
        // exactly once.
        if (this.tickets == null)
        {
          this.tickets = new ListCollectionView((IList)innerTicketsCollection);
          this.tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));
          this.tickets.CurrentChanged += this.TicketsCurrentChanged;
        }
        return this.tickets;
      }
    }

    public ListCollectionView CheckedTickets
    {
      get
      {
        // The filter reads IsChecked, and the view does not re-filter on its own when that flag
        // changes, so every read reapplies it.
        this.checkedTickets.Refresh();
        return this.checkedTickets;
      }
    }

    public ListCollectionView ProcessedTickets
    {
      get { return this.processedTickets; }
    }

    protected internal bool Succeeded
    {
      get { return succeeded; }
      set
      {
        succeeded = value;
        OnPropertyChanged();
      }
    }
    protected internal bool Finished
    {
      get { return finished; }
      set
      {
        finished = value;
        OnPropertyChanged();
      }
    }
    protected internal string Result
    {
      get { return result; }
      set
      {
        result = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Set by the refresh callback below and cleared by Reset.
    /// </summary>
    protected bool TicketsRefreshedAfterUpdate
    {
      get { return ticketsRefreshedAfterUpdate; }
      set { ticketsRefreshedAfterUpdate = value; }
    }

    protected internal abstract void Rescan();

    protected internal abstract void OnNavigatedTo(NavigationContext navigationContext);

    protected internal abstract void PerformLicenseUpdate(ICommand executeCommandWhenFinished);

    public bool IsAnyTicketSelected
    {
      get
      {
        return innerTicketsCollection.Any(ticketViewModel => ticketViewModel.IsSelected);
      }
    }
    public bool IsAnyTicketAvailable { get { return (innerTicketsCollection.Count > 0); } }
    public ICommand RescanCommand { get; }
    public ICommand ToggleSelectedTicketsCommand { get; }
    public ICommand CheckAllTicketsCommand { get; }
    public ICommand UncheckAllTicketsCommand { get; }
    public ICommand UpdateTicketsSelectionCommand { get; }
    public event PropertyChangedEventHandler PropertyChanged;

    protected internal abstract bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView);
    internal abstract void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs args);

    private void TicketsCurrentChanged(object sender, EventArgs e)
    {
      // Moving the current item marks it selected but never clears the previously current one;
      // deselection happens only through UpdateTicketsSelection.
      var view = sender as ICollectionView;
      if (view != null)
      {
        var ticketViewModel = view.CurrentItem as TicketViewModel;
        if (ticketViewModel != null)
        {
          ticketViewModel.IsSelected = true;
        }
      }
    }
    
    private void ToggleSelectedTickets()
    {
      // The first flag is true when some selected ticket is still unchecked. If it is, no ticket
      // can be both selected and checked across the whole list, so the second flag is false.
      var hasUncheckedItems = innerTicketsCollection.Any(ticketViewModel => ticketViewModel.IsSelected && !ticketViewModel.IsChecked);
      var hasCheckedItems = innerTicketsCollection.All(ticketViewModel => ticketViewModel.IsSelected && ticketViewModel.IsChecked);
      foreach (var ticketViewModel in innerTicketsCollection)
      {
        if (ticketViewModel.IsSelected)
        {
          // Example: with A selected and checked and B selected and unchecked, both become
          // checked; pressing again, with both checked, unchecks both. Unselected tickets are left
          // as they are.
          ticketViewModel.IsChecked = hasUncheckedItems && !hasCheckedItems;
        }
      }
    }

    private readonly ObservableCollection<TicketViewModel> innerTicketsCollection = new ObservableCollection<TicketViewModel>();
    private readonly ObservableCollection<TicketViewModel> processedTicketsCollection = new ObservableCollection<TicketViewModel>();
    private ListCollectionView tickets;
    private readonly ListCollectionView checkedTickets;
    private readonly ListCollectionView processedTickets;
    private bool ticketsRefreshedAfterUpdate;
    private bool succeeded;
    private bool finished;
    private string result;

    private void UncheckAllTickets()
    {
      try
      {
        // Any exception is logged rather than rethrown, because this runs as a command from the
        // UI.
        foreach (var ticketViewModel in innerTicketsCollection)
        {
          ticketViewModel.IsChecked = false;
        }
      }
      
      // Catch all exception in ui event (event handler)
      catch (Exception exceptionUnknown)
      {
        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exceptionUnknown, "UncheckAllTickets");
      }
    }

    private void CheckAllTickets()
    {
      try
      {
        // Same pattern as UncheckAllTickets, setting every ticket, selected or not.
        foreach (var ticketViewModel in innerTicketsCollection)
        {
          ticketViewModel.IsChecked = true;
        }
      }

      // Catch all exception in ui event (event handler)
      catch (Exception exceptionUnknown)
      {
        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exceptionUnknown, "CheckAllTickets");
      }
    }

    private void UpdateTicketsSelection(SelectionChangedEventArgs selectionChangedEventArgs)
    {
      // Mirrors the list control's selection into each ticket's IsSelected; items that are not
      // TicketViewModel are ignored.
      if (selectionChangedEventArgs != null)
      {
        foreach (var item in selectionChangedEventArgs.AddedItems)
        {
          var ticketViewModel = item as TicketViewModel;
          if (ticketViewModel != null)
          {
            ticketViewModel.IsSelected = true;
          }
        }
        foreach (var item in selectionChangedEventArgs.RemovedItems)
        {
          var ticketViewModel = item as TicketViewModel;
          if (ticketViewModel != null)
          {
            ticketViewModel.IsSelected = false;
          }
        }

        // Raised only here, which re-enables or disables ToggleSelectedTicketsCommand.
        OnPropertyChanged("IsAnyTicketSelected");
      }

    }


    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    protected void TriggerReset()
    {
      try
      {
        // Local state is cleared before the reset request is published, so the startup view model
        // sees an empty strategy.
        Reset();
        var rac = ServiceLocator.Current.GetInstance<IEventAggregator>();
        rac.GetEvent<RequestResetEvent>().Publish(typeof(LicenseUpdateStartupViewModel));
      }
      
      // Catch all exception in response to event (event handler)
      catch (Exception exceptionUnknown)
      {
        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exceptionUnknown, "TriggerReset");
      }
    }

    protected internal virtual void Reset()
    {
      // Writes the backing fields directly, so unlike the property setters no PropertyChanged is
      // raised for Finished, Succeeded or Result.
      this.ticketsRefreshedAfterUpdate = false;
      this.innerTicketsCollection.Clear();
      this.processedTicketsCollection.Clear();
      this.finished = false;
      this.succeeded = false;
      this.result = string.Empty;
    }

    protected internal void RefreshTicketsForLicenseUpdate(ICommand executeCommandWhenFinished)
    {
      var cmTickets = new List<CmTicket>();
      // Reading CheckedTickets reapplies the filter, so only tickets checked at this moment are
      // sent.
      foreach (TicketViewModel checkedTicket in this.CheckedTickets)
      {
        cmTickets.Add(checkedTicket.WrappedItem);
      }
      // The callback ignores both of its arguments; it only records that the refresh took place
      // and then runs the caller's command with a null parameter, if one was given.
      GatewayAccess.RefreshTickets(cmTickets, (e, x) =>
      {
        this.ticketsRefreshedAfterUpdate = true;
        if (executeCommandWhenFinished != null)
          {
            executeCommandWhenFinished.Execute(null);
          }
      });
    }
  }
}
