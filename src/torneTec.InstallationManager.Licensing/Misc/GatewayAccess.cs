/*
 * Runs license-gateway work (service status checks, license activation, update and deactivation,
 * ticket lookups, receipts, dongle migration and legacy file generation) as background operations,
 * and reports each outcome to a completion handler supplied by the caller. Most internal entry
 * methods pack their inputs into an object array whose first element is the caller's
 * RunWorkerCompletedEventHandler. They then pass a private DoWork/Completed pair to
 * BackgroundOperationLauncher.Instance.StartOperation. The DoWork half does the gateway, container
 * or file work and stores a new object array in DoWorkEventArgs.Result, with the handler still at
 * index 0. The Completed half reads that array by fixed positions, shows a message on failure and
 * invokes the handler. Producer and consumer agree only on array positions and lengths, so both
 * sides must change together.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using torneTec.InstallationManager.Licensing.ViewModels;
using System.Linq;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.Misc
{
    /// <summary>
    /// Provides some methods to deal with gateway access.
    /// </summary>
    internal static class GatewayAccess
    {
        #region Private methods

        #region Verify connection to torneTec server

        /// <summary>
        /// Worker half of the asynchronous connection check. It expects the three-element array
        /// built by the VerifyConnectionToTornetecServer overload that takes a handler: the
        /// handler, the show-on-success flag and the show-on-failure flag. Any other shape leaves
        /// args.Result unset. VerifyConnectionToTornetecServerCompleted then finds no object array,
        /// and the caller's handler is not invoked.
        /// </summary>
        private static void VerifyConnectionToTornetecServerDoWork(
            object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        JsonCall jsonCall = new JsonCall();
                        // The CallResult says whether the status request itself worked. The out
                        // object carries the individual service flags that the completion step
                        // evaluates, and it may be null when the request failed.
                        CallResult callResult = jsonCall.GetServiceStatus(
                            out JsonGetServiceStatus gatewayServicesStatus);
                        // Layout read back by position in
                        // VerifyConnectionToTornetecServerCompleted: [0] handler, [1] success
                        // flag, [2] failure flag, [3] CallResult, [4] service status object. The
                        // completion step acts only when the length is exactly five, so adding an
                        // element here requires changing that check too.
                        args.Result = new object[]
                        {
                            arguments[0], arguments[1], arguments[2], callResult, gatewayServicesStatus
                        };
                    }
                }
            }
            catch (Exception e)
            {
                // When an exception reaches this point, args.Result is never assigned. The
                // completion step then skips the caller's handler, and the failure shows only in
                // the log.
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "VerifyConnectionToTornetecServerDoWork");
            }
        }

        /// <summary>
        /// Completion half of the connection check. It chooses at most one user message and
        /// computes the boolean handed back to the caller. The boolean is true only when the status
        /// object, its Result and all four service flags are present and set. For example, a reply
        /// with TicketService false gives false even though callResult is Ok.
        /// </summary>
        private static void VerifyConnectionToTornetecServerCompleted(object sender,
            RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 5)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        bool interactWithUserOnSuccessFromArgument =
                            (bool)argumentsFromArgument[1];
                        bool interactWithUserOnFailureFromArgument =
                            (bool)argumentsFromArgument[2];
                        CallResult callResult = (CallResult)argumentsFromArgument[3];
                        JsonGetServiceStatus gatewayServicesStatus =
                            (JsonGetServiceStatus)
                            argumentsFromArgument[4];

                        // The null checks come first so that a failed request with no status
                        // object counts as unavailable instead of throwing. The && chain stops at
                        // the first false, so later flags are not read once one is missing.
                        bool backendServicesAvailable = gatewayServicesStatus != null &&
                                                        gatewayServicesStatus.Result != null &&
                                                        gatewayServicesStatus.Result.WibuBoxInvalidationService &&
                                                        gatewayServicesStatus.Result.ActivationNoService &&
                                                        gatewayServicesStatus.Result.TicketService &&
                                                        gatewayServicesStatus.Result.torneTecLicenseGateway;
                        // The else-if chain shows one message per run. A failed request is
                        // reported first. A working request with at least one service down is
                        // reported second. The success box is considered only when neither earlier
                        // branch applied.
                        if (callResult.Type != CallResultType.Ok && interactWithUserOnFailureFromArgument)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "It is currently not possible to connect to the torneTec License Central. License administration is not possible.",
                                false);
                        }
                        else if (!backendServicesAvailable && interactWithUserOnFailureFromArgument)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "The torneTec License Central is currently not working properly. License administration is not possible.",
                                false);
                        }
                        else if (callResult.Type == CallResultType.Ok && interactWithUserOnSuccessFromArgument)
                        {
                            UserInteraction.ShowMessageBox(
                                "Succeeded to connect to the torneTec server. License administration is possible.",
                                "Success", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }

                        // As a result, return bool whether the DSLicenseGateway available
                        RunWorkerCompletedEventArgs argumentsForCompletedMethod =
                            new RunWorkerCompletedEventArgs(backendServicesAvailable, null, false);
                        // The caller gets fresh event args instead of the worker's, so its Result
                        // is the plain bool computed above rather than the internal array. Error
                        // is null and Cancelled is false whatever happened in the worker.
                        argumentsFromCompletedMethod.Invoke(sender, argumentsForCompletedMethod);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from a bad cast or from the caller's own handler lands here and is
                // only logged, so the handler may have run partly or not at all.
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "VerifyConnectionToTornetecServerCompleted");
            }
        }

        #endregion

        #region Activate licenses

        /// <summary>
        /// Worker half of ActivateLicenses(CmContainer, ...). Index 1 is the target container and
        /// index 2 the ticket list; index 0 is only passed through.
        /// LicenseTransfer.ActivateLicenses is called with false as its third argument, while
        /// MigrateToUfcDoWork passes true in the same position.
        /// </summary>
        private static void ActivateLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        CmContainer container = (CmContainer)arguments[1];
                        List<CmTicket> tickets = (List<CmTicket>)arguments[2];
                        CallResult callResult = LicenseTransfer.ActivateLicenses(
                            container, tickets, false);
                        // Four-element layout expected by ActivateLicensesCompleted: handler,
                        // container, tickets, CallResult. The completion step checks for exactly
                        // four elements.
                        args.Result = new object[] { arguments[0], arguments[1], arguments[2], callResult };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateLicensesDoWork");
            }
        }

        /// <summary>
        /// Shows an error naming the container's serial when activation failed, then forwards the
        /// original completion args unchanged. The view model's handler therefore reads args.Result
        /// as the four-element array and must evaluate the CallResult at index 3 itself.
        /// </summary>
        private static void ActivateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 4)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        CmContainer container = (CmContainer)argumentsFromArgument[1];
                        CallResult callResult = (CallResult)argumentsFromArgument[3];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to activate licenses on CmContainer '" +
                                container.SerialNumber + "'.",
                                false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateLicensesCompleted");
            }
        }

        #endregion

        #region Activate or update licenses for context

        /// <summary>
        /// Worker shared by ActivateLicenses(string, ...) and UpdateLicenses(string, ...). Both
        /// build a four-element array with the context file content at index 1 and the tickets at
        /// index 2, and the same transfer call serves activation and update. Unlike the guarded
        /// workers, it casts the argument array without checking its type or length.
        /// </summary>
        private static void ActivateOrUpdateLicensesForContextDoWork(
            object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                string contextFileContent = (string)arguments[1];
                List<CmTicket> tickets = (List<CmTicket>)arguments[2];
                CallResult result;
                string containerSerial;
                // true is passed here as the last argument. ActivateProductCodeTornetecDoWork
                // passes false.
                result = LicenseTransfer.ActivateOrUpdateLicenses(
                    contextFileContent, tickets, out containerSerial, true);

                // Six-element layout: handler, context content, tickets, CallResult, the container
                // serial reported by the transfer, and the caller's index-3 value. That value is
                // null from ActivateLicenses and the ICommand from UpdateLicenses.
                args.Result = new object[] { arguments[0], arguments[1], arguments[2], result, containerSerial, arguments[3] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateOrUpdateLicensesForContextDoWork");
            }
        }

        /// <summary>
        /// Completion half for context-based activation and update; both callers get the same
        /// message text. It casts args.Result directly, so a worker that stored nothing causes an
        /// exception here, which is logged, and the handler is not reached. Otherwise the original
        /// args are forwarded and the handler sees the six-element array.
        /// </summary>
        private static void ActivateOrUpdateLicensesForContextCompleted(
            object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    arguments[0];
                CallResult callResult = (CallResult)arguments[3];
                if (callResult.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "An error occurred while trying to generate a WibuCmRaU file. The file could not be generated.",
                        false);
                }

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateOrUpdateLicensesForContextCompleted");
            }
        }

        #endregion

        #region Activate product code tornetec

        /// <summary>
        /// Expects the four-element array from ActivateProductCodeTornetecDoWork. There the
        /// CallResult sits at index 2, not index 3 as in the context activation flow, and the
        /// container serial sits at index 3. The handler receives the original args, so it must
        /// read the same positions.
        /// </summary>
        private static void ActivateProductCodeTornetecCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 4)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        CallResult callResult = (CallResult)argumentsFromArgument[2];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to generate a WibuCmRaU file. The file could not be generated.",
                                false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateProductCodeTornetecCompleted");
            }
        }

        /// <summary>
        /// Worker that first asks the gateway for a ticket number matching the context. It then
        /// fetches that ticket's full information, wraps it in a CmTicket and runs the same
        /// context-based activate-or-update call as ActivateOrUpdateLicensesForContextDoWork, with
        /// false as the final flag. Each step runs only if the previous one succeeded, and the
        /// CallResult of the latest step is what the caller receives.
        /// </summary>
        private static void ActivateProductCodeTornetecDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 2)
                    {
                        string contextFileContent = (string)argumentsFromArgument[1];
                        // Initialised because the two early failure branches never reach the
                        // transfer call that sets it. The result array therefore always carries a
                        // non-null string at index 3.
                        string containerSerial = string.Empty;

                        JsonCall jsonCall = new JsonCall();
                        CallResult callResult = jsonCall.GetTicketForIdTornetec(contextFileContent,
                            out JsonGetTicketForIdTornetec gatewayTicketId);
                        // Any of the three conditions ends the chain. The failure is written only
                        // to the log here; the user message, if any, comes from the completion
                        // step.
                        if (callResult.Type != CallResultType.Ok || gatewayTicketId == null || gatewayTicketId.Result == null)
                        {
                            SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                "An error occurred while trying to get a ticket id to activate product code 3.", "ActivateProductCodeTornetecDoWork");
                        }
                        else
                        {
                            // The ticket number from the first reply selects the ticket.
                            // callResult is overwritten, so from here on it reflects this lookup
                            // rather than the id request.
                            callResult = jsonCall.GetTicketInformation(gatewayTicketId.Result.TicketNo, out JsonGetTicketInformation gatewayTicket);
                            if (callResult.Type != CallResultType.Ok)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                    "An error occurred while trying to get a ticket for ticket id '" + gatewayTicketId.Result.TicketNo + "'.", "ActivateProductCodeTornetecDoWork");
                            }
                            else
                            {
                                // The single ticket goes into a one-element list because the
                                // context transfer call takes a list. The out parameter fills
                                // containerSerial only on this path.
                                CmTicket ticket = new CmTicket(gatewayTicket);
                                callResult =
                                    LicenseTransfer.ActivateOrUpdateLicenses(contextFileContent, new List<CmTicket> { ticket }, out containerSerial, false);
                            }
                        }
                        // Four-element layout: handler, context content, CallResult, container
                        // serial. It matches the length check in
                        // ActivateProductCodeTornetecCompleted.
                        args.Result = new object[] { argumentsFromArgument[0], argumentsFromArgument[1], callResult, containerSerial };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateProductCodeTornetecDoWork");
            }
        }

        #endregion

        #region Deactivate licenses

        /// <summary>
        /// Worker for DeactivateLicenses(List&lt;CmLicenseEntry&gt;, ...). Licenses are grouped by
        /// container, so each container gets one LicenseTransfer.DeactivateLicenses call with all
        /// its tickets. Processing stops at the first group that has a license without a ticket, or
        /// whose deactivation fails. Groups handled before that point stay deactivated. The
        /// returned CallResult is the one that stopped the loop, or Ok when every group succeeded.
        /// </summary>
        private static void DeactivateLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        CallResult result = new CallResult(CallResultType.Ok);
                        List<CmLicenseEntry> licenses = (List<CmLicenseEntry>)arguments[1];
                        int total = licenses.Count;
                        int licensesProgressCounter = 0;

                        // GroupBy keeps groups in the order in which each container first appears,
                        // so containers are processed in that order. The element selector returns
                        // each license unchanged, so a group holds the original entries.
                        var groupOfLicenses = licenses.GroupBy(license => license.Container, newGroup => newGroup);
                        foreach (IGrouping<CmContainer, CmLicenseEntry> lic in groupOfLicenses)
                        {
                            List<CmTicket> tickets = new List<CmTicket>();
                            foreach (CmLicenseEntry license in lic)
                            {
                                // A missing ticket ends collection for this group. The entry's
                                // TicketDeterminationInfo, which explains why no ticket was found,
                                // becomes the overall result, and the check below then ends the
                                // outer loop.
                                if (license.Ticket == null)
                                {
                                    result = license.TicketDeterminationInfo;
                                    break;
                                }
                                tickets.Add(license.Ticket);
                            }

                            // Needed after the inner loop because the break above leaves only the
                            // inner foreach. Without it, the deactivation would run with the
                            // tickets gathered before the gap.
                            if (result.Type is not CallResultType.Ok)
                            {
                                break;
                            }

                            int licensesToDeactivateCount = tickets.Count;
                            CmContainer container = lic.Key;
                            // Every ticket of the container goes in one call, and its CallResult
                            // replaces the running result.
                            result = LicenseTransfer.DeactivateLicenses(container, tickets);

                            if (result.Type is not CallResultType.Ok)
                            {
                                break;
                            }
                            // Progress counts licenses, not containers. Example: 4 licenses, 3 on
                            // container A and 1 on B, report 3*100/4 = 75 after A and 100 after B.
                            // Integer division truncates, so 1 of 3 reports 33. Progress is
                            // reported only when the sender is a BackgroundWorker, and only after
                            // a group succeeds, so a failing group adds nothing.
                            licensesProgressCounter += licensesToDeactivateCount;

                            if (sender is BackgroundWorker worker)
                            {
                                worker.ReportProgress(licensesProgressCounter * 100 / total);
                            }
                        }
                        // Layout: handler, license list, CallResult, and the ICommand the caller
                        // passed. DeactivateLicensesCompleted requires exactly four elements.
                        args.Result = new object[] { arguments[0], arguments[1], result, arguments[2] };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesDoWork");
            }
        }

        private static void DeactivateLicensesProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows one error message when the grouped deactivation stopped early, then forwards the
        /// original args. The handler finds the CallResult at index 2 of args.Result and the
        /// ICommand at index 3.
        /// </summary>
        private static void DeactivateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 4)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        CallResult callResult = (CallResult)argumentsFromArgument[2];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred during license deactivation.",
                                false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesCompleted");
            }
        }

        #endregion

        #region Update licenses

        /// <summary>
        /// Same grouping and stop-at-first-failure loop as DeactivateLicensesDoWork, but it calls
        /// LicenseTransfer.UpdateLicenses for each container. It casts the argument array without
        /// checking it and reads index 2 only when building the result. The result layout matches
        /// the deactivation worker: handler, licenses, CallResult, ICommand.
        /// </summary>
        private static void UpdateLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                CallResult result = new CallResult(CallResultType.Ok);
                List<CmLicenseEntry> licenses = (List<CmLicenseEntry>)arguments[1];
                int total = licenses.Count;
                int licensesProgressCounter = 0;

                var groupOfLicenses = licenses.GroupBy(license => license.Container, newGroup => newGroup);
                foreach (IGrouping<CmContainer, CmLicenseEntry> lic in groupOfLicenses)
                {
                    List<CmTicket> tickets = new List<CmTicket>();
                    foreach (CmLicenseEntry license in lic)
                    {
                        if (license.Ticket == null)
                        {
                            result = license.TicketDeterminationInfo;
                            break;
                        }
                        tickets.Add(license.Ticket);
                    }

                    // Leaves the outer loop after a license without a ticket, so no update is
                    // attempted for this container or any later one.
                    if (result.Type is not CallResultType.Ok)
                    {
                        break;
                    }

                    int licensesToUpdateCount = tickets.Count;
                    CmContainer container = lic.Key;
                    // One update call per container with all of its tickets. Its CallResult
                    // replaces the running result and decides whether the loop continues.
                    result = LicenseTransfer.UpdateLicenses(container, tickets);

                    if (result.Type is not CallResultType.Ok)
                    {
                        break;
                    }
                    // Same license-based progress as the deactivation worker. For example, 2 of 5
                    // licenses done reports 40.
                    licensesProgressCounter += licensesToUpdateCount;

                    if (sender is BackgroundWorker worker)
                    {
                        worker.ReportProgress(licensesProgressCounter * 100 / total);
                    }
                }
                args.Result = new object[] { arguments[0], arguments[1], result, arguments[2] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicensesDoWork");
            }
        }

        private static void UpdateLicensesProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Completion for the per-license update. It reads the CallResult at index 2, shows a
        /// message on failure and forwards the original args. It casts without checking, so a
        /// missing worker result is only logged.
        /// </summary>
        private static void UpdateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    arguments[0];
                CallResult callResult = (CallResult)arguments[2];
                if (callResult.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "An error occurred during license update.",
                        false);
                }

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicensesCompleted");
            }
        }

        #endregion

        #region Get tickets for context

        /// <summary>
        /// Worker for GetTicketsForContext. It first parses the context to get the product code,
        /// main product code and container serial. Only if that succeeds does it look up the
        /// relevant tickets for the same context. The update flag becomes true as soon as one
        /// ticket reports a current container serial different from the context's serial and also
        /// requires confirmation; the loop stops at the first such ticket.
        /// </summary>
        private static void GetTicketsForContextDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 2)
                    {
                        // Argument initialisation determines the order of the objects
                        string contextFileContent = (string)arguments[1];
                        // Starts as an empty list so the result array carries a list even when
                        // parsing fails and the ticket lookup is skipped. FindRelevantTickets
                        // replaces it through its out parameter.
                        List<CmTicket> tickets = new List<CmTicket>();

                        bool updateTicket = false;
                        // On failure, the out values keep whatever GetContextInformation assigned
                        // to them, and they are still passed back in the result array.
                        CallResult result = CmContainer.GetContextInformation(contextFileContent,
                            out uint productCode, out uint mainProductCode, out string containerSerial);
                        if (result.Type is CallResultType.Ok)
                        {                            
                            // result is overwritten, so a failed ticket lookup replaces the
                            // earlier Ok, and the update check below is skipped.
                            result = CmContainer.FindRelevantTickets(contextFileContent, out tickets, out string hwId);
                            if(result.Type is CallResultType.Ok)
                            {
                                foreach (var ticket in tickets)
                                {
                                    // Example: for a context of container serial X, a ticket
                                    // currently on serial Y with ConfirmationRequired sets the
                                    // flag. A ticket on X, or one on Y that does not require
                                    // confirmation, leaves it false.
                                    if(ticket.GetCurrentContainerSerial() != containerSerial && ticket.GetConfirmationState() == ConfirmationState.ConfirmationRequired)
                                    {
                                        updateTicket = true;
                                        break;
                                    }
                                }
                            }                            
                        }
                        
                        // Eight-element layout: handler, context content, CallResult, tickets,
                        // product code, container serial, main product code, update flag.
                        // GetTicketsForContextCompleted requires exactly eight elements.
                        args.Result = new object[] { arguments[0], arguments[1], result, tickets, productCode, containerSerial, mainProductCode, updateTicket };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContextDoWork");
            }
        }

        /// <summary>
        /// Removes the handler and the context content, and gives the caller new args whose Result
        /// is a six-element array: [0] CallResult, [1] tickets, [2] product code, [3] container
        /// serial, [4] main product code, [5] update flag. No message is shown, so the caller must
        /// check the CallResult itself.
        /// </summary>
        private static void GetTicketsForContextCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 8)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        // Indices 2 to 7 of the worker array are copied in order. A new field must
                        // be added to both the worker and this copy.
                        object result = new object[]
                        {
                            argumentsFromArgument[2], argumentsFromArgument[3],
                            argumentsFromArgument[4], argumentsFromArgument[5],
                            argumentsFromArgument[6], argumentsFromArgument[7]
                        };

                        // Action is already completed, just pass back to action in view model
                        RunWorkerCompletedEventArgs argumentsForCompletedMethod =
                            new RunWorkerCompletedEventArgs(result, null, false);
                        argumentsFromCompletedMethod.Invoke(sender, argumentsForCompletedMethod);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContextCompleted");
            }
        }

        #endregion

        #region Get tickets for containers

        /// <summary>
        /// Looks up tickets for each container view model in turn and stores them on the view
        /// model's AssociatedTickets. A failed lookup for one container is logged and recorded but
        /// does not stop the others. The result list therefore has one tuple per container, in
        /// input order.
        /// </summary>
        private static void GetTicketsForContainersDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        List<ContainerViewModel> containers =
                            (List<ContainerViewModel>)
                            arguments[1];
                        List<Tuple<ContainerViewModel, string, CallResult>> result =
                            new List<Tuple<ContainerViewModel, string, CallResult>>();
                        foreach (ContainerViewModel container in containers)
                        {
                            CallResult resultTickets = container.WrappedItem.FindRelevantTickets(
                                out List<CmTicket> tickets, out string hwId);
                            // Assigned whether or not the lookup succeeded, so after a failure the
                            // view model holds whatever list the lookup returned through its out
                            // parameter.
                            container.AssociatedTickets = tickets;
                            // Tuple order is (view model, hardware id from the lookup,
                            // CallResult). Callers read the per-container outcome from Item3.
                            result.Add(new Tuple<ContainerViewModel, string, CallResult>(container, hwId,
                                resultTickets));
                            if (resultTickets.Type != CallResultType.Ok)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                    "An error occurred while trying to get ticket information for the CmContainer '" +
                                    container.Serial + "'. The following message was received by a Gateway call: '" +
                                    resultTickets.Message + "'.", "GetTicketsForContainersDoWork");
                            }
                        }

                        // Layout: handler, tuple list, ICommand. The caller receives it unchanged
                        // through the forwarded original args.
                        args.Result = new object[] { arguments[0], result, arguments[2] };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainersDoWork");
            }
        }

        /// <summary>
        /// Forwards the original args without showing any message. Per-container failures appear
        /// only in the log and in each tuple's CallResult.
        /// </summary>
        private static void GetTicketsForContainersCompleted(
            object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainersCompleted");
            }
        }

        /// <summary>
        /// Single-container version of the lookup. It expects three elements (handler, view model,
        /// ICommand) without checking them. It also stores the found tickets on the view model
        /// before reporting.
        /// </summary>
        private static void GetTicketsForContainerDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                ContainerViewModel container = (ContainerViewModel)arguments[1];
                CallResult result = container.WrappedItem.FindRelevantTickets(
                    out List<CmTicket> tickets, out string hwId);
                // As in the multi-container worker, the property is set even when the lookup
                // failed.
                container.AssociatedTickets = tickets;
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                        "An error occurred while trying to get ticket information for the CmContainer '" +
                        container.Serial + "'. The following message was received by a Gateway call: '" +
                        result.Message + "'.", "GetTicketsForContainerDoWork");
                }

                // Five-element layout: handler, view model, hardware id, CallResult, ICommand. The
                // completion step reads the CallResult at index 3.
                args.Result = new object[] { arguments[0], arguments[1], hwId, result, arguments[2] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainerDoWork");
            }
        }

        /// <summary>
        /// Unlike the multi-container completion, this one tells the user when the lookup failed.
        /// It then forwards the original args so the handler sees the five-element array.
        /// </summary>
        private static void GetTicketsForContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    arguments[0];
                CallResult callResult = (CallResult)arguments[3];
                if (callResult.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "An error occurred while trying to get ticket information for a CmContainer.",
                        false);
                }

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainerCompleted");
            }
        }

        #endregion

        #region Deactivate licenses for context

        /// <summary>
        /// Worker for the context-based DeactivateLicenses overload. One
        /// LicenseTransfer.DeactivateLicenses call handles all tickets for the given context and
        /// reports the serial of the container involved. The context content and the tickets are
        /// not carried into the result.
        /// </summary>
        private static void DeactivateLicensesForContextDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 4)
                    {
                        // Argument initialisation determines the order of the objects
                        string contextFileContent = (string)arguments[1];
                        List<CmTicket> tickets = (List<CmTicket>)arguments[2];

                        // Context-based overload of the transfer call. It takes file content
                        // instead of a container and reports the container serial through its out
                        // parameter.
                        CallResult result = LicenseTransfer.DeactivateLicenses(contextFileContent, tickets, out string containerSerial);

                        // Four-element layout: handler, CallResult, container serial, ICommand.
                        // The positions differ from the other deactivation worker, where the
                        // CallResult sits at index 2.
                        args.Result = new object[] { arguments[0], result, containerSerial, arguments[3] };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesForContextDoWork");
            }
        }

        private static void DeactivateLicensesForContextProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows an error on failure, then gives the handler new args whose Result is [CallResult,
        /// container serial, ICommand]. The handler never sees the internal array or the handler
        /// reference.
        /// </summary>
        private static void DeactivateLicensesForContextCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 4)
                    {
                        RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                            (RunWorkerCompletedEventHandler)
                            argumentsFromArgument[0];
                        CallResult callResult = (CallResult)argumentsFromArgument[1];
                        string containerSerial = (string)argumentsFromArgument[2];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred during license deactivation.",
                                false);
                        }
                        // Index 3 is the ICommand from the entry method, passed through for the
                        // view model to run.
                        object result = new object[] { callResult, containerSerial, argumentsFromArgument[3] };

                        // Action is already completed, just pass back to action in view model
                        RunWorkerCompletedEventArgs argumentsForCompletedMethod =
                            new RunWorkerCompletedEventArgs(result, null, false);
                        argumentsFromCompletedMethod.Invoke(sender, argumentsForCompletedMethod);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesForContextCompleted");
            }
        }

        #endregion

        #region Deactivate or update licenses for contexts

        /// <summary>
        /// Processes several contexts, each a tuple of (Item1, context file content, tickets),
        /// where Item1 is the name the log message gives the container. Each context gets its own
        /// deactivation call. A failure is logged and recorded, and the loop continues with the
        /// next context.
        /// </summary>
        private static void DeactivateLicensesForContextsDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        List<Tuple<string, string, List<CmTicket>>> contextsWithTickets =
                            (List<Tuple<string, string, List<CmTicket>>>)arguments[1];
                        List<Tuple<string, string, CallResult>> result =
                            new List<Tuple<string, string, CallResult>>();
                        // No early exit: every context is attempted, so one failing context does
                        // not block the others.
                        foreach(var contextWithTickets in contextsWithTickets)
                        {
                            var contextFileContent = contextWithTickets.Item2;
                            var tickets = contextWithTickets.Item3;

                            var callResult = LicenseTransfer.DeactivateLicenses(contextFileContent, tickets, out string containerSerial);
                            result.Add(new Tuple<string, string, CallResult>(contextWithTickets.Item1, containerSerial, callResult));
                            // The tuple is added before this check, so failed contexts also appear
                            // in the result, with their CallResult as Item3.
                            if (callResult.Type != CallResultType.Ok)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                   "An error occurred while trying to generate an update file to deactivate licenses from CmContainer '" +
                                   contextWithTickets.Item1 + "'. The following message was received by a Gateway call: '" +
                                   callResult.Message + "'.", "DeactivateLicensesForContextsDoWork");
                            }
                        }

                        // Layout: handler, list of (Item1, container serial, CallResult) in input
                        // order, ICommand.
                        args.Result = new object[] { arguments[0], result, arguments[2] };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesForContextsDoWork");
            }
        }

        /// <summary>
        /// Forwards the original args without any user message. The view model inspects each
        /// tuple's CallResult to report per-context failures.
        /// </summary>
        private static void DeactivateLicensesForContextsCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    arguments[0];

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicensesForContextsCompleted");
            }
        }

        /// <summary>
        /// Same per-context loop as the batch deactivation worker, but it calls
        /// ActivateOrUpdateLicenses with true as the final flag, the value
        /// ActivateOrUpdateLicensesForContextDoWork also uses. Failures are logged and recorded
        /// while the remaining contexts are still processed.
        /// </summary>
        private static void UpdateLicensesForContextsDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 3)
                    {
                        // Argument initialisation determines the order of the objects
                        List<Tuple<string, string, List<CmTicket>>> contextsWithTickets =
                            (List<Tuple<string, string, List<CmTicket>>>)arguments[1];
                        List<Tuple<string, string, CallResult>> result =
                            new List<Tuple<string, string, CallResult>>();
                        foreach (var contextWithTickets in contextsWithTickets)
                        {
                            var contextFileContent = contextWithTickets.Item2;
                            var tickets = contextWithTickets.Item3;

                            // Produces the update data for one context. containerSerial is
                            // whatever the transfer reported for that context.
                            var callResult = LicenseTransfer.ActivateOrUpdateLicenses(contextFileContent, tickets, out string containerSerial, true);
                            result.Add(new Tuple<string, string, CallResult>(contextWithTickets.Item1, containerSerial, callResult));
                            if (callResult.Type != CallResultType.Ok)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                   "An error occurred while trying to generate an update file to update licenses from CmContainer '" +
                                   contextWithTickets.Item1 + "'. The following message was received by a Gateway call: '" +
                                   callResult.Message + "'.", "UpdateLicensesForContextsDoWork");
                            }
                        }

                        args.Result = new object[] { arguments[0], result, arguments[2] };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicensesForContextsDoWork");
            }
        }

        /// <summary>
        /// Forwards the original args unchanged. The result list at index 1 holds one (Item1,
        /// container serial, CallResult) tuple per context.
        /// </summary>
        private static void UpdateLicensesForContextsCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    arguments[0];

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicensesForContextsCompleted");
            }
        }

        #endregion

        #region Perform confirmation

        /// <summary>
        /// Worker shared by both PerformConfirmation overloads. Relevant tickets are found for the
        /// context, and their license ids are sent as one string through ConfirmLicenseUpdate. On
        /// success each ticket is refreshed. Both a failed ticket lookup and a failed confirmation
        /// end up as the CallResult at index 1.
        /// </summary>
        private static void PerformConfirmationDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 2)
                    {
                        // Argument initialisation determines the order of the objects
                        string contextFileContent = arguments[1] as string;
                        // Index 1 is either a context string or a CmContainer. The as-cast above
                        // gives the string, or null for a container, in which case the container's
                        // remote context buffer supplies the content.
                        if (arguments[1] is CmContainer container)
                        {
                            container.GetRemoteContextBuffer(out contextFileContent);
                        }
                        // The third out value is stored as containerSerial and is later used in
                        // the log message and the result array.
                        CallResult result = CmContainer.FindRelevantTickets(
                            contextFileContent, out List<CmTicket> tickets, out string containerSerial);
                        if (result.Type == CallResultType.Ok)
                        {
                            // GetTicketLicenseIdsForActivation selects which license ids are sent.
                            // The list is then turned into the single string the gateway call
                            // expects.
                            List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForActivation();
                            string semicolonSeparatedTicketLicenseIds =
                                ticketLicenseIds.GetSemicolonSeparatedValues();

                            JsonCall jsonCall = new JsonCall();
                            result = jsonCall.ConfirmLicenseUpdate(contextFileContent,
                                semicolonSeparatedTicketLicenseIds, out JsonConfirmLicenseUpdate _);

                            // A failed confirmation is logged with the serial from the ticket
                            // lookup, and the tickets are not refreshed.
                            if (result.Type != CallResultType.Ok)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(
                                    "An error occurred while trying to send a receipt for the container '" +
                                    containerSerial + "'.");
                            }
                            else
                            {
                                // Refreshes every ticket in place, so the CmTicket objects
                                // returned to the caller reflect the state after the confirmation
                                // was accepted.
                                foreach (CmTicket ticket in tickets)
                                {
                                    ticket.Refresh();
                                }
                            }
                        }

                        // Layout: handler, CallResult, tickets, serial. The tickets are whatever
                        // FindRelevantTickets returned, even when the confirmation step failed.
                        args.Result = new object[]
                            { arguments[0], result, tickets, containerSerial };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "PerformConfirmationDoWork");
            }
        }

        /// <summary>
        /// Shows an error on failure and passes new args whose Result is [CallResult, tickets,
        /// serial]. The handler does not receive the context content.
        /// </summary>
        private static void PerformConfirmationCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 4)
                    {
                        RunWorkerCompletedEventHandler
                            argumentsFromCompletedMethod =
                                (RunWorkerCompletedEventHandler)
                                argumentsFromArgument[0];
                        CallResult callResult = (CallResult)argumentsFromArgument[1];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred during license confirmation.",
                                false);
                        }

                        // Indices 1 to 3 of the worker array are copied in order; the handler
                        // reference at index 0 is dropped.
                        object result = new object[]
                        {
                            callResult, argumentsFromArgument[2], argumentsFromArgument[3]
                        };

                        // Action is already completed, just pass back to action in view model
                        RunWorkerCompletedEventArgs argumentsForCompletedMethod =
                            new RunWorkerCompletedEventArgs(result, null, false);
                        argumentsFromCompletedMethod.Invoke(sender, argumentsForCompletedMethod);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "PerformConfirmationCompleted");
            }
        }

        #endregion

        #region Get update file again

        /// <summary>
        /// Asks the gateway again for a ticket's license update data. The ticket is identified by
        /// its Identification and the serial of its latest transfer. updateContextData stays empty
        /// unless the call succeeded and returned a non-empty UpdateContext, so callers can test
        /// the string for emptiness instead of walking the reply.
        /// </summary>
        private static void GetUpdateFileAgainDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                // Preset so that a malformed argument array leaves a string instead of null.
                // GetUpdateFileAgainCompleted still fails its object-array check on it and does
                // not invoke the handler.
                args.Result = string.Empty;
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 2)
                    {
                        string updateContextData = string.Empty;

                        // Argument initialisation determines the order of the objects
                        CmTicket ticket = (CmTicket)arguments[1];
                        JsonCall jsonCall = new JsonCall();
                        CallResult callResult = jsonCall.GetLicenseUpdateAgain(
                            ticket.Identification, ticket.GetSerialForLatestTransfer(),
                            out JsonGetLicenseUpdateAgain gatewayUpdateContext);
                        // All four conditions must hold. An Ok call with a missing or empty
                        // payload yields an Ok CallResult with an empty string.
                        if (callResult.Type == CallResultType.Ok && gatewayUpdateContext != null &&
                            gatewayUpdateContext.Result != null &&
                            !string.IsNullOrEmpty(gatewayUpdateContext.Result.UpdateContext))
                        {
                            updateContextData = gatewayUpdateContext.Result.UpdateContext;
                        }

                        // Three-element layout: handler, CallResult, update context string. The
                        // completion step requires exactly three elements.
                        args.Result = new object[] { arguments[0], callResult, updateContextData };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetUpdateFileAgainDoWork");
            }
        }

        /// <summary>
        /// Shows an error when the repeated request failed, then forwards the original args. The
        /// handler reads the update data string at index 2.
        /// </summary>
        private static void GetUpdateFileAgainCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 3)
                    {
                        RunWorkerCompletedEventHandler
                            argumentsFromCompletedMethod =
                                (RunWorkerCompletedEventHandler)
                                argumentsFromArgument[0];
                        CallResult callResult = (CallResult)argumentsFromArgument[1];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to generate a WibuCmRaU file. The file could not be generated.",
                                false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetUpdateFileAgainCompleted");
            }
        }

        #endregion

        #region Migrate wibu box to cm dongle

        /// <summary>
        /// Reads the seven-element array from MigrateWibuBoxToCmDongleDoWork. A failed CallResult
        /// shows an error naming both devices. When the call succeeded but both flags from the
        /// worker are false, a Failure message saying the container needs no migration is shown
        /// instead. The original args are then forwarded.
        /// </summary>
        private static void MigrateWibuBoxToCmDongleCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 7)
                    {
                        RunWorkerCompletedEventHandler
                            argumentsFromCompletedMethod =
                                (RunWorkerCompletedEventHandler)
                                argumentsFromArgument[0];
                        WibuBox wibuBox = (WibuBox)argumentsFromArgument[1];
                        CmContainer cmContainer = (CmContainer)argumentsFromArgument[2];
                        CallResult callResult = (CallResult)argumentsFromArgument[4];
                        bool licenseActivated = (bool)argumentsFromArgument[5];
                        bool ufcWibuKeyPresent = (bool)argumentsFromArgument[6];
                        // Order matters: a failed call is reported before the two flags are looked
                        // at, so the no-migration message appears only after an Ok result.
                        if (callResult.Type != CallResultType.Ok)
                        {
                            // The WibuBox is optional in this flow, so a null box is shown as
                            // "n/a", while the container's serial is always used.
                            string wibuBoxId = wibuBox != null ? wibuBox.SerialNumber : "n/a";
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to migrate WibuBox '" + wibuBoxId + "' to CmDongle '" +
                                cmContainer.SerialNumber + "'.", false);
                        }
                        else if (!licenseActivated && !ufcWibuKeyPresent)
                        {
                            // The CallResult is changed in place to Failure with a specific
                            // message, and ShowMessageToUser is called with false as its first
                            // argument and an empty text, unlike the other calls in this file.
                            callResult.Type = CallResultType.Failure;
                            callResult.Message = "The CmContainer '" + cmContainer.SerialNumber +
                                                 "' does not need to be migrated. Maybe it has already been migrated earlier.";
                            UserInteraction.ShowMessageToUser(
                                false, callResult, System.Windows.MessageBoxButton.OK, "", false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateWibuBoxToCmDongleCompleted");
            }
        }

        /// <summary>
        /// Runs the migration from an optional WibuBox to a CmContainer in stages. First it
        /// activates the migration ticket's main license on the container. Next it sends a receipt
        /// for the WibuBox and deactivates the box if the box reports that it can be deactivated.
        /// Last, it repeats the activation until the container reports a pre-UFC WibuKey id without
        /// usage period. Each stage overwrites callResult, so the result is the outcome of the last
        /// stage that ran.
        /// </summary>
        private static void MigrateWibuBoxToCmDongleDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 4)
                    {
                        // Argument initialisation determines the order of the objects
                        WibuBox wibuBox = (WibuBox)arguments[1];
                        CmContainer cmContainer = (CmContainer)arguments[2];
                        CmTicket migrationTicket = (CmTicket)arguments[3];
                        // Stays as constructed when neither the activation nor the WibuBox steps
                        // run.
                        CallResult callResult = new CallResult();
                        // Both flags are negations of container queries and reach the completion
                        // step unchanged, which treats both being false as nothing to migrate.
                        // licenseActivated is false when the container already has a pre-UFC
                        // WibuKey id without usage period, and then every migration stage is
                        // skipped.
                        bool ufcWibuKeyPresent = !cmContainer.HasUfcWibuKeyId();
                        bool licenseActivated = !cmContainer.HasPreUfcWibuKeyIdWithoutUsagePeriod();
                        if (!licenseActivated)
                        {
                            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                "The CmContainer '" + cmContainer.SerialNumber +
                                "' already has a pre ufc wibukeyid without a usage period. So this CmContainer can not be migrated from a WibuBox.",
                                "MigrateWibuBoxToCmDongleDoWork");
                        }
                        else
                        {
                            // The activation firm code depends on Constants.FirmCode. When it
                            // equals 6000107, relevantFirmCode becomes 102372; otherwise it
                            // becomes 10.
                            const uint nonUFCFirmCode = 10;
                            const uint ufcFirmCode = 6000107;
                            bool ufcAvailable = Constants.FirmCode == ufcFirmCode;
                            uint relevantFirmCode = ufcAvailable ? 102372u : nonUFCFirmCode;
                            JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense
                                licenseInfo = migrationTicket.GetMainLicense();
                            // Activation runs only when the ticket has a main license that can be
                            // activated. Otherwise callResult stays as constructed, and the
                            // WibuBox and retry stages decide the outcome.
                            if (licenseInfo != null && licenseInfo.CanBeActivated)
                            {
                                SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                    "Ticket '" + migrationTicket.Identification + "' will now be activated on '" +
                                    cmContainer.SerialNumber + "'.", "MigrateWibuBoxToCmDongleDoWork");
                                callResult = LicenseTransfer.ActivateOrUpdateLicense(
                                    cmContainer, migrationTicket, relevantFirmCode, false);
                                // Refreshing right after activation makes the later
                                // HasPreUfcWibuKeyIdWithoutUsagePeriod check read the container's
                                // current state.
                                cmContainer.Refresh(0);
                            }

                            // The WibuBox stage runs only when a box was given and callResult is
                            // Ok at this point.
                            if (wibuBox != null && callResult.Type == CallResultType.Ok)
                            {
                                // A failed receipt is logged, but the deactivation check still
                                // follows. callResult is overwritten by UpdateCanBeDeactivated
                                // right after, so the receipt outcome alone is not what the caller
                                // receives.
                                callResult = wibuBox.SendReceipt();
                                if (callResult.Type != CallResultType.Ok)
                                {
                                    SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                        CallResult.GenerateMessageString(callResult,
                                            "An error occurred while trying to send a receipt for the WibuBox '" +
                                            wibuBox.SerialNumber + "'.", false), "MigrateWibuBoxToCmDongleDoWork");
                                }

                                // canBeDeactivated is read only when UpdateCanBeDeactivated
                                // returned Ok. On failure the box is left as it is and the failure
                                // becomes callResult.
                                bool canBeDeactivated = false;
                                callResult = wibuBox.UpdateCanBeDeactivated(out canBeDeactivated);
                                if (callResult.Type != CallResultType.Ok)
                                {
                                    SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                        "Could not determine whether the WibuBox '" + wibuBox.SerialNumber +
                                        "' can be deactivated.", "MigrateWibuBoxToCmDongleDoWork");
                                }
                                else if (canBeDeactivated)
                                {
                                    SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                        "The WibuBox '" + wibuBox.SerialNumber + "' will now be deactivated.",
                                        "MigrateWibuBoxToCmDongleDoWork");
                                    // After a successful check, the deactivation's result becomes
                                    // callResult. When the box cannot be deactivated, callResult
                                    // keeps the Ok from UpdateCanBeDeactivated.
                                    callResult = wibuBox.Deactivate();
                                    if (callResult.Type != CallResultType.Ok)
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                            CallResult.GenerateMessageString(callResult,
                                                "An error occurred while trying to deactivate WibuBox '" +
                                                wibuBox.SerialNumber + "'.", false), "MigrateWibuBoxToCmDongleDoWork");
                                    }
                                }
                                else
                                {
                                    SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                        "The WibuBox '" + wibuBox.SerialNumber + "' can not be deactivated.",
                                        "MigrateWibuBoxToCmDongleDoWork");
                                }
                            }

                            // The retry phase starts only when everything so far succeeded and the
                            // container still lacks the pre-UFC WibuKey id without usage period.
                            if (callResult.Type == CallResultType.Ok &&
                                !cmContainer.HasPreUfcWibuKeyIdWithoutUsagePeriod())
                            {
                                SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                    "The CmContainer '" + cmContainer.SerialNumber +
                                    "' has no wibu key id without usage period.", "MigrateWibuBoxToCmDongleDoWork");

                                // The delay is in milliseconds as passed to Thread.Sleep. The
                                // attempt count comes from application settings.
                                int delay = 5000;
                                int repeatCount = ApplicationSettings.WibuKeyIdMigrationMaxCount;
                                SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                    string.Format("InstallationManager will repeatedly (max {0} times every {1} seconds) try to make the container have wibu key id entry without usage period.", repeatCount, delay),
                                    "MigrateWibuBoxToCmDongleDoWork");
                                // Runs up to repeatCount + 1 passes. Each pass sleeps 5000 ms,
                                // blocking the thread that runs this worker, then refreshes the
                                // ticket, repeats the activation and refreshes the container. It
                                // stops as soon as the entry appears. Example: a setting of 3
                                // allows 4 passes, about 20 seconds of sleeping. callResult
                                // afterwards is the result of the last activation.
                                for (int i = 0; i <= repeatCount; i++)
                                {
                                    Thread.Sleep(delay);
                                    migrationTicket.Refresh();
                                    callResult = LicenseTransfer.ActivateOrUpdateLicense(
                                        cmContainer, migrationTicket, relevantFirmCode, false);
                                    cmContainer.Refresh(0);
                                    if (cmContainer.HasPreUfcWibuKeyIdWithoutUsagePeriod())
                                    {
                                        break;
                                    }
                                    SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                                        "The CmContainer '" + cmContainer.SerialNumber +
                                        "' still has no wibu key id entry without usage period.",
                                        "MigrateWibuBoxToCmDongleDoWork");
                                }

                                // Only the final attempt's failure is logged here, and that
                                // failure is also the CallResult returned to the caller.
                                if (callResult.Type != CallResultType.Ok)
                                {
                                    SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                        CallResult.GenerateMessageString(callResult,
                                            "An error occuured while trying to update the wibu key id entry to remove the usage period.",
                                            false), "MigrateWibuBoxToCmDongleDoWork");
                                }
                            }
                        }

                        // Seven-element layout: handler, WibuBox (may be null), container, ticket,
                        // CallResult, licenseActivated, ufcWibuKeyPresent.
                        // MigrateWibuBoxToCmDongleCompleted reads the flags at indices 5 and 6.
                        args.Result = new object[]
                        {
                            arguments[0], arguments[1], arguments[2], arguments[3], callResult,
                            licenseActivated, ufcWibuKeyPresent
                        };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateWibuBoxToCmDongleDoWork");
            }
        }

        #endregion

        #region Deactivate wibubox

        /// <summary>
        /// Expects [handler, WibuBox, CallResult]. On failure the message names the box's serial.
        /// The handler then receives new args whose Result is the CallResult itself rather than an
        /// array.
        /// </summary>
        private static void DeactivateWibuBoxCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 3)
                    {
                        RunWorkerCompletedEventHandler
                            argumentsFromCompletedMethod =
                                (RunWorkerCompletedEventHandler)
                                argumentsFromArgument[0];
                        WibuBox wibuBox = (WibuBox)argumentsFromArgument[1];
                        CallResult callResult = (CallResult)argumentsFromArgument[2];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to deactivate WibuBox '" + wibuBox.SerialNumber +
                                "'.", false);
                        }

                        // Action is already completed, just pass back to action in view model
                        object result = callResult;
                        // The caller receives only the CallResult; the box it passed in is not
                        // returned.
                        RunWorkerCompletedEventArgs argumentsForCompletedMethod =
                            new RunWorkerCompletedEventArgs(result, null, false);
                        argumentsFromCompletedMethod.Invoke(sender, argumentsForCompletedMethod);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateWibuBoxCompleted");
            }
        }

        /// <summary>
        /// Calls Deactivate on the box at index 1 and returns its CallResult together with the
        /// handler and the box.
        /// </summary>
        private static void DeactivateWibuBoxDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 2)
                    {
                        // Argument initialisation determines the order of the objects
                        WibuBox wibuBox = (WibuBox)arguments[1];
                        // The box is not checked for null. A null here throws, which is logged,
                        // and the handler is not invoked.
                        CallResult callResult = wibuBox.Deactivate();
                        args.Result = new object[] { arguments[0], arguments[1], callResult };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateWibuBoxDoWork");
            }
        }

        #endregion

        #region Migrate to UFC

        /// <summary>
        /// Expects [handler, container, CallResult]. It shows an error naming the dongle when the
        /// migration failed and forwards the original args.
        /// </summary>
        private static void MigrateToUfcCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is object[] argumentsFromArgument)
                {
                    if (argumentsFromArgument.Length == 3)
                    {
                        RunWorkerCompletedEventHandler
                            argumentsFromCompletedMethod =
                                (RunWorkerCompletedEventHandler)
                                argumentsFromArgument[0];
                        CmContainer cmContainer = (CmContainer)argumentsFromArgument[1];
                        CallResult callResult = (CallResult)argumentsFromArgument[2];
                        if (callResult.Type != CallResultType.Ok)
                        {
                            UserInteraction.ShowMessageToUser(
                                true, callResult, System.Windows.MessageBoxButton.OK,
                                "An error occurred while trying to migrate CmDongle '" + cmContainer.SerialNumber +
                                "'.", false);
                        }

                        // Action is already completed, just pass back to action in view model
                        argumentsFromCompletedMethod.Invoke(sender, args);
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateToUfcCompleted");
            }
        }

        /// <summary>
        /// Migrates a container from its non-UFC firm code to a UFC one in five dependent steps. It
        /// reads the remote context for the non-UFC firm code, then for the UFC firm code. It sends
        /// both to the gateway's MigrateToUfc call and fetches the ticket whose number comes back.
        /// Finally it activates that ticket on the container. Each step runs only after the
        /// previous one returned Ok, and the first failure is logged with a step-specific message
        /// and becomes the result.
        /// </summary>
        private static void MigrateToUfcDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (args.Argument is object[] arguments)
                {
                    if (arguments.Length == 2)
                    {
                        // Migrate a non-UFC CmContainer to an UFC CmContainer
                        bool ufcAvailable = Constants.FirmCode == 6000107u;
                        uint nonUfcFirmCode = ufcAvailable ? 102372u : 10u;
                        uint ufcFirmCode = ufcAvailable ? 6000107u : 6000010u;
                        SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                            $"Relevant FirmCodes: Non-UFC '{nonUfcFirmCode}', UFC '{ufcFirmCode}'.",
                            "MigrateToUfcDoWork");

                        // Argument initialisation determines the order of the objects
                        CmContainer cmContainer = (CmContainer)arguments[1];
                        // The context for the non-UFC firm code comes first. A failure here skips
                        // every later step and is logged with that firm code.
                        CallResult result =
                            cmContainer.GetRemoteContextBuffer(nonUfcFirmCode, out string nonUfcContextFileString);
                        if (result.Type == CallResultType.Ok)
                        {
                            result = cmContainer.GetRemoteContextBuffer(ufcFirmCode, out string ufcContextFileString);
                            if (result.Type == CallResultType.Ok)
                            {
                                JsonCall jsonCall = new JsonCall();
                                // Both context strings go to the gateway in one call. On success
                                // the reply names the migration ticket.
                                result = jsonCall.MigrateToUfc(nonUfcContextFileString, ufcContextFileString,
                                    out JsonMigrateToUniversalFirmCode gatewayResult);

                                if (result.Type == CallResultType.Ok)
                                {
                                    // Get the migration ticket
                                    result = jsonCall.GetTicketInformation(
                                        gatewayResult.Result.TicketNo,
                                        out JsonGetTicketInformation gatewayTicket);
                                    if (result.Type == CallResultType.Ok)
                                    {
                                        // Insert it the cm container
                                        CmTicket ticket = new CmTicket(gatewayTicket);
                                        // The ticket from the migration is activated on the same
                                        // container whose contexts were sent, with true as the
                                        // third argument.
                                        result = LicenseTransfer.ActivateLicenses(
                                            cmContainer, new List<CmTicket> { ticket }, true);
                                        if (result.Type != CallResultType.Ok)
                                        {
                                            SessionManagerLogging.WriteErrorLogEntry(
                                                typeof(GatewayAccess),
                                                CallResult.GenerateMessageString(result,
                                                    "An error occurred while trying to activate '" +
                                                    ticket.Identification + "' on '" + cmContainer.SerialNumber + "'.",
                                                    false), "MigrateToUfcDoWork");
                                        }
                                    }
                                    else
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry(
                                            typeof(GatewayAccess),
                                            CallResult.GenerateMessageString(result,
                                                "An error occurred while trying to get a ticket for the migration.",
                                                false), "MigrateToUfcDoWork");
                                    }
                                }
                                else
                                {
                                    SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                        CallResult.GenerateMessageString(result,
                                            "An error occurred while trying to get a ticket id for the migration.",
                                            false), "MigrateToUfcDoWork");
                                }
                            }
                            else
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                    CallResult.GenerateMessageString(result,
                                        string.Format(
                                            "An error occurred while trying to get a context for firmcode '{0}'.",
                                            ufcFirmCode), false), "MigrateToUfcDoWork");
                            }
                        }
                        else
                        {
                            SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                CallResult.GenerateMessageString(result,
                                    string.Format("An error occurred while trying to get a context for firmcode '{0}'.",
                                        nonUfcFirmCode), false), "MigrateToUfcDoWork");
                        }

                        // Three-element layout: handler, container, and the CallResult of the
                        // first failing step or of the final activation.
                        args.Result = new object[] { arguments[0], arguments[1], result };
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateToUfcDoWork");
            }
        }

        #endregion

        #region Update tickets for license entries

        /// <summary>
        /// Checks the ticket lookup result stored on each license entry, skipping entries whose
        /// product code is in Constants.HiddenProductCodes. All failing ticket ids go into one
        /// message, each followed by a comma, for example "101,205,". The CallResult shown is the
        /// one from the last failing entry.
        /// </summary>
        private static void UpdateTicketsForLicenseEntriesCompleted(
            object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];
                List<CmLicenseEntry> licenses = (List<CmLicenseEntry>)argumentsFromArgument[1];
                // Entries with these product codes are left out of the error check, so their
                // lookup failures never reach the user.
                List<uint> hiddenProductCodes = Constants.HiddenProductCodes;
                CallResult callResult = new CallResult();
                bool error = false;
                string messageAddition = string.Empty;
                // Visits every entry without stopping, so all failing ticket ids end up in one
                // message.
                foreach (CmLicenseEntry license in licenses)
                {
                    if (!hiddenProductCodes.Contains(license.ProductCode))
                    {
                        if (license.TicketDeterminationInfo == null || license.TicketDeterminationInfo.Type != CallResultType.Ok)
                        {
                            error = true;
                            callResult = license.TicketDeterminationInfo;
                            // Appends the id and a comma; with ids 7 and 9 failing, the text
                            // becomes "7,9,".
                            messageAddition = messageAddition + license.TicketId + ",";
                        }
                    }
                }
                if (error)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "Errors occurred while trying to get license information from the torneTec Gateway for the following tickets: " + messageAddition,
                        false);
                }
                // The caller gets new args whose Result is the license list itself, containing the
                // same CmLicenseEntry objects the worker updated.
                RunWorkerCompletedEventArgs callCompletedMethod = new RunWorkerCompletedEventArgs(licenses, null, false);

                // Action is already completed, just pass back to the calling view model
                argumentsFromCompletedMethod.Invoke(sender, callCompletedMethod);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateTicketsForLicenseEntriesCompleted");
            }
        }

        /// <summary>
        /// Runs the synchronous UpdateTicketsForLicenseEntries on the license list built by the
        /// entry method and returns [handler, licenses]. The lookup results stay on the entries
        /// themselves, which the completion step then reads.
        /// </summary>
        private static void UpdateTicketsForLicenseEntriesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                List<CmLicenseEntry> licenses = (List<CmLicenseEntry>)arguments[1];
                // Works on the list in place; any per-entry failure is logged and recorded on the
                // entry rather than returned.
                UpdateTicketsForLicenseEntries(licenses);
                args.Result = new object[] { arguments[0], arguments[1] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateTicketsForLicenseEntriesDoWork");
            }
        }

        #endregion

        #region Refresh tickets

        /// <summary>
        /// Casts the worker result without checking, then passes new args with a null Result. The
        /// handler learns only that the refresh ended; the refreshed state is on the CmTicket
        /// objects it passed in.
        /// </summary>
        private static void RefreshTicketsCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];
                // A null Result is intentional here; unlike other completions, no CallResult is
                // passed on.
                RunWorkerCompletedEventArgs callCompletedMethod =
                    new RunWorkerCompletedEventArgs(null, null, false);

                // Action is already completed, just pass back to the calling view model
                argumentsFromCompletedMethod.Invoke(sender, callCompletedMethod);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "RefreshTicketsCompleted");
            }
        }

        /// <summary>
        /// Refreshes each ticket in place and returns only the handler and the list. An exception
        /// in one ticket stops the remaining refreshes and leaves Result unset.
        /// </summary>
        private static void RefreshTicketsDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                List<CmTicket> tickets = (List<CmTicket>)arguments[1];
                foreach (CmTicket ticket in tickets)
                {
                    // Refresh is called in list order.
                    ticket.Refresh();
                }

                args.Result = new object[] { arguments[0], arguments[1] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "RefreshTicketsDoWork");
            }
        }

        #endregion

        #region Send receipt

        /// <summary>
        /// Expects [handler, container, tickets, CallResult, ICommand] from SendReceiptDoWork,
        /// reads the CallResult at index 3 and names the container's serial in the error message.
        /// </summary>
        private static void SendReceiptCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];
                CmContainer container = (CmContainer)argumentsFromArgument[1];
                CallResult callResult = (CallResult)argumentsFromArgument[3];
                if (callResult.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "An error occurred while trying to send a receipt for CmContainer '" + container.SerialNumber +
                        "'.",
                        false);
                }

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceiptCompleted");
            }
        }

        /// <summary>
        /// Sends a confirmation for the given tickets, using the remote context read from the
        /// container. The gateway call is made only when reading the context succeeded; otherwise
        /// that read's CallResult is returned. It is shared by the single-receipt and batch-receipt
        /// workers.
        /// </summary>
        private static CallResult SendReceipt(
            CmContainer container, List<CmTicket> tickets)
        {
            // Starts as Failure so that an exception raised before any assignment is returned as a
            // failure, not as a null CallResult.
            CallResult result = new CallResult(CallResultType.Failure);
            try
            {
                // The result of the context read decides whether the confirmation is attempted at
                // all.
                result = container.GetRemoteContextBuffer(out string contextFileContent);

                if (result.Type == CallResultType.Ok)
                {
                    // Same id selection and string building as PerformConfirmationDoWork, applied
                    // to the tickets the caller chose.
                    List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForActivation();
                    string semicolonSeparatedTicketLicenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();

                    JsonCall jsonCall = new JsonCall();
                    result = jsonCall.ConfirmLicenseUpdate(
                        contextFileContent, semicolonSeparatedTicketLicenseIds, out JsonConfirmLicenseUpdate _);

                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(
                            "An error occurred while trying to send a receipt for the container '" +
                            container.SerialNumber + "'.");
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceipt");
            }
            return result;
        }

        /// <summary>
        /// Single-receipt worker. Input is [handler, container, tickets, ICommand]; the output
        /// inserts the CallResult at index 3 and moves the ICommand to index 4.
        /// </summary>
        private static void SendReceiptDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                CmContainer container = (CmContainer)arguments[1];
                List<CmTicket> tickets = (List<CmTicket>)arguments[2];
                ICommand executeCommandWhenFinished = (ICommand)arguments[3];
                // Runs the shared receipt method, which logs its own failures.
                CallResult result = SendReceipt(container, tickets);

                args.Result = new object[] { arguments[0], container, tickets, result, executeCommandWhenFinished };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceiptDoWork");
            }
        }

        #endregion

        #region Send receipts

        /// <summary>
        /// Forwards the original args without any message. Per-container outcomes are in the
        /// (serial, CallResult) list at index 1.
        /// </summary>
        private static void SendReceiptsCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(BackgroundOperations), true, e, "SendReceiptsCompleted");
            }
        }

        /// <summary>
        /// Sends one receipt per (container, tickets) pair, in order. A failure is logged and the
        /// loop continues, so the result list has one entry per pair.
        /// </summary>
        private static void SendReceiptsDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                List<Tuple<CmContainer, List<CmTicket>>> receiptInfos =
                    (List<Tuple<CmContainer, List<CmTicket>>>)arguments[1];
                List<Tuple<string, CallResult>> result = new List<Tuple<string, CallResult>>();
                foreach (Tuple<CmContainer, List<CmTicket>> receiptInfo in receiptInfos)
                {
                    // Each call reads its own container's context, so pairs do not affect each
                    // other.
                    CallResult callResult = SendReceipt(receiptInfo.Item1, receiptInfo.Item2);
                    result.Add(new Tuple<string, CallResult>(receiptInfo.Item1.SerialNumber, callResult));
                    if (callResult.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(typeof(BackgroundOperations),
                            "An error occurred while trying to send a receipt for CmContainer '" +
                            receiptInfo.Item1.SerialNumber + "'. The following message was received: '" +
                            callResult.Message + "'.", "SendReceiptsDoWork");
                    }
                }

                args.Result = new object[] { arguments[0], result, arguments[2] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceiptsDoWork");
            }
        }

        #endregion

        #region Get context information

        /// <summary>
        /// Reads [handler, path, CallResult, ...] and shows an error naming the file path when
        /// analysis failed. The original args are forwarded, so the handler reads the product code,
        /// main product code and container id at indices 3 to 5.
        /// </summary>
        private static void GetContextInformationCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];
                string contextFilePath = (string)argumentsFromArgument[1];
                CallResult callResult = (CallResult)argumentsFromArgument[2];
                if (callResult.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(
                        true, callResult, System.Windows.MessageBoxButton.OK,
                        "An error occurred while trying to analyze context file '" + contextFilePath + "'.",
                        false);
                }

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetContextInformationCompleted");
            }
        }

        /// <summary>
        /// Reads the context file from disk and parses it. A read error is caught locally, so the
        /// worker still produces a result: Failure, product codes 0 and an empty container id.
        /// Parsing runs only for non-empty content.
        /// </summary>
        private static void GetContextInformationDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                string contextFilePath = (string)arguments[1];
                uint productCode = 0;
                uint mainProductCode = 0;
                string containerId = string.Empty;
                String contextFileContent = null;
                CallResult result = new CallResult(CallResultType.Failure);

                // The inner try keeps a missing or unreadable file from skipping the result array.
                // The outer catch would otherwise leave Result unset and the handler uncalled.
                try
                {
                    contextFileContent = File.ReadAllText(contextFilePath);
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(
                        typeof(GatewayAccess), true, exception, "GetContextInformationDoWork");
                }

                // Covers both a failed read (content still null) and an empty file. In either case
                // result stays Failure.
                if (!String.IsNullOrEmpty(contextFileContent))
                {
                    result = CmContainer.GetContextInformation(contextFileContent,
                        out productCode, out mainProductCode, out containerId);
                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(
                            "An error occurred while trying to analyze context file '" + contextFilePath + "'.");
                    }
                }

                // Six-element layout: handler, file path, CallResult, product code, main product
                // code, container id.
                args.Result = new object[]
                    { arguments[0], arguments[1], result, productCode, mainProductCode, containerId };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetContextInformationDoWork");
            }
        }

        #endregion

        #region Generate legacy installation files

        /// <summary>
        /// Forwards the original args without any message. The handler reads the CallResult at
        /// index 3, keys at index 4, license at index 5 and the ICommand at index 6, and must
        /// report failures itself.
        /// </summary>
        private static void GenerateLegacyInstallationFilesCompleted(
            object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] argumentsFromArgument = (object[])args.Result;
                RunWorkerCompletedEventHandler argumentsFromCompletedMethod =
                    (RunWorkerCompletedEventHandler)
                    argumentsFromArgument[0];

                // Action is already completed, just pass back to action in view model
                argumentsFromCompletedMethod.Invoke(sender, args);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GenerateLegacyInstallationFilesCompleted");
            }
        }

        /// <summary>
        /// Requests legacy installation files for the given product codes and target release. keys
        /// and license stay null unless the gateway reply has a payload, and a null in either is
        /// logged separately. Both are typed as object here, so the caller must know their concrete
        /// type.
        /// </summary>
        private static void GenerateLegacyInstallationFilesDoWork(
            object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] arguments = (object[])args.Argument;
                // Argument initialisation determines the order of the objects
                List<uint> productCodes = (List<uint>)arguments[1];
                string targetRelease = (string)arguments[2];
                object keys = null;
                object license = null;
                // Starts as Ok and is replaced by the gateway call's result.
                CallResult result = CallResult.Ok;

                // The inner try lets the result array be built even when the gateway call throws.
                try
                {
                    JsonCall jsonCall = new JsonCall();
                    result = jsonCall.GetLegacyInstallationFiles(productCodes, targetRelease,
                        out JsonGetLegacyInstallationFiles gatewayLegacyInstallationFiles);
                    if (result.Type != CallResultType.Ok || gatewayLegacyInstallationFiles == null ||
                        gatewayLegacyInstallationFiles.Result == null)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                            "An error occurred while trying to get legacy installation files.",
                            "GenerateLegacyInstallationFilesDoWork");
                    }
                    else
                    {
                        keys = gatewayLegacyInstallationFiles.Result.KeysDecoded;
                        license = gatewayLegacyInstallationFiles.Result.LicenseDecoded;
                        // Each decoded value is checked on its own, so one missing file does not
                        // hide the other.
                        if (keys == null)
                        {
                            SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                "The received content for keys.dsp is null or an empty string.",
                                "GenerateLegacyInstallationFilesDoWork");
                        }

                        if (license == null)
                        {
                            SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                                "The received content for license.dsp is null or an empty string.",
                                "GenerateLegacyInstallationFilesDoWork");
                        }
                    }
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(
                        typeof(GatewayAccess), true, exception, "GenerateLegacyInstallationFilesDoWork");
                }

                // Seven-element layout: handler, product codes, target release, CallResult, keys,
                // license, ICommand.
                args.Result = new object[] { arguments[0], arguments[1], arguments[2], result, keys, license, arguments[3] };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GenerateLegacyInstallationFilesDoWork");
            }
        }

        #endregion

        #endregion


        #region Internal methods

        #region Verify connection to torneTec server

        /// <summary>
        /// Synchronous variant that blocks the caller during the status request. Unlike the
        /// asynchronous check, it tests only the CallResult and not the service flags, so any
        /// successful reply counts as connected. It returns false only for a failed request; an
        /// exception is logged and the method returns true.
        /// </summary>
        internal static bool VerifyConnectionToTornetecServer(
            bool showDialogOnSuccess, bool showDialogOnFailure)
        {
            try
            {
                JsonCall jsonCall = new JsonCall();
                CallResult result =
                    jsonCall.GetServiceStatus(out JsonGetServiceStatus _);
                // A failed request returns false whether or not the dialog is shown.
                if (result.Type != CallResultType.Ok)
                {
                    if (showDialogOnFailure)
                    {
                        UserInteraction.ShowMessageToUser(true, result, System.Windows.MessageBoxButton.OK,
                            "It is currently not possible to connect to the torneTec License Central. License activation is not possible.",
                            false);
                    }

                    return false;
                }

                if (showDialogOnSuccess)
                {
                    UserInteraction.ShowMessageBox(
                        "Succeeded to connect to the torneTec server. License administration is possible.",
                        "Success", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "VerifyConnectionToTornetecServer");
            }
            // Reached after success and also after a caught exception.
            return true;
        }

        /// <summary>
        /// Asynchronous check. The handler later receives a bool Result that is true only when
        /// every backend service reported available.
        /// </summary>
        internal static void VerifyConnectionToTornetecServer(
            bool interactWithUserOnSuccess, bool interactWithUserOnFailure,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "VerifyConnectionToTornetecServer");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, interactWithUserOnSuccess,
                    interactWithUserOnFailure
                };
                // The progress handler slot is null because this worker reports no progress.
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Connecting to the torneTec License Central...", true, true,
                    new DoWorkEventHandler(VerifyConnectionToTornetecServerDoWork), null,
                    new RunWorkerCompletedEventHandler(VerifyConnectionToTornetecServerCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "VerifyConnectionToTornetecServer");
            }
            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "VerifyConnectionToTornetecServer");
        }

        #endregion

        #region Activate licenses

        /// <summary>
        /// Activates tickets directly on a connected container. The handler receives [handler,
        /// container, tickets, CallResult]. tickets.Count and container.SerialNumber are read for
        /// the status text, so a null argument throws here; the exception is caught and logged, and
        /// no operation starts.
        /// </summary>
        internal static void ActivateLicenses(
            CmContainer container, List<CmTicket> tickets,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "ActivateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[] { runWorkerCompletedEventHandler, container, tickets };
                // The text passed to the launcher includes the ticket count and the container
                // serial.
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Activating {0} license(s) on CmContainer '{1}'. Please wait...",
                        tickets.Count, container.SerialNumber),
                    true, true, new DoWorkEventHandler(ActivateLicensesDoWork), null,
                    new RunWorkerCompletedEventHandler(ActivateLicensesCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "ActivateLicenses");
        }

        /// <summary>
        /// Context-file variant. Instead of writing to a container, it produces activation data for
        /// the given context through the shared context worker.
        /// </summary>
        internal static void ActivateLicenses(
            string contextFileContent, List<CmTicket> tickets,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "ActivateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextFileContent, tickets, null
                };
                // The trailing null keeps the array at four elements, so the worker can read index
                // 3, which UpdateLicenses fills with its ICommand.
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Generating WibuCmRaU file to activate {0} licenses. Please wait...",
                        tickets.Count), true, true, new DoWorkEventHandler(ActivateOrUpdateLicensesForContextDoWork),
                    null,
                    new RunWorkerCompletedEventHandler(ActivateOrUpdateLicensesForContextCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "ActivateLicenses");
        }

        #endregion

        #region Activate product code tornetec

        /// <summary>
        /// Activates through a ticket that the gateway resolves from the context itself, so the
        /// caller supplies no tickets. The handler receives [handler, context content, CallResult,
        /// container serial].
        /// </summary>
        internal static void ActivateProductCodeTornetec(string contextFileContent,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "ActivateProductCodeTornetec");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextFileContent
                };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Generating WibuCmRaU file. Please wait...",
                    true, true, new DoWorkEventHandler(ActivateProductCodeTornetecDoWork),
                    null,
                    new RunWorkerCompletedEventHandler(ActivateProductCodeTornetecCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "ActivateProductCodeTornetec");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "ActivateProductCodeTornetec");
        }

        #endregion

        #region Get update file again

        /// <summary>
        /// Requests a ticket's update data again. The handler receives [handler, CallResult, update
        /// context string], with an empty string when nothing usable came back.
        /// </summary>
        internal static void GetUpdateFileAgain(
            CmTicket ticket, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GetUpdateFileAgain");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[] { runWorkerCompletedEventHandler, ticket };
                BackgroundOperationLauncher.Instance.StartOperation("Generating WibuCmRaU file. Please wait...",
                    true, true, new DoWorkEventHandler(GetUpdateFileAgainDoWork), null,
                    new RunWorkerCompletedEventHandler(GetUpdateFileAgainCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetUpdateFileAgain");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GetUpdateFileAgain");
        }

        #endregion

        #region Deactivate licenses

        /// <summary>
        /// Per-license deactivation grouped by container, with a progress handler registered. The
        /// handler receives [handler, licenses, CallResult, ICommand].
        /// </summary>
        internal static void DeactivateLicenses(List<CmLicenseEntry> licenses,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "DeactivateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, licenses, executeCommandWhenFinished };
                // This overload registers a progress handler, matching the ReportProgress calls in
                // DeactivateLicensesDoWork.
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Deactivating {0} license(s). Please wait...", licenses.Count),
                    true, true, new DoWorkEventHandler(DeactivateLicensesDoWork),
                    new ProgressChangedEventHandler(DeactivateLicensesProgressChanged),
                    new RunWorkerCompletedEventHandler(DeactivateLicensesCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "DeactivateLicenses");
        }

        /// <summary>
        /// Context-file deactivation of the given tickets. The handler receives new args whose
        /// Result is [CallResult, container serial, ICommand].
        /// </summary>
        internal static void DeactivateLicenses(string contextFileContent,
            List<CmTicket> tickets, ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "DeactivateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextFileContent,
                    tickets, executeCommandWhenFinished
                };
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Deactivating {0} license(s). Please wait...", tickets.Count), true,
                    true, new DoWorkEventHandler(DeactivateLicensesForContextDoWork),
                    new ProgressChangedEventHandler(DeactivateLicensesForContextProgressChanged),
                    new RunWorkerCompletedEventHandler(DeactivateLicensesForContextCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "DeactivateLicenses");
        }

        /// <summary>
        /// Deactivates across several contexts, each tuple being (Item1, context content, tickets).
        /// The handler receives the original args with a list of (Item1, container serial,
        /// CallResult).
        /// </summary>
        internal static void DeactivateLicenses(List<Tuple<string, string, List<CmTicket>>> contextsWithTickets,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
               "Start. (Further actions will be performed in a separate thread.)", "DeactivateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextsWithTickets, executeCommandWhenFinished
                };
                // The status text counts tickets across all tuples; tuples with 2 and 3 tickets
                // show 5. A tuple with a null ticket list throws here, and the exception is caught
                // and logged.
                int countLicenses = 0;
                foreach (var contextWithtickets in contextsWithTickets)
                {
                    countLicenses += contextWithtickets.Item3.Count;
                }
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Deactivating {0} license(s). Please wait...", countLicenses), true,
                    true, new DoWorkEventHandler(DeactivateLicensesForContextsDoWork),
                    null, new RunWorkerCompletedEventHandler(DeactivateLicensesForContextsCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                 typeof(GatewayAccess), "End.", "DeactivateLicenses");
        }

        #endregion

        #region Update licenses

        /// <summary>
        /// Batch update over several contexts, using the same tuple shape and result list as the
        /// batch deactivation. Each context is processed even when an earlier one failed.
        /// </summary>
        internal static void UpdateLicenses(List<Tuple<string, string, List<CmTicket>>> contextsWithTickets,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
               "Start. (Further actions will be performed in a separate thread.)", "UpdateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextsWithTickets, executeCommandWhenFinished
                };
                int countLicenses = 0;
                foreach (var contextWithtickets in contextsWithTickets)
                {
                    countLicenses += contextWithtickets.Item3.Count;
                }
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Updating {0} license(s). Please wait...", countLicenses), true,
                    true, new DoWorkEventHandler(UpdateLicensesForContextsDoWork),
                    null, new RunWorkerCompletedEventHandler(UpdateLicensesForContextsCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                 typeof(GatewayAccess), "End.", "UpdateLicenses");
        }

        /// <summary>
        /// Per-license update grouped by container, with the same argument and result layout as the
        /// per-license deactivation.
        /// </summary>
        internal static void UpdateLicenses(List<CmLicenseEntry> licenses,
            ICommand executeCommandWhenFinished, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "UpdateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, licenses, executeCommandWhenFinished };
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Updating {0} license(s). Please wait...", licenses.Count),
                    true, true, new DoWorkEventHandler(UpdateLicensesDoWork),
                    new ProgressChangedEventHandler(UpdateLicensesProgressChanged),
                    new RunWorkerCompletedEventHandler(UpdateLicensesCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "UpdateLicenses");
        }

        /// <summary>
        /// Context-file update that reuses the activation worker. The ICommand at index 3 comes
        /// back at index 5 of the result array.
        /// </summary>
        internal static void UpdateLicenses(string contextFileContent, List<CmTicket> tickets,
            ICommand executeCommandWhenFinished, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "UpdateLicenses");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                {
                    runWorkerCompletedEventHandler, contextFileContent,
                    tickets, executeCommandWhenFinished
                };
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Generating WibuCmRaU file to update {0} licenses. Please wait...",
                        tickets.Count), true, true, new DoWorkEventHandler(ActivateOrUpdateLicensesForContextDoWork),
                    null,
                    new RunWorkerCompletedEventHandler(ActivateOrUpdateLicensesForContextCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateLicenses");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "UpdateLicenses");
        }

        #endregion

        #region Get tickets of container

        /// <summary>
        /// The handler receives a new six-element Result: CallResult, tickets, product code,
        /// container serial, main product code, update flag.
        /// </summary>
        internal static void GetTicketsForContext(
            string contextFileContent, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GetTicketsForContext");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, contextFileContent };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Getting information for *.WibuCmRaC file. Please wait...", true, true,
                    new DoWorkEventHandler(GetTicketsForContextDoWork), null,
                    new RunWorkerCompletedEventHandler(GetTicketsForContextCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContext");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GetTicketsForContext");
        }

        /// <summary>
        /// Looks up tickets for several container view models. Found tickets are stored on each
        /// view model, and the handler receives the original args with a (view model, hardware id,
        /// CallResult) list at index 1.
        /// </summary>
        internal static void GetTicketsForContainers(List<ContainerViewModel> containers,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GetTicketsForContainers");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, containers, executeCommandWhenFinished };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Getting ticket information for CmContainer(s). Please wait...", true, true,
                    new DoWorkEventHandler(GetTicketsForContainersDoWork), null,
                    new RunWorkerCompletedEventHandler(GetTicketsForContainersCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainers");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GetTicketsForContainers");
        }

        /// <summary>
        /// Single-container lookup. The handler receives [handler, view model, hardware id,
        /// CallResult, ICommand] and sees a user message when the lookup failed.
        /// </summary>
        internal static void GetTicketsForContainer(ContainerViewModel container,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GetTicketsForContainer");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, container, executeCommandWhenFinished };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Getting information for CmContainer. Please wait...", true, true,
                    new DoWorkEventHandler(GetTicketsForContainerDoWork), null,
                    new RunWorkerCompletedEventHandler(GetTicketsForContainerCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetTicketsForContainer");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GetTicketsForContainer");
        }

        #endregion

        #region Perform confirmation

        /// <summary>
        /// Confirms licenses for a context string. It shares its worker and completion with the
        /// CmContainer overload, which tell the two apart by the type at index 1.
        /// </summary>
        internal static void PerformConfirmation(string contextFileContent,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "PerformConfirmation");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, contextFileContent };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Performing license confirmation. Please wait...", true, true,
                    new DoWorkEventHandler(PerformConfirmationDoWork), null,
                    new RunWorkerCompletedEventHandler(PerformConfirmationCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "PerformConfirmation");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "PerformConfirmation");
        }

        /// <summary>
        /// Passes the container itself. The worker reads its remote context before looking up
        /// tickets, and the handler gets [CallResult, tickets, serial].
        /// </summary>
        internal static void PerformConfirmation(CmContainer container,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "PerformConfirmation");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, container };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Performing license confirmation. Please wait...", true, true,
                    new DoWorkEventHandler(PerformConfirmationDoWork), null,
                    new RunWorkerCompletedEventHandler(PerformConfirmationCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "PerformConfirmation");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "PerformConfirmation");
        }

        #endregion

        #region Deactivate wibu box

        /// <summary>
        /// The box's serial is read in the log call before the try, so a null box throws to the
        /// caller instead of being logged here.
        /// </summary>
        internal static void DeactivateWibuBox(
            WibuBox wibuBox, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start deactivating WibuBox '" + wibuBox.SerialNumber +
                "'. (Further actions will be performed in a separate thread.)", "DeactivateWibuBox");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, wibuBox };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Deactivating WibuBox '" + wibuBox.SerialNumber + "'. Please wait...", true, true,
                    new DoWorkEventHandler(DeactivateWibuBoxDoWork), null,
                    new RunWorkerCompletedEventHandler(DeactivateWibuBoxCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "DeactivateWibuBox");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "DeactivateWibuBox");
        }

        #endregion

        #region Migrate to UFC

        /// <summary>
        /// Starts the firm-code migration for one container. The log call sits inside the try, so a
        /// null container is caught and logged. The handler receives [handler, container,
        /// CallResult].
        /// </summary>
        internal static void MigrateToUfc(
            CmContainer cmContainer, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                    "Start migrating CmContainer '" + cmContainer.SerialNumber +
                    "'. (Further actions will be performed in a separate thread.)", "MigrateToUfc");
                // Argument initialisation determines the order of the objects
                object[] arguments = { runWorkerCompletedEventHandler, cmContainer };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Migrating CmDongle '" + cmContainer.SerialNumber + "'. Please wait...", true, true,
                    new DoWorkEventHandler(MigrateToUfcDoWork), null,
                    new RunWorkerCompletedEventHandler(MigrateToUfcCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateToUfc");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "MigrateToUfc");
        }

        /// <summary>
        /// wibuBox may be null and is then shown as "n/a", but cmContainer is used for its serial
        /// before the try, so it must not be null.
        /// </summary>
        internal static void MigrateWibuBoxToCmDongle(WibuBox wibuBox, CmContainer cmContainer,
            CmTicket migrationTicket, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            // The same fallback text is used in the status text and again in the completion's
            // error message.
            string wibuBoxId = wibuBox != null ? wibuBox.SerialNumber : "n/a";
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start migrating WibuBox '" + wibuBoxId + "' to CmDongle '" + cmContainer.SerialNumber +
                "'.. (Further actions will be performed in a separate thread.)", "MigrateWibuBoxToCmDongle");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments =
                    { runWorkerCompletedEventHandler, wibuBox, cmContainer, migrationTicket };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Migrating WibuBox '" + wibuBoxId + "' to CmDongle '" + cmContainer.SerialNumber +
                    "'. Please wait...", true, true,
                    new DoWorkEventHandler(MigrateWibuBoxToCmDongleDoWork), null,
                    new RunWorkerCompletedEventHandler(MigrateWibuBoxToCmDongleCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "MigrateWibuBoxToCmDongle");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "MigrateWibuBoxToCmDongle");
        }

        #endregion

        #region Update tickets for license entries

        /// <summary>
        /// Builds the license entries from the containers with CmContainer.GetLicenseEntries before
        /// the operation starts, on the calling thread. The worker then fills in ticket information
        /// on those entries, and the handler receives the list as its Result.
        /// </summary>
        internal static void UpdateTicketsForLicenseEntries(
            List<CmContainer> containers, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "UpdateTicketsForLicenseEntries");
            try
            {
                // The argument array is two elements long; the completion step casts it directly.
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, CmContainer.GetLicenseEntries(containers) };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Retrieving ticket information from the torneTec License Central...",
                    true, true, new DoWorkEventHandler(UpdateTicketsForLicenseEntriesDoWork),
                    null, new RunWorkerCompletedEventHandler(UpdateTicketsForLicenseEntriesCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "UpdateTicketsForLicenseEntries");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "UpdateTicketsForLicenseEntries");
        }

        /// <summary>
        /// Synchronous ticket collection. CollectTicket is called on each entry in order; a null or
        /// failed result is logged with the entry's TicketId, and the loop continues. A null list
        /// does nothing. It is used by UpdateTicketsForLicenseEntriesDoWork and can be called on
        /// its own.
        /// </summary>
        internal static void UpdateTicketsForLicenseEntries(List<CmLicenseEntry> licenseEntries)
        {
            if (licenseEntries != null)
            {
                foreach (CmLicenseEntry licenseEntry in licenseEntries)
                {
                    CallResult callResult = licenseEntry.CollectTicket();
                    // A null CallResult is logged with an empty message, the same way as a failed
                    // one.
                    if (callResult == null || callResult.Type != CallResultType.Ok)
                    {
                        string messageAddition = callResult != null ? callResult.Message : string.Empty;
                        SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess),
                            "An error occurred while trying to get ticket information for the ticket id '" +
                            licenseEntry.TicketId + "'. The following message was received by a Gateway call: '" +
                            messageAddition + "'.", "UpdateTicketsForLicenseEntries");
                    }
                }
            }
        }

        #endregion

        #region Refresh tickets

        /// <summary>
        /// Refreshes tickets in the background. The handler gets a null Result and reads the new
        /// state from the tickets it passed.
        /// </summary>
        internal static void RefreshTickets(List<CmTicket> tickets,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "RefreshTickets");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, tickets };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Retrieving ticket information from the torneTec License Central...",
                    true, true, new DoWorkEventHandler(RefreshTicketsDoWork),
                    null, new RunWorkerCompletedEventHandler(RefreshTicketsCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "RefreshTickets");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "RefreshTickets");
        }

        #endregion

        #region Send receipt

        /// <summary>
        /// Sends one receipt for a container's tickets. The handler receives [handler, container,
        /// tickets, CallResult, ICommand].
        /// </summary>
        internal static void SendReceipt(
            CmContainer container, List<CmTicket> tickets,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "SendReceipt");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, container, tickets, executeCommandWhenFinished };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Sending receipt for CmContainer '" + container.SerialNumber + "'. Please wait...", true, true,
                    new DoWorkEventHandler(SendReceiptDoWork), null,
                    new RunWorkerCompletedEventHandler(SendReceiptCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceipt");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "SendReceipt");
        }

        #endregion

        #region Send receipts

        /// <summary>
        /// Sends receipts for several (container, tickets) pairs. The status text counts pairs, not
        /// tickets; three pairs show 3.
        /// </summary>
        internal static void SendReceipts(
            List<Tuple<CmContainer, List<CmTicket>>> receiptInfos,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "SendReceipts");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[]
                    { runWorkerCompletedEventHandler, receiptInfos, executeCommandWhenFinished };
                BackgroundOperationLauncher.Instance.StartOperation(
                    string.Format("Sending receipt(s) for {0} CmContainer(s). Please wait...", receiptInfos.Count),
                    true, true,
                    new DoWorkEventHandler(SendReceiptsDoWork), null,
                    new RunWorkerCompletedEventHandler(SendReceiptsCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "SendReceipts");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "SendReceipts");
        }

        #endregion

        #region Get context information

        /// <summary>
        /// Takes a file path, not content; the worker reads the file itself. The handler receives
        /// [handler, path, CallResult, product code, main product code, container id].
        /// </summary>
        internal static void GetContextInformation(string contextFilePath,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GetContextInformation");
            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments = new object[] { runWorkerCompletedEventHandler, contextFilePath };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Retrieving information for the specified context file...", true, true,
                    new DoWorkEventHandler(GetContextInformationDoWork), null,
                    new RunWorkerCompletedEventHandler(GetContextInformationCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GetContextInformation");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GetContextInformation");
        }

        #endregion

        #region Generate legacy installation files

        /// <summary>
        /// Fetches legacy installation files. The handler receives the seven-element array from the
        /// worker, with keys and license at indices 4 and 5, both null when the gateway returned
        /// nothing usable.
        /// </summary>
        internal static void GenerateLegacyInstallationFiles(
            List<uint> productCodes, string targetRelease,
            ICommand executeCommandWhenFinished,
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(GatewayAccess),
                "Start. (Further actions will be performed in a separate thread.)", "GenerateLegacyInstallationFiles");

            try
            {
                // Argument initialisation determines the order of the objects
                object[] arguments =
                {
                    runWorkerCompletedEventHandler, productCodes, targetRelease,
                    executeCommandWhenFinished
                };
                BackgroundOperationLauncher.Instance.StartOperation(
                    "Generating legacy installation files...", true, true,
                    new DoWorkEventHandler(GenerateLegacyInstallationFilesDoWork), null,
                    new RunWorkerCompletedEventHandler(GenerateLegacyInstallationFilesCompleted), arguments);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    typeof(GatewayAccess), true, e, "GenerateLegacyInstallationFiles");
            }

            SessionManagerLogging.WriteInfoLogEntry(
                typeof(GatewayAccess), "End.", "GenerateLegacyInstallationFiles");
        }

        #endregion

        #endregion
    }
}
