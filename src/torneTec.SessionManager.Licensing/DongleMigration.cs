/*
 * Moves the licenses of a CmDongle whose serial number starts with "2-" onto a CmDongle whose
 * serial number starts with "3-", and separately brings a "3-" dongle up to its required firmware.
 * Dongle2ToDongle3 checks both containers and then calls PerformMigrationStep repeatedly. Each
 * step reads a remote context buffer from both dongles, sends both buffers to a gateway JSON call,
 * and writes the returned update buffers back to the dongles in the order the gateway sets. The
 * migration counts as finished once the gateway answers with no updates, and only then is the
 * dongle name moved from the old dongle to the new one. ApplyFirmwareUpdate runs an external
 * command-line tool on the firmware update folder and judges the outcome by its exit code. Both
 * public methods catch every exception and return it as a ClientError CallResult instead of
 * throwing.
 */
namespace torneTec.SessionManager.Licensing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using WibuCm;

    /// <summary>
    /// Implements method to perform a license migration from a CmDongle 2.x to a CmDongle 3.x license container.
    /// </summary>
    public static class DongleMigration
    {
        #region Public Methods

        /// <summary>
        /// Performs a license migration from a CmDongle 2.x to a CmDongle 3.x license container.
        /// </summary>
        /// <param name="dongle2">Open CmContainer representing a CmDongle 2.x.</param>
        /// <param name="dongle3">Open CmContainer representing a CmDongle 3.x.</param>
        /// <returns>The migration has finished successfully if <c>CallResult.Type</c> is <c>CallResultType.Ok</c>.</returns>
        internal static CallResult Dongle2ToDongle3(CmContainer dongle2, CmContainer dongle3)
        {
            // The try covers the whole migration, so an exception thrown by a container call, a
            // migration step or the gateway call becomes a ClientError result that carries the
            // exception, not an exception for the caller.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3: Start.");

                SessionManagerLogging.WriteInfoLogEntry("Specified container: " + "'dongle2'=" + dongle2.SerialNumber + ", " + "'dongle3'=" + dongle3.SerialNumber);

                // Both conditions must hold for the container to be accepted: it must be a
                // CmDongle, and its serial number must begin with "2-". For example, "2-1234567"
                // passes, while "3-1234567" or any non-dongle container is rejected before
                // anything is read or written.
                if (dongle2.Type != CmContainerType.CmDongle || dongle2.SerialNumber.StartsWith("2-") == false)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The specified parameter 'dongle2' does not represent a container with the serial number '2-x'.");

                    return new CallResult(CallResultType.ClientError, "The specified parameter 'dongle2' does not represent a container with the serial number '2-x'.");
                }

                if (dongle3.Type != CmContainerType.CmDongle || dongle3.SerialNumber.StartsWith("3-") == false)
                {
                    SessionManagerLogging.WriteErrorLogEntry("The specified parameter 'dongle3' does not represent a container with the serial number '3-x'.");

                    return new CallResult(CallResultType.ClientError, "The specified parameter 'dongle3' does not represent a container with the serial number '3-x'.");
                }

                // This firm code is passed unchanged to every migration step, which uses it for
                // both GetRemoteContextBuffer calls.
                uint firmCode0 = 102372u;
                CallResult result;
                // Starts false so that the loop runs at least once; after that it changes only
                // through the out parameter of PerformMigrationStep.
                bool migrationFinished = false;

                // Perform migration steps until the migration has finished, at most four steps.
                for (int step = 0; step <= 3 && migrationFinished == false; step++)
                {
                    // Each step reads fresh context buffers from both dongles, so the updates
                    // written in one step are reflected in the next request to the gateway.
                    // migrationFinished becomes true only when the gateway returns no further
                    // updates.
                    result = PerformMigrationStep(dongle2, dongle3, firmCode0, out migrationFinished);

                    // The first failing step ends the migration and its result is returned as is.
                    // Updates that earlier steps already wrote stay on the dongles, because
                    // nothing here undoes them.
                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3: An error occurred while trying to perform a step for a dongle migration.");

                        return result;
                    }
                }

                // Transfer the name of dongle2 to dongle3.
                if (migrationFinished)
                {
                    // The name is transferred only after a step has reported that no updates
                    // remain.
                    result = dongle3.SetName(dongle2.Name);

                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3: An error occurred while trying to set the name of the dongle '" + dongle3.SerialNumber + "'. This error will be ignored because all other steps of the migration succeeded.");
                    }

                    // The old dongle's name is cleared after it has been copied. A failure of
                    // either SetName call is only logged, because the result variable is not
                    // checked again and the method returns Ok below.
                    result = dongle2.SetName(string.Empty);

                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3: An error occurred while trying to set the name of the dongle '" + dongle2.SerialNumber + "'. This error will be ignored because all other steps of the migration succeeded.");
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3: End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.DongleMigration.Dongle2ToDongle3.", exc);

                return new CallResult(CallResultType.ClientError, "An error occurred while trying to migrate dongle '" + dongle2.SerialNumber + "' to dongle '" + dongle3.SerialNumber + "'.", exc);
            }
        }

        /// <summary>
        /// Applies a firmware update to a CmDongle 3.x if the specified <c>CmContainer</c>
        /// requires a firmware update because it does not fulfill the required firmware version.
        /// </summary>
        /// <param name="dongle3">Open CmContainer representing a CmDongle 3.x.</param>
        /// <returns>The update has finished successfully if <c>CallResult.Type</c> is <c>CallResultType.Ok</c>.</returns>
        internal static CallResult ApplyFirmwareUpdate(CmContainer dongle3)
        {
            // Any exception, including one from starting the external process, is turned into a
            // ClientError result that carries the exception.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: Start.");

                SessionManagerLogging.WriteInfoLogEntry("Specified container: '" + dongle3.SerialNumber + "'.");

                // The three checks below reject a container that is not a CmDongle, has no "3-"
                // serial prefix, or already meets the required firmware. Each is logged as info
                // but still returned as a ClientError, so callers cannot tell "nothing to do"
                // apart from a real failure by the result type alone.
                if (dongle3.Type != CmContainerType.CmDongle)
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: The specified CmContainer is not a CmDongle. Method does nothing.");

                    return new CallResult(CallResultType.ClientError, "The specified CmContainer is not a CmDongle. No firmware upate possible.");
                }

                if (!dongle3.SerialNumber.StartsWith("3-"))
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: The specified CmContainer is not supported for firmware update because it does not have the serial number '3-x'. Method does nothing.");

                    return new CallResult(CallResultType.ClientError, "The specified CmContainer does not have the serial number '3-x'. No firmware upate possible.");
                }

                // A false value means the dongle already has at least the least required firmware,
                // so no update is started.
                if (dongle3.FirmwareUpdateRequired == false)
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: The specified CmContainer has a higher firmware version than the least required version. Method does nothing.");

                    return new CallResult(CallResultType.ClientError, "The specified CmContainer has at least the least required firmware version. No firmware upate possible. Note: If a higher firmware version is available, you may want to use the CodeMeter Control Center for upgrade.");
                }

                // We need to call CmuExe with the --firmware-update --file option to apply the firmware update.
                string cmuExePath = Constants.CodeMeterCmuExecutablePath;

                // An empty or null tool path stops the method before any process is started.
                if (string.IsNullOrEmpty(cmuExePath))
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: The data of the registry value 'ExePath' is not a string as expected.");

                    return new CallResult(CallResultType.ClientError, "Could not find the required CodeMeter runtime tool to perform the firmware update. No firmware upate possible.");
                }

                // Perform the firmware update by using the appropriate CodeMeter tool.
                {
                    // The tool is started without a visible window. Its arguments are the
                    // firmware-update switch plus the configured update folder, appended directly
                    // after "--file ".
                    ProcessStartInfo processStartInfo = new ProcessStartInfo()
                    {
                        CreateNoWindow = true,
                        UseShellExecute = true,
                        FileName = cmuExePath,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = "--firmware-update --file " + Constants.CodeMeterDongleFirmwareUpdateFolder
                    };

                    // Holds the tool's exit code; only a nonzero value is treated as an error.
                    int exitCode = 0;

                    using (Process p = System.Diagnostics.Process.Start(processStartInfo))
                    {
                        if (p != null)
                        {
                            // Blocks the calling thread until the tool ends, with no timeout, so
                            // the firmware update is complete before the exit code is read.
                            p.WaitForExit();
                            exitCode = p.ExitCode;
                        }
                    }

                    // Any nonzero exit code is reported to the caller inside the message. For
                    // example, an exit code of 5 yields a ClientError naming the dongle's serial
                    // number and "5".
                    if (exitCode != 0)
                    {
                        SessionManagerLogging.WriteInfoLogEntry(string.Format("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: An error occurred while trying to update the firmware. The CodeMeter tool 'cmu32.exe' returned with exit code '{0}'.", exitCode));

                        return new CallResult(CallResultType.ClientError, string.Format("An error occurred while trying to update the firmware on the CmContainer '{0}'. The CodeMeter tool 'cmu32.exe' reported an error with error code '{1}'.", dongle3.SerialNumber, exitCode));
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.ApplyFirmwareUpdate: End.");

                return new CallResult(CallResultType.Ok);
            }
            catch (Exception exc)
            {
                // The message is built once and used for both the log entry and the returned
                // result.
                string msg = "An error occurred while trying to update the firmware of the CmContainer '" + dongle3.SerialNumber + "'.";

                SessionManagerLogging.WriteExceptionLogEntry(true, msg, exc);

                return new CallResult(CallResultType.ClientError, msg, exc);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Performs a migration step towards the finalized dongle of the migration, if there is one left.
        /// </summary>
        /// <param name="dongle2">CmDongle of LLD 2.x.</param>
        /// <param name="dongle3">CmDongle of LLD 3.x.</param>
        /// <param name="firmCode">Specified firmCode for call to cross endpoint API.</param>
        /// <param name="migrationFinished">Is set to true, if the migration has been performed. Otherwise false.</param>
        /// <returns>The errorCode is OK if the migration succeeded. It holds the errorCode of the cross endpoint operation if an error occurred.</returns>
        private static CallResult PerformMigrationStep(CmContainer dongle2, CmContainer dongle3, uint firmCode, out bool migrationFinished)
        {
            // This method has no try block of its own, so an exception here propagates to the
            // try/catch in Dongle2ToDongle3.
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.PerformMigrationStep: Start.");

            SessionManagerLogging.WriteInfoLogEntry("Specified container: " + "'dongle2'=" + dongle2.SerialNumber + ", " + "'dongle3'=" + dongle3.SerialNumber);

            // An out parameter must be assigned before any return, so it is set to false first.
            // Every error path therefore reports the migration as not finished.
            migrationFinished = false;

            // Repeats the caller's container checks, so the method rejects unsuitable containers
            // even when called on its own.
            if (dongle2.Type != CmContainerType.CmDongle || dongle2.SerialNumber.StartsWith("2-") == false)
            {
                SessionManagerLogging.WriteErrorLogEntry("The specified parameter 'dongle2' does not represent a container with the serial number '2-x'.");

                return new CallResult(CallResultType.ClientError, "The specified parameter 'dongle2' does not represent a container with the serial number '2-x'.");
            }

            if (dongle3.Type != CmContainerType.CmDongle || dongle3.SerialNumber.StartsWith("3-") == false)
            {
                SessionManagerLogging.WriteErrorLogEntry("The specified parameter 'dongle3' does not represent a container with the serial number '3-x'.");

                return new CallResult(CallResultType.ClientError, "The specified parameter 'dongle3' does not represent a container with the serial number '3-x'.");
            }

            CallResult result;

            // Get RemoteContextBuffer of container dongle2
            {
                // The context buffer is returned as a Base64 string and passed to the gateway
                // unchanged.
                result = dongle2.GetRemoteContextBuffer(firmCode, out string licenseRemoteContextDataBase64_dongle2);

                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote context buffer of the container '" + dongle2.SerialNumber + "'.");

                    return result;
                }

                // Get RemoteContextBuffer of container dongle3
                result = dongle3.GetRemoteContextBuffer(firmCode, out string licenseRemoteContextDataBase64_dongle3);

                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get a remote context buffer of the container '" + dongle3.SerialNumber + "'.");

                    return result;
                }

                // A new gateway call object is created for every step.
                Gateway.JsonCall jsonCall = new Gateway.JsonCall();

                // Determine update for container "container3". All content must be copied to container3.
                {
                    result = jsonCall.PerformDongleMigrationStep(licenseRemoteContextDataBase64_dongle2, licenseRemoteContextDataBase64_dongle3, out Gateway.JsonPerformDongleMigration jsonPerformDongleMigrationStep);

                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get update information/instructions for the dongles.");

                        return result;
                    }

                    // Both a null list and an empty list mean the migration is finished. For
                    // example, a response with ContainerUpdates.Count == 0 sets migrationFinished
                    // to true, and the loop in Dongle2ToDongle3 stops.
                    migrationFinished = jsonPerformDongleMigrationStep.Result.ContainerUpdates == null || jsonPerformDongleMigrationStep.Result.ContainerUpdates.Count == 0;

                    // Update the containers if required.
                    if (migrationFinished == false)
                    {
                        // Updates are applied in ascending OrderIndex order, not in the order they
                        // arrive. For example, indices 2, 0, 1 are applied as 0, 1, 2. LINQ's
                        // OrderBy is stable, so updates with equal indices keep the gateway's
                        // order.
                        List<Gateway.JsonPerformDongleMigration.ContainerUpdate> orderedUpdates = jsonPerformDongleMigrationStep.Result.ContainerUpdates.OrderBy(x => x.OrderIndex).ToList();

                        foreach (Gateway.JsonPerformDongleMigration.ContainerUpdate update in orderedUpdates)
                        {
                            CmContainer container = null;

                            // The serial-number match is case-sensitive. An update whose SerialNo
                            // matches neither dongle leaves container null and is skipped without
                            // being logged.
                            if (string.Equals(update.SerialNo, dongle2.SerialNumber, StringComparison.InvariantCulture))
                            {
                                container = dongle2;
                            }
                            else if (string.Equals(update.SerialNo, dongle3.SerialNumber, StringComparison.InvariantCulture))
                            {
                                container = dongle3;
                            }

                            if (container != null)
                            {
                                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.PerformMigrationStep: Update of dongle '" + container.SerialNumber + "': Start.");

                                if (update.UpdateContext != null)
                                {
                                    // The first update buffer that a dongle rejects ends the step
                                    // with that dongle's result; later updates in the list are not
                                    // applied.
                                    result = container.SetRemoteUpdateBuffer(update.UpdateContext);

                                    if (result.Type != CallResultType.Ok)
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to update the dongle '" + container.SerialNumber + "'.");

                                        return result;
                                    }
                                }
                                else
                                {
                                    // A matched update without an update context is treated as a
                                    // malformed gateway response and reported as
                                    // ResponseFormatError, which stops the remaining updates.
                                    SessionManagerLogging.WriteErrorLogEntry("Unexpected value for property ContainerUpdate.UpdateContext. The property is null. No update context available.");

                                    return new CallResult(CallResultType.ResponseFormatError, "An error occurred while trying to update the dongle '" + container.SerialNumber + "'.");
                                }

                                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.PerformMigrationStep: Update of dongle '" + container.SerialNumber + "': End.");
                            }
                        }
                    }

                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.DongleMigration.PerformMigrationStep: End.");

                    // Ok here means only that this step succeeded; whether the whole migration is
                    // done is reported through migrationFinished.
                    return new CallResult(CallResultType.Ok);
                }
            }
        }

        #endregion Private Methods
    }
}
