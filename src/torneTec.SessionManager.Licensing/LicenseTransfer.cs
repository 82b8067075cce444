/*
 * Moves licenses between a license server and a container by way of JsonCall requests and the
 * container's remote context and update buffers. In the local flow the method reads a context from
 * the container and sends a receipt. It then asks the server to activate or return the tickets'
 * licenses for that context, writes the returned update buffer into the container, reads a fresh
 * context and sends a second receipt. In the remote flows a context file's content goes in, and
 * the update content is handed back for the other machine instead of being written. The ticket
 * lists are checked through extension methods before any container or server call. Inside the
 * flows a failed receipt is only logged, while a failure to get a context, reach the server or
 * apply the update ends the method. Results travel as CallResult, and caught exceptions become
 * ClientError.
 */
using System;
using System.Collections.Generic;
using torneTec.SessionManager.Licensing.Gateway;
using WibuCmNET;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// This class helps to get licenses from a torneTec license server and put them to Code Meter containers.
    /// </summary>
    internal static class LicenseTransfer
    {
        #region Public methods

        /// <summary>
        /// Sends the tickets' license IDs, the firm code, the remote context and actId to
        /// JsonCall.GetLicenses and passes back the server answer. Callers read
        /// jsonGetLicenses.Result.UpdateContext from that answer. The out value stays null when the
        /// call fails or throws, so callers read it only after an Ok result.
        /// </summary>
        private static CallResult ActivateLicensesForContext(
            string remoteContext,
            List<CmTicket> tickets,
            uint firmCode,
            string actId,
            out JsonGetLicenses jsonGetLicenses)
        {
            // Assigned before the try so the out parameter is set even on the paths that return
            // early or go through the catch.
            jsonGetLicenses = null;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicensesForContext: Start.");

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'tickets'=" + ticketsSerial + ", 'firmCode'=" + firmCode);
                // --------------------------- Logging ---

                // Reactivation
                bool isReactivation = tickets.AppliesToReactivation(false);

                // The activation IDs are computed first and are replaced below only when the
                // tickets apply to reactivation. The same isReactivation flag goes to GetLicenses,
                // so the server sees which kind of request the ID list belongs to.
                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForActivation();
                if (isReactivation)
                {
                    ticketLicenseIds = tickets.GetTicketLicenseIdsForReactivation();
                }

                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();

                //--- Logging ------------------------------------------
                SessionManagerLogging.WriteInfoLogEntry("The licenses with these IDs will be activated: " + licenseIds);
                //------------------------------------------ Logging ---

                JsonCall call = new JsonCall();
                var result = call.GetLicenses(ticketsSerial, firmCode, remoteContext, licenseIds, actId, isReactivation, out jsonGetLicenses);
                // A non-Ok server result is returned as it is, so the caller gets the server's own
                // type and message rather than a generic ClientError.
                if (result.Type != CallResultType.Ok)
                {
                    return result;
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicensesForContext: End.");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicensesForContext.", ex);
                // Any exception becomes a ClientError with the exception attached, including one
                // thrown by the ticket extension methods. jsonGetLicenses is left null in that
                // case.
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to activate or update licenses.", ex);
            }

            return new CallResult(CallResultType.Ok);
        }

        /// <summary>
        /// Counterpart of ActivateLicensesForContext for returning licenses. It always uses the
        /// deactivation license IDs and has no reactivation branch. It also sends the container
        /// serial, which the activation request does not. jsonReturnLicenses follows the same rule:
        /// it is null unless the result is Ok.
        /// </summary>
        private static CallResult DeactivateLicensesForContext(
            string remoteContext,
            List<CmTicket> tickets,
            uint firmCode,
            string serial,
            string actId,
            out JsonReturnLicenses jsonReturnLicenses)
        {
            jsonReturnLicenses = null;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicensesForContext: Start.");

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'tickets'=" + ticketsSerial + ", 'firmCode'=" + firmCode);
                // --------------------------- Logging ---

                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForDeactivation();
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();

                //--- Logging ------------------------------------------
                SessionManagerLogging.WriteInfoLogEntry("The licenses with these IDs will be deactivated: " + licenseIds);
                //------------------------------------------ Logging ---

                JsonCall call = new JsonCall();
                // ReturnLicenses gets the serial in addition to the activation parameters. In the
                // local flow the serial is the container's own; in the remote flow it comes from
                // the ticket data.
                var result = call.ReturnLicenses(ticketsSerial, firmCode, remoteContext, licenseIds, serial, actId, out jsonReturnLicenses);
                if (result.Type != CallResultType.Ok)
                {
                    return result;
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicensesForContext: End.");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicensesForContext.", ex);
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to deactivate licenses.", ex);
            }

            return new CallResult(CallResultType.Ok);
        }

        /// <summary>
        /// Local activation flow for one container. The steps run in this order: ticket checks,
        /// blocked check, first context read, first receipt, server activation, writing the update,
        /// second context read, second receipt. The first receipt carries the context from before
        /// the update and the second carries the one after it. Once the update buffer is written,
        /// later failures are only logged, and the method still returns Ok.
        /// </summary>
        private static CallResult ActivateOrUpdateLicenses(CmContainer container, List<CmTicket> tickets, uint firmCode, bool checkTickets = true)
        {
            JsonCall call;
            CallResult result;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(LicenseTransfer), "Start.", nameof(ActivateOrUpdateLicenses));

                // Check, if the specified tickets are applicable on activation or on update
                if (checkTickets)
                {
                    // The tickets pass if they apply to either activation or update on this
                    // container, and an error is returned only when both checks fail. With
                    // checkTickets false this step is skipped, but the blocked check below still
                    // runs.
                    if (!tickets.AppliesToActivationOnContainer(container))
                    {
                        if (!tickets.AppliesToUpdateOnContainer(container))
                        {
                            string ticketIds = tickets.GetSemicolonSeperatedIdentifiersForNonActivatableTickets(container);
                            string errorMsg = "The following tickets can not be applied for an activation and not for an update on the specified container '" + container.SerialNumber + "': " + ticketIds;
                            SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                            return new CallResult(CallResultType.ClientError, errorMsg);
                        }
                    }
                }

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'tickets'=" + ticketsSerial + ", 'container'=" + container.SerialNumber);
                // --------------------------- Logging ---

                if (tickets.IsBlocked())
                {
                    // The blocked check runs whatever checkTickets is, and here the error lists
                    // the blocked tickets' identifiers.
                    string ticketIds = tickets.GetSemicolonSeperatedIdentifiersForBlockedTickets();
                    string errorMsg = "The following tickets are currently blocked, so that no activation is possible: " + ticketIds;
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                // Get remote context to send a receipt for the relevant license IDs
                result = container.GetRemoteContextBuffer(firmCode, out string remoteContext);
                // Without a context buffer neither the receipt nor the server request can be
                // built, so this failure ends the flow.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote context buffer of the container '" + container.SerialNumber + "'.");
                    return result;
                }

                // Both receipts use the activation license IDs. When the tickets apply to
                // reactivation, ActivateLicensesForContext sends the reactivation IDs to the
                // server instead, so the two lists can differ.
                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForActivation();
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();
                call = new JsonCall();
                result = call.ConfirmLicenseUpdate(remoteContext, licenseIds, out JsonConfirmLicenseUpdate _);
                // A failed first receipt is only logged, and the activation goes on.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to send a receipt for the container '" + container.SerialNumber + "'. Method will go on to try to activate the relevant licenses.");
                }

                // For firm codes 102372 and 10 an empty actId is sent to the server. Every other
                // firm code sends the container's ActId.
                string actId = firmCode == 102372 || firmCode == 10 ? string.Empty : container.ActId;
                result = LicenseTransfer.ActivateLicensesForContext(remoteContext, tickets, firmCode, actId, out JsonGetLicenses jsonGetLicenses);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote update buffer.");
                    return result;
                }

                // Update the container
                result = container.SetRemoteUpdateBuffer(jsonGetLicenses.Result.UpdateContext);
                // A failure to write the update into the container is returned, and no second
                // receipt is sent.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to apply the update buffer to the the container '" + container.SerialNumber + "'.");
                    return result;
                }

                // Get remote context
                result = container.GetRemoteContextBuffer(firmCode, out remoteContext);
                // The context is read again after the update so that the second receipt carries
                // the container's new state. A failure here is only logged.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The container was successfully updated, but an error occurred while trying to get a remote context buffer to send a receipt for the container '" + container.SerialNumber + "'.");
                }

                // Reuses the JsonCall instance and the licenseIds string from the first receipt.
                result = call.ConfirmLicenseUpdate(remoteContext, licenseIds, out _);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The container was successfully updated, but an error occurred while trying to send a receipt for the container '" + container.SerialNumber + "'.");
                }

                SessionManagerLogging.WriteInfoLogEntry(typeof(LicenseTransfer), "End.", nameof(ActivateOrUpdateLicenses));

                // Ok is returned even when the second context read or the second receipt failed,
                // because the container itself was updated.
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(LicenseTransfer), true, ex, nameof(ActivateOrUpdateLicenses));
                // Exceptions from any step become a ClientError naming the container's serial
                // number.
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to activate or update licenses on Code Meter container '" + container.SerialNumber + "'.", ex);
            }
        }

        /// <summary>
        /// This method activates specified tickets on a specified container. All parts of this operation
        /// are triggered here automatically. A temporary context will be generated at the specified container,
        /// licenses on the torneTec license server will be activated by using the temporary context, and then the 
        /// specified container will be updated with the activated licenses. After that, a receipt will be sent 
        /// to the torneTec license server.
        /// </summary>
        /// <param name="container">The container on which the tickets should be activated.</param>
        /// <param name="tickets">The tickets with the licenses which should be activated.</param>
        /// 
        internal static CallResult ActivateLicenses(CmContainer container, List<CmTicket> tickets, bool checkTickets = true)
        {
            // Uses the container's own FirmCode. Passing checkTickets false skips the
            // applicability check but not the blocked check.
            return ActivateOrUpdateLicenses(container, tickets, container.FirmCode, checkTickets);
        }

        /// <summary>
        /// Requires the tickets to apply to an update, which is stricter than the
        /// activation-or-update test. It then runs the same flow with checkTickets true, so the
        /// later check passes through its update branch.
        /// </summary>
        internal static CallResult UpdateLicenses(CmContainer container, List<CmTicket> tickets)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(LicenseTransfer), "Start.", nameof(UpdateLicenses));

                if (!tickets.AppliesToUpdateOnContainer(container))
                {
                    string ticketIds = tickets.GetSemicolonSeperatedIdentifiersForNonActivatableTickets(container);
                    string errorMsg = "The following tickets can not be applied for a license update on the specified container '" + container.SerialNumber + "': " + ticketIds;
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                // The shared flow logs its own start and end, and its result is returned
                // unchanged.
                var result = LicenseTransfer.ActivateOrUpdateLicenses(container, tickets, container.FirmCode);
                SessionManagerLogging.WriteInfoLogEntry(typeof(LicenseTransfer), "End.", nameof(UpdateLicenses));
                return result;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicenses.", ex);
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to activate or update licenses on Code Meter container '" + container.SerialNumber + "'.", ex);
            }
        }

        /// <summary>
        /// Remote activation, where no container is touched. The input is the content of a context
        /// file, and the output is update file content to be applied on the machine holding the
        /// container. remoteUpdateFileContent stays empty unless the method returns Ok. At most one
        /// receipt is sent, before the activation, and none afterwards.
        /// </summary>
        internal static CallResult ActivateOrUpdateLicenses(string remoteContextFileContent, List<CmTicket> tickets, out string remoteUpdateFileContent, bool sendReceiptBeforeActivation = true)
        {
            remoteUpdateFileContent = string.Empty;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicenses (for a remote context): Start.");

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'tickets'=" + ticketsSerial);
                // --------------------------- Logging ---

                if (tickets.IsBlocked())
                {
                    // Unlike the local flow, this message does not list which tickets are blocked.
                    string errorMsg = "At least one of the specified tickets is currently blocked, so that no activation is possible.";
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                JsonCall call = new JsonCall();

                // The server parses the context content, and its answer supplies the CmActId used
                // for the activation request below.
                var result = call.GetContextInformation(remoteContextFileContent, out JsonGetContextInformation jsonGetContextInformation);
                if (result.Type == CallResultType.Ok)
                {
                    SessionManagerLogging.WriteInfoLogEntry(typeof(LicenseTransfer), $"The context is based on a CmContainer with the following data: Serial='{jsonGetContextInformation.Result.Serial}', FirmCode='{jsonGetContextInformation.Result.FirmCode}', CmActId='{jsonGetContextInformation.Result.CmActId}'", nameof(ActivateOrUpdateLicenses));
                }
                else
                {
                    // Any failure from GetContextInformation is replaced by this generic
                    // ClientError, so the server's message is not passed on.
                    return new CallResult(CallResultType.ClientError, "Could not determine the CmActId for the specified context file. Licenses can not be activated.");
                }

                // SendReceipt
                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForActivation();
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();
                call = new JsonCall();
                // The receipt uses the unchanged context file content. Passing false skips it.
                if (sendReceiptBeforeActivation)
                {
                    result = call.ConfirmLicenseUpdate(remoteContextFileContent, licenseIds, out _);
                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to send a receipt for the specified remote context. Method will go on to try to activate the relevant licenses.");
                    }
                }

                // The firm code comes from Constants rather than from the parsed context. The
                // CmActId is sent as its string form.
                result = LicenseTransfer.ActivateLicensesForContext(remoteContextFileContent, tickets, Constants.FirmCode, jsonGetContextInformation.Result.CmActId.ToString(), out JsonGetLicenses jsonGetLicenses);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote update buffer.");
                    return result;
                }

                // Set only after the server call succeeded, so any earlier return leaves the empty
                // string.
                remoteUpdateFileContent = jsonGetLicenses.Result.UpdateContext;

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.ActivateLicenses (for a remote context): End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(LicenseTransfer), true, ex, nameof(ActivateOrUpdateLicenses));
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to get an update context for the specified remote context file.", ex);
            }
        }

        /// <summary>
        /// Single-ticket wrapper around the local flow. Unlike ActivateLicenses, the caller chooses
        /// the firm code rather than taking the container's.
        /// </summary>
        internal static CallResult ActivateOrUpdateLicense(CmContainer container, CmTicket ticket, uint firmCode, bool checkTicket = true)
        {
            return ActivateOrUpdateLicenses(container, new List<CmTicket>() { ticket }, firmCode, checkTicket);
        }

        /// <summary>
        /// This method deactivates specified tickets from a specified container. All parts of this operation
        /// are triggered here automatically. A temporary context will be generated at the specified container,
        /// licenses on the torneTec license server will be deactivated by using the temporary context, and then the 
        /// specified container will be updated with the deactived licenses. After that, a receipt will be sent 
        /// to the torneTec license server.
        /// </summary>
        /// <param name="container">The container from which the tickets should be deactivated.</param>
        /// <param name="tickets">The tickets with the licenses which should be deactived.</param>
        internal static CallResult DeactivateLicenses(CmContainer container, List<CmTicket> tickets)
        {
            // The blocked check runs before the applicability check here, which is the reverse of
            // the activation flow. Otherwise the steps mirror it: context, receipt, server return,
            // writing the update, fresh context, second receipt.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses: Start.");

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'tickets'=" + ticketsSerial + ", 'container'=" + container.SerialNumber);
                // --------------------------- Logging ---

                if (tickets.IsBlocked())
                {
                    string errorMsg = "At least one of the specified tickets is currently blocked, so that no deactivation is possible.";
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                // If any ticket does not apply to deactivation on this container, the error lists
                // the ones that do not.
                if (!tickets.AppliesToDeactivationOnContainer(container))
                {
                    string ticketIds = tickets.GetSemicolonSeperatedIdentifiersForNonDeactivatableTickets(container);
                    string errorMsg = "The following tickets can not be applied for a deactivation of licenses from the specified container '" + container.SerialNumber + "': " + ticketIds;
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                // Get remote context to send a receipt for the relevant license IDs
                var result = container.GetRemoteContextBuffer(container.FirmCode, out string remoteContext);
                // A missing context ends the flow before any server call.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote context buffer of the container '" + container.SerialNumber + "'.");
                    return result;
                }

                // SendReceipt
                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForDeactivation();
                // Both receipts and the server request use the deactivation license IDs, and
                // nothing switches the list.
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();
                JsonCall call = new JsonCall();
                result = call.ConfirmLicenseUpdate(remoteContext, licenseIds, out _);
                // A failed first receipt is only logged, and the deactivation goes on.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to send a receipt for the container '" + container.SerialNumber + "'. Method will go on to try to activate the relevant licenses.");
                }

                // DeactivateLicensesForContext
                result = LicenseTransfer.DeactivateLicensesForContext(remoteContext, tickets, container.FirmCode, container.SerialNumber, container.ActId, out JsonReturnLicenses jsonReturnLicenses);
                // The container's serial and ActId are passed as they are, with no firm-code
                // special case for actId as in the activation flow.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote update buffer.");
                    return result;
                }

                // Update
                result = container.SetRemoteUpdateBuffer(jsonReturnLicenses.Result.UpdateContext);
                if (result.Type != CallResultType.Ok)
                {
                    // A failed write of the update buffer is returned without a further log entry
                    // from this method.
                    return result;
                }

                // Get remote context
                result = container.GetRemoteContextBuffer(container.FirmCode, out remoteContext);
                // After the container was updated, a failure to read the new context is only
                // logged.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The container was successfully updated, but an error occurred while trying to get a remote context buffer to send a receipt for the container '" + container.SerialNumber + "'.");
                }

                // ConfirmLicenseUpdate
                result = call.ConfirmLicenseUpdate(remoteContext, licenseIds, out _);
                // A failed second receipt is also only logged, and the method still returns Ok
                // below.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The container was successfully updated, but an error occurred while trying to send a receipt for the container '" + container.SerialNumber + "'.");
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses: End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses.", ex);
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to deactivate licenses on Code Meter container '" + container.SerialNumber + "'.", ex);
            }
        }

        /// <summary>
        /// This method deactivates tickets with licenses from a container which context is contained in the
        /// specified file content. The torneTec license server deactivates the licenses, and the content of an
        /// update file with the deactivated licenses is returned. The update file must then be applied to the
        /// container on the computer on which the container is located.
        /// </summary>
        /// <param name="remoteContextFileContent">The content of the file with the context from the remote container.</param>
        /// <param name="tickets">The tickets with the licenses which should be deactivated.</param>
        /// <param name="remoteUpdateFileContent">The content of an update file after the specified tickets were deactivated.</param>
        internal static CallResult DeactivateLicenses(string remoteContextFileContent, List<CmTicket> tickets, out string remoteUpdateFileContent)
        {
            // Stays empty unless the method reaches the Ok return.
            remoteUpdateFileContent = string.Empty;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses (for a remote context): Start.");

                // --- Logging -------------------------
                string ticketsSerial = tickets.GetSemicolonSeparatedIdentifiers();
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'ticket'=" + ticketsSerial);
                // --------------------------- Logging ---

                if (tickets.IsBlocked())
                {
                    string errorMsg = "At least one of the specified tickets is currently blocked, so that no deactivation is possible.";
                    SessionManagerLogging.WriteErrorLogEntry(errorMsg);
                    return new CallResult(CallResultType.ClientError, errorMsg);
                }

                // Get the actId of the context
                var result = CmContainer.GetContextInformation(remoteContextFileContent, out uint _, out uint actId, out string _);
                // The actId is parsed locally through CmContainer.GetContextInformation, whereas
                // remote activation asks the server for it. The other two outputs are discarded.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("Could not determine CmActId for the specified context. Licenses can not be deactivated.");
                    return result;
                }

                // SendReceipt
                List<int> ticketLicenseIds = tickets.GetTicketLicenseIdsForDeactivation();
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();
                JsonCall call = new JsonCall();
                // This receipt is always sent, because there is no flag to skip it as there is in
                // remote activation. Its failure is only logged.
                result = call.ConfirmLicenseUpdate(remoteContextFileContent, licenseIds, out _);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to send a receipt for the specified remote context. Method will go on to try to deactivate the relevant licenses.");
                }

                // DeactivateLicensesForContext
                string serial = tickets.GetCurrentContainerSerial();
                // With no container present, the serial comes from the ticket data. A null or
                // empty serial stops the method before the server call, after the receipt has
                // already been sent.
                if (string.IsNullOrEmpty(serial))
                {
                    SessionManagerLogging.WriteErrorLogEntry("The tickets do not contain the expected information about the CmContainer from which the license should be deactivated. Method will return 'JsonReturnType.ClientError'.");
                    return new CallResult(CallResultType.ClientError, "Error: The tickets do not contain the expected information about the CmContainer from which the license should be deactivated. License can not be deactivated.");
                }

                // Uses Constants.FirmCode and the locally parsed actId converted to a string.
                result = LicenseTransfer.DeactivateLicensesForContext(remoteContextFileContent, tickets, Constants.FirmCode, serial, actId.ToString(), out JsonReturnLicenses jsonReturnLicenses);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote update buffer.");
                    return result;
                }

                // The caller gets the update content only on success.
                remoteUpdateFileContent = jsonReturnLicenses.Result.UpdateContext;

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses (for a remote context): End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.DeactivateLicenses.", ex);
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to get an update context for the specified remote context file.", ex);
            }
        }

        /// <summary>
        /// This method sends a receipt to the torneTec license server for a context and a ticket. The method must be used 
        /// when receiving an update file from the torneTec license server on a computer with default context was already
        /// applied.
        /// </summary>
        /// <param name="remoteContextFileContent">The content of the file with the context from the remote container.</param>
        /// <param name="ticket">The ticket with the licenses for which the receipt is sent.</param>
        internal static CallResult SendReceipt(string remoteContextFileContent, CmTicket ticket)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.SendReceipt: Start.");

                // --- Logging -------------------------
                SessionManagerLogging.WriteInfoLogEntry("Specified parameters: 'ticket'=" + ticket.Identification);
                // --------------------------- Logging ---

                List<int> ticketLicenseIds = ticket.GetTicketLicenseIds();
                
                // Uses all license IDs of the single ticket, not an activation or deactivation
                // subset.
                string licenseIds = ticketLicenseIds.GetSemicolonSeparatedValues();

                JsonCall call = new JsonCall();
                // SendReceipt
                var result = call.ConfirmLicenseUpdate(remoteContextFileContent, licenseIds, out JsonConfirmLicenseUpdate _);
                // Unlike the receipts inside the flows, a failure here is returned to the caller.
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to send a receipt for the specified remote context and for the FirmCode '" + Constants.FirmCode + "'.");
                    return result;
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.LicenseTransfer.SendReceipt: End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.LicenseTransfer.SendReceipt. The specified ticket was '" + ticket.Identification + "'.", ex);
                // An exception becomes a ClientError, and the log entry names the ticket's
                // identification.
                return new CallResult(CallResultType.ClientError, "An error occurred while trying to send a receipt for the specified remote context file and the specified ticket.", ex);
            }
        }
        #endregion
    }
}
