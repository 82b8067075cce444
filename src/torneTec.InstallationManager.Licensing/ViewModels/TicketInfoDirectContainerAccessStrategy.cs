/*
 * Lists the license tickets held in the local CmContainers, which are the dongles and Act
 * containers from the LicenseContainers singleton, and adds a status hint to tickets whose
 * confirmation is still outstanding. Navigating to "TicketInfoView" either starts a container
 * refresh or, once containers are collected and the fetch flag is set, asks the gateway for each
 * container's tickets. GetTicketsForContainersCompleted receives those results, warns the user
 * about containers that failed, and passes the tickets of the successful calls to
 * UpdateInnerTicketsCollection. That method rebuilds InnerTicketCollection. A change event on the
 * container collection clears the list, sets the fetch flag again and, in direct-container-access
 * mode, fetches at once or resets the scenario.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Regions;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Environment = System.Environment;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    ///     This ViewMode loads ticket information from attached CmContainers.
    /// </summary>
    public class TicketInfoDirectContainerAccessStrategy : TicketInfoStrategy
    {
        /// <summary>
        /// Starts true so the first navigation fetches tickets. The container change handler sets
        /// it true again, and only a completed fetch with at least one successful call sets it
        /// false. OnNavigatedTo reads it to avoid asking the gateway again when the list is already
        /// current.
        /// </summary>
        private bool getTicketsFromGateway = true;

        /// <summary>
        ///     Constructor.
        ///     Subscribe to the License Containers collection property changed.
        /// </summary>
        public TicketInfoDirectContainerAccessStrategy()
        {
            // Any change on the container collection, including one caused by Rescan or
            // CheckRefreshContainers, clears the ticket list and may start a new gateway fetch.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersOnPropertyChanged;
        }

        /// <summary>
        ///     The description of the ticket data origin in the subclasses (ViewModels).
        /// </summary>
        public override string Description => Resources.TicketInfoDirectContainerAccessStrategy_Description;

        /// <summary>
        ///     Gets all containers from LicenseContainers class.
        /// </summary>
        private List<CmContainer> LocalContainers
        {
            get
            {
                // Each read builds a new list from the singleton's current collections, dongles
                // first and then Act containers, so callers always see the containers as they are
                // at that moment.
                List<CmContainer> containers = new List<CmContainer>();

                containers.AddRange(LicenseContainers.Instance.LocalTornetecDongles);
                containers.AddRange(LicenseContainers.Instance.LocalTornetecAct);
                return containers;
            }
        }

        /// <summary>
        ///     Check if an refresh of the container collection is necessary.
        /// </summary>
        /// <returns>True, if a refresh is necessary, false otherwise.</returns>
        private bool CheckRefreshContainers()
        {
            bool containersRefreshed = false;
            // Returns true only when a refresh was started here because local containers had not
            // been collected yet. OnNavigatedTo then clears the list instead of fetching.
            if (!LicenseContainers.Instance.LocalContainersCollected)
            {
                // refresh registered CmContainers.
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
                containersRefreshed = true;
            }
            return containersRefreshed;
        }

        /// <summary>
        ///     Gets the CmTickets of all local CmContainers via the gateway.
        /// </summary>
        private void GetTicketsFromGateway()
        {
            try
            {
                // Each container is wrapped in a ContainerViewModel. The gateway fills these, and
                // GetTicketsForContainersCompleted later reads their AssociatedTickets.
                List<ContainerViewModel> containerViewModels = new List<ContainerViewModel>();
                foreach (CmContainer cmContainer in LocalContainers)
                {
                    containerViewModels.Add(new ContainerViewModel(cmContainer));
                }

                // Gets the CmTickets of the local CmContainers.
                GatewayAccess.GetTicketsForContainers(containerViewModels, null, GetTicketsForContainersCompleted);
            }
            catch (Exception e)
            {
                // The fetch flag is left unchanged here, so a failure in this method means the
                // next navigation tries again.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(GetTicketsFromGateway));
            }
        }

        /// <summary>
        ///     Update the internal collection of license ticket entries.
        /// </summary>
        /// <param name="receivedTickets">The received CmTickets.</param>
        private void UpdateInnerTicketsCollection(List<CmTicket> receivedTickets)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(UpdateInnerTicketsCollection));

                // The list is cleared first, and the new items are added only after all of them
                // are built. If an exception occurs midway, the list stays empty rather than
                // holding part of the result.
                InnerTicketCollection.Clear();
                var tempTicketVMs = new ObservableCollection<TicketViewModel>();

                // get licenses from CmContainers.
                var cmLicenseEntries = new List<CmLicenseEntry>();
                // These are the ticket IDs of the license entries across all local containers. The
                // loop below uses them to tell whether a ticket's license is currently present in
                // a container.
                cmLicenseEntries.AddRange(CmContainer.GetLicenseEntries(LocalContainers));
                var licenseEntryTicketIds = new List<string>();
                foreach (var cmLicenseEntry in cmLicenseEntries)
                {
                    licenseEntryTicketIds.Add(cmLicenseEntry.TicketId);
                }

                // iterate through every ticket
                foreach (CmTicket cmTicket in receivedTickets)
                {
                    // create ticket viewmodel
                    TicketViewModel ticketVM = new TicketViewModel(cmTicket);
                    // Every received ticket is shown. CustomInfo is set only when the confirmation
                    // state is NotFound. The update check runs first, so a ticket that also counts
                    // as an activation gets the update message.
                    tempTicketVMs.Add(ticketVM);
                    // check if the ticket has a license entry in a container.
                    bool ticketHasLicenseEntry = licenseEntryTicketIds.Contains(cmTicket.Identification);
                    // for update tickets and unapplied activation license.
                    if (cmTicket.GetConfirmationState() == ConfirmationState.NotFound)
                    {
                        // check if it is an allowed update.
                        if (cmTicket.AppliesToUpdate(true))
                        {
                            // Update tickets get the "delivered but not applied" text whether or
                            // not a license entry exists.
                            ticketVM.CustomInfo =
                                Resources.TicketInfoViewModelUpdateFileDeliveredButNotAppliedToContainer;
                        }
                        // check if it is an unapplied activation.
                        else if (cmTicket.AppliesToActivation(true) || cmTicket.AppliesToReactivation(true))
                        {
                            // For an activation or reactivation, a present license entry means the
                            // license arrived but was not confirmed. A missing entry means the
                            // update was never applied.
                            if (ticketHasLicenseEntry)
                            {
                                ticketVM.CustomInfo =
                                    Resources.TicketInfoViewModelMissingLicenseConfirmation;
                            }
                            else
                            {
                                ticketVM.CustomInfo =
                                    Resources.TicketInfoViewModelUpdateFileDeliveredButNotAppliedToContainer;
                            }
                        }
                        // check if it is an unapplied deactivation.
                        else if (cmTicket.AppliesToDeactivation(true))
                        {
                            // For a deactivation the meaning is reversed. A license entry that is
                            // still present means the deactivation was not applied, and a missing
                            // entry means it was applied but not confirmed.
                            if (ticketHasLicenseEntry)
                            {
                                ticketVM.CustomInfo =
                                    Resources.TicketInfoViewModelUpdateFileDeliveredButNotAppliedToContainer;
                            }
                            else
                            {
                                ticketVM.CustomInfo =
                                    Resources.TicketInfoViewModelMissingLicenseConfirmation;
                            }
                        }
                    }
                }

                // replace the values by the new values.
                InnerTicketCollection.AddRange(tempTicketVMs);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(UpdateInnerTicketsCollection));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true,
                    exception, nameof(UpdateInnerTicketsCollection));
            }
        }

        /// <summary>
        ///     Check for changes in the container list..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The flag is set before the mode check, so even outside direct-access mode the
                // next navigation fetches fresh tickets.
                getTicketsFromGateway = true;
                InnerTicketCollection.Clear();
                var currentLicenseAdministrationSzenario =
                    LicenseAdministrationViewModel.GetCurrentLicenseAdministrationSzenario();
                // The handler acts only when the current scenario is a TicketInfoStartupViewModel
                // in DirectContainerAccess mode. Otherwise it just clears the list and sets the
                // flag.
                if (currentLicenseAdministrationSzenario is TicketInfoStartupViewModel ticketInfoStartupViewModel
                    && ticketInfoStartupViewModel.TicketIdInputMode ==
                    TicketIdInputMode.DirectContainerAccess)
                {
                    if (LicenseContainers.Instance.LocalContainersCollected)
                    {
                        // retrieve tickets from cmContainers.
                        GetTicketsFromGateway();
                    }
                    else
                    {
                        // If the containers are not yet collected there is nothing to query, so
                        // the whole scenario is reset.
                        currentLicenseAdministrationSzenario.Reset();
                    }
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception,
                    nameof(LicenseContainersOnPropertyChanged));
            }
        }

        /// <summary>
        ///     The event handler for GetTicketsForContainers.
        /// </summary>
        /// <param name="sender">The calling background worker.</param>
        /// <param name="args">Results from the background worker call.</param>
        private void GetTicketsForContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Element 1 of the result array holds one tuple per container: the container view
                // model, a string that is not used here, and the call result. Reading Result when
                // the worker failed throws, and the catch block below logs that.
                object[] arguments = (object[])args.Result;
                List<Tuple<ContainerViewModel, string, CallResult>> getTicketsForContainerInfo =
                    (List<Tuple<ContainerViewModel, string, CallResult>>)arguments[1];

                List<string> failedContainerSerials = new List<string>();
                bool hasSuccessCalls = false;
                // The results are split into failed and successful calls. For example, with three
                // containers and one failure, the message lists one serial, and the tickets of the
                // other two containers are displayed.
                foreach (var getTicketsForContainer in getTicketsForContainerInfo)
                {
                    if (getTicketsForContainer.Item3.Type != CallResultType.Success)
                    {
                        failedContainerSerials.Add(getTicketsForContainer.Item1.Serial);
                    }
                    else
                    {
                        hasSuccessCalls = true;
                    }
                }
                // If every call fails, only the message is shown. The list is not rebuilt and the
                // flag stays true, so the next navigation retries.
                if (failedContainerSerials.Count > 0)
                {
                    string failedMessage = string.Format(Resources.GetTicketsForContainersCompleted_Failed_to_get_license_information_for_the_following_CmContainer, failedContainerSerials.GetSingleQuotedCommaSeparatedStrings());
                    failedMessage += Environment.NewLine + "For these CmContainers the displayed license information may not be correct.";
                    UserInteraction.ShowMessageBox(failedMessage,
                         Resources.Error_occurred, MessageBoxButton.OK, MessageBoxImage.Error,
                         MessageBoxResult.OK);
                }
                if (hasSuccessCalls)
                {
                    List<CmTicket> receivedTickets = new List<CmTicket>();
                    foreach(var getTicketsForContainer in getTicketsForContainerInfo)
                    {
                        if (getTicketsForContainer.Item3.Type == CallResultType.Success)
                            receivedTickets.AddRange(getTicketsForContainer.Item1.AssociatedTickets);
                    }
                    UpdateInnerTicketsCollection(receivedTickets);
                    // The flag is cleared only after a successful rebuild. A partial success still
                    // counts, so containers that failed are not retried on the next navigation.
                    getTicketsFromGateway = false;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(GetTicketsForContainersCompleted));
            }
        }

        /// <summary>
        ///     Queries the collections of license tickets retrieved for containers again.
        /// </summary>
        protected override void Rescan()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(Rescan));
                // The list is cleared before the refresh so that no stale tickets stay visible
                // while the containers are collected again.
                InnerTicketCollection.Clear();
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, true);
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(Rescan));
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(Rescan));
            }
        }

        /// <summary>
        ///     Called when the view was navigated to.
        /// </summary>
        /// <param name="navigationContext"></param>
        protected internal override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only navigation to the ticket info view triggers loading. Other URIs leave the list
            // and the flag as they are.
            if (navigationContext.Uri.OriginalString == "TicketInfoView")
            {
                bool containersRefreshed = CheckRefreshContainers();

                if (!containersRefreshed)
                {
                    if (getTicketsFromGateway)
                        GetTicketsFromGateway();
                }
                else
                {
                    // A container refresh was started because no containers were collected, so the
                    // list is emptied rather than filled from a gateway query.
                    InnerTicketCollection.Clear();
                }
            }
        }
    }
}
