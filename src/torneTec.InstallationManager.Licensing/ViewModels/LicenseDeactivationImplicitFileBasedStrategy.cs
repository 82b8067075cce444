/*
 * Runs the LAN, file-based license deactivation wizard. The user checks containers and the tickets
 * of each one are fetched once and cached by serial. The checked tickets are deactivated, the
 * resulting update files are applied and receipts are sent. Prism navigation calls
 * ConfirmNavigationRequest and OnNavigatedTo, which either validate a page change or start
 * background work. Each background step hands its result to the next completion callback as an
 * object array, where index 1 holds per-container results and index 2 holds the command to execute
 * when done. The lanContainerInfos cache, the errorOccurred flag and the two stale-list flags are
 * shared across these steps until Reset or Rescan clears them.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager.Licensing;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// Deactivation strategy for LAN containers. Navigation that needs remote work is cancelled
    /// first and then repeated by executing the passed navigation command once the work completes.
    /// </summary>
    public class LicenseDeactivationImplicitFileBasedStrategy : LicenseDeactivationStrategy
    {
        /// <summary>
        /// Backing list for the choose-container page. It is rebuilt in place by
        /// UpdateInnerLanContainersCollection so that the LanContainers view wrapping it sees the
        /// changes.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<ContainerViewModel>
            innerLanContainersCollection = new System.Collections.ObjectModel.ObservableCollection<ContainerViewModel>();

        /// <summary>
        /// Cache keyed by container serial. It holds the container view model, the string returned
        /// with that container's ticket query, and the ticket view models that apply to
        /// deactivation. Entries are added only for containers whose query succeeded, and Rescan
        /// and Reset clear it. The string is passed on to DeactivateLicenses unchanged.
        /// </summary>
        private readonly Dictionary<string, Tuple<ContainerViewModel, string, List<TicketViewModel>>>
            lanContainerInfos =
                new Dictionary<string, Tuple<ContainerViewModel, string, List<TicketViewModel>>>();

        /// <summary>
        /// Created lazily by the LanContainers getter and kept for the lifetime of the strategy.
        /// </summary>
        private ListCollectionView lanContainers;

        /// <summary>
        /// Set by Reset to mark the container list as stale. The rebuild clears it, and
        /// OnNavigatedTo reads it to decide whether to rebuild when the page is shown.
        /// </summary>
        private bool updateInnerLanContainersCollection;

        /// <summary>
        /// Same role as the container flag, but for the ticket list on the choose-licenses page.
        /// </summary>
        private bool updateInnerTicketsCollection;

        /// <summary>
        /// Records a failure in creating or applying update files. SendReceiptsCompleted reads it
        /// so the overall outcome is failure even when every receipt succeeds. Only Reset clears
        /// it.
        /// </summary>
        private bool errorOccurred;

        /// <summary>
        /// Set on each visit to the choose-licenses page and cleared by
        /// ShowPendingUpdatesInfoToUser. The pending-updates warning therefore appears at most once
        /// per visit.
        /// </summary>
        private bool showPendingUpdatesInfoToUser;

        /// <summary>
        /// Groups the ticket view by ServerAddress, matching the grouping of LanContainers.
        /// Licenses are then listed per server.
        /// </summary>
        public LicenseDeactivationImplicitFileBasedStrategy() => Tickets.GroupDescriptions.Add(
            new PropertyGroupDescription("ServerAddress"));

        public string DisplayNameChooseTargetContainer => "Select CmContainer";

        public string LongDescriptionChooseTargetContainer =>
            "Select the CmContainer from which to deactivate licenses. On the next page you can select the licenses which should actually be deactivated.";

        /// <summary>
        /// Chosen from Succeeded when it is read. SendReceiptsCompleted and the all-failed path
        /// raise a change for every property, so a binding picks up the new text.
        /// </summary>
        public override string DisplayNameFinish => Succeeded
            ? Resources.LicenseDeactivationViewModel_DisplayNameFinish_License_Deactivation_Completed
            : Resources.LicenseDeactivationViewModel_DisplayNameFinish_License_Deactivation_Failed;

        /// <summary>
        /// Sorted by Serial ascending within ServerAddress groups. Because the view wraps the
        /// observable backing list, Clear and AddRange on that list refresh the view without
        /// recreating it.
        /// </summary>
        public ICollectionView LanContainers
        {
            get
            {
                if (lanContainers == null)
                {
                    lanContainers = new ListCollectionView(innerLanContainersCollection);
                    lanContainers.SortDescriptions.Add(new System.ComponentModel.SortDescription("Serial",
                        ListSortDirection.Ascending));
                    lanContainers.GroupDescriptions.Add(new PropertyGroupDescription("ServerAddress"));
                }

                return lanContainers;
            }
        }

        /// <summary>
        /// Builds a new list on each access, so every caller sees the checked state at that moment.
        /// </summary>
        private List<ContainerViewModel> CheckedContainers
        {
            get
            {
                var containers = innerLanContainersCollection.Where(container => container.IsChecked).ToList();
                return containers;
            }
        }

        /// <summary>
        /// Fills the ticket list from the cache for the currently checked containers only. A
        /// checked container that is not cached yet adds nothing. When the flag is set, it shows
        /// the pending-updates warning afterwards.
        /// </summary>
        private void UpdateInnerTicketsCollection()
        {
            try
            {
                InnerTicketsCollection.Clear();

                updateInnerTicketsCollection = false;

                // The tickets are gathered into a temporary collection first and then added to the
                // shown list in a single call.
                var tickets = new System.Collections.ObjectModel.ObservableCollection<TicketViewModel>();
                foreach (var container in CheckedContainers)
                {
                    if (lanContainerInfos.TryGetValue(container.Serial, out var value))
                    {
                        tickets.AddRange(value.Item3);
                    }
                }

                InnerTicketsCollection.AddRange(tickets);

                if (showPendingUpdatesInfoToUser)
                {
                    ShowPendingUpdatesInfoToUser();
                }
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "UpdateInnerTicketsCollection");
            }
        }

        /// <summary>
        /// Rebuilds the container list from the LAN containers currently known to
        /// LicenseContainers.Instance. It writes log entries at the start and end, and an exception
        /// inside is logged rather than thrown.
        /// </summary>
        private void UpdateInnerLanContainersCollection()
        {
            SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.",
                "UpdateInnerLanContainersCollection");

            try
            {
                innerLanContainersCollection.Clear();

                updateInnerLanContainersCollection = false;

                var tmpAct = new System.Collections.ObjectModel.ObservableCollection<ContainerViewModel>();
                // Containers from LanTornetecAct come first, then those from LanTornetecDongles.
                // The display order is still by Serial because the view sorts.
                foreach (var cm_container in LicenseContainers.Instance.LanTornetecAct)
                {
                    // A fresh view model is created for each container on every rebuild. The cache
                    // still matches them by Serial.
                    var viewModel = new ContainerViewModel(cm_container);
                    tmpAct.Add(viewModel);
                }

                var tmpDongles = new System.Collections.ObjectModel.ObservableCollection<ContainerViewModel>();
                foreach (var cm_container in LicenseContainers.Instance.LanTornetecDongles)
                {
                    var viewModel = new ContainerViewModel(cm_container);
                    tmpDongles.Add(viewModel);
                }

                var tmp = new System.Collections.ObjectModel.ObservableCollection<ContainerViewModel>();
                tmp.AddRange(tmpAct);
                tmp.AddRange(tmpDongles);
                innerLanContainersCollection.AddRange(tmp);
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "UpdateInnerLanContainersCollection");
            }

            SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.",
                "UpdateInnerLanContainersCollection");
        }

        /// <summary>
        /// Completion of DeactivateLicenses. Result index 1 holds, per container, the serial, a
        /// string and a CallResult. Each success pairs the cached CmContainer with that string for
        /// ApplyUpdateFilesToContainers. If nothing succeeded, the wizard finishes here as failed.
        /// </summary>
        private void ImplicitFileBasedUpdateFileCreationCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var result = (object[]) args.Result;
                var list = (List<Tuple<string, string, CallResult>>) result[1];
                var executeCommandWhenFinished = (ICommand) result[2];

                var errorContainers = new List<string>();
                var applyUpdateFilesForContainers = false;

                var containersToProcess = new List<Tuple<CmContainer, string>>();
                foreach (var item in list)
                {
                    // For containers A, B and C where only B fails, errorContainers becomes [B]
                    // and containersToProcess becomes [A, C]. The user then sees one message
                    // naming B.
                    if (item.Item3.Type != CallResultType.Success)
                    {
                        errorContainers.Add(item.Item1);
                        continue;
                    }

                    applyUpdateFilesForContainers = true;
                    // Successful serials are looked up in the cache, which was filled by
                    // GetTicketsForContainersCompleted before deactivation could start.
                    var container = lanContainerInfos[item.Item1];
                    containersToProcess.Add(new Tuple<CmContainer, string>(container.Item1.WrappedItem, item.Item2));
                }

                if (errorContainers.Count > 0)
                {
                    // The later receipt step reports failure when this flag is set.
                    errorOccurred = true;
                    var errorMessage = string.Format(
                        Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_An_error_occurred_for_the_following_CmContainer_s____0__,
                        errorContainers.GetSingleQuotedCommaSeparatedStrings());
                    // The sentence saying deactivation continues for the other containers is
                    // appended only when at least one container succeeded.
                    if (applyUpdateFilesForContainers)
                    {
                        errorMessage +=
                            Environment.NewLine +
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_License_deactivation_will_be_continued_only_for_the_other_CmContainers_;
                    }

                    UserInteraction.ShowMessageBox(errorMessage,
                        Resources.LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Error_occurred,
                        MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }

                // On partial success, the failed containers are dropped and the chain continues
                // with the rest. ApplyUpdateFilesToContainersCompleted is the next step.
                if (applyUpdateFilesForContainers)
                {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    BackgroundOperations.ApplyUpdateFilesToContainers(containersToProcess, executeCommandWhenFinished,
                        ApplyUpdateFilesToContainersCompleted);
                }
                else
                {
                    // No container succeeded here. The message uses the serial and CallResult of
                    // the first entry only.
                    var callResult = list[0].Item3;
                    var item = list[0].Item1;
                    Result = string.Format(
                        Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_deactivate_licenses_from_CmContainer___0___,
                        item);
                    // GenerateMessageString combines the CallResult with the formatted prefix.
                    // When more than one container failed, the prefix switches to the
                    // further-error-info wording for that first container.
                    Result = CallResult.GenerateMessageString(callResult,
                        string.Format(
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_deactivate_licenses_from_CmContainer___0___,
                            item), false);
                    if (errorContainers.Count > 1)
                    {
                        Result = CallResult.GenerateMessageString(callResult,
                            string.Format(
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_deactivate_licenses__Here_is_further_error_info_for_CmContainer___0___,
                                item), false);
                    }

                    // This branch runs only when applyUpdateFilesForContainers is false, so
                    // Succeeded is set to false.
                    Succeeded = applyUpdateFilesForContainers;
                    Finished = true;
                    // An empty property name signals under INotifyPropertyChanged that all
                    // properties changed. This refreshes DisplayNameFinish and the result
                    // bindings.
                    OnPropertyChanged(string.Empty);
                    // Finished is already true, so the repeated navigation takes the finished
                    // branch of ConfirmNavigationRequest.
                    executeCommandWhenFinished.Execute(null);
                }
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "ImplicitFileBasedUpdateFileCreationCompleted");
            }
        }

        /// <summary>
        /// Completion of applying update files. Result index 1 holds a serial and CallResult per
        /// container. Every container in that list, failed or not, is paired with all of its cached
        /// tickets and passed to SendReceipts.
        /// </summary>
        private void ApplyUpdateFilesToContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var result = (object[]) args.Result;
                var list = (List<Tuple<string, CallResult>>) result[1];
                var executeCommandWhenFinished = (ICommand) result[2];

                var errorContainers = new List<string>();
                var containersToProcess = new List<Tuple<CmContainer, List<CmTicket>>>();
                foreach (var item in list)
                {
                    var container = lanContainerInfos[item.Item1];
                    var ticketsToProcess = new List<CmTicket>();
                    // The receipt payload takes every ticket cached for the container, not only
                    // the checked ones.
                    foreach (var ticket in container.Item3)
                    {
                        ticketsToProcess.Add(ticket.WrappedItem);
                    }

                    containersToProcess.Add(new Tuple<CmContainer, List<CmTicket>>(container.Item1.WrappedItem,
                        ticketsToProcess));

                    if (item.Item2.Type != CallResultType.Success)
                    {
                        errorContainers.Add(item.Item1);
                    }
                }

                if (errorContainers.Count > 0)
                {
                    // Marks the run as failed for SendReceiptsCompleted, but the receipts are
                    // still sent.
                    errorOccurred = true;
                    var errorMessage =
                        string.Format(
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_An_error_occurred_for_the_following_CmContainer_s____0__,
                            errorContainers.GetSingleQuotedCommaSeparatedStrings());
                    UserInteraction.ShowMessageBox(errorMessage,
                        Resources.LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Error_occurred,
                        MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }

                // ReSharper disable once AssignNullToNotNullAttribute
                GatewayAccess.SendReceipts(containersToProcess, executeCommandWhenFinished, SendReceiptsCompleted);
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "ApplyUpdateFilesToContainersCompleted");
            }
        }

        /// <summary>
        /// Final step of the chain. It picks the outcome in priority order: an earlier error from
        /// file creation or application, then failed receipts, then success.
        /// </summary>
        private void SendReceiptsCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var result = (object[]) args.Result;
                var results = (List<Tuple<string, CallResult>>) result[1];
                var executeCommandWhenFinished = (ICommand) result[2];

                var errorContainers = new List<string>();
                foreach (var r in results)
                {
                    if (r.Item2.Type != CallResultType.Success)
                    {
                        errorContainers.Add(r.Item1);
                    }
                }

                // For example, if errorOccurred was set earlier and all receipts succeed, the
                // generic deactivation error is still reported.
                if (errorOccurred)
                {
                    Result =
                        Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_SendReceiptsCompleted_An_error_occurred_while_trying_to_deactivate_licenses_;
                    Succeeded = false;
                }
                else if (errorContainers.Count > 0)
                {
                    Result = string.Format(
                        Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_SendReceiptsCompleted_An_error_occurred_while_trying_to_send_a_receipt_for_CmContainer_s____0__,
                        errorContainers.GetSingleQuotedCommaSeparatedStrings());
                    Succeeded = false;
                }
                else
                {
                    Result =
                        Resources
                            .LicenseDeactivationCompleted_Successfully;
                    Succeeded = true;
                }

                // Finished is set before the LAN refresh. LicenseContainersOnPropertyChanged
                // returns early once Finished is true, so a change raised during the refresh does
                // not rebuild or reset the wizard.
                Finished = true;
                // Re-reads the LAN containers so later views reflect the deactivated licenses.
                LicenseContainers.Instance.Refresh(SessionManager.Licensing.CmContainerLocation.Lan, false);
                OnPropertyChanged(string.Empty);
                // Repeats the navigation that ConfirmNavigationRequest cancelled when it started
                // the deactivation.
                executeCommandWhenFinished.Execute(null);
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "SendReceiptsCompleted");
            }
        }

        /// <summary>
        /// Starts the background ticket query. The navigation command is carried through so the
        /// completion callback can repeat the page change.
        /// </summary>
        private void CollectTicketsForContainers(List<ContainerViewModel> containers,
            ICommand executeCommandWhenFinished)
        {
            GatewayAccess.GetTicketsForContainers(containers, executeCommandWhenFinished,
                GetTicketsForContainersCompleted);
        }

        /// <summary>
        /// Completion of the ticket query. Result index 1 holds the container view model, a string
        /// and a CallResult for each queried container. Successful containers are cached with their
        /// deactivatable tickets, and containers holding returnable update-eligible tickets are
        /// recorded for the warning.
        /// </summary>
        private void GetTicketsForContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var result = (object[]) args.Result;
                var list =
                    (List<Tuple<ContainerViewModel, string, CallResult>>) result[1];
                var executeCommandWhenFinished = (ICommand) result[2];
                // Cleared on each query, so the warning covers only containers from this batch.
                ContainersWithAvailableUpdates.Clear();

                var errorContainers = new List<string>();
                var containersOk = false;
                foreach (var item in list)
                {
                    if (item.Item3.Type != CallResultType.Success)
                    {
                        errorContainers.Add(item.Item1.Serial);
                    }
                    else
                    {
                        containersOk = true;
                    }
                }

                if (errorContainers.Count > 0)
                {
                    var errorMessage =
                        string.Format(
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_GetTicketsForContainersCompleted_Failed_to_get_license_information_for_the_following_CmContainer_s____0__,
                            errorContainers.GetSingleQuotedCommaSeparatedStrings());
                    // The note that deactivation is limited to the other containers is added only
                    // when some query succeeded.
                    if (containersOk)
                    {
                        errorMessage +=
                            Environment.NewLine +
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_GetTicketsForContainersCompleted_Licenses_can_be_deactivated_only_from_the_other_CmContainers_;
                    }

                    UserInteraction.ShowMessageBox(errorMessage,
                        Resources.LicenseDeactivationImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Error_occurred,
                        MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }

                // If every query failed, nothing is cached and navigation is not repeated. The
                // user stays on the container page after the error message.
                if (containersOk)
                {
                    foreach (var item in list)
                    {
                        if (item.Item3.Type != CallResultType.Success)
                        {
                            continue;
                        }

                        var ticketViewModels = new List<TicketViewModel>();
                        foreach (var ticket in item.Item1.AssociatedTickets)
                        {
                            // Tickets eligible for deactivation get the container's ServerAddress
                            // so the grouped ticket view can place them. A ticket used here is not
                            // checked for updates.
                            if (ticket.AppliesToDeactivation(false))
                            {
                                ticketViewModels.Add(new TicketViewModel(ticket)
                                {
                                    ServerAddress = item.Item1.ServerAddress
                                });
                                continue;
                            }

                            // can we update tickets because of the return allowed flag?
                            if (ticket.AppliesToUpdate(false) && ticket.ReturnAllowed())
                            {
                                ContainersWithAvailableUpdates.Add(item.Item1.Serial);
                            }
                        }

                        // Dictionary.Add would throw on a repeated serial.
                        // ConfirmNavigationRequest queries only serials that are not cached yet.
                        lanContainerInfos.Add(item.Item1.Serial,
                            new Tuple<ContainerViewModel, string, List<TicketViewModel>>(item.Item1, item.Item2,
                                ticketViewModels));
                    }

                    // The ticket list is rebuilt before navigating, so the licenses page opens
                    // already filled.
                    UpdateInnerTicketsCollection();
                    executeCommandWhenFinished.Execute(null);
                }
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "GetTicketsForContainersCompleted");
            }
        }

        /// <summary>
        /// Starts a LAN refresh only when the containers were never collected. It returns true in
        /// that case, and the callers then skip their own list rebuild.
        /// </summary>
        private bool CheckRefreshContainers()
        {
            var loadedContainers = false;
            if (!LicenseContainers.Instance.LanContainersCollected)
            {
                LicenseContainers.Instance.Refresh(SessionManager.Licensing.CmContainerLocation.Lan, false);
                loadedContainers = true;
            }

            return loadedContainers;
        }

        /// <summary>
        /// Lists the containers with update-eligible licenses that are hidden from selection. The
        /// flag is cleared whether or not a message was shown.
        /// </summary>
        private void ShowPendingUpdatesInfoToUser()
        {
            if (ContainersWithAvailableUpdates.Count > 0)
            {
                UserInteraction.ShowMessageBox(
                    string.Format(
                        Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_OnNavigatedTo_The_following_CmContainers_contain_licenses_which_can_be_updated___0___These_license_s__are_not_displayed_here_and_you_have_to_perform_a_License_Update_before_they_can_be_deactivated_,
                        ContainersWithAvailableUpdates.GetSingleQuotedCommaSeparatedStrings()),
                    Resources
                        .LicenseDeactivationImplicitFileBasedStrategy_OnNavigatedTo_License_Update_s__available,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation,
                    MessageBoxResult.OK);
            }

            showPendingUpdatesInfoToUser = false;
        }

        /// <summary>
        /// Gate for each wizard page change, where returning false cancels it. When remote work is
        /// needed, the method starts the work with navigateToNextView and returns false. The work's
        /// completion executes that command, and this method runs again with the data now in place.
        /// </summary>
        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext,
            ICommand navigateToNextView)
        {
            try
            {
                // Container checks run only when moving forward from the container page to the
                // licenses page, as told by the current journal entry.
                if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView")
                {
                    if (navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString ==
                        "LicenseDeactivationChooseTargetContainerView")
                    {
                        var checkedContainers = CheckedContainers;
                        // Navigation with no checked container is refused.
                        if (checkedContainers.Count == 0)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_No_CmContainer_selected_for_deactivation_,
                                Resources.LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_No_CmContainer_Selected,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }

                        // check whether firmware update needed
                        var firmwareUpdateRequired = false;
                        // Stops at the first checked container that needs a firmware update. One
                        // such container blocks the whole step.
                        foreach (var container in checkedContainers)
                        {
                            if (!container.FirmwareUpdateRequired)
                            {
                                continue;
                            }

                            firmwareUpdateRequired = true;
                            break;
                        }

                        if (firmwareUpdateRequired)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_At_least_one_selected_target_CmContainer_needs_a_firmware_update_before_you_can_deactivate_licenses_,
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_Firmware_Update_Required,
                                MessageBoxButton.OK,
                                MessageBoxImage.Hand);
                            return false;
                        }

                        // Containers already cached are not queried again, which keeps their
                        // earlier ticket lists.
                        var containersToQuery = new List<ContainerViewModel>();
                        foreach (var container in checkedContainers)
                        {
                            if (!lanContainerInfos.ContainsKey(container.Serial))
                            {
                                containersToQuery.Add(container);
                            }
                        }

                        // The first pass cancels navigation and fetches tickets. The repeated pass
                        // finds every checked serial cached, skips this block and returns true.
                        if (containersToQuery.Count > 0)
                        {
                            CollectTicketsForContainers(containersToQuery, navigateToNextView);
                            return false;
                        }

                        // Every checked container is cached, so the list is rebuilt synchronously
                        // before the page opens.
                        UpdateInnerTicketsCollection();
                    }
                }
                else if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView")
                {
                    // Before deactivation, entering the finish page validates the selection and
                    // starts the deactivation. After it, entering the page is held back until the
                    // tickets have been refreshed once.
                    if (!Finished)
                    {
                        var checkedTickets = CheckedTickets;
                        // At least one ticket is required.
                        if (checkedTickets.Count < 1)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_deactivated_,
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_No_License_Selected,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }

                        // The upper bound comes from application settings. With a limit of 50, a
                        // selection of 51 tickets is refused.
                        if (checkedTickets.Count > SessionManager.ApplicationSettings.LicenseAdministrationMaxCount)
                        {
                            UserInteraction.ShowMessageBox(
                                string.Format(
                                    Resources
                                        .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_deactivated_in_one_step_is_limited_to__0__,
                                    SessionManager.ApplicationSettings.LicenseAdministrationMaxCount),
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_Can_Not_Deactivate_All_Licenses,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }

                        var msg = string.Format(
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_Do_you_really_want_to_deactivate__0__license_s___,
                            checkedTickets.Count);
                        var additionalMsg = Resources
                            .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_This_may_take_some_minutes_;
                        // Larger selections replace the generic duration hint with a formatted
                        // estimate in minutes.
                        if (checkedTickets.Count > SessionManager.ApplicationSettings.EstimatedUpdateDurationSetSize)
                        {
                            var estimatedMinutes = InnerTicketsCollection.Count /
                                                   SessionManager.ApplicationSettings.EstimatedDeactivationDurationSetSize *
                                                   SessionManager.ApplicationSettings.EstimatedDeactivationDurationMinutesPerSet;
                            additionalMsg = string.Format(
                                Resources
                                    .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_,
                                estimatedMinutes);
                        }

                        // Any answer other than Yes, including closing the box, cancels
                        // navigation.
                        if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(msg + additionalMsg,
                            Resources
                                .LicenseDeactivationImplicitFileBasedStrategy_ConfirmNavigationRequest_Deactivate_licenses_,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question))
                        {
                            return false;
                        }

                        // Starts the background chain and cancels this navigation.
                        // SendReceiptsCompleted or the all-failed path sets Finished and executes
                        // navigateToNextView, so the next pass takes the finished branch.
                        PerformLicenseDeactivation(navigateToNextView);
                        return false;
                    }
                    else
                    {
                        if (!TicketsRefreshedAfterDeactivation)
                        {
                            // Defers navigation to RefreshTicketsForLicenseDeactivation with the
                            // same command, until TicketsRefreshedAfterDeactivation reports true.
                            RefreshTicketsForLicenseDeactivation(navigateToNextView);
                            return false;
                        }
                    }
                }

                // Any other target page, or a pass that needs no more work, is allowed.
                return true;
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "ConfirmNavigationRequest");
                // A logged exception cancels the navigation rather than moving on.
                return false;
            }
        }

        /// <summary>
        /// Brings the shown lists up to date when a page is entered. On the finish page, it offers
        /// to save the tickets to a file.
        /// </summary>
        protected internal override void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseTargetContainerView")
            {
                // If a refresh was just started, the rebuild is skipped. Otherwise the list is
                // rebuilt only when Reset marked it stale.
                if (!CheckRefreshContainers() && updateInnerLanContainersCollection)
                {
                    // happens if the collection was modified already while this page was not visible
                    UpdateInnerLanContainersCollection();
                }
            }
            else if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView")
            {
                // display pending updates only when the user was really able to select licenses
                showPendingUpdatesInfoToUser = true;

                // If a refresh was started, nothing more happens here. Otherwise the warning is
                // shown either by the rebuild, which sees the flag just set, or directly.
                if (!CheckRefreshContainers())
                {
                    if (updateInnerTicketsCollection)
                    {
                        // happens if the collection was modified already while this page was not visible
                        UpdateInnerTicketsCollection();
                    }
                    else
                    {
                        ShowPendingUpdatesInfoToUser();
                    }
                }
            }
            else if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView" &&
                     MessageBoxResult.Yes == UserInteraction.ShowMessageBox(
                         Resources
                             .LicenseDeactivateLicensesCompleted_MessageBoxText_SaveTicketsToFile,
                         Resources
                             .LicenseDeactivateLicensesCompleted_MessageBoxCaption_SaveTicketsToFile,
                         MessageBoxButton.YesNo, MessageBoxImage.Question,
                         MessageBoxResult.Yes))
            {
                CreateReport();
            }
        }

        /// <summary>
        /// Collects the checked tickets of checked, cached containers and hands them to
        /// DeactivateLicenses. The outcome arrives later in
        /// ImplicitFileBasedUpdateFileCreationCompleted.
        /// </summary>
        protected internal override void PerformLicenseDeactivation(ICommand executeCommandWhenFinished)
        {
            try
            {
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.",
                    "PerformLicenseDeactivation");

                // Restarted on each run, so it holds only the tickets of this deactivation.
                ProcessedTicketsCollection.Clear();

                var containersToProcess =
                    new List<Tuple<string, string,
                        List<SessionManager.Licensing.CmTicket>>>();
                // Iterates the cached containers that are still checked, and only checked
                // tickets are sent; containers without any drop out through the empty-list
                // test below.
                foreach (var key in lanContainerInfos.Keys)
                {
                    // CheckedContainers is re-evaluated for each cached key. A cached container
                    // that was unchecked later is skipped even though its tickets remain cached.
                    if (CheckedContainers.All(container => container.Serial != key))
                    {
                        continue;
                    }

                    var lanContainer = lanContainerInfos[key];
                    var ticketsToProcess = new List<SessionManager.Licensing.CmTicket>();
                    foreach (var ticket in lanContainer.Item3)
                    {
                        if (ticket.IsChecked)
                        {
                            // The view model is kept in ProcessedTicketsCollection, while the
                            // wrapped CmTicket is what gets sent.
                            ProcessedTicketsCollection.Add(ticket);
                            ticketsToProcess.Add(ticket.WrappedItem);
                        }
                    }

                    if (ticketsToProcess.Count > 0)
                    {
                        // Each entry holds the serial, the string cached with the ticket query,
                        // and that container's checked tickets.
                        containersToProcess.Add(
                            new Tuple<string, string, List<SessionManager.Licensing.CmTicket>>(key,
                                lanContainer.Item2, ticketsToProcess));
                    }
                }

                // ReSharper disable once AssignNullToNotNullAttribute
                GatewayAccess.DeactivateLicenses(containersToProcess, executeCommandWhenFinished,
                    ImplicitFileBasedUpdateFileCreationCompleted);

                // This entry is written once the call returns, not when the deactivation
                // completes.
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.",
                    "PerformLicenseDeactivation");
            }
            catch (Exception exception)
            {
                // Only Succeeded is changed, and Finished stays as it was.
                Succeeded = false;
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    "PerformLicenseDeactivation");
            }
        }

        /// <summary>
        /// Drops the cache and both lists, then refreshes the LAN containers. The stale flags and
        /// errorOccurred are left as they are.
        /// </summary>
        protected internal override void Rescan()
        {
            try
            {
                lanContainerInfos.Clear();
                innerLanContainersCollection.Clear();
                InnerTicketsCollection.Clear();

                LicenseContainers.Instance.Refresh(SessionManager.Licensing.CmContainerLocation.Lan, false);
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "Rescan");
            }
        }

        /// <summary>
        /// Marks both lists stale for the next OnNavigatedTo. It clears the container list and the
        /// cache and clears errorOccurred for a new run.
        /// </summary>
        protected internal override void Reset()
        {
            base.Reset();
            updateInnerLanContainersCollection = true;
            updateInnerTicketsCollection = true;
            innerLanContainersCollection.Clear();
            lanContainerInfos.Clear();
            errorOccurred = false;
        }

        /// <summary>
        /// Reacts to a change in the LAN containers until the wizard has finished.
        /// </summary>
        internal override void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Finished) return;

                // On the container page, the lists are rebuilt in place. The ticket list then uses
                // the checked state of the new container view models.
                if (LicenseAdministrationScenarioViewModel.CurrentNavigationJournalEntry.Uri.OriginalString ==
                    "LicenseDeactivationChooseTargetContainerView")
                {
                    UpdateInnerLanContainersCollection();
                    UpdateInnerTicketsCollection();
                }
                else
                {
                    // On any other page, the wizard is reset rather than patched.
                    TriggerReset();
                }
            }
            catch (Exception exception)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true,
                    exception, "LicenseContainersOnPropertyChanged");
            }
        }
    }
}
