/*
 * Runs a file-based license update wizard. The user picks a context file, its licenses are fetched
 * through GatewayAccess and offered for selection, and the update result is written to an update
 * file the user chooses. Navigation hooks gate each wizard step: OnNavigatedTo starts a scan on
 * arrival at the license choice view, and ConfirmNavigationRequest validates input, starts the
 * asynchronous update and holds navigation until results come back. Both gateway calls report back
 * through RunWorkerCompletedEventArgs callbacks that unpack positional object arrays. The
 * collectTicketsForContext flag is set whenever the context path changes and cleared after a
 * successful scan, and it decides whether arriving at the license view rescans.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Prism.Commands;
using Prism.Regions;
using UserInteraction = torneTec.InstallationManager.Licensing.Misc.UserInteraction;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseUpdateFileBasedStrategy : LicenseUpdateStrategy
    {
        /// <summary>
        /// Path of the selected context file; its whole text is sent to the gateway both when
        /// scanning and when updating.
        /// </summary>
        private string contextFilePath;
        /// <summary>
        /// Target of the update result; probed for write access during navigation and overwritten
        /// only after a successful update.
        /// </summary>
        private string updateFilePath;
        /// <summary>
        /// True when the context path changed since the last successful scan, so the next arrival
        /// at the license choice view rescans.
        /// </summary>
        private bool collectTicketsForContext;
        /// <summary>
        /// Filtered tickets from the most recent scan; cleared at the start of every scan result
        /// and copied into InnerTicketsCollection only when the scan passes all checks.
        /// </summary>
        private readonly List<TicketViewModel> contextFileTickets = new List<TicketViewModel>();

        public LicenseUpdateFileBasedStrategy()
        {
            BrowseContextFileCommand = new DelegateCommand(BrowseContextFile);
            RescanFileCommand = new DelegateCommand(ScanContextFile);
            // Goes through the ContextFilePath setter, so a typed path also marks the tickets for
            // rescanning.
            EnterContextFilePathCommand = new DelegateCommand<string>(param => ContextFilePath = param);
        }
        public string DisplayNameChooseTargetContainer => "Select Context File";

        public string LongDescriptionChooseTargetContainer => Properties.Resources.LicenseUpdateFileBasedStrategy_LongDescriptionChooseTargetContainer_Select_a_context_file__WibuCmRaC__of_the_CmContainer_on_which_to_update_licenses__You_can_create_context_files_with_the_Wibu_Systems_tool_CodeMeter_Control_Center_on_the_computer_with_the_CmContainer_;

        /// <summary>
        /// Re-read after an update because UpdateLicensesForContextCompleted raises a change for
        /// all properties.
        /// </summary>
        public override string DisplayNameFinish => Succeeded ? Properties.Resources.DisplayNameFinish_Update_File_Generation_Completed : Properties.Resources.Failed_to_Generate_Update_File;

        public string ContextFilePath
        {
            get => contextFilePath;
            set
            {
                // Skipping identical values keeps a repeated assignment from forcing a needless
                // rescan.
                if (contextFilePath == value)
                    return;

                contextFilePath = value;
                // Only the flag is set here; the scan itself waits until OnNavigatedTo reaches the
                // license choice view.
                collectTicketsForContext = true;
                OnPropertyChanged(nameof(ContextFilePath));
            }
        }

        public ICommand BrowseContextFileCommand { get; }

        public ICommand RescanFileCommand { get; }

        public ICommand EnterContextFilePathCommand { get; }

        public string UpdateFilePath
        {
            get => updateFilePath;
            set
            {
                if (updateFilePath == value)
                    return;

                updateFilePath = value;
                OnPropertyChanged(nameof(UpdateFilePath));
            }
        }

        /// <summary>
        /// Mirrors Succeeded and refreshes through the all-properties notification raised when the
        /// update completes.
        /// </summary>
        public bool ShowFileBasedLicenseUpdateResultOverview => Succeeded;

        public string FileBasedLicenseUpdateResultOverviewLabel => "Resulting update file:";

        private void BrowseContextFile()
        {
            // A cancelled dialog leaves the current path and the rescan flag untouched.
            if (UserInteraction.BrowseContextFile(out string path))
                ContextFilePath = path;
        }

        private bool BrowseUpdateFile()
        {
            var gotPath = UserInteraction.BrowseUpdateFile(out var path, ContextFilePath);
            if (gotPath)
                UpdateFilePath = path;
            // False on cancel, which ConfirmNavigationRequest turns into a blocked navigation.
            return gotPath;
        }

        private void ScanContextFile()
        {
            // A null or missing path fails File.Exists, so no gateway call is made; the suffix
            // test is case-sensitive.
            if (!File.Exists(ContextFilePath) || !ContextFilePath.EndsWith(".WibuCmRaC"))
                return;

            // Asynchronous; the tickets arrive later in GetTicketsForContextCompleted.
            GatewayAccess.GetTicketsForContext(File.ReadAllText(contextFilePath), GetTicketsForContextCompleted);
        }

        private void UpdateLicensesForContextCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Only slots 3, 4 and 5 of the result array are read here; their positions are set
                // by the gateway call.
                var results = (object[])args.Result;
                var callResult = (CallResult)results[3];
                var portableCmFile = (string)results[4];
                var finallyCommand = (ICommand)results[5];

                // Success needs both a Success call type and non-empty file content, so a
                // successful call with empty content still counts as failed.
                bool succeeded = callResult != null && callResult.Type == CallResultType.Success && !string.IsNullOrEmpty(portableCmFile);

                // Replaces whatever the earlier write-access probe left at UpdateFilePath.
                if (succeeded)
                    File.WriteAllText(UpdateFilePath, portableCmFile);

                if (succeeded)
                    Result = Properties.Resources.LicenseUpdateViewModel_UpdateLicensesForContextCompleted_UseWibuToolToImportFile;
                else
                    Result = CallResult.GenerateMessageString(callResult, Properties.Resources.Failed_to_Generate_Update_File, false);
                Succeeded = succeeded;
                Finished = true;

                // An empty property name tells WPF bindings that every property changed, which
                // refreshes DisplayNameFinish and the result overview together.
                OnPropertyChanged(string.Empty);

                // Runs only after Result, Succeeded and Finished are set, so the command sees the
                // final state; an exception before this line is logged and the command is not run.
                finallyCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(UpdateLicensesForContextCompleted));
            }
        }

        private void GetTicketsForContextCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Clearing first means any failed or rejected scan leaves no stale tickets in this
                // list.
                contextFileTickets.Clear();
                // A result that is not a six-element array skips all checks and only raises the
                // Tickets notification.
                if (args.Result is object[] variables && variables.Length == 6)
                {
                    var callResult = (CallResult)variables[0];
                    var tickets = (List<CmTicket>)variables[1];
                    var firmcode = (uint)variables[2];
                    var containerName = (string)variables[3];

                    var uninitialized = (bool)variables[5];
                    // Checks run in a fixed order: call failure, stale context, foreign FirmCode,
                    // then no licenses. Each one shows a message and returns, which leaves
                    // collectTicketsForContext set so the next arrival rescans.
                    if (callResult.Type != CallResultType.Success)
                    {
                        UserInteraction.ShowMessageToUser(true, callResult, MessageBoxButton.OK, Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_An_error_occurred_while_trying_to_get_information_for_your_WibuCmRaC_file_, false);
                        return;
                    }

                    if (uninitialized)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_The_WibuCmRaC_file_does_not_represent_the_current_state_of_the_underlying_CmContainer___0___, containerName), Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_Wrong_WibuCmRaC_file);
                        return;
                    }

                    // For example, a context reporting firmcode 10 while Constants.FirmCode is 20
                    // is rejected with both numbers shown.
                    if (firmcode != Constants.FirmCode)
                    {
                        UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_The_WibuCmRaC_file_is_based_on_a_FirmCode___0____The_expected_Firmcode_is___1___, firmcode, Constants.FirmCode), Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_Wrong_WibuCmRaC_file);
                        return;
                    }

                    if (tickets.Count == 0)
                    {
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_No_licenses_found_in_the_WibuCmRaC_file_, Properties.Resources.LicenseUpdateFileBasedStrategy_GetTicketsForContextCompleted_No_licenses);
                        return;
                    }

                    var newTickets = new List<TicketViewModel>();
                    foreach (var ticket in tickets)
                    {
                        // Tickets that do not apply to an update are left out and never shown.
                        if (!ticket.AppliesToUpdate(true))
                            continue;

                        // select all licenses from the given wibu context file by default
                        newTickets.Add(new TicketViewModel(ticket)
                        {
                            IsChecked = true
                        });
                    }

                    contextFileTickets.AddRange(newTickets);

                    // Cleared only here, so returning to the license view later does not rescan
                    // unless the path changes.
                    collectTicketsForContext = false;
                    UpdateInnerTicketsCollection();
                }

                // Not reached by the early returns above, which exit the method before this
                // notification.
                OnPropertyChanged(nameof(Tickets));
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(GetTicketsForContextCompleted));
            }
        }

        /// <summary>
        /// Replaces the base collection's contents rather than appending, so a rescan does not
        /// duplicate tickets.
        /// </summary>
        private void UpdateInnerTicketsCollection()
        {
            InnerTicketsCollection.Clear();
            InnerTicketsCollection.AddRange(contextFileTickets);
        }

        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView)
        {
            try
            {
                // Only the step from choosing the target container to choosing licenses is
                // validated here; the checks run in order and the first failure blocks navigation.
                if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView" && navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "LicenseUpdateChooseTargetContainerView")
                {
                    if (string.IsNullOrEmpty(ContextFilePath))
                    {
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Select_a_WibuCmRaC_file_, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_No_File_Selected, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    if (!ContextFilePath.EndsWith("WibuCmRaC"))
                    {
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Select_a_WibuCmRaC_file_, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Incorrect_File_Type, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    if (!File.Exists(ContextFilePath))
                    {
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_The_specified_file_does_not_exist__Enter_a_valid_file_path_to_a_WibuCmRaC_file_, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_File_Does_Not_Exist, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    // A cancelled save dialog also blocks the step.
                    if (!BrowseUpdateFile())
                        return false;
                    // Try to create the file.
                    try
                    {
                        // This opens or creates the file at the chosen path without changing its
                        // contents, so that an unwritable location is reported now, before the
                        // update runs. The real content is written only after a successful update.
                        using (File.Open(UpdateFilePath, FileMode.OpenOrCreate, FileAccess.Write)) { }
                    }
                    catch (Exception ex)
                    {
                        SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
                        UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_An_error_occurred_while_trying_to_write_the_specified_file__Please_choose_another_file_path_, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Error, MessageBoxButton.OK);
                        return false;
                    }
                }
                else if (navigationContext.Uri.OriginalString == "LicenseUpdateFinishView")
                {
                    // Before the update runs, this branch starts it and always blocks navigation;
                    // once Finished is true it falls through to the refresh check.
                    if (!Finished)
                    {
                        // before performing the update, check the licenses to update
                        CheckedTickets.Refresh();

                        var count = CheckedTickets.Count;

                        if (count < 1)
                        {
                            UserInteraction.ShowMessageBox(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_updated_, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_No_License_Selected, MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }

                        // The upper limit comes from
                        // ApplicationSettings.LicenseAdministrationMaxCount; a count equal to it
                        // is still allowed.
                        if (count > ApplicationSettings.LicenseAdministrationMaxCount)
                        {
                            UserInteraction.ShowMessageBox(string.Format(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_updated_in_one_step_is_limited_to__0__, ApplicationSettings.LicenseAdministrationMaxCount), Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Can_Not_Update_All_Licenses, MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }

                        var message = string.Format(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Do_you_really_want_to_update__0__license_s___, count);
                        var longDurationMessage = Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_This_may_take_some_minutes_;
                        if (count > ApplicationSettings.EstimatedUpdateDurationSetSize)
                        {
                            // Integer division: with 25 tickets, a set size of 10 and 5 minutes
                            // per set, this gives 25 / 10 = 2, then 2 * 5 = 10 minutes. The count
                            // is taken from InnerTicketsCollection, not from the checked tickets.
                            var estimatedMinutes = InnerTicketsCollection.Count / ApplicationSettings.EstimatedUpdateDurationSetSize *
                                                   ApplicationSettings.EstimatedUpdateDurationMinutesPerSet;
                            longDurationMessage = string.Format(Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_, estimatedMinutes);
                        }

                        var result = UserInteraction.ShowMessageBox(message + longDurationMessage, Properties.Resources.LicenseUpdateFileBasedStrategy_ConfirmNavigationRequest_Update_licenses_, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result != MessageBoxResult.Yes)
                            return false;

                        // Returns false even after starting; navigateToNextView is handed to
                        // PerformLicenseUpdate, which passes it to the gateway call.
                        PerformLicenseUpdate(navigateToNextView);
                        return false;

                    }

                    // After the update, tickets are refreshed once before the finish view may be
                    // entered.
                    if (!TicketsRefreshedAfterUpdate)
                    {
                        RefreshTicketsForLicenseUpdate(navigateToNextView);
                        return false;
                    }
                }

                // Every other transition, and one that passes all checks, is allowed.
                return true;
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
                return false;
            }
        }

        protected internal override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Rescans only when the path changed since the last successful scan.
            if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView" && collectTicketsForContext)
                ScanContextFile();
        }

        protected internal override void PerformLicenseUpdate(ICommand executeCommandWhenFinished)
        {
            try
            {
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformLicenseUpdate");

                // ProcessedTicketsCollection records exactly the tickets that were checked when
                // the update started.
                ProcessedTicketsCollection.Clear();
                var licensesToProcess = new List<CmTicket>();
                foreach (TicketViewModel item in CheckedTickets)
                {
                    ProcessedTicketsCollection.Add(item);
                    licensesToProcess.Add(item.WrappedItem);
                }

                // Starts the asynchronous update with the context text and the chosen tickets;
                // completion is handled by UpdateLicensesForContextCompleted.
                GatewayAccess.UpdateLicenses(File.ReadAllText(ContextFilePath), licensesToProcess, executeCommandWhenFinished, UpdateLicensesForContextCompleted);

                SessionManager.SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformLicenseUpdate");
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the update land here; failures reported
                // later are handled in the completion callback.
                Succeeded = false;
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(PerformLicenseUpdate));
            }
        }

        protected internal override void Rescan()
        {
            // The shown list is emptied immediately; it is refilled only if the new scan passes
            // all checks.
            InnerTicketsCollection.Clear();
            ScanContextFile();
        }

        protected internal override void Reset()
        {
            base.Reset();
            // Backing fields are set directly, so no change notification is raised and
            // collectTicketsForContext keeps its previous value.
            contextFilePath = string.Empty;
            updateFilePath = string.Empty;
            contextFileTickets.Clear();
        }

        /// <summary>
        /// Intentionally does nothing, so property changes on license containers have no effect on
        /// this strategy.
        /// </summary>
        internal override void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
