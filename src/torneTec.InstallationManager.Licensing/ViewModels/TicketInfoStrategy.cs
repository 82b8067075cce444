/*
 * Base for the ways of gathering tickets. Tickets are kept in one observable collection and
 * exposed through a sorted, grouped view for binding. Create picks the subclass for an input mode.
 * Subclasses fill InnerTicketCollection and implement Rescan. The base supplies selection
 * tracking, removal commands and report export. Selection lives in each TicketViewModel's
 * IsSelected flag, which is set from the list's SelectionChanged arguments and from its current
 * item.
 */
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
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Prism.Commands;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public abstract class TicketInfoStrategy : INotifyPropertyChanged
  {
    private readonly ObservableCollection<TicketViewModel> innerTicketCollection = new ObservableCollection<TicketViewModel>();
    private ListCollectionView tickets;

    /// <summary>
    /// Returns null for any mode other than Explicit and DirectContainerAccess, so callers must
    /// handle a missing strategy.
    /// </summary>
    internal static TicketInfoStrategy Create(TicketIdInputMode ticketIdInfoMode)
    {
      switch (ticketIdInfoMode)
      {
        case TicketIdInputMode.Explicit:
          return new TicketInfoExplicitStrategy();
        case TicketIdInputMode.DirectContainerAccess:
          return new TicketInfoDirectContainerAccessStrategy();
        default:
          return null;
      }
    }

    protected TicketInfoStrategy()
    {
      RescanCommand = new DelegateCommand(Rescan);
      ExportToReportCommand = new DelegateCommand(CreateReport);

      UpdateTicketsSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(UpdateTicketsSelection);

      // Every add, remove or clear announces IsAnyTicketAvailable, which keeps the remove-all
      // command's enabled state current.
      innerTicketCollection.CollectionChanged += (sender, args) =>
      {
        OnPropertyChanged(nameof(IsAnyTicketAvailable));
      };

      DelegateCommand removeSelectedTicketsCommand = new DelegateCommand(RemoveSelectedTickets);
      // The command is re-evaluated whenever IsAnyTicketSelected is announced, which
      // UpdateTicketsSelection does after each selection change.
      removeSelectedTicketsCommand.ObservesCanExecute(o => IsAnyTicketSelected);
      RemoveSelectedTicketsCommand = removeSelectedTicketsCommand;

      DelegateCommand removeAllTicketsCommand = new DelegateCommand(RemoveAllTickets);
      removeAllTicketsCommand.ObservesCanExecute(o => IsAnyTicketAvailable);
      RemoveAllTicketsCommand = removeAllTicketsCommand;
    }

    protected ObservableCollection<TicketViewModel> InnerTicketCollection
    {
      get { return innerTicketCollection; }
    }

    /// <summary>
    /// Built on first read. Sorting by LicenseName and grouping by CurrentContainer use property
    /// names resolved at run time, so renaming those properties breaks the view without a compile
    /// error.
    /// </summary>
    public ListCollectionView Tickets
    {
      get
      {
        if (tickets == null)
        {
          tickets = new ListCollectionView(innerTicketCollection);
          tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));
          tickets.GroupDescriptions.Add(new PropertyGroupDescription("CurrentContainer"));

          // Moving the current item marks it selected. The previously current item keeps its flag.
          tickets.CurrentChanged += TicketsCurrentChanged;
        }

        return tickets;
      }
    }
    public bool IsAnyTicketSelected
    {
      get
      {
        // A linear scan over all tickets on every read.
        return innerTicketCollection.Any(ticketViewModel => ticketViewModel.IsSelected);
      }
    }

    public bool IsAnyTicketAvailable
    {
      get
      {
        return innerTicketCollection.Count > 0;
      }
    }

    public ICommand RescanCommand { get; }
    public ICommand ExportToReportCommand { get; }

    public ICommand UpdateTicketsSelectionCommand { get; }
    public ICommand RemoveAllTicketsCommand { get; }
    public ICommand RemoveSelectedTicketsCommand { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    public abstract string Description { get;  }

    protected abstract void Rescan();

    private void TicketsCurrentChanged(object sender, EventArgs e)
    {
      if (sender is ICollectionView ticketList)
      {
        if (ticketList.CurrentItem is TicketViewModel ticketViewModel)
        {
          ticketViewModel.IsSelected = true;
        }
      }
    }

    /// <summary>
    /// Null arguments are ignored. Added items are flagged and removed items unflagged, and then
    /// the selection state is announced so the remove-selected command refreshes.
    /// </summary>
    private void UpdateTicketsSelection(SelectionChangedEventArgs selectionChangedEventArgs)
    {
      try
      {

        if (selectionChangedEventArgs != null)
        {
          foreach (object item in selectionChangedEventArgs.AddedItems)
          {
            if (item is TicketViewModel ticketViewModel)
            {
              ticketViewModel.IsSelected = true;
            }
          }

          foreach (object item in selectionChangedEventArgs.RemovedItems)
          {
            if (item is TicketViewModel ticketViewModel)
            {
              ticketViewModel.IsSelected = false;
            }
          }

          OnPropertyChanged(nameof(IsAnyTicketSelected));
        }
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    private void RemoveAllTickets()
    {
      InnerTicketCollection.Clear();
    }

    /// <summary>
    /// Selected tickets are gathered first, because removing from an ObservableCollection while
    /// enumerating it throws.
    /// </summary>
    private void RemoveSelectedTickets()
    {
      try
      {
        List<TicketViewModel> ticketsToRemove = new List<TicketViewModel>();

        foreach (TicketViewModel ticket in InnerTicketCollection)
        {
          if (ticket.IsSelected)
          {
            ticketsToRemove.Add(ticket);
          }
        }

        foreach (TicketViewModel ticket in ticketsToRemove)
        {
          InnerTicketCollection.Remove(ticket);
        }
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void CreateReport()
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

        // The serialize question is shown only when SerializeTickets is enabled; otherwise the
        // value is false and the user is not asked.
        bool serializetickets = ApplicationSettings.SerializeTickets && UserInteraction.ShowMessageBox(Resources.TicketInfoViewModel_CreateReport_Serialize_tickets_to_xml_files_, Resources.TicketInfoViewModel_CreateReport_Serialize_Tickets_, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        UserInteraction.GenerateReport(GetTickets(), "TicketReport", serializetickets);
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    internal protected virtual void OnNavigatedTo(NavigationContext navigationContext)
    {

    }

    /// <summary>
    /// Reads through the sorted view, so the list follows LicenseName order rather than insertion
    /// order. Reading the view also creates it if it does not exist yet.
    /// </summary>
    internal List<CmTicket> GetTickets()
    {
      List<CmTicket> result = new List<CmTicket>();

      foreach (TicketViewModel ticket in Tickets)
      {
        result.Add(ticket.WrappedItem);
      }

      return result;
    }

    /// <summary>
    /// Does nothing by default; subclasses override it to clear their own input.
    /// </summary>
    internal protected virtual void Reset()
    {

    }
  }
}
