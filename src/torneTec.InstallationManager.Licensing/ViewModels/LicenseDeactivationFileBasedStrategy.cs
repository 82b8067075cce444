/*
 * Drives the file-based license deactivation wizard: the user picks a context file, its licenses
 * are read from that file, and a chosen subset is turned into an update file written to disk.
 * ContextFilePath marks the ticket list as stale, and OnNavigatedTo then calls ScanContextFile,
 * whose asynchronous result lands in GetTicketsForContextCompleted and fills the list.
 * ConfirmNavigationRequest validates each step, asks for the update file path, and starts the
 * deactivation. It refuses navigation while that work runs. DeactivateLicensesForContextCompleted
 * writes the update file and then executes the navigation command it was handed, which re-enters
 * ConfirmNavigationRequest with Finished set.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Prism.Commands;
using Prism.Regions;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseDeactivationFileBasedStrategy : LicenseDeactivationStrategy
    {
        private string contextFilePath;
        private string updateFilePath;
        /// <summary>
        /// True when the context file path has changed and the ticket list no longer matches it.
        /// Only a complete scan clears it, so OnNavigatedTo knows whether to rescan.
        /// </summary>
        private bool collectTicketsForContext;
        /// <summary>
        /// Deactivatable tickets from the last complete scan. UpdateInnerTicketsCollection copies
        /// them into the base class's InnerTicketsCollection.
        /// </summary>
        private readonly List<TicketViewModel> contextFileTickets = new List<TicketViewModel>();


        public LicenseDeactivationFileBasedStrategy()
        {
            BrowseContextFileCommand = new DelegateCommand(BrowseContextFile);
            RescanFileCommand = new DelegateCommand(ScanContextFile);
            // Typed paths go through the ContextFilePath setter, so they mark the list for
            // rescanning just as browsing does.
            EnterContextFilePathCommand = new DelegateCommand<string>((param) => ContextFilePath = param);
        }


        public string DisplayNameChooseTargetContainer => "Select Context File";


        public string LongDescriptionChooseTargetContainer => Properties.Resources.LicenseDeactivationFileBasedStrategy_LongDescriptionChooseTargetContainer_Select_a_context_file__WibuCmRaC__of_the_CmContainer_from_which_to_deactivate_licenses__You_can_create_context_files_with_the_Wibu_Systems_tool_CodeMeter_Control_Center_on_the_computer_with_the_CmContainer_;


        /// <summary>
        /// Read again after the deactivation callback raises a change notification for all
        /// properties.
        /// </summary>
        public override string DisplayNameFinish => Succeeded ? Properties.Resources.DisplayNameFinish_Update_File_Generation_Completed : Properties.Resources.Failed_to_Generate_Update_File;


        public string ContextFilePath
        {
            get => contextFilePath;
            set
            {
                // Assigning the same path again does not set collectTicketsForContext, so
                // re-entering an unchanged path triggers no rescan on navigation;
                // RescanFileCommand covers that case.
                if (contextFilePath != value)
                {
                    contextFilePath = value;
                    collectTicketsForContext = true;
                    OnPropertyChanged(nameof(ContextFilePath));
                }
            }
        }


        public System.Windows.Input.ICommand BrowseContextFileCommand { get; }


        public System.Windows.Input.ICommand RescanFileCommand { get; }


        public System.Windows.Input.ICommand EnterContextFilePathCommand { get; }


        public string UpdateFilePath
        {
            get => updateFilePath;
            set
            {
                if (updateFilePath != value)
                {
                    updateFilePath = value;
                    OnPropertyChanged(nameof(UpdateFilePath));
                }
            }
        }

        /// <summary>
        /// Has no change notification of its own. It refreshes through the all-properties
        /// notification raised when deactivation completes.
        /// </summary>
        public bool ShowFileBasedDeactivationResultOverview => Succeeded;

        public string FileBasedDeactivationResultOverviewLabel => "Resulting update file:";

        #region UpdateFile
        private void BrowseContextFile()
        {
            // A cancelled dialog leaves the current path and its scan state untouched.
            if (UserInteraction.BrowseContextFile(out string selectedFilePath))
            {
                ContextFilePath = selectedFilePath;
            }
        }

        private bool BrowseUpdateFile()
        {
            // The current context file path is passed to the dialog helper along with the out
            // parameter. UpdateFilePath changes only when the helper reports success.
            bool success = UserInteraction.BrowseUpdateFile(out string selectedFilePath, ContextFilePath);

            if (success)
            {
                UpdateFilePath = selectedFilePath;
            }

            return success;
        }

        private void ScanContextFile()
        {
            // If the file is missing or lacks the ".WibuCmRaC" ending (case-sensitive), nothing is
            // requested and no callback runs, so the ticket list keeps whatever state the caller
            // left it in.
            if (File.Exists(ContextFilePath) && ContextFilePath.EndsWith(".WibuCmRaC"))
            {
                // The file's full text is sent, and the result arrives later in
                // GetTicketsForContextCompleted.
                GatewayAccess.GetTicketsForContext(File.ReadAllText(contextFilePath), GetTicketsForContextCompleted);
            }
        }
        #endregion

        #region Deactivation
        /// <summary>
        /// Handles the deactivation result: a three-element array holding the call result, the
        /// generated update text and the command to run when done.
        /// </summary>
        private void DeactivateLicensesForContextCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] result = (object[])args.Result;
                CallResult deactivationResult = (CallResult)result[0];
                string createdUpdate = (string)result[1];
                System.Windows.Input.ICommand executeCommandWhenFinished = (System.Windows.Input.ICommand)result[2];

                // All three conditions must hold. A successful call that returns an empty update
                // still counts as a failure, and no file is written.
                bool success = (deactivationResult != null) && (deactivationResult.Type == CallResultType.Success) && (!string.IsNullOrEmpty(createdUpdate));
                if (success)
                {
                    // Writes to the path chosen and probed in ConfirmNavigationRequest, replacing
                    // any existing content.
                    File.WriteAllText(UpdateFilePath, createdUpdate);
                }

                Result = success ?
                    Properties.Resources.LicenseDeactivationViewModel_DeactivateLicensesForContextCompleted + " " + Properties.Resources.LicenseDeactivationCompleted_Successfully :
                    CallResult.GenerateMessageString(deactivationResult, Properties.Resources.Failed_to_Generate_Update_File);
                Succeeded = success;

                Finished = true;

                // An empty property name tells bindings that every property changed. This
                // refreshes DisplayNameFinish, Result and ShowFileBasedDeactivationResultOverview
                // together.
                OnPropertyChanged(string.Empty);

                // Running the command retries the navigation. ConfirmNavigationRequest now sees
                // Finished as true and moves on to refreshing tickets. If anything above throws,
                // this line is skipped and the wizard stays on its page.
                executeCommandWhenFinished.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(DeactivateLicensesForContextCompleted));
            }
        }

        /// <summary>
        /// Handles the scan result: an array of exactly six elements with call result, tickets,
        /// firm code, container serial and a state-mismatch flag.
        /// </summary>
        private void GetTicketsForContextCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Clearing first means a failed scan, or a result of another shape, leaves no
                // stale tickets or update hints behind.
                contextFileTickets.Clear();
                ContainersWithAvailableUpdates.Clear();

                if (args.Result is object[] result && result.Length == 6)
                {
                    CallResult callResult = (CallResult)result[0];
                    List<CmTicket> tickets = (List<CmTicket>)result[1];
                    uint firmCode = (uint)result[2];
                    string containerSn = (string)result[3];
                    bool doesNotMatchCurrentState = (bool)result[5];

                    if (callResult.Type != CallResultType.Success)
                    {
                        UserInteraction.ShowMessageToUser(true, callResult, MessageBoxButton.OK, Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_An_error_occurred_while_trying_to_get_information_for_your_WibuCmRaC_file_);
                        // These early returns skip UpdateInnerTicketsCollection and the Tickets
                        // notification, and they leave collectTicketsForContext set, so the next
                        // visit to the license page scans again.
                        return;
                    }

                    if (doesNotMatchCurrentState)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_The_WibuCmRaC_file_does_not_represent_the_current_state_of_the_underlying_CmContainer___0___, containerSn), Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_Wrong_WibuCmRaC_file);
                        return;
                    }

                    if (firmCode != Constants.FirmCode)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_The_WibuCmRaC_file_is_based_on_a_FirmCode___0____The_expected_Firmcode_is___1___, firmCode, Constants.FirmCode), Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_Wrong_WibuCmRaC_file);
                        return;
                    }

                    // No return here. An empty file still counts as a complete scan and leaves an
                    // empty list.
                    if (tickets.Count == 0)
                    {
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_No_licenses_found_in_the_WibuCmRaC_file_, Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_No_licenses);
                    }

                    List<TicketViewModel> ticketsToDeactivate = new List<TicketViewModel>();
                    foreach (CmTicket ticket in tickets)
                    {
                        // The deactivation check comes first. A ticket that fits neither branch is
                        // dropped. One that is updatable and returnable only adds its container
                        // serial to the update hint, not a row to the list.
                        if (ticket.AppliesToDeactivation())
                        {
                            ticketsToDeactivate.Add(new TicketViewModel(ticket));
                        }
                        else if (ticket.AppliesToUpdate() && ticket.ReturnAllowed())
                        {
                            ContainersWithAvailableUpdates.Add(ticket.GetCurrentContainerSerial());
                        }
                    }

                    contextFileTickets.AddRange(ticketsToDeactivate);
                    // Cleared only on this path, after all validation passed.
                    collectTicketsForContext = false;
                    UpdateInnerTicketsCollection();

                    if (ContainersWithAvailableUpdates.Count > 0)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_The_underlying_CmContainer___0___contains_licenses_which_can_be_updated__These_license_s__are_not_displayed_here_and_you_have_to_perform_a_License_Update_before_they_can_be_deactivated_, ContainersWithAvailableUpdates.GetSingleQuotedCommaSeparatedStrings()), Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_License_Update_s__available, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    }
                }

                OnPropertyChanged(nameof(Tickets));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(GetTicketsForContextCompleted));
            }
        }

        /// <summary>
        /// Replaces the base collection's contents with the scanned tickets, so repeated scans
        /// never accumulate duplicates.
        /// </summary>
        private void UpdateInnerTicketsCollection()
        {
            InnerTicketsCollection.Clear();
            InnerTicketsCollection.AddRange(contextFileTickets);
        }
        #endregion

        #region LicenseDeactivationStrategy implementation
        /// <summary>
        /// Returns false both to block invalid steps and to hold navigation while asynchronous work
        /// runs; that work re-issues navigateToNextView when it finishes.
        /// </summary>
        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, System.Windows.Input.ICommand navigateToNextView)
        {
            try
            {
                bool navigationRequestConfirmed = true;

                if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView")
                {
                    // Validation and the update file prompt apply only when moving forward from
                    // the container choice page, not when arriving from elsewhere.
                    if (navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "LicenseDeactivationChooseTargetContainerView")
                    {
                        if (string.IsNullOrEmpty(ContextFilePath))
                        {
                            UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Select_a_WibuCmRaC_file_, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_No_File_Selected, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                        else if (!ContextFilePath.EndsWith("WibuCmRaC"))
                        {
                            UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Select_a_WibuCmRaC_file_, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Incorrect_File_Type, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                        else if (!File.Exists(ContextFilePath))
                        {
                            UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_The_specified_file_does_not_exist__Enter_a_valid_file_path_to_a_WibuCmRaC_file_, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_File_Does_Not_Exist, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                        else
                        {
                            // Cancelling the update file dialog blocks navigation.
                            bool updateFileSelected = BrowseUpdateFile();
                            if (updateFileSelected)
                            {
                                try
                                {
                                    // Checks that the file can be written, without changing a reused file
                                    using (File.Open(UpdateFilePath, FileMode.OpenOrCreate, FileAccess.Write)) { }
                                }
                                catch (Exception ex)
                                {
                                    SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));

                                    UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_An_error_occurred_while_trying_to_write_the_specified_file__Please_choose_another_file_path_, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Error, MessageBoxButton.OK);
                                    return false;
                                }
                            }
                            else
                            { 
                                return false;
                            }
                        }
                    }
                }
                else if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView")
                {
                    if (!Finished)
                    {
                        // Re-evaluates the view's filter so it reflects checkboxes changed since
                        // the last refresh.
                        CheckedTickets.Refresh();     // invoke selection update for tickets to deactivate

                        ListCollectionView checkedTicketsToDeactivate = CheckedTickets;

                        if (checkedTicketsToDeactivate.Count < 1)
                        {
                            UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_deactivated_, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_No_License_Selected, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                        else if (CheckedTickets.Count > ApplicationSettings.LicenseAdministrationMaxCount)
                        {
                            UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_deactivated_in_one_step_is_limited_to__0__, ApplicationSettings.LicenseAdministrationMaxCount), Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Can_Not_Deactivate_All_Licenses, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }

                        string startText = string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Do_you_really_want_to_deactivate__0__license_s___, checkedTicketsToDeactivate.Count);
                        string durationHint = Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_This_may_take_some_minutes_;
                        if (checkedTicketsToDeactivate.Count > ApplicationSettings.EstimatedUpdateDurationSetSize)
                        {
                            // Integer division rounds down. With a set size of 10 and 5 minutes
                            // per set, 25 tickets give 25 / 10 = 2 sets, so 2 * 5 = 10 minutes.
                            // This runs only when the count exceeds the set size.
                            int estimatedUpdateDuration = (checkedTicketsToDeactivate.Count / ApplicationSettings.EstimatedUpdateDurationSetSize) * ApplicationSettings.EstimatedUpdateDurationMinutesPerSet;
                            durationHint = string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_, estimatedUpdateDuration);
                        }

                        MessageBoxResult messageBoxResult = UserInteraction.ShowMessageBox(startText + durationHint, Properties.Resources.LicenseDeactivationFileBasedStrategy_ConfirmNavigationRequest_Deactivate_licenses_, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (MessageBoxResult.Yes != messageBoxResult)
                        {
                            return false;
                        }

                        // Navigation is refused here. The finish page is reached when
                        // DeactivateLicensesForContextCompleted executes navigateToNextView.
                        PerformLicenseDeactivation(navigateToNextView);
                        return false;
                    }
                    else if (!TicketsRefreshedAfterDeactivation)
                    {
                        // Second pass after deactivation: the ticket refresh runs first and the
                        // command advances the wizard later. Only once both flags are set does the
                        // method return true.
                        RefreshTicketsForLicenseDeactivation(navigateToNextView);
                        return false;
                    }
                }

                return navigationRequestConfirmed;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
                return false;
            }
        }

        protected internal override void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView")
            {
                // Set by any path change, including manual entry, so arriving on the license page
                // with a new path starts a scan.
                if (collectTicketsForContext)
                {
                    // enter path manually -> set property -> scan file -> return normal
                    ScanContextFile();
                }
                else
                {
                    // navigating back -> show info message box again if update containers were found
                    if (ContainersWithAvailableUpdates.Count > 0)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_The_underlying_CmContainer___0___contains_licenses_which_can_be_updated__These_license_s__are_not_displayed_here_and_you_have_to_perform_a_License_Update_before_they_can_be_deactivated_, ContainersWithAvailableUpdates.GetSingleQuotedCommaSeparatedStrings()), Properties.Resources.LicenseDeactivationFileBasedStrategy_GetTicketsForContextCompleted_License_Update_s__available, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    }
                }
            }
            else if (navigationContext.Uri.OriginalString == "LicenseDeactivationFinishView")
            {
                // Yes is the default answer.
                if (MessageBoxResult.Yes == UserInteraction.ShowMessageBox(Properties.Resources.LicenseDeactivateLicensesCompleted_MessageBoxText_SaveTicketsToFile, Properties.Resources.LicenseDeactivateLicensesCompleted_MessageBoxCaption_SaveTicketsToFile, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes))
                {
                    CreateReport();
                }
            }
        }

        /// <summary>
        /// Collects the checked tickets and starts the deactivation. The outcome is handled in
        /// DeactivateLicensesForContextCompleted, not here.
        /// </summary>
        protected internal override void PerformLicenseDeactivation(System.Windows.Input.ICommand executeCommandWhenFinished)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(PerformLicenseDeactivation));

                // ProcessedTicketsCollection ends up holding exactly the tickets sent in this
                // request, in the order the checked view yields them.
                ProcessedTicketsCollection.Clear();

                List<CmTicket> ticketsToDeactivate = new List<CmTicket>();
                foreach (TicketViewModel ticket in CheckedTickets)
                {
                    ProcessedTicketsCollection.Add(ticket);
                    ticketsToDeactivate.Add(ticket.WrappedItem);
                }

                // The context file is read again at this point, so it must still exist. If the
                // read throws, the catch marks the run as failed and executeCommandWhenFinished
                // never runs.
                GatewayAccess.DeactivateLicenses(File.ReadAllText(ContextFilePath), ticketsToDeactivate, executeCommandWhenFinished, DeactivateLicensesForContextCompleted);

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(PerformLicenseDeactivation));
            }
            catch (Exception ex)
            {
                // Only a synchronous failure reaches here. Failures reported by the gateway are
                // handled in the completion callback.
                Succeeded = false;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(PerformLicenseDeactivation));
            }
        }

        protected internal override void Rescan()
        {
            // Clears the visible list before scanning. If ScanContextFile finds no valid file, the
            // list stays empty.
            InnerTicketsCollection.Clear();

            ScanContextFile();
        }

        protected internal override void Reset()
        {
            base.Reset();

            // The backing fields are set directly, so no change notifications fire and
            // collectTicketsForContext keeps its value.
            contextFilePath = string.Empty;
            updateFilePath = string.Empty;
            contextFileTickets.Clear();
        }
        #endregion LicenseDeactivationStrategy implementation

        // not supported
        internal override void LicenseContainersOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
