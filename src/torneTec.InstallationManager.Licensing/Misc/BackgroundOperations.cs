/*
 * Runs the licensing container operations away from the calling thread: applying update files,
 * deleting a container, borrowing, returning and cleaning up borrowed licenses, creating a new
 * CmAct container, and preparing the server dialog. Each operation has three parts. The internal
 * starter builds an argument array, hands it with a wait message to
 * BackgroundOperationLauncher.Instance.StartOperation and logs start and end. The DoWork method
 * reads the array, calls CmContainer methods and stores a result array in args.Result. The
 * Completed method reads that array, may show a message or refresh LicenseContainers.Instance, and
 * passes the unchanged args to the caller's handler. Every stage catches and logs its own
 * exceptions, so a failure at any stage ends the operation without rethrowing.
 */
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.InstallationManager.Licensing.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.Misc
{
    /// <summary>
    /// Each operation follows one pattern: the public method packs the completion handler at index
    /// 0 of an object array, DoWork reads it, and Completed unpacks it from args.Result and calls
    /// it. Keep index 0 as the handler in every array, because each Completed method depends on it.
    /// </summary>
    internal static class BackgroundOperations
    {
        #region ApplyUpdateFileToContainer

        /// <summary>
        /// Unpacks the handler, the container and the call result from the DoWork result. An error
        /// is shown to the user before the handler runs. The handler gets the same args, so it can
        /// still read the command at index 3.
        /// </summary>
        private static void ApplyUpdateFileToContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // If DoWork threw, Result was never set and this cast fails; the exception is
                // logged here and the caller's handler is not called.
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                CmContainer container = (CmContainer)resultArray[1];
                // Index 2 holds the CallResult from SetRemoteUpdateBuffer, not the update file
                // content that the argument array had at this index.
                CallResult callResult = (CallResult)resultArray[2];
                if (callResult.Type != CallResultType.NoError)
                {
                    // Only this single-container operation reports the error in a message. The
                    // multi-container operation only logs failures and leaves reporting to its
                    // handler.
                    UserInteraction.ShowMessageToUser(true, callResult, MessageBoxButton.OK, "An error occurred while trying to update CmContainer '" + container.SerialNumber + "'.", false);
                }
                // This handler is called without a null check, unlike the other operations, so a
                // non-null handler is required here.
                runWorkerCompletedEventHandler(sender, args);
            }
            catch (Exception ex)
            {
                // The handler is called inside this try, so exceptions thrown by the caller's own
                // handler are also caught and logged here.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFileToContainerCompleted");
            }
        }

        /// <summary>
        /// Argument layout: [0] handler, [1] container, [2] update file content, [3] command. The
        /// result keeps the same order with the call result in place of the content, and callers
        /// read index 3 from args.Result.
        /// </summary>
        private static void ApplyUpdateFileToContainerDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                CmContainer container = (CmContainer)argumentArray[1];
                string updateFileContent = (string)argumentArray[2];
                // A failed update comes back as a CallResult and not as an exception, so even a
                // rejected update file yields a complete result array and reaches the handler.
                CallResult callResult = container.SetRemoteUpdateBuffer(updateFileContent);
                // The content string is not carried into the result; the caller can only see the
                // outcome through the CallResult at index 2.
                object[] returnValueArray = new object[4]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    container,
                    callResult,
                    argumentArray[3] // Command
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                // After an exception here, args.Result stays unset, so the handler is not reached
                // for this run.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFileToContainerDoWork");
            }
        }

        /// <summary>
        /// Returns as soon as the work is queued, so the "End." log entry does not mean the update
        /// has finished. The caller gets the outcome through runWorkerCompletedEventHandler.
        /// </summary>
        internal static void ApplyUpdateFileToContainer(CmContainer container, string updateFileContent, ICommand navigateToNextView, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            // Written on the calling thread before the work is queued, so in the log it comes
            // before any entries from DoWork.
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "ApplyUpdateFileToContainer");
            try
            {
                // navigateToNextView is not used by DoWork or Completed. It only travels through
                // to index 3 of the result for the handler.
                object[] argumentArray = new object[4]
                {
                    runWorkerCompletedEventHandler,
                    container,
                    updateFileContent,
                    navigateToNextView
                };
                // container.SerialNumber is read here, so a null container throws before
                // StartOperation, the exception is caught below, and no operation starts and no
                // handler is called.
                BackgroundOperationLauncher.Instance.StartOperation("Updating CmContainer '" + container.SerialNumber + "'. Please wait...", true, true,
                    ApplyUpdateFileToContainerDoWork, null, ApplyUpdateFileToContainerCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                // When this catch runs, nothing was queued, so the caller's handler will never be
                // invoked for this call.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFileToContainer");
            }
            // Also written after a caught exception, so "End." appears even when the operation was
            // never started.
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "ApplyUpdateFileToContainer");
        }

        #endregion
        #region ApplyUpdateFilesToContainers

        /// <summary>
        /// Performs no refresh and shows no message. The handler alone decides how the
        /// per-container results are presented.
        /// </summary>
        private static void ApplyUpdateFilesToContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                // Per-container failures are only logged in DoWork; the handler gets the list of
                // (serial number, CallResult) at index 1 and must show any errors itself.
                runWorkerCompletedEventHandler(sender, args);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFilesToContainersCompleted");
            }
        }

        /// <summary>
        /// Applies each update file to its container in list order on the worker thread and builds
        /// one result entry per pair.
        /// </summary>
        private static void ApplyUpdateFilesToContainersDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                // Item1 is the container to update and Item2 is the update file content written to
                // it.
                List<Tuple<CmContainer, string>> containersAndUpdateFiles = (List<Tuple<CmContainer, string>>)argumentArray[1];
                List<Tuple<string, CallResult>> resultList = new List<Tuple<string, CallResult>>();
                // One failed container does not stop the loop; every pair is tried and gets its
                // own entry in the result list. An empty list yields an empty result list.
                foreach (Tuple<CmContainer, string> containerAndUpdateFile in containersAndUpdateFiles)
                {
                    // Example: with two pairs where the second update fails, the result list gets
                    // two entries, the second with a non-NoError type, and one error log entry is
                    // written, for the second container only.
                    CallResult callResult = containerAndUpdateFile.Item1.SetRemoteUpdateBuffer(containerAndUpdateFile.Item2);
                    // The entry stores only the serial number, so the handler cannot reach the
                    // container object through the result list.
                    resultList.Add(new Tuple<string, CallResult>(containerAndUpdateFile.Item1.SerialNumber, callResult));
                    if (callResult.Type != CallResultType.NoError)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(typeof(BackgroundOperations), "An error occurred while trying to apply update file to CmContainer '" + containerAndUpdateFile.Item1.SerialNumber + "'. The following message was received: '" + callResult.Message + "'.", "ApplyUpdateFilesToContainersDoWork");
                    }
                }
                // Layout is [handler, result list, command]. The handler reads the list at index 1
                // and the command at index 2.
                object[] returnValueArray = new object[3]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    resultList, // List<Tuple<serial number,  CallResult>>
                    argumentArray[2] // Command
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                // An exception here, such as a null container inside the list, stops the loop at
                // that pair, and no result array is built for any pair.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFilesToContainersDoWork");
            }
        }

        /// <summary>
        /// An empty list still starts the operation and shows "Updating 0 CmContainer(s)".
        /// </summary>
        internal static void ApplyUpdateFilesToContainers(List<Tuple<CmContainer, string>> containersAndUpdateFiles, ICommand navigateToNextView, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            // Apart from the argument layout, the flow matches ApplyUpdateFileToContainer: start
            // log, queue the work, end log, all on the calling thread.
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "ApplyUpdateFilesToContainers");
            try
            {
                object[] argumentArray = new object[3]
                {
                    runWorkerCompletedEventHandler,
                    containersAndUpdateFiles,
                    navigateToNextView
                };
                // containersAndUpdateFiles.Count is read here, so a null list throws before
                // anything is queued, and the exception is logged below.
                BackgroundOperationLauncher.Instance.StartOperation(String.Format("Updating {0} CmContainer(s). Please wait...", containersAndUpdateFiles.Count), true, true,
                    ApplyUpdateFilesToContainersDoWork, null, ApplyUpdateFilesToContainersCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ApplyUpdateFilesToContainers");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "ApplyUpdateFilesToContainers");
        }

        #endregion
        #region DeleteContainer

        /// <summary>
        /// Refreshes the global container list and then calls the handler. The handler may be null
        /// here.
        /// </summary>
        private static void DeleteContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler callback = (RunWorkerCompletedEventHandler)resultArray[0];
                // The container list is refreshed before the handler runs, so the handler sees the
                // state after the deletion even when deletion failed or was skipped.
                LicenseContainers.Instance.Refresh();
                // A null handler is allowed for this operation. The refresh still takes place
                // without one.
                if (callback != null)
                {
                    callback(sender, args);
                }
            }
            catch (Exception ex)
            {
                // An exception from Refresh lands here before the handler is called, so the
                // handler is skipped in that case.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteContainerCompleted");
            }
        }

        /// <summary>
        /// Deletes the container by running the external command-line tool at
        /// Constants.CodeMeterCmuExecutablePath and waiting for it. The tool's exit code is the
        /// only outcome read.
        /// </summary>
        private static void DeleteContainerDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                CmContainer container = (CmContainer)argumentArray[1];
                // Stays 0 when the container cannot be deleted or the process object is null, so
                // an exit code of 0 does not prove that a deletion took place.
                int exitCode = 0;
                // When CanBeDeleted is false, no process is started. The result array is still
                // built with exit code 0, so Completed still refreshes and calls the handler.
                if (container.CanBeDeleted)
                {
                    string toolPath = Constants.CodeMeterCmuExecutablePath;
                    // An empty path is only logged; execution continues, and Process.Start with an
                    // empty file name throws, which is caught below and leaves Result unset.
                    if (String.IsNullOrEmpty(toolPath))
                    {
                        SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "The path for the CodeMeter tool 'cmu32.exe' could not be found.", "DeleteContainerDoWork");
                    }
                    // The tool is started through the shell with a hidden window. Its output is
                    // not captured, so only the exit code shows the outcome.
                    ProcessStartInfo process = new ProcessStartInfo();
                    process.CreateNoWindow = true;
                    process.UseShellExecute = true;
                    process.FileName = toolPath;
                    process.WindowStyle = ProcessWindowStyle.Hidden;
                    // Double quotes are removed from the serial so it cannot close the quoted
                    // argument. A null serial becomes an empty argument.
                    process.Arguments = "--delete-cmact-license --serial \"" + (container.SerialNumber ?? String.Empty).Replace("\"", String.Empty) + "\"";
                    // Process.Start may return null when no new process is started, which the null
                    // check below covers. The using block releases the process object once the
                    // exit code is read.
                    using (Process exeProcess = Process.Start(process))
                    {
                        if (exeProcess != null)
                        {
                            // Blocks this background thread until the tool exits; the wait message
                            // stays visible for that time.
                            exeProcess.WaitForExit();
                            // ExitCode can only be read after the process has exited, which is why
                            // WaitForExit comes first.
                            exitCode = exeProcess.ExitCode;
                        }
                    }
                    // A non-zero exit code is written as an info entry, not an error. It is not
                    // retried and is only reported to the handler through the result.
                    if (exitCode != 0)
                    {
                        SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), String.Format("An error occurred while trying to delete the CmContainer '{0}'. The CodeMeter tool 'cmu32.exe' returned with exit code '{1}'.", container.SerialNumber, exitCode), "DeleteContainerDoWork");
                    }
                }
                // Layout is [handler, container, exit code]. The handler reads the exit code at
                // index 2 to learn the outcome.
                object[] returnValueArray = new object[3]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    container, // CmContainer
                    exitCode // int exitCode
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                // If this catch runs, Result is unset, so in DeleteContainerCompleted neither the
                // refresh nor the handler happens.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteContainerDoWork");
            }
        }

        /// <summary>
        /// Unlike the update operations, this one takes no command, so the argument array has only
        /// two entries.
        /// </summary>
        internal static void DeleteContainer(CmContainer container, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "DeleteContainer");
            try
            {
                object[] argumentArray = new object[2]
                {
                    runWorkerCompletedEventHandler,
                    container
                };
                // container.SerialNumber is read for the wait message, so a null container is
                // caught below and nothing is queued.
                BackgroundOperationLauncher.Instance.StartOperation("Deleting CmContainer '" + container.SerialNumber + "'. Please wait...", true, true,
                    DeleteContainerDoWork, null, DeleteContainerCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteContainer");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "DeleteContainer");
        }

        #endregion
        #region BorrowLicenses

        /// <summary>
        /// Only forwards the result. Refreshing the display and reading the per-license outcomes
        /// are left to the handler.
        /// </summary>
        private static void BorrowLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                if (runWorkerCompletedEventHandler != null)
                {
                    runWorkerCompletedEventHandler(sender, args);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "BorrowLicensesCompleted");
            }
        }

        /// <summary>
        /// Works in two passes over the same list. First every license is borrowed onto the target
        /// container. After one refresh, the second pass finds the new borrowed entry for each
        /// license.
        /// </summary>
        private static void BorrowLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                // The target container is the one that receives the borrowed licenses. Index 1 is
                // passed through to the result unchanged.
                CmContainer targetContainer = (CmContainer)argumentArray[1];
                List<LicenseViewModel> licenses = (List<LicenseViewModel>)argumentArray[2];
                // Unboxing requires the boxed value to be exactly a uint; BorrowLicenses passes
                // its uint parameter, so keep the type identical.
                uint borrowSeconds = (uint)argumentArray[3];
                Dictionary<LicenseViewModel, CmLicenseEntry> newLicensesDictionary = new Dictionary<LicenseViewModel, CmLicenseEntry>();
                foreach (LicenseViewModel license in licenses)
                {
                    // Name and id are read into locals and used only in the error log entry below.
                    String name = license.Name;
                    String id = license.Id;
                    // The result is stored on each view model so the caller can show a per-license
                    // outcome; failures do not stop the loop.
                    license.BorrowResult = targetContainer.BorrowLicense(license.WrappedItem, borrowSeconds);
                    if (license.BorrowResult.Type != CallResultType.NoError)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(typeof(BackgroundOperations), "An error occurred while trying to borrow from license '" + name + "' (ID '" + id + "'). The following message was received: '" + license.BorrowResult.Message + "'. Further licenses will be processed.", "BorrowLicensesDoWork");
                    }
                }
                // The container is refreshed once after all borrows so the new borrowed entries
                // appear in LicenseEntriesAccessibleOnly for the lookup below.
                targetContainer.Refresh(); // Something has changed.
                foreach (LicenseViewModel license in licenses)
                {
                    // Get the target borrowed license.
                    CmLicenseEntry newBorrowedLicense = null;
                    // The lookup uses the TransferId from the lender entry's LatestNewBorrowInfo
                    // to pick the matching entry among the refreshed target entries.
                    CmBorrowedLicenseInfo newBorrowInfo = license.WrappedItem.LatestNewBorrowInfo;
                    if (newBorrowInfo != null)
                    {
                        // If several entries match the transfer id, the last one wins. With no
                        // borrow info or no match, the license maps to null.
                        foreach (CmLicenseEntry licenseEntry in targetContainer.LicenseEntriesAccessibleOnly)
                        {
                            // An entry matches only when it is a borrow client and has the same
                            // TransferId. For example, a borrow info with TransferId 7 matches a
                            // borrow-client entry with TransferId 7 but not a non-client entry
                            // with TransferId 7.
                            if (licenseEntry.IsBorrowClient && licenseEntry.TransferId == newBorrowInfo.TransferId)
                            {
                                newBorrowedLicense = licenseEntry;
                            }
                        }
                    }
                    // Dictionary.Add throws if the same view model appears twice in the list, and
                    // that exception ends the operation without a result.
                    newLicensesDictionary.Add(license, newBorrowedLicense);
                }
                // Indexes 1 to 3 repeat the inputs, so the handler reads the new entries at index
                // 4 alongside the original request.
                object[] returnValueArray = new object[5]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    argumentArray[1], // CmContainer (buyer)
                    argumentArray[2], // List<LicenseViewModel> (lenders)
                    argumentArray[3], // uint (borrow seconds)
                    newLicensesDictionary // Dictionary<LicenseViewModel, CmLicenseEntry> (queried borrowed licenses)
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                // An exception in either pass leaves Result unset. BorrowResult values already
                // stored on view models by the first pass stay set.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "BorrowLicensesDoWork");
            }
        }

        /// <summary>
        /// borrowSeconds is boxed into the object array here, and DoWork unboxes it as uint.
        /// </summary>
        internal static void BorrowLicenses(CmContainer targetContainer, List<LicenseViewModel> licenses, uint borrowSeconds, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "BorrowLicenses");
            try
            {
                object[] argumentArray = new object[4]
                {
                    runWorkerCompletedEventHandler,
                    targetContainer,
                    licenses,
                    borrowSeconds
                };
                // licenses.Count and targetContainer.SerialNumber are read for the wait message,
                // so a null list or container is caught below before anything is queued.
                BackgroundOperationLauncher.Instance.StartOperation(String.Format("Borrowing {0} license(s) on CmContainer '{1}'. Please wait...", licenses.Count, targetContainer.SerialNumber), true, true,
                    BorrowLicensesDoWork, null, BorrowLicensesCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "BorrowLicenses");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "BorrowLicenses");
        }

        #endregion
        #region DeleteExpiredBorrowedLicenses

        /// <summary>
        /// Shows one message when any container failed, refreshes the global container list, and
        /// then calls the handler, which may be null.
        /// </summary>
        private static void DeleteExpiredBorrowedLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                // Index 2 holds the error flag, which is set when at least one container failed;
                // index 1 is the container list.
                bool errorsOccurred = (bool)resultArray[2];
                if (errorsOccurred)
                {
                    // A single message is shown however many containers failed. It appears before
                    // the refresh and before the handler runs.
                    UserInteraction.ShowMessageBox("It seems that not all expired borrowed licenses could be deleted. You may want to try again to delete all remaining items.", "Could not delete all items", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // The refresh runs whether or not errors occurred, so the list reflects partial
                // deletions too.
                LicenseContainers.Instance.Refresh();
                if (runWorkerCompletedEventHandler != null)
                {
                    runWorkerCompletedEventHandler(sender, args);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteExpiredBorrowedLicensesCompleted");
            }
        }

        /// <summary>
        /// Deletes expired borrowed licenses container by container and combines the outcomes into
        /// one error flag.
        /// </summary>
        private static void DeleteExpiredBorrowedLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                List<CmContainer> containers = (List<CmContainer>)argumentArray[1];
                bool errorsOccurred = false;
                // Every container is tried even after an error, so a single failure does not hide
                // the others.
                foreach (CmContainer cmContainer in containers)
                {
                    // No need to query values again.
                    CallResult result = cmContainer.DeleteExpiredBorrowedLicenses(false);
                    if (result.Type != CallResultType.NoError)
                    {
                        // This entry is logged under the GatewayAccess type, not
                        // BackgroundOperations.
                        SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess), "An error occurred while trying to delete the expired borrowed licenses from CmContainer '" + cmContainer.SerialNumber + "'. The following message was received from the CmContainer: '" + result.Message + "'.", "DeleteExpiredBorrowedLicensesDoWork");
                        // Once set, the flag stays true. For example, with three containers where
                        // only the second fails, all three are tried and the flag ends as true.
                        errorsOccurred = true;
                    }
                }
                // Layout is [handler, container list, error flag]. Completed depends on the bool
                // being at index 2.
                object[] returnValueArray = new object[3]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    argumentArray[1], // List<CmContainer>
                    errorsOccurred
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteExpiredBorrowedLicensesDoWork");
            }
        }

        /// <summary>
        /// With an empty list, DoWork loops zero times and the flag stays false, so no message is
        /// shown, but the refresh and the handler still run.
        /// </summary>
        internal static void DeleteExpiredBorrowedLicenses(List<CmContainer> containers, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "DeleteExpiredBorrowedLicenses");
            try
            {
                object[] argumentArray = new object[2]
                {
                    runWorkerCompletedEventHandler,
                    containers
                };
                // Unlike the other starters, the wait message does not dereference the list, so a
                // null list reaches DoWork, throws there and is logged.
                BackgroundOperationLauncher.Instance.StartOperation("Deleting expired borrowed licenses. Please wait...", true, true,
                    DeleteExpiredBorrowedLicensesDoWork, null, DeleteExpiredBorrowedLicensesCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "DeleteExpiredBorrowedLicenses");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "DeleteExpiredBorrowedLicenses");
        }

        #endregion
        #region ReturnBorrowedLicenses

        /// <summary>
        /// Only forwards the result. No refresh happens here, unlike the delete operations.
        /// </summary>
        private static void ReturnBorrowedLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                if (runWorkerCompletedEventHandler != null)
                {
                    runWorkerCompletedEventHandler(sender, args);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ReturnBorrowedLicensesCompleted");
            }
        }

        /// <summary>
        /// Returns each borrowed license in descending ProductItemRef order, then removes expired
        /// borrowed licenses once from every container involved.
        /// </summary>
        private static void ReturnBorrowedLicensesDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] argumentArray = (object[])args.Argument;
                List<LicenseViewModel> borrowedLicenses = (List<LicenseViewModel>)argumentArray[1];
                List<CmContainer> involvedMenderCmContainers = new List<CmContainer>();
                // Return licenses with the highest PIR first. They should belong to a mender.
                IOrderedEnumerable<LicenseViewModel> sortedBorrowedLicenses = borrowedLicenses.OrderByDescending(item => item.WrappedItem.ProductItemRef);
                foreach (LicenseViewModel borrowedLicense in sortedBorrowedLicenses)
                {
                    // Each distinct container is collected once, so its expired borrowed licenses
                    // are removed only one time after all returns.
                    if (!involvedMenderCmContainers.Contains(borrowedLicense.CmContainerInstance))
                    {
                        involvedMenderCmContainers.Add(borrowedLicense.CmContainerInstance);
                    }
                    String name = borrowedLicense.Name;
                    // The return is made on the license's own container, with the container it was
                    // borrowed from as a parameter. The outcome is stored in BorrowResult, the
                    // same property the borrow operation fills.
                    borrowedLicense.BorrowResult = borrowedLicense.CmContainerInstance.ReturnBorrowedLicense(borrowedLicense.WrappedItem, borrowedLicense.BorrowSourceCmContainerInstance);
                    if (borrowedLicense.BorrowResult.Type != CallResultType.NoError)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(typeof(GatewayAccess), "An error occurred while trying to return the borrowed license '" + name + "'. The following message was received: '" + borrowedLicense.BorrowResult.Message + "'. Further licenses will be processed.", "ReturnBorrowedLicensesDoWork");
                    }
                }
                // Runs only after every return has been tried, in the order in which each
                // container first appeared.
                foreach (CmContainer container in involvedMenderCmContainers)
                {
                    // The call result is not checked here, so failures at this step are not
                    // reported to the caller.
                    container.DeleteExpiredBorrowedLicenses(true);
                }
                // The result holds no outcomes of its own. The handler reads each license's
                // BorrowResult from the list at index 1.
                object[] returnValueArray = new object[2]
                {
                    argumentArray[0], // RunWorkerCompletedEventHandler
                    argumentArray[1] // List<LicenseViewModel>
                };
                args.Result = returnValueArray;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ReturnBorrowedLicensesDoWork");
            }
        }
        
        /// <summary>
        /// licenses.Count is read for the wait message, so a null list is caught below and nothing
        /// is queued.
        /// </summary>
        internal static void ReturnBorrowedLicenses(List<LicenseViewModel> licenses, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "ReturnBorrowedLicenses");
            try
            {
                object[] argumentArray = new object[2]
                {
                    runWorkerCompletedEventHandler,
                    licenses
                };
                BackgroundOperationLauncher.Instance.StartOperation(String.Format("Returning {0} borrowed licenses. Please wait...", licenses.Count), true, true,
                    ReturnBorrowedLicensesDoWork, null, ReturnBorrowedLicensesCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "ReturnBorrowedLicenses");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "ReturnBorrowedLicenses");
        }

        #endregion
        #region CreateCmActContainer
     
        /// <summary>
        /// Only forwards the result. The handler reads the value returned by CreateCmActContainer
        /// at index 1.
        /// </summary>
        private static void CreateCmActContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                if (runWorkerCompletedEventHandler != null)
                {
                    runWorkerCompletedEventHandler(sender, args);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "CreateCmActContainerCompleted");
            }
        }

        /// <summary>
        /// Creates a new CmAct container through a static CmContainer call, using the ACT id,
        /// server and binding preference from the argument array.
        /// </summary>
        private static void CreateCmActContainerDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                // The as cast yields null instead of throwing when the argument is not an object
                // array, so the check below handles that case.
                object[] argumentArray = args.Argument as object[];
                // Any other argument shape skips the work silently, and the Completed cast then
                // fails because Result is null.
                if (argumentArray != null && argumentArray.Length == 4)
                {
                    string actId = (string)argumentArray[1];
                    string server = (string)argumentArray[2];
                    // Unboxing requires a boxed bool at index 3. CreateCmActContainer passes its
                    // bool parameter there.
                    bool preferWeakBindingMode = (bool)argumentArray[3];
                    var result = CmContainer.CreateCmActContainer(actId, server, preferWeakBindingMode);
                    // This value is overwritten two lines below; the handler gets the array, with
                    // the new serial number at index 1.
                    args.Result = result;
                    // Layout is [handler, creation result]. Index 0 must stay the handler for
                    // CreateCmActContainerCompleted.
                    object[] returnValueArray = new object[2]
                    {
                        argumentArray[0], // RunWorkerCompletedEventHandler
                        result // String newSerialNumber
                    };
                    args.Result = returnValueArray;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "CreateCmActContainerDoWork");
            }
        }

        /// <summary>
        /// The arguments go into the array in parameter order after the handler: ACT id at index 1,
        /// server at 2 and binding preference at 3.
        /// </summary>
        internal static void CreateCmActContainer(string targetActId, string server, bool preferWeakBindingMode, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "CreateCmActContainer");
            try
            {
                // The length of 4 must match the check in CreateCmActContainerDoWork, or the work
                // is skipped.
                object[] argumentArray = new object[4]
                    {
                    runWorkerCompletedEventHandler,
                    targetActId,
                    server,
                    preferWeakBindingMode
                    };
                BackgroundOperationLauncher.Instance.StartOperation("Creating new CmContainer. Please wait...", true, true,
                    CreateCmActContainerDoWork, null, CreateCmActContainerCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "CreateCmActContainer");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "CreateCmActContainer");
        }

        #endregion
        #region PrepareChooseServerDialog

        /// <summary>
        /// Only forwards the result. The handler learns that preparation is done; the array holds
        /// nothing else.
        /// </summary>
        private static void PrepareChooseServerDialogCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] resultArray = (object[])args.Result;
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (RunWorkerCompletedEventHandler)resultArray[0];
                if (runWorkerCompletedEventHandler != null)
                {
                    runWorkerCompletedEventHandler(sender, args);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "PrepareChooseServerDialogCompleted");
            }
        }

        /// <summary>
        /// Prepares the server choice dialog's data through ChooseServerDialog.Initialize before
        /// the dialog is opened.
        /// </summary>
        private static void PrepareChooseServerDialogDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                // Runs on the background thread. The argument array is passed through unchanged so
                // Completed finds the handler at index 0.
                ChooseServerDialog.Initialize();
                args.Result = args.Argument;
            }
            catch (Exception ex)
            {
                // If Initialize throws, Result stays unset and the handler is not called, so the
                // caller gets no signal that preparation ended.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "PrepareChooseServerDialogDoWork");
            }
        }

        /// <summary>
        /// The handler is the only entry in the array. Nothing is passed to Initialize or returned
        /// besides the handler itself.
        /// </summary>
        internal static void PrepareChooseServerDialog(RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "Start. (Further actions will be performed in a separate thread.)", "PrepareChooseServerDialog");
            try
            {
                object[] argumentArray = new object[1]
                {
                    runWorkerCompletedEventHandler
                };
                // Here the wait message dereferences no argument, so this starter queues the work
                // even when the handler is null.
                BackgroundOperationLauncher.Instance.StartOperation("Collecting server information. Please wait...", true, true,
                    PrepareChooseServerDialogDoWork, null, PrepareChooseServerDialogCompleted, argumentArray);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(BackgroundOperations), true, ex, "PrepareChooseServerDialog");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(BackgroundOperations), "End.", "PrepareChooseServerDialog");
        }

        #endregion
    }
}
