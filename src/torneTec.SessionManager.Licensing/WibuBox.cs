/*
 * Wraps one WibuKey dongle, identified by its serial text, and drives its license state through a
 * remote server. Each instance operation first calls GenerateRemoteContextBuffer, which reads the
 * dongle's context data through the WIBUKeyLib COM API. It then sends that buffer to the server
 * with JsonCall and, when activating or deactivating, writes the returned update data back to the
 * dongle. GetLocalDongles enumerates the attached dongles and builds WibuBox instances, and
 * Refresh reuses it to reload LicenseId and LicenseIdDefined after a write. The two static methods
 * only talk to the server and leave applying the data to the caller. Exceptions are caught and
 * logged inside each method, and the CallResult-returning ones report failure through that result
 * instead of throwing.
 */
namespace torneTec.SessionManager.Licensing
{
    using System;
    using System.Collections.Generic;

    using torneTec.SessionManager.Licensing.Gateway;
    using Interop.WIBUKeyLib;

    /// <summary>
    /// Instances come either from the constructor, which sets only a serial number, or from
    /// GetLocalDongles, which also fills LicenseId and LicenseIdDefined through the private
    /// setters.
    /// </summary>
    internal class WibuBox
    {
        /// <summary>
        /// Fixed at construction; it is the only key used to find the dongle again in each
        /// WIBUKeyLib enumeration and in Refresh.
        /// </summary>
        private string serialNumber;
        /// <summary>
        /// UserCode of the dongle's first box entry carrying Constants.WibuKeyFirmCode, or 0 when
        /// no such entry was found.
        /// </summary>
        private int licenseId;
        /// <summary>
        /// True only when such a box entry was found, which tells a real UserCode of 0 apart from
        /// the 0 given to dongles without that entry.
        /// </summary>
        private bool licenseIdDefined;
        /// <summary>
        /// Null until UpdateCanBeDeactivated succeeds, and reset to null at the start of each such
        /// call, so a failed check reads as unknown rather than as false or a stale answer.
        /// </summary>
        private bool? canBeDeactivated;

        /// <summary>
        /// LicenseId stays 0, LicenseIdDefined false and CanBeDeactivated null until
        /// GetLocalDongles, Refresh or UpdateCanBeDeactivated fill them.
        /// </summary>
        public WibuBox(string serialNumber)
        {
            this.serialNumber = serialNumber;
        }
        
        internal string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }
        }

        public int LicenseId
        {
            get
            {
                return this.licenseId;
            }
            // Private so that only GetLocalDongles and Refresh, which read the values from the
            // dongles, can change them.
            private set
            {
                this.licenseId = value;
            }
        }

        public bool LicenseIdDefined
        {
            get
            {
                return this.licenseIdDefined;
            }
            private set
            {
                this.licenseIdDefined = value;
            }
        }

        internal bool? CanBeDeactivated {
            get
            {
                return this.canBeDeactivated;
            }
        }

        /// <summary>
        /// Reloads LicenseId and LicenseIdDefined by enumerating all local dongles and copying the
        /// values from the one with the same serial. If the dongle is no longer attached, both
        /// properties keep their old values. Errors are logged and swallowed, so callers can only
        /// judge the outcome from the properties themselves.
        /// </summary>
        private void Refresh()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Start. (SerialNumber='{this.SerialNumber}').", nameof(Refresh));
                // The unfiltered call matters: a dongle that lost its firm-code entry is still
                // returned, with LicenseIdDefined false, so this refresh can record that change.
                List<WibuBox> localDongles = GetLocalDongles();
                // The loop does not stop at the first match, but GetLocalDongles lists each serial
                // once, so at most one entry is copied.
                foreach (WibuBox localDongle in localDongles)
                {
                    if (localDongle.SerialNumber == this.SerialNumber)
                    {
                        this.LicenseId = localDongle.LicenseId;
                        this.LicenseIdDefined = localDongle.LicenseIdDefined;
                        SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Updated properties. New values: LicenseId='{this.LicenseId}', LicenseIdDefined='{this.LicenseIdDefined}'.", nameof(Refresh));
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"End. (SerialNumber='{this.SerialNumber}').", nameof(Refresh));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(Refresh));
            }
        }

        /// <summary>
        /// Reads the dongle's current context data as a string for the server. It walks every
        /// subsystem and every box in it until a box's SerialText equals SerialNumber, then
        /// attaches remote programming, reads ModifiedContextData, detaches and destroys. On
        /// success the buffer is filled and Ok is returned. When no box matches or an exception
        /// occurs, contextBuffer stays empty and a ClientError result is returned.
        /// </summary>
        private CallResult GenerateRemoteContextBuffer(out string contextBuffer)
        {
            // Assigned first because the out parameter must be set on every path, including the
            // early return and the catch.
            contextBuffer = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer: Start.");
                Wibukey wibuKey = new Wibukey
                {
                    WkBoxSimUsed = false
                };
                // Set before MoveFirst, as in the other search loops of this class, so the
                // subsystem walk below runs in that mode.
                wibuKey.UsedSubsystem.MoveType = 1;
                Interop.WIBUKeyLib.WibuBox wibuBoxThatHasTheGivenSerialNumber = null;
                wibuKey.UsedSubsystem.MoveFirst();
                // The outer loop runs over subsystems and the inner loop over the boxes of the
                // current subsystem; the first box whose SerialText equals SerialNumber ends both
                // loops.
                while (!wibuKey.UsedSubsystem.EOF)
                {
                    wibuKey.UsedWibuBox.MoveFirst();
                    while (!wibuKey.UsedWibuBox.EOF)
                    {
                        if (this.SerialNumber == wibuKey.UsedWibuBox.SerialText)
                        {
                            wibuBoxThatHasTheGivenSerialNumber = wibuKey.UsedWibuBox;
                            // Leaving with break rather than MoveNext keeps UsedWibuBox positioned
                            // on the matching box while the remote-programming calls below run.
                            break;
                        }
                        wibuKey.UsedWibuBox.MoveNext();
                    }
                    // Needed because the inner break only leaves the box loop; without it the
                    // search would move on to the next subsystem and past the match.
                    if (wibuBoxThatHasTheGivenSerialNumber != null)
                    {
                        break;
                    }
                    wibuKey.UsedSubsystem.MoveNext();
                }
                if (wibuBoxThatHasTheGivenSerialNumber == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer: Could not find a WibuBox with the SerialNumber '{this.SerialNumber}'.");
                    // Returned before any attach, so no remote-programming session is opened for a
                    // dongle that is not present.
                    return new CallResult(CallResultType.ClientError, $"Could not find a WibuKey dongle with the SerialNumber '{this.SerialNumber}'.");
                }
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer: Found WibuBox '{this.SerialNumber}'.");
                // ModifiedContextData is read while attached; Detach and Destroy follow only after
                // the string has been copied into contextBuffer.
                wibuKey.UsedRemoteProgramming.AttachToWibuBox(1);
                contextBuffer = wibuKey.UsedRemoteProgramming.ModifiedContextData;
                wibuKey.UsedRemoteProgramming.Detach();
                wibuKey.UsedRemoteProgramming.Destroy();
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer: Context buffer successfully generated.");
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer: End.");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.GenerateRemoteContextBuffer. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to generate a remote context buffer for the WibuKey dongle '{this.SerialNumber}'.", ex);
            }
            // Reached only when the box was found and no exception occurred, because both failure
            // paths return earlier.
            return new CallResult(CallResultType.Ok);
        }

        /// <summary>
        /// Asks the server whether the dongle may be invalidated. A fresh context buffer goes to
        /// JsonCall.GetInvalidationStatus, and its CanInvalidate flag becomes both the out value
        /// and the cached CanBeDeactivated. Any failure leaves result false and CanBeDeactivated
        /// null, so callers should check the returned CallResult before treating false as an
        /// answer.
        /// </summary>
        internal CallResult UpdateCanBeDeactivated(out bool result)
        {
            // Cleared before any work, so every failing path below leaves it null instead of
            // keeping an earlier answer.
            this.canBeDeactivated = null;
            result = false;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.CanBeDeactivated: Start.");
                // The context buffer is read from the dongle on each call; nothing from earlier
                // calls is reused.
                var callResult = this.GenerateRemoteContextBuffer(out string contextStream);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote context buffer of the WibuKey dongle '{this.SerialNumber}'.");
                    // The failing result from GenerateRemoteContextBuffer is reused, keeping
                    // ClientError and replacing its message with one about this check.
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to to generate a context file for the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }
                JsonCall jsonCall = new JsonCall();
                callResult = jsonCall.GetInvalidationStatus(contextStream, out JsonGetInvalidationStatus jsonGetInvalidationStatus);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to determine whether the WibuKey dongle '{this.SerialNumber}' can be deactivated.");
                    // Whatever error type the server call reported is turned into ClientError
                    // here.
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to determine whether the WibuKey dongle '{this.SerialNumber}' can be deactivated.";
                    return callResult;
                }
                result = jsonGetInvalidationStatus.Result.CanInvalidate;
                // Cached only on success, after both the context read and the server call worked.
                this.canBeDeactivated = result;
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.CanBeDeactivated: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.CanBeDeactivated. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to determine whether the WibuKey dongle '{this.SerialNumber}' can be deactivated.", ex);
            }
        }

        /// <summary>
        /// Activates the dongle with update data the server returns from GetDummyWibuKeyEntry. The
        /// context buffer is read first; a second Wibukey instance then finds the same box, and the
        /// returned UpdateContext is written through UsedRemoteProgramming with Modify before
        /// Detach and Destroy.
        /// </summary>
        internal CallResult TestActivate()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.TestActivate: Start.");
                var callResult = this.GenerateRemoteContextBuffer(out string contextStream);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote context buffer of the WibuBox '{this.SerialNumber}'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to activate the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }
                // A separate Wibukey instance from the one GenerateRemoteContextBuffer used, which
                // has already been detached and destroyed, so the box is searched for again here.
                Wibukey wibuKey = new Wibukey
                {
                    WkBoxSimUsed = false
                };
                wibuKey.UsedSubsystem.MoveType = 1;
                Interop.WIBUKeyLib.WibuBox wibuBoxThatHasTheGivenSerialNumber = null;
                wibuKey.UsedSubsystem.MoveFirst();
                while (!wibuKey.UsedSubsystem.EOF)
                {
                    wibuKey.UsedWibuBox.MoveFirst();
                    while (!wibuKey.UsedWibuBox.EOF)
                    {
                        if (this.SerialNumber == wibuKey.UsedWibuBox.SerialText)
                        {
                            wibuBoxThatHasTheGivenSerialNumber = wibuKey.UsedWibuBox;
                            break;
                        }
                        wibuKey.UsedWibuBox.MoveNext();
                    }
                    if (wibuBoxThatHasTheGivenSerialNumber != null)
                    {
                        break;
                    }
                    wibuKey.UsedSubsystem.MoveNext();
                }
                // callResult still holds the Ok result of the context step here, so it is switched
                // to ClientError instead of a new object being built.
                if (wibuBoxThatHasTheGivenSerialNumber == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.TestActivate: Could not find a WibuBox with the SerialNumber '{this.SerialNumber}'. Method will return 'JsonReturnType.ClientError'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Could not find a WibuKey dongle with the SerialNumber '{this.SerialNumber}'.";
                    return callResult;
                }
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.TestActivate: Found WibuBox '{this.SerialNumber}'.");
                JsonCall jsonCall = new JsonCall();
                // The server turns the context buffer into update data for this dongle; only
                // UpdateContext of its result is used.
                callResult = jsonCall.GetDummyWibuKeyEntry(contextStream, out JsonGetWibuKeyUpdateContext jsonGetWibuKeyUpdateContext);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote update buffer for the WibuKey dongle '{this.SerialNumber}'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to activate the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }
                // ModifyUpdateData is set before Modify so that Modify has the server's buffer to
                // apply; Detach and Destroy then end the remote-programming session.
                wibuKey.UsedRemoteProgramming.ModifyUpdateData = jsonGetWibuKeyUpdateContext.Result.UpdateContext;
                wibuKey.UsedRemoteProgramming.Modify();
                wibuKey.UsedRemoteProgramming.Detach();
                wibuKey.UsedRemoteProgramming.Destroy();
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.TestActivate: UpdateBuffer successfully activated for WibuBox '{this.SerialNumber}'.");
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.TestActivate: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.TestActivate. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to activate the WibuKey dongle '{this.SerialNumber}'.", ex);
            }
        }

        /// <summary>
        /// Static variant for a context buffer produced elsewhere: it posts the buffer to
        /// JsonCall.ConfirmWibuKeyInvalidation and reports only whether that server call succeeded.
        /// </summary>
        internal static CallResult SendReceipt(string contextStream)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.SendReceipt: Start.");
                JsonCall jsonCall = new JsonCall();
                var callResult = jsonCall.ConfirmWibuKeyInvalidation(contextStream, out JsonConfirmWibuKeyInvalidation jsonConfirmWibuKeyInvalidation);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to send a receipt for a WibuKey dongle.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to send a receipt for a WibuKey dongle.";
                    return callResult;
                }
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.SendReceipt: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.SendReceipt. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to send a receipt for a WibuKey dongle.", ex);
            }
        }

        /// <summary>
        /// Server-only half of a deactivation: a context buffer made elsewhere goes to
        /// JsonCall.GetInvalidatedWibuKeyContext, and the returned UpdateContext is handed back as
        /// updateStream. Nothing is written to any dongle here; applying the update is left to the
        /// caller.
        /// </summary>
        internal static CallResult Deactivate(string contextStream, out string updateStream)
        {
            // Set first so every return path, including the catch, leaves an empty string rather
            // than an unset value.
            updateStream = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: Start.");
                JsonCall jsonCall = new JsonCall();
                var callResult = jsonCall.GetInvalidatedWibuKeyContext(contextStream, out JsonGetWibuKeyUpdateContext jsonGetWibuKeyUpdateContext);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get an update buffer for the specified context buffer.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to generate an update buffer for the specified context buffer.";
                    return callResult;
                }
                updateStream = jsonGetWibuKeyUpdateContext.Result.UpdateContext;
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.Deactivate. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to generate an update buffer for the specified context buffer.", ex);
            }
        }

        /// <summary>
        /// Instance variant: reads a fresh context buffer from this dongle and sends it to
        /// ConfirmWibuKeyInvalidation. Deactivate calls it after writing the update, so the buffer
        /// sent reflects the dongle's state after the change.
        /// </summary>
        internal CallResult SendReceipt()
        {
            try
            {
                // get context buffer
                var callResult = this.GenerateRemoteContextBuffer(out string contextStream);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote context buffer of the WibuBox '{this.SerialNumber}'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to create a remote context buffer for the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }

                // send receipt
                JsonCall jsonCall = new JsonCall();
                callResult = jsonCall.ConfirmWibuKeyInvalidation(contextStream, out JsonConfirmWibuKeyInvalidation jsonConfirmWibuKeyInvalidation);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to send a receipt for the WibuBox '{this.SerialNumber}'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to send a receipt for the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }
                // On success the server call's own CallResult is returned rather than a new Ok
                // one.
                return callResult;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.SendReceipt. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to send a receipt for WibuKey dongle '{this.SerialNumber}'.", ex);
            }
        }

        /// <summary>
        /// Full local deactivation in a fixed order: read the context buffer, find the box again,
        /// ask GetInvalidatedWibuKeyContext for the update, write it with Modify, reload the
        /// license state with Refresh, then send a receipt built from a fresh context buffer. A
        /// failure in any step ends the method, except the LicenseIdDefined check after Refresh,
        /// which only logs.
        /// </summary>
        internal CallResult Deactivate()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: Start.");
                var callResult = this.GenerateRemoteContextBuffer(out string contextStream);
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote context buffer of the WibuBox '{this.SerialNumber}'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Failed to deactivate the WibuKey dongle '{this.SerialNumber}'.";
                    return callResult;
                }
                // Unlike TestActivate, this instance also gets FirmCode set, and the search walks
                // box entries rather than boxes.
                Wibukey wibuKey = new Wibukey();
                wibuKey.FirmCode = Constants.WibuKeyFirmCode;
                wibuKey.WkBoxSimUsed = false;
                wibuKey.UsedSubsystem.MoveType = 1;
                Interop.WIBUKeyLib.WibuBox wibuBoxThatHasTheGivenSerialNumber = null;
                wibuKey.UsedSubsystem.MoveFirst();
                while (!wibuKey.UsedSubsystem.EOF)
                {
                    wibuKey.UsedBoxEntry.MoveType = 1;
                    wibuKey.UsedBoxEntry.MoveFirst();
                    while (!wibuKey.UsedBoxEntry.EOF)
                    {
                        // Both conditions are tested on the same step, the entry's FirmCode and
                        // the SerialText of the current box, so a dongle with the right serial but
                        // no entry carrying Constants.WibuKeyFirmCode is not found.
                        if (this.SerialNumber == wibuKey.UsedWibuBox.SerialText && wibuKey.UsedBoxEntry.FirmCode == Constants.WibuKeyFirmCode)
                        {
                            wibuBoxThatHasTheGivenSerialNumber = wibuKey.UsedWibuBox;
                            break;
                        }
                        wibuKey.UsedBoxEntry.MoveNext();
                    }
                    if (wibuBoxThatHasTheGivenSerialNumber != null)
                    {
                        break;
                    }
                    wibuKey.UsedSubsystem.MoveNext();
                }
                if (wibuBoxThatHasTheGivenSerialNumber == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: Could not find a WibuBox with the SerialNumber '{this.SerialNumber}'. Method will return 'JsonReturnType.ClientError'.");
                    callResult.Type = CallResultType.ClientError;
                    callResult.Message = $"Could not find a WibuKey dongle with the SerialNumber '{this.SerialNumber}'.";
                    return callResult;
                }
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: Found a WibuBox '{this.SerialNumber}'.");
                JsonCall jsonCall = new JsonCall();
                callResult = jsonCall.GetInvalidatedWibuKeyContext(contextStream, out JsonGetWibuKeyUpdateContext jsonGetWibuKeyUpdateContext);
                // Unlike the other steps, a server failure here is returned with its own type and
                // message, not mapped to ClientError.
                if (callResult.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote update buffer for the WibuKey dongle '{this.SerialNumber}'.");
                    return callResult;
                }
                wibuKey.UsedRemoteProgramming.ModifyUpdateData = jsonGetWibuKeyUpdateContext.Result.UpdateContext;
                wibuKey.UsedRemoteProgramming.Modify();
                wibuKey.UsedRemoteProgramming.Detach();
                wibuKey.UsedRemoteProgramming.Destroy();
                // Reloads LicenseIdDefined from the dongles after Modify. Example: if the write
                // removed the firm-code entry, GetLocalDongles lists this serial with LicenseId 0
                // and LicenseIdDefined false, Refresh copies those values, and the success branch
                // is logged.
                this.Refresh();
                // A license that is still defined is only logged, together with the Wibukey error
                // code and text; the method goes on to send the receipt and can still return Ok.
                if (this.LicenseIdDefined)
                {
                    SessionManagerLogging.WriteErrorLogEntry(this.GetType(), $"Deactivation failed. The property LicenseIdDefined has the unexpected value 'True'. WibuKey errors: WibuKey.LastErrorCode='{wibuKey.LastErrorCode}', WibuKey.LastErrorText='{wibuKey.LastErrorText}'", nameof(Deactivate));
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: Successfully deactivated WibuBox '{this.SerialNumber}'.");
                }
                // The receipt is sent in both branches, and its failing result is returned
                // unchanged.
                callResult = this.SendReceipt();
                if (callResult.Type != CallResultType.Ok)
                {
                    return callResult;
                }
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.Deactivate: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.Deactivate. Method will return 'JsonReturnType.ClientError'.", ex);
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to deactivate the WibuKey dongle '{this.SerialNumber}'.", ex);
            }
        }

        /// <summary>
        /// Lists the dongles attached to this machine. Each dongle appears once, with the LicenseId
        /// taken from the UserCode of its first box entry that carries Constants.WibuKeyFirmCode.
        /// Dongles without such an entry get LicenseId 0 and LicenseIdDefined false, and they are
        /// left out when onlyWithTornetecFirmCode is set. If an exception occurs, the method logs
        /// it and returns the dongles collected so far instead of throwing.
        /// </summary>
        internal static List<WibuBox> GetLocalDongles(bool onlyWithTornetecFirmCode = false, bool checkIfDeactivateable = false)
        {
            // Licensed dongles are appended as they are found and unlicensed ones only after the
            // walk, so dongles with a firm-code entry come first in the result.
            List<WibuBox> wibuBoxes = new List<WibuBox>();
            // Serials that already produced a WibuBox; it keeps a dongle with several firm-code
            // entries from appearing twice and fixes LicenseId to the first such entry's UserCode.
            List<string> serialNumbersOfUsedDongles = new List<string>();
            // Serials whose entries were passed without a firm-code match; filled when the walk
            // leaves a box and once more after the loop for the last box.
            List<string> serialNumbersOfUnusedDongles = new List<string>();
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.GetLocalDongles: Start.");
            try
            {
                Wibukey wibuKey = new Wibukey
                {
                    WkBoxSimUsed = false
                };
                wibuKey.UsedBoxEntry.MoveType = 1;
                wibuKey.UsedSubsystem.MoveType = 1;
                wibuKey.UsedSubsystem.MoveFirst();
                wibuKey.UsedBoxEntry.MoveFirst();
                // The walk runs over box entries, and the box of the current entry is read through
                // UsedWibuBox.SerialText; a change in that text after MoveNext is how the loop
                // notices it has crossed into another dongle.
                string currentSerialNumber = wibuKey.UsedWibuBox.SerialText;
                // An empty serial also ends the walk, so with no dongle attached the list comes
                // back empty and nothing is added to the unused list.
                while (!wibuKey.UsedBoxEntry.EOF && !string.IsNullOrEmpty(currentSerialNumber))
                {
                    if (!serialNumbersOfUsedDongles.Contains(currentSerialNumber) && wibuKey.UsedBoxEntry.FirmCode == Constants.WibuKeyFirmCode)
                    {
                        serialNumbersOfUsedDongles.Add(currentSerialNumber);
                        WibuBox wibuDongle = new WibuBox(currentSerialNumber)
                        {
                            LicenseId = wibuKey.UsedBoxEntry.UserCode,
                            LicenseIdDefined = true
                        };
                        // Each licensed dongle costs one context read and one server call here.
                        // The out value is discarded because the answer is kept in
                        // CanBeDeactivated, which stays null if the check fails.
                        if (checkIfDeactivateable)
                        {
                            wibuDongle.UpdateCanBeDeactivated(out bool temp);
                        }
                        wibuBoxes.Add(wibuDongle);
                    }
                    wibuKey.UsedBoxEntry.MoveNext();
                    // Example: box A has entries [other, firm code with UserCode 42] and box B has
                    // [other]. A's first entry is skipped and its second adds A with LicenseId 42.
                    // MoveNext then shows B; A is already used, so it is not marked unused, and
                    // the current serial becomes B. B's entry does not match, so B is marked
                    // unused here or by the check after the loop, giving [A(42, true), B(0,
                    // false)].
                    if (currentSerialNumber != wibuKey.UsedWibuBox.SerialText)
                    {
                        if (!string.IsNullOrEmpty(currentSerialNumber) && !serialNumbersOfUsedDongles.Contains(currentSerialNumber) && !serialNumbersOfUnusedDongles.Contains(currentSerialNumber))
                        {
                            serialNumbersOfUnusedDongles.Add(currentSerialNumber);
                        }
                        currentSerialNumber = wibuKey.UsedWibuBox.SerialText;
                    }
                }
                // Covers the last dongle, whose serial may not change before EOF ends the loop.
                if (!string.IsNullOrEmpty(currentSerialNumber) && !serialNumbersOfUsedDongles.Contains(currentSerialNumber) && !serialNumbersOfUnusedDongles.Contains(currentSerialNumber))
                {
                    serialNumbersOfUnusedDongles.Add(currentSerialNumber);
                }
                // With the filter flag set, dongles without a firm-code entry are dropped and only
                // licensed ones are returned.
                if (!onlyWithTornetecFirmCode)
                {
                    foreach (var serialNumber in serialNumbersOfUnusedDongles)
                    {
                        // A serial can be marked unused when the walk leaves it and then gain a
                        // firm-code match later if its entries are not contiguous; this check
                        // keeps such a dongle from being listed twice.
                        if (!serialNumbersOfUsedDongles.Contains(serialNumber))
                        {
                            WibuBox wibuBox = new WibuBox(serialNumber)
                            {
                                LicenseId = 0,
                                LicenseIdDefined = false
                            };
                            wibuBoxes.Add(wibuBox);
                        }
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.WibuBox.GetLocalDongles: End.");
                return wibuBoxes;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.WibuBox.GetLocalDongles. Method will return the current list of wibu boxes.", ex);
                return wibuBoxes;
            }
        }
        
        /// <summary>
        /// Returns only the serial number, so a WibuBox shows as its serial wherever it is turned
        /// into text.
        /// </summary>
        public override string ToString()
        {
            return this.SerialNumber;
        }
    }
}
