/*
 * Performs the direct license update inside a license update wizard. The inherited ticket
 * collection is filled from the accessible license entries of all local containers, with each
 * shown ticket checked by default. A request for the finish view checks the selected count against
 * the limits, asks the user, and sends the checked entries to GatewayAccess.UpdateLicenses.
 * UpdateLicensesCompleted records the outcome, marks failure for blacklisted containers, sets
 * Finished, refreshes local containers and runs the command passed along. The
 * updateInnerTicketsCollection flag, together with the singleton's LocalContainersTicketsCollected
 * flag, decides whether entering the choose view rebuilds the list at once or waits for a
 * container refresh.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseUpdateDirectStrategy : LicenseUpdateStrategy
    {
        #region Fields

        /// <summary>
        /// Reset and a failed update set this flag, and each rebuild clears it. OnNavigatedTo
        /// rebuilds only when the flag is set and no refresh had to be started.
        /// </summary>
        private bool updateInnerTicketsCollection;
        /// <summary>
        /// Each entry's Ticket is the same object placed in InnerTicketsCollection.
        /// PerformLicenseUpdate reads the IsChecked values the user changes through this list.
        /// </summary>
        private readonly List<LicenseViewModel> localLicenses = new List<LicenseViewModel>();

        #endregion

        #region Constructor

        public LicenseUpdateDirectStrategy()
        {
            // Tickets are grouped by their CurrentContainer, so the view lists them under each
            // container.
            Tickets.GroupDescriptions.Add(new PropertyGroupDescription("CurrentContainer"));
        }

        #endregion

        #region Interface

        #region Properties

        public override string DisplayNameFinish
        {
            get
            {
                if (!Succeeded)
                {
                    return Resources.LicenseUpdateViewModel_DisplayNameFinish_Failed;
                }

                return Resources.LicenseUpdateViewModel_DisplayNameFinish_Completed;
            }
        }

        #endregion

        #endregion

        #region Private

        #region Properties

        /// <summary>
        /// Product codes listed here are skipped in UpdateInnerTicketsCollection.
        /// </summary>
        private List<uint> HiddenProductCodes
        {
            get { return Licenses.HiddenProductCodes; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Expects an object[] holding the entries at [1], the CallResult at [2] and the follow-up
        /// command at [3]; [0] is not read here. The casts are direct, so a result of another shape
        /// throws into the catch. In that case Finished is not set and the command does not run.
        /// </summary>
        private void UpdateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var tuple = (object[])args.Result;
                var cmLicenseEntries = (List<CmLicenseEntry>)tuple[1];
                var result = (CallResult)tuple[2];
                var executeWhenFinished = (ICommand)tuple[3];
                
                var succeeded = result != null && result.Type == CallResultType.Success;
                if (!succeeded)
                {
                    Result = CallResult.GenerateMessageString(result,
                        Resources.LicenseUpdateDirectStrategy_UpdateLicensesCompleted_An_error_occurred_during_license_update_,
                        false);

                    // After a failed update the ticket list is rebuilt the next time the choose
                    // view is entered.
                    updateInnerTicketsCollection = true;
                }

                // Serials are collected per entry, not per container. For example, two entries on
                // the same blacklisted container list its serial twice.
                var invalidSerialNumbers = new List<string>();
                foreach (var cmLicenseEntry in cmLicenseEntries)
                {
                    if (cmLicenseEntry.Container.IsBlacklisted)
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "CmContainer '" + cmLicenseEntry.Container.SerialNumber + "' has a FirmAccessCounter 0.", "UpdateLicensesCompleted");
                        invalidSerialNumbers.Add(cmLicenseEntry.Container.SerialNumber);
                    }
                }

                // Any blacklisted container turns the outcome into a failure, even when the
                // CallResult reported success. The text is shown in a message box and also
                // appended to Result.
                if (invalidSerialNumbers.Count > 0)
                {
                    succeeded = false;
                    UserInteraction.ShowMessageBox(String.Format(Resources.ContainersInvalidPleaseContactdSPACESupport,
                                                   invalidSerialNumbers.GetSingleQuotedCommaSeparatedStrings()), Resources.InvalidCmContainer, 
                                                   MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);

                    Result += String.Format(Resources.ContainersInvalidPleaseContactdSPACESupport, invalidSerialNumbers.GetSingleQuotedCommaSeparatedStrings());
                }

                // Finished is set before the local refresh. LicenseContainersOnPropertyChanged
                // then ignores any change it raises, and the processed tickets stay as shown.
                Succeeded = succeeded;
                Finished = true;

                // update state of all local containers after performing license update
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local);

                OnPropertyChanged(string.Empty);

                // The command runs last, once the state is complete. A navigation it starts
                // reaches the Finished branch of ConfirmNavigationRequest.
                executeWhenFinished.Execute(null);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "UpdateLicensesCompleted");
            }
        }

        /// <summary>
        /// A forced local refresh starts only when tickets have not been collected yet, and in that
        /// case the method returns true. The caller then skips its own rebuild and leaves it to
        /// LicenseContainersOnPropertyChanged.
        /// </summary>
        private bool CheckRefreshContainers()
        {
            var refreshStarted = false;

            if (!LicenseContainers.Instance.LocalContainersTicketsCollected)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, true);
                refreshStarted = true;
            }

            return refreshStarted;
        }

        private void UpdateInnerTicketsCollection()
        {
            try
            {
                this.InnerTicketsCollection.Clear();
                // The flag is cleared before the loop, so an exception during the rebuild still
                // leaves it cleared.
                updateInnerTicketsCollection = false;

                this.localLicenses.Clear();

                ObservableCollection<TicketViewModel> ticketList = new ObservableCollection<TicketViewModel>();
                foreach (var container in LicenseContainers.Instance.AllLocalContainers)
                {
                    foreach (var cmLicenseEntry in container.LicenseEntriesAccessibleOnly)
                    {
                        // An entry is shown only if its product code is not hidden, it is not a
                        // module item, it has a ticket, and that ticket applies to an update.
                        var productCodeHidden = this.HiddenProductCodes.Contains(cmLicenseEntry.ProductCode);
                        if (!productCodeHidden && !cmLicenseEntry.IsModuleItem && 
                            cmLicenseEntry.Ticket != null && cmLicenseEntry.Ticket.AppliesToUpdate(false))
                        {
                            // add all licenses to local collection
                            LicenseViewModel license = new LicenseViewModel(cmLicenseEntry);
                            this.localLicenses.Add(license);

                            // Every listed ticket starts checked, so by default all shown licenses
                            // are selected for update.
                            license.Ticket.IsChecked = true;
                            ticketList.Add(license.Ticket);
                        }
                    }
                }

                InnerTicketsCollection.AddRange(ticketList);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "UpdateInnerTicketsCollection");
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returning true allows the navigation. Only a request for "LicenseUpdateFinishView" is
        /// checked. Before the update, the method validates, asks the user, starts the update and
        /// vetoes. After the update, the first request triggers a ticket refresh and vetoes, and a
        /// later one passes once TicketsRefreshedAfterUpdate is set. Any exception vetoes.
        /// </summary>
        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView)
        {
            try
            {
                if (navigationContext.Uri.OriginalString == "LicenseUpdateFinishView")
                {
                    if (!Finished)
                    {
                        // The view is refreshed before Count is read, so the count reflects its
                        // current state.
                        this.CheckedTickets.Refresh();
                        var checkedTicketsList = this.CheckedTickets;

                        if (checkedTicketsList.Count < 1)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_updated_,
                                Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_No_License_Selected);

                            return false;
                        }

                        // The limit is inclusive: exactly LicenseAdministrationMaxCount checked
                        // tickets is still accepted.
                        if (checkedTicketsList.Count > ApplicationSettings.LicenseAdministrationMaxCount)
                        {
                            UserInteraction.ShowMessageBox(
                                string.Format(
                                    Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_updated_in_one_step_is_limited_to__0__,
                                    ApplicationSettings.LicenseAdministrationMaxCount),
                                Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_Can_Not_Update_All_Licenses);

                            return false;
                        }

                        var confirmUpdateMessage = string.Format(
                            Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_Do_you_really_want_to_update__0__license_s___,
                            checkedTicketsList.Count);
                        var confirmLongUpdateSubMessage = "This may take some minutes.";

                        if (checkedTicketsList.Count > ApplicationSettings.EstimatedUpdateDurationSetSize)
                        {
                            // The threshold test uses the checked count, but the estimate uses
                            // every listed ticket. With integer settings, a set size of 10, 5
                            // minutes per set and 25 listed tickets give (25/10)*5 = 10 minutes.
                            var tempEstimatedDurationMinutes =
                                (this.InnerTicketsCollection.Count/ApplicationSettings.EstimatedUpdateDurationSetSize) *
                                ApplicationSettings.EstimatedUpdateDurationMinutesPerSet;
                            confirmLongUpdateSubMessage = string.Format(
                                Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_,
                                tempEstimatedDurationMinutes);
                        }

                        var messageBoxResult = UserInteraction.ShowMessageBox(confirmUpdateMessage + confirmLongUpdateSubMessage,
                            Resources.LicenseUpdateDirectStrategy_ConfirmNavigationRequest_Update_licenses_,
                            MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (MessageBoxResult.Yes != messageBoxResult)
                        {
                            return false;
                        }

                        // The navigation is vetoed here. The wizard advances when
                        // UpdateLicensesCompleted executes navigateToNextView.
                        PerformLicenseUpdate(navigateToNextView);
                        return false;
                    }
                    else
                    {
                        if (!TicketsRefreshedAfterUpdate)
                        {
                            this.RefreshTicketsForLicenseUpdate(navigateToNextView);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "ConfirmNavigationRequest");
                return false;
            }
        }

        protected internal override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // For the choose view, either a pending container refresh or the flag decides whether
            // the list is rebuilt now.
            if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView")
            {
                // set states in local dongles and local act containers on demand
                if (!CheckRefreshContainers())
                {
                    if (updateInnerTicketsCollection)
                    {
                        UpdateInnerTicketsCollection();
                    }
                }
            }
        }

        protected internal override void PerformLicenseUpdate(ICommand executeCommandWhenFinished)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformLicenseUpdate");

                // ProcessedTicketsCollection is cleared first, then refilled with each checked
                // ticket in localLicenses order, in step with the entries sent to the gateway.
                this.ProcessedTicketsCollection.Clear();

                List<CmLicenseEntry> licenseEntries = new List<CmLicenseEntry>();
                foreach (var license in this.localLicenses)
                {
                    if (license.Ticket.IsChecked)
                    {
                        this.ProcessedTicketsCollection.Add(license.Ticket);
                        licenseEntries.Add(license.WrappedItem);
                    }
                }

                GatewayAccess.UpdateLicenses(licenseEntries, executeCommandWhenFinished,
                    UpdateLicensesCompleted);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformLicenseUpdate");
            }
            catch (Exception exception)
            {
                // A failure while starting the update sets Succeeded to false but leaves Finished
                // unset.
                Succeeded = false;

                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "PerformLicenseUpdate");
            }
        }

        protected internal override void Rescan()
        {
            try
            {
                // The list is emptied at once. The forced refresh refills it later through
                // LicenseContainersOnPropertyChanged once tickets are collected.
                this.InnerTicketsCollection.Clear();
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, true);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "Rescan");
            }
        }

        protected internal override void Reset()
        {
            base.Reset();

            this.InnerTicketsCollection.Clear();
            // Setting the flag makes the next visit to the choose view rebuild the ticket list.
            this.updateInnerTicketsCollection = true;
        }

        internal override void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // While the update is not finished, collected tickets rebuild the list at once.
                // Otherwise TriggerReset is called.
                if (!Finished)
                {
                    if (LicenseContainers.Instance.LocalContainersTicketsCollected)
                    {
                        UpdateInnerTicketsCollection();
                    }
                    else
                    {
                        this.TriggerReset();
                    }
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "LicenseContainersOnPropertyChanged");
            }
        }

        #endregion

        #endregion
    }
}
