using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// ViewModel for entering tickets in order to get a WibuCmRaU file for a ticket.
    /// </summary>
    public class LostUpdateFileViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        #region Members
        /// <summary>
        /// Base for <see cref="Tickets"/>.
        /// </summary>
        private readonly ICollectionView tickets;

        /// <summary>
        /// Base for <see cref="CurrentTicketInput"/>.
        /// </summary>
        private string currentTicketInput = String.Empty;

        /// <summary>
        /// Base for <see cref="UpdateFilePath"/>.
        /// </summary>
        private string? updateFilePath;

        /// <summary>
        /// Base for <see cref="Tickets"/>.
        /// </summary>
        private readonly ObservableCollection<TicketViewModel> innerTicketCollection = new();
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="LostUpdateFileViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent viewModel.</param>
        public LostUpdateFileViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel)
            : base(parentViewModel)
        {
            this.AddTicketCommand = new DelegateCommand(this.AddTickets);
            this.ImportFromReportCommand = new DelegateCommand(this.ImportFromReport);
            this.UpdateTicketsSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(this.UpdateTicketsSelection);

            // Tickets is a sorted view over innerTicketCollection, so additions and clearing go
            // through the inner collection.
            this.tickets = new ListCollectionView(this.innerTicketCollection);
            // The property name is a string, so renaming LicenseName on TicketViewModel would not
            // be caught by the compiler and sorting would no longer follow it.
            this.tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the display name as string to show in UI.
        /// </summary>
        public override string DisplayNameFinish
        {
            // Read by the finish view, so Failed must already hold the outcome when that view
            // appears.
            get => this.Failed is true ? Resources.LostUpdateFileViewModel_Finish_Failed : Resources.LostUpdateFileViewModel_Finish_Completed;
        }

        /// <summary>
        /// Gets <see cref="System.String" /> shown to the user.
        /// </summary>
        public string DisplayNameEnterTickets
        {
            get => Resources.LostUpdateFileViewModel_DisplayNameEnterTickets;
        }

        /// <summary>
        /// Gets <see cref="System.String" /> shown to the user.
        /// </summary>
        public string LongDescriptionEnterTickets
        {
            get => Resources.LostUpdateFileViewModel_LongDescriptionEnterTickets;
        }

        /// <summary>
        /// Gets or sets the ticket input the user has entered. Setting automatically trims it.
        /// </summary>
        /// <value>
        /// The ticket input.
        /// </value>
        public string CurrentTicketInput
        {
            get => this.currentTicketInput;
            set
            {
                // The comparison happens before trimming, so setting "  X" after "X" still raises
                // both notifications. Only space characters are trimmed, not tabs or line breaks.
                // CurrentTicketInputIsValid is re-announced because it is derived from this value.
                if (this.currentTicketInput != value)
                {
                    this.currentTicketInput = value.Trim(' ');
                    this.OnPropertyChanged(nameof(this.CurrentTicketInput));
                    this.OnPropertyChanged(nameof(this.CurrentTicketInputIsValid));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [current ticket input is valid].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [current ticket input is valid]; otherwise, <c>false</c>.
        /// </value>
        public bool CurrentTicketInputIsValid
        {
            get
            {
                // Regex for ticket
                var regexTicket = new Regex("^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");

                // Regex for ticket group
                var regexTicketGroup = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");

                // A single ticket is five blocks of five letters or digits, e.g.
                // "AB3DE-12345-FGH1J-67890-KLMNO", and must not already be in the list. A group is
                // the same with a leading "ACT-" in any case. Groups are not checked for
                // duplicates here; AddTicket drops repeats later.
                return (regexTicket.IsMatch(this.CurrentTicketInput) && !this.ContainsTicket(this.CurrentTicketInput)) ||
                       regexTicketGroup.IsMatch(this.CurrentTicketInput);
            }
        }

        /// <summary>
        /// Gets <see cref="ICommand" /> to add the inserted tickets.
        /// </summary>
        public ICommand AddTicketCommand { get; }

        /// <summary>
        /// Gets tickets to get action files for.
        /// </summary>
        public ICollectionView Tickets
        {
            get => this.tickets;
        }

        /// <summary>
        /// Gets the tickets selection to allow to hide details section.
        /// </summary>
        public ICommand UpdateTicketsSelectionCommand { get; }

        /// <summary>
        /// Gets the currently selected ticket.
        /// </summary>
        public TicketViewModel? CurrentTicket
        {
            // This follows the collection view's current item, not the IsSelected flags set in
            // UpdateTicketsSelection.
            get => this.tickets.CurrentItem as TicketViewModel;
        }

        /// <summary>
        /// Gets a value indicating whether the currently selected ticket is valid to retrieve the code.
        /// </summary>
        public bool CurrentTicketIsValid
        {
            get
            {
                var ticket = this.CurrentTicket;
                if (ticket is not null)
                {
                    var currentContainerSerial = ticket.WrappedItem.GetCurrentContainerSerial();
                    var recentContainerSerial = ticket.WrappedItem.GetRecentContainerSerial();

                    // A ticket is usable if either its current or its recent container serial is
                    // known. If both are empty, the request is blocked.
                    return !string.IsNullOrEmpty(currentContainerSerial) ||
                           !string.IsNullOrEmpty(recentContainerSerial);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets <see cref="ICommand" /> to import tickets from report file.
        /// </summary>
        public ICommand ImportFromReportCommand { get; }

        /// <summary>
        /// Gets a value indicating whether to show the view with the result of getting the code.
        /// </summary>
        public bool ShowFileBasedActivationResultOverview
        {
            get => this.Failed is false;
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        public string? UpdateFilePath
        {
            get
            {
                return this.updateFilePath;
            }
            set
            {
                if (this.updateFilePath != value)
                {
                    this.updateFilePath = value;
                    this.OnPropertyChanged(nameof(this.UpdateFilePath));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether current <see cref="CurrentTicketInput"/> is a group.
        /// </summary>
        public bool CurrentTicketInputIsGroup
        {
            get
            {
                // Regex for ticket group
                var regexTicketGroup = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
                return regexTicketGroup.IsMatch(this.CurrentTicketInput);
            }
        }

        #endregion

        #region Inner classes
        // - none
        #endregion

        #region Methods
        /// <summary>
        /// Shows the save file dialog.
        /// </summary>
        /// <returns>false if canceled, else true.</returns>
        private bool BrowseUpdateFile()
        {
            bool result = false;
            try
            {
                // Callers reach this only after checking that CurrentTicket is not null. The
                // suggested file name is the container of the latest transfer plus ".WibuCmRaU".
                // Any exception is logged and returns false, which cancels navigation.
                string? predefinedFileName = this.CurrentTicket!.ContainerOfLatestTransfer + ".WibuCmRaU";

                result = UserInteraction.BrowseUpdateFile(predefinedFileName, out string? filePath);
                if (result)
                {
                    this.UpdateFilePath = filePath;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.BrowseUpdateFile));
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified ticket identifier contains ticket.
        /// </summary>
        private bool ContainsTicket(string ticketId)
        {
            // Exact, case-sensitive match on Identification.
            if (this.innerTicketCollection.Any(ticket => ticket.Identification == ticketId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the ticket and its license text to table if not already exists or updates license text.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        private void AddTicket(CmTicket ticket)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.AddTicket));

                TicketViewModel ticketViewModel = new TicketViewModel(ticket);
                // Tickets that apply to activation start out checked.
                ticketViewModel.IsChecked = ticketViewModel.AppliesToActivation;
                // The new view model serves as its own equality comparer. If an equal ticket is
                // already listed, that one is kept and the new one is dropped.
                if (!this.innerTicketCollection.Contains(ticketViewModel, ticketViewModel))
                {
                    this.innerTicketCollection.Add(ticketViewModel);
                }

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.AddTicket));
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.AddTicket));
            }
        }

        /// <summary>
        /// Executes the <see cref="LostUpdateFileViewModel.AddTicketCommand"/> action.
        /// </summary>
        private void AddTickets()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.AddTickets));

                if (this.CurrentTicketInputIsValid)
                {
                    // Group input is resolved to its member tickets, while single input fetches
                    // one ticket. Both run in the background and return through the completion
                    // callbacks.
                    if (this.CurrentTicketInputIsGroup)
                    {
                        Models.Tickets.GetTicketsForTicketGroup(this.CurrentTicketInput, true, this.GetTicketsForTicketGroupOrFileCompleted);
                    }
                    else
                    {
                        Models.Tickets.GetTicket(this.CurrentTicketInput, true, this.GetTicketCompleted);
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.AddTickets));
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.AddTickets));
            }
        }

        /// <summary>
        /// Called when tickets for ticket group or file is completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Provides information about the completed operation.</param>
        private void GetTicketsForTicketGroupOrFileCompleted(object? sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // The input is cleared only when at least one ticket came back, so a failed or
                // empty lookup leaves the text for correction. Report imports also end here, and
                // they clear the input box even though its text was not used.
                if (args.Result is List<CmTicket> result && result.Count > 0)
                {
                    foreach (CmTicket ticket in result)
                    {
                        this.AddTicket(ticket);
                    }

                    this.CurrentTicketInput = string.Empty;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.GetTicketsForTicketGroupOrFileCompleted));
            }
        }

        /// <summary>
        /// Called when ticket is retrieved asynchronously and completes over the cloud.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Provides information about the completed operation.</param>
        private void GetTicketCompleted(object? sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Any result other than a CmTicket leaves both the list and the input unchanged.
                if (args.Result is CmTicket result)
                {
                    this.AddTicket(result);
                    this.CurrentTicketInput = string.Empty;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.GetTicketCompleted));
            }
        }

        /// <summary>
        /// Executes the <see cref="LostUpdateFileViewModel.ImportFromReportCommand" /> action.
        /// </summary>
        private void ImportFromReport()
        {
            try
            {
                // Nothing is fetched if the user cancels the report selection.
                if (UserInteraction.GetTicketsFromReport(out var ticketIdentifications))
                {
                    Models.Tickets.GetTickets(ticketIdentifications!, true, this.GetTicketsForTicketGroupOrFileCompleted);
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.ImportFromReport));
            }
        }

        /// <summary>
        /// Performs retrieving the update file for the specified license.
        /// </summary>
        private void PerformGetUpdateFile()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.PerformGetUpdateFile));

                if (this.CurrentTicket is not null)
                {
                    CmTicket ticket = this.CurrentTicket.WrappedItem;
                    // Finishing happens in GetUpdateFileCompleted. An exception here sets Failed
                    // but not Finished, so the view does not advance.
                    GatewayAccess.GetUpdateFileAgain(ticket, this.GetUpdateFileCompleted);
                }

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.PerformGetUpdateFile));
            }
            catch (Exception e)
            {
                this.Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.PerformGetUpdateFile));
            }
        }

        /// <summary>
        /// Called when update file is retrieved asynchronously and completes over the cloud.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Provides information about the completed operation.</param>
        private void GetUpdateFileCompleted(object? sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // The expected result has three items: a CallResult at index 1 and the file
                // content at index 2. Index 0 is not read. Any other shape is ignored, which
                // leaves Finished false and keeps the current view.
                if (args.Result is object[] result && result.Length == 3)
                {
                    var callResult = result[1] as CallResult;
                    var resultOk = callResult is not null && callResult.Type == CallResultType.ok;
                    if (resultOk)
                    {
                        var data = result[2] as string;
                        // The path was checked as writable during navigation, and this overwrites
                        // the file opened there.
                        File.WriteAllText(this.UpdateFilePath!, data);
                        this.CurrentTicket!.Refresh();

                        this.Result = Resources.LostUpdateFileViewModel_GetUpdateFileCompleted_UseWibuToolToImportFile;
                    }
                    else
                    {
                        // The path is cleared so the finish view shows no path for a file that was
                        // not written.
                        this.UpdateFilePath = string.Empty;
                        this.Result = CallResult.GenerateMessageString(callResult, Resources.LostUpdateFileViewModel_Finish_Failed, false);
                    }

                    // Failed and Finished must be set before NextCommand runs. The finish view
                    // reads Failed, and ConfirmNavigationRequest lets the finish view through only
                    // once Finished is true.
                    this.Failed = !resultOk;
                    this.Finished = true;

                    // An empty property name tells bindings that every property changed, so all
                    // finish-view values refresh at once.
                    this.OnPropertyChanged(string.Empty);

                    this.ParentViewModel.NextCommand.Execute(null);
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.GetUpdateFileCompleted));
            }
        }

        /// <summary>
        /// Executes the <see cref="LostUpdateFileViewModel.UpdateTicketsSelectionCommand" /> action.
        /// </summary>
        /// <param name="selectionChangedEventArgs">
        /// The <see cref="SelectionChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void UpdateTicketsSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Mirrors the ListView selection into IsSelected on each ticket, then re-announces
            // CurrentTicket so dependent bindings refresh.
            if (selectionChangedEventArgs is not null)
            {
                foreach (object selectedItem in selectionChangedEventArgs.AddedItems)
                {
                    if (selectedItem is TicketViewModel selectedTicketViewModel)
                    {
                        selectedTicketViewModel.IsSelected = true;
                    }
                }

                foreach (object unselectedItem in selectionChangedEventArgs.RemovedItems)
                {
                    if (unselectedItem is TicketViewModel unselectedTicketViewModel)
                    {
                        unselectedTicketViewModel.IsSelected = false;
                    }
                }

                this.OnPropertyChanged(nameof(this.CurrentTicket));
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        protected internal override void Reset()
        {
            this.Result = String.Empty;
            this.CurrentTicketInput = String.Empty;
            // Set through the field, so no change notification is raised for UpdateFilePath.
            this.updateFilePath = String.Empty;
            this.innerTicketCollection.Clear();

            this.Failed = false;
            this.Finished = false;
        }
        #endregion

        #region IConfirmNavigation

        /// <summary>
        /// Confirms the navigation to the specific regions.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <param name="continuationCallback">Used to confirm the navigation.</param>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            // Only navigation to the finish view is intercepted, and only before a result exists.
            // Once GetUpdateFileCompleted sets Finished, the same navigation passes through.
            if (navigationContext.Uri.OriginalString == "LostUpdateFileFinishView" &&
                this.Finished is false)
            {
                if (this.CurrentTicket is null)
                {
                    UserInteraction.ShowMessageBox("Select a ticket.", "No Ticket Selected", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    continuationCallback(false);
                    return;
                }

                if (this.CurrentTicketIsValid is false)
                {
                    UserInteraction.ShowMessageBox("Could not use the ticket to get a WibCmRaC file. No CmContainer information is available.", "Invalid Ticket", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    continuationCallback(false);
                    return;
                }

                // The save dialog comes before the confirmation question, so a path is always
                // chosen before anything is requested.
                var result = BrowseUpdateFile();
                if (result)
                {
                    // check if location is valid
                    try
                    {
                        // Opening the file checks that the chosen path is writable. It creates
                        // the file if needed and leaves an existing one as it is.
                        using (File.Open(this.UpdateFilePath!, FileMode.OpenOrCreate, FileAccess.Write)) { }
                    }
                    catch (Exception e)
                    {
                        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.ConfirmNavigationRequest));
                        UserInteraction.ShowMessageBox("An error occurred while trying to write the specified file. Please choose another file path.", Resources.LostUpdateFileViewModel_ImportFromReport_Error, MessageBoxButton.OK);
                        continuationCallback(false);
                        return;
                    }
                }
                else
                {
                    continuationCallback(false);
                    return;
                }

                // double check validity of licenses and generate activation text is valid
                if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox("Do you really want to request a WibuCmRaU file for the selected ticket?", "Request file?", MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    // block navigation to next view
                    continuationCallback(false);
                    return;
                }

                // start worker to generate code
                this.PerformGetUpdateFile();
                // Navigation is always refused here. The request runs in the background, and
                // GetUpdateFileCompleted moves to the finish view through NextCommand.
                continuationCallback(false);
            }
            else
            {
                // allow this view to appear/ allow navigation to view
                continuationCallback(true);
            }
        }
        #endregion
    }
}
