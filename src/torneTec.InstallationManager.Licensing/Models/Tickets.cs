/*
 * Fetches ticket information through JsonCall for one ticket, a list of tickets or all tickets of
 * a ticket group, and keeps only tickets that apply to the expected firm code. Each internal entry
 * point packs its inputs and the caller's completion handler into an object array and hands a
 * DoWork/Completed pair to the background launcher. The DoWork method copies those inputs into a
 * six-slot results array and adds the call result and tickets. The Completed method unpacks that
 * array by fixed index, may show a message box, then invokes the caller's handler with the ticket
 * or ticket list as Result. The slot layouts of each pair must stay in step.
 */
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.Models
{
  internal static class Tickets
  {
    /// <summary>
    /// Accepts a ticket only if it is non-null and applies to expectedFirmCode. On a mismatch it
    /// overwrites the passed callResult with Error and a message, so a caller that returns that
    /// same object reports the rejection. A null ticket returns false without touching callResult.
    /// </summary>
    private static bool CanTicketBeAccepted(CmTicket ticket, uint expectedFirmCode, CallResult callResult = null)
    {
      bool result = false;

      if (ticket != null)
      {
        if (ticket.AppliesToSupportedFirmCode(expectedFirmCode))
        {
          result = true;
        }
        else
        {
          if (callResult != null)
          {
            callResult.Type = CallResultType.Error;
            callResult.Message = string.Format("Ticket is not valid for firm code '{0}' and will be ignored.", expectedFirmCode);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Looks up one ticket by identifier. The out ticket is set only when the lookup succeeds and
    /// the ticket passes the firm code check; otherwise it stays null. A null identifier or any
    /// exception yields a fresh Error result. A rejected ticket returns the lookup's own result,
    /// which CanTicketBeAccepted has already turned into Error.
    /// </summary>
    private static CallResult GetTicket(string ticketIdentifier, uint expectedFirmCode, out CmTicket ticket)
    {
      ticket = null;

      try
      {
        if (ticketIdentifier is not null)
        {
          // Surrounding whitespace is removed before the lookup, e.g. ' ABC ' is queried as 'ABC'.
          ticketIdentifier = ticketIdentifier.Trim();

          JsonCall call = new();
          CallResult result = call.GetTicketInformation(ticketIdentifier, out JsonGetTicketInformation jsonGetTicketInformation);

          if (result.Type == CallResultType.Success)
          {
            CmTicket cmTicket = new(jsonGetTicketInformation);
            if (CanTicketBeAccepted(cmTicket, expectedFirmCode, result))
            {
              ticket = cmTicket;
            }
          }

          return result;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged and then turned into an Error result by the return below, so
        // callers of this method do not receive them.
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }

      return new CallResult(CallResultType.Error);
    }

    /// <summary>
    /// Looks up all identifiers in one JsonCall request. It keeps each entry whose ReturnCode is 0
    /// and whose firm code matches Constants.FirmCode; entries with a non-zero code are only
    /// logged. Both out lists are created first, so callers get empty lists rather than null on
    /// every path. A null list or an exception returns a fresh Error result.
    /// </summary>
    private static CallResult GetTickets(List<string> ticketIdentifiers, out List<CmTicket> tickets, out List<string> unsupportedTickets)
    {
      SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "Start.");
      tickets = new List<CmTicket>();
      unsupportedTickets = new List<string>();

      try
      {
        if (ticketIdentifiers is not null)
        {
          JsonCall call = new();
          CallResult result = call.GetTicketInformation(ticketIdentifiers, out JsonGetTicketsInformation jsonGetTicketsInformation);

          if (result.Type == CallResultType.Success)
          {
            // A failure while walking the entries is logged without changing result. Tickets
            // accepted before the failure stay in the list, and the success result is still
            // returned.
            try
            {
              foreach (JsonGetTicketInformation jsonGetTicketInformation in jsonGetTicketsInformation.Result)
              {
                if (jsonGetTicketInformation.ReturnMessage.ReturnCode == 0)
                {
                  CmTicket cmTicket = new(jsonGetTicketInformation);
                  // The shared result is passed in, so one ticket with the wrong firm code turns
                  // the whole batch result into Error, even though the matching tickets are still
                  // returned.
                  if (CanTicketBeAccepted(cmTicket, Constants.FirmCode, result))
                  {
                    tickets.Add(cmTicket);
                  }
                }
                else
                {
                  SessionManagerLogging.WriteErrorLogEntry(typeof(Tickets), "An error occurred while trying to get ticket information. Received error: " + jsonGetTicketInformation.ReturnMessage.GenerateMessageString());
                }
              }
            }
            catch (Exception ex)
            {
              SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
            }
          }

          SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "End.");
          return result;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }

      SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "End.");
      return new CallResult(CallResultType.Error);
    }

    /// <summary>
    /// Runs the single-ticket lookup with the four-slot argument array built by the public
    /// GetTicket. If the argument is not such an array, Result is left unset, and
    /// GetTicketCompleted then skips the caller's handler.
    /// </summary>
    private static void GetTicketDoWork(object sender, DoWorkEventArgs args)
    {
      try
      {
        if (args.Argument is object[] parameters &&
            parameters.Length == 4)
        {
          // Parameters set in GetTicket method:
          // [0]: string, ticketIdentifier
          // [1]: bool, interactWithUser
          // [2]: uint, expectedFirmCode
          // [3]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler.
          // Results defined below:
          // [0]: string, ticketIdentifier
          // [1]: bool, interactWithUser
          // [2]: uint, expectedFirmCode
          // [3]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler
          // [4]: CallResult, callResult
          // [5]: CmTicket, ticket
          object[] results = new object[6];

          results[0] = parameters[0];
          results[1] = parameters[1];
          results[2] = parameters[2];
          results[3] = parameters[3];
          // The unboxing cast to uint needs slot 2 to hold a boxed uint. The public GetTicket
          // ensures this through its parameter type.
          CallResult callResult = GetTicket(parameters[0] as string, (uint)parameters[2], out CmTicket ticket);
          results[4] = callResult;
          results[5] = ticket;

          args.Result = results;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Unpacks the six-slot array from GetTicketDoWork. It shows an error only when the lookup
    /// failed and interactWithUser is set, then passes the ticket to the caller's handler as
    /// Result; the ticket is null when it was not found or was rejected.
    /// </summary>
    private static void GetTicketCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is object[] results &&
            results.Length == 6)
        {
          // Parameters set previously in method GetTicket:
          // [0]: string, ticketIdentifier
          // [1]: bool, interactWithUser
          // [2]: uint, expectedFirmCode
          // [3]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler
          // [4]: CallResult, callResult
          // [5]: CmTicket, ticket
          string ticketIdentifier = (string)results[0];
          bool interactWithUser = (bool)results[1];
          RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)results[3];
          CallResult callResult = (CallResult)results[4];
          CmTicket ticket = (CmTicket)results[5];

          if ((callResult.Type != CallResultType.Success) && interactWithUser)
          {
            torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageToUser(true, callResult, System.Windows.MessageBoxButton.OK, "An error occurred while trying to get information for the ticket '" + ticketIdentifier + "'.");
          }

          // The forwarded args carry the ticket as Result, with no Error and Cancelled false. The
          // call result itself is not passed on, so the caller can tell a failure only from a null
          // Result.
          RunWorkerCompletedEventArgs runWorkerCompletedEventArgs = new(ticket, null, false);
          runWorkerCompletedEventHandler(sender, runWorkerCompletedEventArgs);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Runs the batch lookup with the three-slot array built by the public GetTickets.
    /// </summary>
    private static void GetTicketsDoWork(object sender, DoWorkEventArgs args)
    {
      try
      {
        if (args.Argument is object[] parameters &&
            parameters.Length == 3)
        {
          // Parameters set in GetTickets method:
          // [0]: List<string>, ticketIdentifiers
          // [1]: bool, interactWithUser
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler.
          // Results defined below:
          // [0]: List<string>, ticketIdentifiers
          // [1]: bool, interactWithUser.
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler
          // [3]: CallResult, callResult
          // [4]: List<CmTicket>, tickets
          // [5]: List<string>, unsupportedTickets
          object[] results = new object[6];
          // Result is stored before the slots are filled. If a later step throws,
          // GetTicketsCompleted still receives the array, with the unfilled slots left null.
          args.Result = results;

          results[0] = parameters[0];
          results[1] = parameters[1];
          results[2] = parameters[2];
          List<string> ticketIdentifiers = (List<string>)parameters[0];
          CallResult callResult = GetTickets(ticketIdentifiers, out List<CmTicket> tickets, out List<string> unsupportedTickets);
          results[3] = callResult;
          results[4] = tickets;
          results[5] = unsupportedTickets;
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Shows at most one message, and only when interactWithUser is set. The checks run in this
    /// order: unsupported tickets, then a failed call, then an empty list. The caller's handler is
    /// then called with the ticket list as Result, whether or not a message was shown.
    /// </summary>
    private static void GetTicketsCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is object[] results &&
            results.Length == 6)
        {
          // Parameters set previously in method GetTickets:
          // [0]: List<string>, ticketIdentifiers
          // [1]: bool interactWithUser
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler
          // [3]: CallResult, callResult
          // [4]: List<CmTicket>, tickets
          // [5]: List<string>, unsupportedTickets
          bool interactWithUser = (bool)results[1];
          RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)results[2];
          CallResult callResult = (CallResult)results[3];
          List<CmTicket> tickets = (List<CmTicket>)results[4];
          List<string> unsupportedTickets = (List<string>)results[5];

          RunWorkerCompletedEventArgs runWorkerCompletedEventArgs;
          if (interactWithUser)
          {
            if (unsupportedTickets.Count > 0)
            {
              // Joins the identifiers with ', ' and trims the trailing separator, e.g. A and B
              // give 'A, B, ' and then 'A, B'.
              string info = string.Empty;
              foreach (string unsupportedTicket in unsupportedTickets)
              {
                info += unsupportedTicket;
                info += ", ";
              }
              info = info.TrimEnd([',', ' ']);

              torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageBox("The following tickets do not contain any supported license entries and will be ignored: '" + info + "'.", "Ticket(s) not supported", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
            else if (callResult.Type != CallResultType.Success)
            {
              torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageToUser(true, callResult, System.Windows.MessageBoxButton.OK, "An error occurred while trying to get ticket information.");
            }
            else if ((tickets == null) || (tickets.Count == 0))
            {
              torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageBox("No tickets found.", "No Tickets found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
          }

          runWorkerCompletedEventArgs = new RunWorkerCompletedEventArgs(tickets, null, false);
          runWorkerCompletedEventHandler(sender, runWorkerCompletedEventArgs);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Resolves a ticket group into its ticket numbers with GetTicketsByActivationNumber, then runs
    /// the batch lookup on them. Unlike the other DoWork methods, slot 5 holds a bool that tells
    /// whether any unsupported tickets were reported, not the list itself.
    /// </summary>
    private static void GetTicketsForTicketGroupDoWork(object sender, DoWorkEventArgs args)
    {
      try
      {
        if (args.Argument is object[] parameters &&
            parameters.Length == 3)
        {
          // Parameters set in GetTicketsForTicketGroup method:
          // [0]: string: ticketGroupIdentifier.
          // [1]: bool: interactWithUser.
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler.
          // Results defined below:
          // [0]: string: ticketGroupIdentifier
          // [1]: bool: interactWithUser,
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler
          // [3]: CallResult, callResult.
          // [4]: List<CmTicket>, tickets.
          // [5]: bool, unsupportedTickets
          object[] results = new object[6];

          results[0] = parameters[0];
          results[1] = parameters[1];
          results[2] = parameters[2];
          // Defaults are stored and Result is assigned before the network call. A group lookup
          // that succeeds with no Result payload therefore reaches the completed handler as a
          // success with an empty list, and an exception still leaves a complete array.
          results[3] = new CallResult(CallResultType.Success);
          List<CmTicket> tickets = [];
          results[4] = tickets;
          results[5] = false;
          args.Result = results;

          string ticketGroupIdentifier = (string)parameters[0];
          JsonCall call = new();
          CallResult result = call.GetTicketsByActivationNumber(ticketGroupIdentifier, out JsonGetTicketsForActivationNumber jsonTicketsForActivationNumber);
          if (result.Type == CallResultType.Success)
          {
            if (jsonTicketsForActivationNumber.Result is not null)
            {
              // The batch lookup replaces the default call result and the empty default list. Its
              // firm code check uses Constants.FirmCode, not a caller-supplied code.
              results[3] = GetTickets(jsonTicketsForActivationNumber.Result.TicketNos, out tickets, out List<string> unsupportedTickets);
              results[5] = unsupportedTickets.Count > 0;
              results[4] = tickets;
            }
          }
          else
          {
            // A failed group lookup keeps the empty default list and forwards the failure result.
            results[3] = result;
          }
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Unlike GetTicketsCompleted, a failed call takes precedence over unsupported tickets, which
    /// take precedence over an empty list. At most one message appears, and only with
    /// interactWithUser. The ticket list, possibly empty, is then passed to the caller's handler.
    /// </summary>
    private static void GetTicketsForTicketGroupCompleted(object sender, RunWorkerCompletedEventArgs args)
    {
      try
      {
        if (args.Result is object[] results &&
            results.Length == 6)
        {
          // Parameters set previously in method GetTicketsForTicketGroup:
          // [0]: string: ticketGroupIdentifier.
          // [1]: bool: interactWithUser.
          // [2]: RunWorkerCompletedEventHandler, runWorkerCompletedEventHandler.
          // [3]: CallResult, callResult.
          // [4]: List<CmTicket>, tickets.
          // [5]: bool, unsupportedTickets
          string ticketGroupIdentifier = (string)results[0];
          bool interactWithUser = (bool)results[1];
          RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)results[2];
          CallResult callResult = (CallResult)results[3];
          List<CmTicket> tickets = (List<CmTicket>)results[4];
          bool unsupportedTicketsFound = (bool)results[5];

          if ((callResult.Type != CallResultType.Success) && interactWithUser)
          {
            torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageToUser(true, callResult, System.Windows.MessageBoxButton.OK, "Could not get valid information for the TicketGroup '" + ticketGroupIdentifier + "'.");
          }
          else if (unsupportedTicketsFound && interactWithUser)
          {
            torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageBox("Some of the tickets of the ticket group '" + ticketGroupIdentifier + "' do not contain any supported license entries and will be ignored.", "Ticket(s) not supported", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
          }
          else if (((tickets == null) || (tickets.Count == 0)) && interactWithUser)
          {
            torneTec.InstallationManager.Licensing.Misc.UserInteraction.ShowMessageBox("No tickets found for the ticket group '" + ticketGroupIdentifier + "'.", "No Tickets found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
          }

          RunWorkerCompletedEventArgs runWorkerCompletedEventArgs = new(tickets, null, false);
          runWorkerCompletedEventHandler(sender, runWorkerCompletedEventArgs);
        }
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }

    /// <summary>
    /// Convenience overload that checks the ticket against Constants.FirmCode.
    /// </summary>
    internal static void GetTicket(string ticketIdentifier, bool interactWithUser, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
    {
      GetTicket(ticketIdentifier, interactWithUser, Constants.FirmCode, runWorkerCompletedEventHandler);
    }
    /// <summary>
    /// Returns right after handing the work to the launcher; the ticket arrives later through
    /// runWorkerCompletedEventHandler. The order of the parameters array here must match the slot
    /// indexes read in GetTicketDoWork and GetTicketCompleted.
    /// </summary>
    internal static void GetTicket(string ticketIdentifier, bool interactWithUser, uint expectedFirmCode, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "Start. (Further actions will be performed in a separate thread.)");
        SessionManagerLogging.WriteInfoLogEntry("Specified parameter: '" + ticketIdentifier + "'.");

        object[] parameters = new object[4];
        parameters[0] = ticketIdentifier;
        parameters[1] = interactWithUser;
        parameters[2] = expectedFirmCode;
        parameters[3] = runWorkerCompletedEventHandler;

        torneTec.InstallationManager.Licensing.Misc.BackgroundOperationLauncher.Instance.StartOperation("Retrieving ticket information from the torneTec License Central...", true, true, GetTicketDoWork, null, GetTicketCompleted, parameters);

        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "End.");
      }
      catch (Exception ex)
      {
        // If starting the operation throws, the error is only logged and
        // runWorkerCompletedEventHandler is not called.
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Starts the batch lookup in the same way, and the handler receives a List&lt;CmTicket&gt; as
    /// Result. The slot order must match GetTicketsDoWork.
    /// </summary>
    internal static void GetTickets(List<string> ticketIdentifiers, bool interactWithUser, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "Start. (Further actions will be performed in a separate thread.)");

        object[] parameters = new object[3];
        parameters[0] = ticketIdentifiers;
        parameters[1] = interactWithUser;
        parameters[2] = runWorkerCompletedEventHandler;

        torneTec.InstallationManager.Licensing.Misc.BackgroundOperationLauncher.Instance.StartOperation("Retrieving ticket information from the torneTec License Central...", true, true, GetTicketsDoWork, null, GetTicketsCompleted, parameters);

        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "End.");
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
    /// <summary>
    /// Starts the ticket group lookup. The handler receives the group's accepted tickets as a
    /// List&lt;CmTicket&gt;, which is empty when the group lookup fails.
    /// </summary>
    internal static void GetTicketsForTicketGroup(string ticketGroupIdentifier, bool interactWithUser, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
    {
      try
      {
        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "Start. (Further actions will be performed in a separate thread.)");
        SessionManagerLogging.WriteInfoLogEntry("Specified parameter: '" + ticketGroupIdentifier + "'.");

        object[] parameters = new object[3];
        parameters[0] = ticketGroupIdentifier;
        parameters[1] = interactWithUser;
        parameters[2] = runWorkerCompletedEventHandler;

        torneTec.InstallationManager.Licensing.Misc.BackgroundOperationLauncher.Instance.StartOperation("Retrieving ticket information from the torneTec License Central...", true, true, GetTicketsForTicketGroupDoWork, null, GetTicketsForTicketGroupCompleted, parameters);

        SessionManagerLogging.WriteInfoLogEntry(typeof(Tickets), "End.");
      }
      catch (Exception ex)
      {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(Tickets), true, ex);
      }
    }
  }
}
