/*
 * Runs the license deactivation wizard against the local containers. It builds the list of
 * deactivatable tickets from each local container's accessible license entries and notes which
 * containers have pending updates. ConfirmNavigationRequest guards the move to the finish view. It
 * checks the selection, asks for confirmation, starts the deactivation through GatewayAccess and
 * blocks navigation. The completion callback records the outcome, sets Finished and runs the
 * navigation command again. On that second pass the checked tickets are refreshed before
 * navigation is finally allowed. The updateInnerTicketsCollection and showPendingUpdatesInfoToUser
 * flags tie OnNavigatedTo, the rebuild and the completion callback together.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels {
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
    using torneTec.SessionManager;
    using torneTec.SessionManager.Licensing;

    using Prism.Regions;

    using myResources = torneTec.InstallationManager.Licensing.Properties.Resources;

    #region LicenseDeactivationDirectStrategy
    public class LicenseDeactivationDirectStrategy : LicenseDeactivationStrategy {
        /// <summary>
        /// Reading Tickets here creates the base class's lazy view, so from construction on the
        /// user-facing list is grouped by container, matching the grouping the base constructor
        /// gives CheckedTickets.
        /// </summary>
        public LicenseDeactivationDirectStrategy() => this.Tickets.GroupDescriptions.Add(new PropertyGroupDescription("CurrentContainer"));

        /// <summary>
        /// The finish title follows Succeeded, which the completion callback sets false on a failed
        /// call or when any container is blacklisted.
        /// </summary>
        public override string DisplayNameFinish => this.Succeeded ? myResources.LicenseDeactivationViewModel_DisplayNameFinish_License_Deactivation_Completed : myResources.LicenseDeactivationViewModel_DisplayNameFinish_License_Deactivation_Failed;

        private List<uint> HiddenProductCodes => Licenses.HiddenProductCodes;

        /// <summary>
        /// Completion callback handed to GatewayAccess.DeactivateLicenses. args.Result must be an
        /// object array whose elements 1 to 3 are the processed entries, the CallResult and the
        /// command to run afterwards; element 0 is not read. A bad cast or short array ends in the
        /// catch. There it is only logged, so Finished stays false and the command never runs.
        /// </summary>
        private void DeactivateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args) {
            try {
                object[] result = (object[])args.Result;
                List<CmLicenseEntry> entries = (List<CmLicenseEntry>)result[1];
                CallResult callResult = (CallResult)result[2];
                ICommand executeCommandWhenFinished = (ICommand)result[3];

                // A null CallResult counts as a failure, the same as any non-Success type.
                bool successful = callResult?.Type == CallResultType.Success;
                if (!successful) {
                    this.Result = CallResult.GenerateMessageString(callResult, myResources.LicenseDeactivationDirectStrategy_DeactivateLicensesCompleted_An_error_occurred_during_license_update_, false);

                    // As some licenses could be deactivated, the local tickets must be refreshed as soon as possible.
                    this.updateInnerTicketsCollection = true;
                } else {
                    this.Result = myResources.LicenseDeactivationCompleted_Successfully;
                }

                // Blacklisted containers are collected whether or not the call succeeded, so a
                // successful call can still end as a failure below.
                List<string> bannedSerialNumbers = new List<string>();
                foreach (CmLicenseEntry entry in entries) {
                    if (entry.Container.IsBlacklisted) {
                        SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"CmContainer '{entry.Container.SerialNumber}' has a FirmAccessCounter 0.", nameof(this.DeactivateLicensesCompleted));
                        bannedSerialNumbers.Add(entry.Container.SerialNumber);
                    }
                }

                // Any banned container overrides success. The same text is shown in a message box
                // and appended to Result, directly after the success or error text with no
                // separator.
                if (bannedSerialNumbers.Count > 0) {
                    successful = false;
                    UserInteraction.ShowMessageBox(
                            string.Format(
                                myResources.ContainersInvalidPleaseContactdSPACESupport,
                                bannedSerialNumbers.GetSingleQuotedCommaSeparatedStrings()),
                            myResources.InvalidCmContainer,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand,
                            MessageBoxResult.OK);
                    this.Result += string.Format(
                        myResources.ContainersInvalidPleaseContactdSPACESupport,
                        bannedSerialNumbers.GetSingleQuotedCommaSeparatedStrings());
                }
                // Succeeded is only set here, after the blacklist check, so the finish title
                // reflects both outcomes.
                this.Succeeded = successful;

                // Finished must be true before the command runs. The re-entered
                // ConfirmNavigationRequest then takes the ticket-refresh branch instead of
                // starting another deactivation, and LicenseContainersOnPropertyChanged stops
                // rebuilding or resetting.
                this.Finished = true;

                LicenseContainers.Instance.Refresh(CmContainerLocation.All, false);

                // notify completion of license deactivation
                this.OnPropertyChanged(string.Empty);
                // Re-executes navigation; this is how the wizard moves on after the asynchronous
                // work, since ConfirmNavigationRequest returned false when it started it.
                executeCommandWhenFinished.Execute(null);
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.DeactivateLicensesCompleted));
            }
        }

        /// <returns>Returns true if containers were refreshed</returns>
        private bool CheckRefreshContainers() {
            bool result = false;
            if (!LicenseContainers.Instance.LocalContainersTicketsCollected) {
                LicenseContainers.Instance.Refresh(CmContainerLocation.All, true);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the selectable tickets from all local containers. It clears the visible list,
        /// localLicenses and the pending-update list, then gathers new entries into a temporary
        /// collection and adds them in one step. Clearing the flag first means a failure partway
        /// through is not retried on the next navigation; the exception is only logged.
        /// </summary>
        private void UpdateInnerTicketsCollection() {
            try {
                this.InnerTicketsCollection.Clear();
                this.updateInnerTicketsCollection = false;
                this.localLicenses.Clear();

                this.ContainersWithAvailableUpdates.Clear();

                ObservableCollection<TicketViewModel> newTickets = new ObservableCollection<TicketViewModel>();
                foreach (CmContainer container in LicenseContainers.Instance.AllLocalContainers) {
                    foreach (CmLicenseEntry ticket in container.LicenseEntriesAccessibleOnly) {
                        // An entry is offered only if its product code is not hidden, return is
                        // allowed, it carries a ticket and that ticket applies to deactivation.
                        // The view model goes into localLicenses and its ticket into the visible
                        // list, so both stay in step.
                        if (!this.HiddenProductCodes.Contains(ticket.ProductCode) && ticket.ReturnAllowed && ticket.Ticket != null && ticket.Ticket.AppliesToDeactivation(false)) {
                            LicenseViewModel licenseViewModel = new LicenseViewModel(ticket);
                            this.localLicenses.Add(licenseViewModel);
                            newTickets.Add(licenseViewModel.Ticket);
                        }

                        // This is checked for every accessible entry, independent of the
                        // deactivation filter above. A container with two updatable entries is
                        // still listed once, because of the Contains check.
                        if (ticket.Ticket?.AppliesToUpdate( /*ignoreCanBeRetrievedFlag*/false) == true && ticket.Ticket != null && ticket.Ticket.ReturnAllowed()) {
                            if (!this.ContainersWithAvailableUpdates.Contains(container.SerialNumber)) {
                                this.ContainersWithAvailableUpdates.Add(container.SerialNumber);
                            }
                        }
                    }
                }

                this.InnerTicketsCollection.AddRange(newTickets);

                // The pending-update warning appears only when OnNavigatedTo set the flag, not on
                // rebuilds caused by later container notifications.
                if (this.showPendingUpdatesInfoToUser) {
                    this.ShowPendingUpdatesInfoToUser();
                }
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.UpdateInnerTicketsCollection));
            }
        }

        /// <summary>
        /// Shows the warning only if some container has updates, but clears the flag in every case,
        /// so it appears at most once per visit to the choose view.
        /// </summary>
        private void ShowPendingUpdatesInfoToUser() {
            if (this.ContainersWithAvailableUpdates.Count > 0) {
                _ = UserInteraction.ShowMessageBox(string.Format(myResources.LicenseDeactivationDirectStrategy_OnNavigatedTo_The_following_CmContainers_contain_licenses_which_can_be_updated___0___These_license_s__are_not_displayed_here_and_you_have_to_perform_a_License_Update_before_they_can_be_deactivated_, this.ContainersWithAvailableUpdates.GetSingleQuotedCommaSeparatedStrings()),
                    myResources.LicenseDeactivationDirectStrategy_OnNavigatedTo_License_Update_s__available,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK);
            }

            this.showPendingUpdatesInfoToUser = false;
        }

        /// <summary>
        /// Only navigation to the finish view is intercepted, in three stages. Before deactivation
        /// it validates and starts the work. After deactivation, until the tickets are refreshed,
        /// it starts that refresh. Once both are done it returns true. Any exception blocks
        /// navigation.
        /// </summary>
        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView) {
            try {
                if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView") {
                    if (!this.Finished) {
                        this.CheckedTickets.Refresh();
                        // The count is taken from the filtered view, so it counts checked tickets
                        // only.
                        ListCollectionView checkedTickets = this.CheckedTickets;

                        // no ticket selected
                        if (checkedTickets.Count < 1) {
                            _ = UserInteraction.ShowMessageBox(myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_deactivated_, myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_No_License_Selected, MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }

                        // more than max count selected
                        if (checkedTickets.Count > ApplicationSettings.LicenseAdministrationMaxCount) {
                            _ = UserInteraction.ShowMessageBox(
                                    string.Format(
                                        myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_deactivated_in_one_step_is_limited_to__0__,
                                        ApplicationSettings.LicenseAdministrationMaxCount),
                                    myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_Can_Not_Deactivate_All_Licenses,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information);

                            return false;
                        }

                        // user confirmation
                        string promptMessage = $"Do you really want to deactivate {checkedTickets.Count} license(s)? ";
                        string estimatedDurationPromptMessage = "This may take some minutes.";

                        // The estimate uses integer division and applies only above one set. For
                        // example, a set size of 10, 5 minutes per set and 25 checked tickets give
                        // 25 / 10 = 2, then 2 * 5 = 10 minutes. Exactly 10 tickets keep the
                        // generic text.
                        if (checkedTickets.Count > ApplicationSettings.EstimatedDeactivationDurationSetSize) {
                            int estimatedDurationMinutes = (checkedTickets.Count / ApplicationSettings.EstimatedDeactivationDurationSetSize) * ApplicationSettings.EstimatedDeactivationDurationMinutesPerSet;
                            estimatedDurationPromptMessage = string.Format(myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_, estimatedDurationMinutes);
                        }

                        if (MessageBoxResult.Yes
                            != UserInteraction.ShowMessageBox(
                                   promptMessage + estimatedDurationPromptMessage,
                                   myResources.LicenseDeactivationDirectStrategy_ConfirmNavigationRequest_Deactivate_licenses_,
                                   MessageBoxButton.YesNo,
                                   MessageBoxImage.Question)) {
                            return false;
                        }

                        // triggers async
                        this.PerformLicenseDeactivation(navigateToNextView);
                        return false;
                    } else if (!this.TicketsRefreshedAfterDeactivation) {
                        // The refresh's completion sets the refreshed flag and re-executes the
                        // command, so the next call reaches return true.
                        this.RefreshTicketsForLicenseDeactivation(navigateToNextView);
                        return false;
                    }
                }

                return true;
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.ConfirmNavigationRequest));
                return false;
            }
        }

        /// <summary>
        /// On the choose view the warning flag is set first. If a container refresh was just
        /// started, rebuilding is left to the container change notifications. Otherwise the list is
        /// rebuilt when flagged, or the warning is shown against the existing list.
        /// </summary>
        protected internal override void OnNavigatedTo(NavigationContext navigationContext) {
            if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView") {
                this.showPendingUpdatesInfoToUser = true;
                if (!this.CheckRefreshContainers()) {
                    if (this.updateInnerTicketsCollection) {
                        this.UpdateInnerTicketsCollection();
                    } else {
                        this.ShowPendingUpdatesInfoToUser();
                    }
                }
            } else if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView") {
                if (MessageBoxResult.Yes == UserInteraction.ShowMessageBox(
                        myResources.LicenseDeactivateLicensesCompleted_MessageBoxText_SaveTicketsToFile,
                        myResources.LicenseDeactivateLicensesCompleted_MessageBoxCaption_SaveTicketsToFile,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question,
                        MessageBoxResult.Yes)) {
                    // The report covers the tickets still checked in CheckedTickets, which are the
                    // ones sent for deactivation.
                    this.CreateReport();
                }
            }
        }

        /// <summary>
        /// Collects the checked tickets from localLicenses, keeping the ticket view model for the
        /// result overview and the wrapped entry for the gateway call in the same order. An
        /// exception marks the run as failed but leaves Finished false, so the user can try again.
        /// </summary>
        protected internal override void PerformLicenseDeactivation(ICommand executeCommandWhenFinished) {
            try {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", $"{nameof(this.PerformLicenseDeactivation)}");

                this.ProcessedTicketsCollection.Clear();

                List<CmLicenseEntry> licenseEntries = new List<CmLicenseEntry>();
                foreach (LicenseViewModel licenseViewModel in this.localLicenses) {
                    if (licenseViewModel.Ticket.IsChecked) {
                        this.ProcessedTicketsCollection.Add(licenseViewModel.Ticket);
                        licenseEntries.Add(licenseViewModel.WrappedItem);
                    }
                }

                // triggers async activity
                GatewayAccess.DeactivateLicenses(licenseEntries, executeCommandWhenFinished, this.DeactivateLicensesCompleted);

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", $"{nameof(this.PerformLicenseDeactivation)}");
            } catch (Exception e) {
                this.Succeeded = false;
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.PerformLicenseDeactivation));
            }
        }

        /// <summary>
        /// Triggers an asynchronous detection of license containers; all available licenses will be shown again.
        /// </summary>
        protected internal override void Rescan() {
            try {
                // The list is emptied at once. It is filled again when the container refresh
                // raises property changes handled by LicenseContainersOnPropertyChanged.
                this.InnerTicketsCollection.Clear();
                LicenseContainers.Instance.Refresh(CmContainerLocation.All, true);
            } catch (Exception e) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.Rescan));
            }
        }

        protected internal override void Reset() {
            // The base reset clears the shared state. Raising the flag then makes the next visit
            // to the choose view rebuild the list, since localLicenses is only cleared during a
            // rebuild.
            base.Reset();
            this.updateInnerTicketsCollection = true;
        }

        /// <summary>
        /// Ignored once Finished is set, so the container refresh after deactivation does not
        /// replace the result list. When the tickets are not yet collected, the whole wizard is
        /// reset instead of showing a partial list.
        /// </summary>
        internal override void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                if (!this.Finished) {
                    if (LicenseContainers.Instance.LocalContainersTicketsCollected) {
                        this.UpdateInnerTicketsCollection();
                    } else {
                        this.TriggerReset();
                    }
                }
            } catch (Exception ex) {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.LicenseContainersOnPropertyChanged));
            }
        }
        #region member

        /// <summary>
        /// Kept alongside InnerTicketsCollection by UpdateInnerTicketsCollection;
        /// PerformLicenseDeactivation reads each entry's IsChecked from here to find the entries to
        /// send.
        /// </summary>
        private readonly List<LicenseViewModel> localLicenses = new List<LicenseViewModel>();

        /// <summary>
        /// Set when the list may be stale (after a failed deactivation or a reset) and consumed by
        /// OnNavigatedTo.
        /// </summary>
        private bool updateInnerTicketsCollection;

        /// <summary>
        /// Set on each visit to the choose view and cleared after the pending-update check.
        /// </summary>
        private bool showPendingUpdatesInfoToUser;
        #endregion member
    }
    #endregion LicenseDeactivationDirectStrategy
}
