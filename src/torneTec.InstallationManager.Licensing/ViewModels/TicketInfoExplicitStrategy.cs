/*
 * Builds the ticket list from ids the user types, ids imported from a report, or a single ticket
 * loaded from an XML file. Typed input is trimmed and checked against a single-ticket pattern and
 * a group pattern. AddTickets then asks Models.Tickets to fetch either one ticket or all tickets
 * of a group. Results arrive in completion callbacks, which wrap each CmTicket in a
 * TicketViewModel, skip entries already listed and clear the input. Rescan empties the list and
 * fetches every previous id again. Each entry point catches its exceptions and logs them instead
 * of rethrowing.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using Microsoft.Win32;
using Prism.Commands;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class TicketInfoExplicitStrategy : TicketInfoStrategy
  {
    public TicketInfoExplicitStrategy()
    {
      // The base constructor has already created the shared rescan, export, selection and removal
      // commands; these two add the entry paths.
      AddTicketCommand = new DelegateCommand(AddTickets);
      ImportFromReportCommand = new DelegateCommand(ImportFromReport);
    }

    public override string Description => Resources.TicketInfoExplicitStrategy_Description;

    
    public ICommand AddTicketCommand { get; }

    /// <summary>
    /// Starts empty so the validity patterns are first matched against a string.
    /// </summary>
    private string currentTicketInput = string.Empty;

    public string CurrentTicketInput
    {
      get
      {
        return currentTicketInput;
      }
      set
      {
        // The comparison runs before trimming, and only spaces are trimmed. Setting "X " while "X"
        // is stored still stores "X" and raises the notifications.
        if (currentTicketInput != value)
        {
          currentTicketInput = value.Trim(' ');
          OnPropertyChanged(nameof(CurrentTicketInput));
          // Validity is derived from the input, so it is announced together with it.
          OnPropertyChanged(nameof(CurrentTicketInputIsValid));
        }
      }
    }

    public bool CurrentTicketInputIsValid
    {
      get
      {
        // A single id is five blocks of five letters or digits joined by hyphens, such as
        // XXXXX-XXXXX-XXXXX-XXXXX-XXXXX. A group id has the same shape behind a three-letter
        // prefix matched in either case. Both patterns are rebuilt on every read.
        Regex ticketRegex = new Regex(@"^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        Regex ticketGroupRegex = new Regex(@"^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        // && binds before ||, so a single id is valid only if no listed ticket has exactly that
        // Identification, while a group id is valid even when some of its tickets are listed.
        return ticketRegex.IsMatch(CurrentTicketInput) && !ContainsTicket(CurrentTicketInput) || ticketGroupRegex.IsMatch(CurrentTicketInput);
      }
    }

    public bool CurrentTicketInputIsGroup
    {
      get
      {
        Regex ticketGroupRegex = new Regex(@"^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
        return ticketGroupRegex.IsMatch(CurrentTicketInput);
      }
    }
    public ICommand ImportFromReportCommand { get; }

    /// <summary>
    /// Adds one fetched ticket. The comparer passed to Contains is the new view model itself, so
    /// duplicates are judged by its equality rules, not by reference.
    /// </summary>
    private void AddTicket(CmTicket ticket)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

        TicketViewModel ticketViewModel = new TicketViewModel(ticket);

        // Tickets whose update file was delivered but may not have reached the container get an
        // explanatory note shown with them.
        if (ticket.GetConfirmationState() == ConfirmationState.UpdateFileDeliveredButPossiblyNotAppliedToContainer)
        {
          ticketViewModel.CustomInfo = Resources.TicketInfoViewModelUpdateFileDeliveredButPossiblyNotAppliedToContainer;
        }
        if (!InnerTicketCollection.Contains(ticketViewModel, ticketViewModel))
        {
          InnerTicketCollection.Add(ticketViewModel);
        }

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    /// <summary>
    /// Batch form used by the group, report and rescan fetches. Each incoming ticket is checked
    /// against the list as it stood before this call, and the new ones are appended in one
    /// AddRange.
    /// </summary>
    private void AddTickets(List<CmTicket> tickets)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

        List<TicketViewModel> ticketViewModels = new List<TicketViewModel>();

        foreach (CmTicket ticket in tickets)
        {
          TicketViewModel ticketViewModel = new TicketViewModel(ticket);

          if (!InnerTicketCollection.Contains(ticketViewModel, ticketViewModel))
          {
            if (ticket.GetConfirmationState() == ConfirmationState.UpdateFileDeliveredButPossiblyNotAppliedToContainer)
            {
              ticketViewModel.CustomInfo = Resources.TicketInfoViewModelUpdateFileDeliveredButPossiblyNotAppliedToContainer;
            }
            ticketViewModels.Add(ticketViewModel);
          }
        }

        InnerTicketCollection.AddRange(ticketViewModels);

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");      
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    /// <summary>
    /// Handler for AddTicketCommand. Invalid input does nothing. A group id fetches every member
    /// ticket and a single id fetches one ticket, and the results arrive later through the
    /// completion callbacks.
    /// </summary>
    private void AddTickets()
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

        if (CurrentTicketInputIsValid)
        {
          if (CurrentTicketInputIsGroup)
          {
            Models.Tickets.GetTicketsForTicketGroup(CurrentTicketInput, true, GetTicketsForTicketGroupOrFileCompleted);
          }
          else
          {
            Models.Tickets.GetTicket(CurrentTicketInput, true, GetTicketCompleted);
          }
        }
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    /// <summary>
    /// Exact, case-sensitive comparison against each listed ticket's Identification.
    /// </summary>
    private bool ContainsTicket(string ticketId)
    {
      if (InnerTicketCollection.Any(ticket => ticket.Identification == ticketId))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The XML path is taken only when DeserializeTickets is enabled and the user answers Yes. When
    /// the setting is off, or the user answers No, ids come from a report and are fetched in one
    /// request.
    /// </summary>
    private void ImportFromReport()
    {
      try
      {
        if (ApplicationSettings.DeserializeTickets && UserInteraction.ShowMessageBox("Do you want to deserialize a single ticket from xml?", "Deserialize ticket?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes) == System.Windows.MessageBoxResult.Yes)
        {
          OpenFileDialog openFileDialog = new OpenFileDialog
          {
            Filter = "xml files (*.xml)|*.xml",
            RestoreDirectory = true
          };

          if (openFileDialog.ShowDialog() == true)
          {
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Deserializing JsonGetTicketInformation from file '" + openFileDialog.FileName + "': Start.");
            try
            {
              // A null result adds nothing. A load failure is logged here, and the end entry below
              // is still written.
              JsonGetTicketInformation jsonGetTicketInformation = JsonGetTicketInformation.Load(openFileDialog.FileName);
              if (jsonGetTicketInformation != null)
              {
                CmTicket ticket = new CmTicket(jsonGetTicketInformation);
                AddTicket(ticket);
              }
            }
            catch (Exception exception)
            {
              SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
            }
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Deserializing JsonGetTicketInformation from file '" + openFileDialog.FileName + "': End.");
          }
        }
        else
        {
          // The fetch happens only when the report dialog reports success through its return
          // value.
          if (UserInteraction.GetTicketsFromReport(out List<String> ticketIds))
          {
            Models.Tickets.GetTickets(ticketIds, true, GetTicketsForTicketGroupOrFileCompleted);
          }
        }
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    /// <summary>
    /// Shared by group, report and rescan fetches. It acts only on a non-empty
    /// List&lt;CmTicket&gt;, so an empty or failed fetch leaves the typed input in place. If the
    /// worker failed, reading Result throws, and the exception is logged.
    /// </summary>
    private void GetTicketsForTicketGroupOrFileCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is List<CmTicket> ticket && ticket.Count > 0)
        {
          AddTickets(ticket);
          // Clearing through the property raises its notifications, so validity and the add button
          // refresh.
          CurrentTicketInput = string.Empty;
          OnPropertyChanged(nameof(IsAnyTicketAvailable));
        }
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }
    /// <summary>
    /// Completion of a single-ticket fetch. Any result that is not a CmTicket is ignored and the
    /// input is kept.
    /// </summary>
    private void GetTicketCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is CmTicket ticket)
        {
          AddTicket(ticket);
          CurrentTicketInput = string.Empty;
          OnPropertyChanged(nameof(IsAnyTicketAvailable));
        }
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }

    /// <summary>
    /// Only the typed input is cleared. Collected tickets stay, and the empty base Reset is not
    /// called.
    /// </summary>
    internal protected sealed override void Reset()
    {
      CurrentTicketInput = string.Empty;
    }

    protected override void Rescan()
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

        // Ids are captured before Clear, because clearing discards the view models that hold them.
        List<string> ticketIds = InnerTicketCollection.Select(ticketViewModel => ticketViewModel.WrappedItem.Identification).ToList();

        InnerTicketCollection.Clear();
        // With no tickets listed, no fetch is started and the list simply stays empty.
        if (ticketIds.Count > 0)
        {
          Models.Tickets.GetTickets(ticketIds, true, GetTicketsForTicketGroupOrFileCompleted);
        }

        SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
      }
      catch (Exception exception)
      {
        SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception);
      }
    }
  }
}
