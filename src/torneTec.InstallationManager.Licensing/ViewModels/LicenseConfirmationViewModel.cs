/*
 * Runs the license-confirmation step of a Prism wizard. The user either picks a local or LAN
 * container from a list rebuilt out of the LicenseContainers singleton, or names a context file
 * for file-based confirmation. When navigation to the finish view is requested,
 * ConfirmNavigationRequest checks that choice, asks the user, starts the confirmation through
 * GatewayAccess and vetoes the navigation. ConfirmLicensesCompleted later stores the outcome,
 * replaces the ticket list and moves the wizard on through the parent's NextCommand. Reset and the
 * Finished flag decide whether changes raised by the container singleton still rebuild the
 * container list.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

using Prism.Commands;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseConfirmationViewModel : LicenseAdministrationScenarioViewModel,
        IConfirmNavigationRequest, INavigationAware

    {
        #region Fields

        /// <summary>
        /// Path of the context file for file-based confirmation. ConfirmNavigationRequest checks
        /// it, and PerformLicenseConfirmation reads the whole file as text.
        /// </summary>
        private string contextFilePath;
        private readonly ICollectionView tickets;
        private readonly ICollectionView containers;
        private readonly ICommand rescanCommand;

        /// <summary>
        /// Name of the container reported by the last confirmation result. It feeds
        /// ResultOverviewLabel and the success message, and Reset sets it to empty.
        /// </summary>
        private string processedContainer;

        /// <summary>
        /// The container the user selected. The TargetContainer setter keeps each container's
        /// IsSelected flag in step with this field.
        /// </summary>
        private ContainerViewModel targetContainer;

        /// <summary>
        /// Starts as FileBased. The constructor's CollectContainers therefore produces an empty
        /// list, because only Local and Lan add entries.
        /// </summary>
        private LicenseContainerAccess licenseContainerAccess = LicenseContainerAccess.FileBased;
        /// <summary>
        /// Both backing collections are emptied and refilled in place, never reassigned, so the
        /// ListCollectionViews built over them in the constructor stay attached.
        /// </summary>
        private readonly ObservableCollection<TicketViewModel> innerTicketCollection = new ObservableCollection<TicketViewModel>();
        private readonly ObservableCollection<ContainerViewModel> innerContainerCollection = new ObservableCollection<ContainerViewModel>();

        #endregion

        #region Constructor

        public LicenseConfirmationViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            BrowseContextFileCommand = new DelegateCommand(BrowseContextFile);

            rescanCommand = new DelegateCommand(RescanContainers);

            CreateReportCommand = new DelegateCommand(CreateReport);

            FlashLedCommand = new DelegateCommand(FlashContainerLed);

            containers = new ListCollectionView(innerContainerCollection);

            // Any property change on the container singleton reaches
            // LicenseContainersOnPropertyChanged, which rebuilds the container list while the step
            // is not finished.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersOnPropertyChanged;

            tickets = new ListCollectionView(innerTicketCollection);
            // The sort on LicenseName also applies to the tickets that ConfirmLicensesCompleted
            // adds later, because the view wraps the same collection.
            tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));

            // Reset runs before CollectContainers, so Finished is already false and the start
            // state is clean when the first list is built.
            Reset();

            CollectContainers();
        }

        #endregion

        #region Interface

        #region Commands

        public ICommand BrowseContextFileCommand { get; }

        #endregion

        #region Properties

        public bool ContainerBasedConfirmation
        {
            // This is true for Local, Lan and any value other than FileBased.
            get { return !FileBasedConfirmation; }
        }

        public ICollectionView Containers
        {
            get { return containers; }
        }

        public string ContextFilePath
        {
            get { return contextFilePath; }
            set
            {
                if (contextFilePath != value)
                {
                    contextFilePath = value;
                    OnPropertyChanged("ContextFilePath");
                }
            }
        }

        public string DisplayNameChooseTargetContainer
        {
            get { return Resources.LicenseConfirmationViewModel_DisplayNameChooseTargetContainer_Select_CmContainer_for_License_Confirmation; }
        }

        public string DisplayNameShowTickets
        {
            get { return Resources.LicenseConfirmationViewModel_DisplayNameShowTickets_Current_License_s__State; }
        }

        public override string DisplayNameFinish
        {
            get
            {
                if (Failed)
                {
                    return Resources.LicenseConfirmationViewModel_DisplayNameFinish_License_Confirmation_Failed;
                }

                return Resources.LicenseConfirmationViewModel_DisplayNameFinish_License_Confirmation_Finished_Successfully;
            }
        }

        public bool FileBasedConfirmation
        {
            get { return LicenseContainerAccess == LicenseContainerAccess.FileBased; }
        }

        public LicenseContainerAccess LicenseContainerAccess
        {
            get { return licenseContainerAccess; }
            set
            {
                if (value != licenseContainerAccess)
                {
                    // The field is set first so that CollectContainers builds the list for the new
                    // mode. The notification with an empty name then asks bindings to re-read all
                    // dependent properties, such as FileBasedConfirmation and
                    // LongDescriptionChooseTargetContainer. TargetContainer is left unchanged.
                    licenseContainerAccess = value;
                    OnPropertyChanged("LicenseContainerAccess");
                    CollectContainers();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public string LongDescriptionChooseTargetContainer
        {
            get
            {
                // Each of the three modes maps to its own text, and any other value yields an
                // empty string.
                switch (LicenseContainerAccess)
                {
                    case LicenseContainerAccess.Local:
                        return Resources.LicenseConfirmationViewModel_LongDescriptionChooseTargetContainer_Local;
                    case LicenseContainerAccess.Lan:
                        return Resources.LicenseConfirmationViewModel_LongDescriptionChooseTargetContainer_Lan;
                    case LicenseContainerAccess.FileBased:
                        return Resources.LicenseConfirmationViewModel_LongDescriptionChooseTargetContainer_FileBased;
                }

                return string.Empty;
            }
        }

        public ICommand RescanCommand
        {
            get { return rescanCommand; }
        }

        public string ResultOverviewLabel
        {
            get
            {
                // After Reset, processedContainer is empty, so {0} is filled with nothing until a
                // confirmation result names a container.
                return string.Format(Resources.LicenseConfirmationViewModel_ResultOverviewLabel_Ticket_IDs_used_with_the___0___CmContainer_,
                    processedContainer);
            }
        }

        public string FileBasedConfirmationResultOverviewLabel
        {
            get { return Resources.LicenseConfirmationViewModel_FileBasedConfirmationResultOverviewLabel; }
        }

        public bool ShowFileBasedActivationResultOverview
        {
            // This is shown only for a file-based confirmation that did not fail.
            get { return LicenseContainerAccess == LicenseContainerAccess.FileBased && !Failed; }
        }

        public bool ShowResultOverviewLabel
        {
            // Worked cases: Failed with FileBased gives false, Failed with Lan gives true, and not
            // Failed gives true in every mode.
            get { return !Failed || ContainerBasedConfirmation; }
        }

        public ContainerViewModel TargetContainer
        {
            get { return targetContainer; }
            set
            {
                // The previous container is deselected before the new one is stored, so through
                // this setter at most one container has IsSelected set. There is no equality
                // check, so assigning the same instance clears its flag and then sets it again.
                if (targetContainer != null)
                {
                    targetContainer.IsSelected = false;
                }
                targetContainer = value;
                if (targetContainer != null)
                {
                    targetContainer.IsSelected = true;
                }

                // The empty-name notification refreshes every bound property, including
                // FlashLedEnabled, which depends on the selected container.
                OnPropertyChanged(string.Empty);
            }
        }

        public ICollectionView Tickets
        {
            get { return tickets; }
        }

        #endregion

        #endregion

        #region Private

        #region Commands

        public ICommand CreateReportCommand { get; }
        public ICommand FlashLedCommand { get; }

        #endregion

        #region Properties

        public bool FlashLedEnabled
        {
            get 
            {
                // Containers is assigned in the constructor, so in practice the result is decided
                // by whether a container is selected and supports flashing.
                if (Containers != null)
                {
                    var selectedContainer = TargetContainer;
                    return selectedContainer != null && selectedContainer.SupportsFlashLed;
                }
                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The command calls this without awaiting it. This try/catch is therefore where errors
        /// from FlashLeds end up, including those raised after the await resumes, and they are
        /// logged instead of propagating.
        /// </summary>
        private async void FlashContainerLed()
        {
            try
            {
                var fromContainer = TargetContainer;
                if (fromContainer != null)
                {
                    await fromContainer.FlashLeds();
                }
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "FlashContainerLed");
            }
        }
        /// <summary>
        /// The ticket view models are unwrapped in the order of the underlying collection, not the
        /// sorted view. CreateReport uses the result.
        /// </summary>
        private List<CmTicket> GetTicketsForConfirmation()
        {
            var ticketlist = new List<CmTicket>();
            foreach (var ticket in innerTicketCollection)
            {
                ticketlist.Add(ticket.WrappedItem);
            }

            return ticketlist;
        }

        private void BrowseContextFile()
        {
            string contextFileName;
            // The path is changed only when the browse dialog reports success. Cancelling keeps
            // the previous path.
            if (UserInteraction.BrowseContextFile(out contextFileName))
            {
                ContextFilePath = contextFileName;
            }
        }

        /// <summary>
        /// The full list is built before the visible collection is touched. In Local mode dongles
        /// come first and then the act entries; Lan mode does the same with the LAN lists.
        /// FileBased adds nothing, so the list ends up empty.
        /// </summary>
        private void CollectContainers()
        {
            var containerViewModels = new List<ContainerViewModel>();
            if (LicenseContainerAccess == LicenseContainerAccess.Local)
            {
                foreach (var cmContainerSn in LicenseContainers.Instance.LocalTornetecDongles)
                {
                    containerViewModels.Add(new ContainerViewModel(cmContainerSn));
                }
                foreach (var cmContainerSn in LicenseContainers.Instance.LocalTornetecAct)
                {
                    containerViewModels.Add(new ContainerViewModel(cmContainerSn));
                }
            }
            if (LicenseContainerAccess == LicenseContainerAccess.Lan)
            {
                foreach (var cmContainerSn in LicenseContainers.Instance.LanTornetecDongles)
                {
                    containerViewModels.Add(new ContainerViewModel(cmContainerSn));
                }
                foreach (var cmContainerSn in LicenseContainers.Instance.LanTornetecAct)
                {
                    containerViewModels.Add(new ContainerViewModel(cmContainerSn));
                }
            }

            // Clearing drops the old view models, but targetContainer still references the old
            // selection.
            innerContainerCollection.Clear();
            innerContainerCollection.AddRange(containerViewModels);
        }

        /// <summary>
        /// Completion handler for a background worker that is expected to return a
        /// List&lt;ContainerViewModel&gt;. Reading Result rethrows a worker error, which the catch
        /// logs. Any other result type leaves the list unchanged. Only containers with unconfirmed
        /// license transfers are kept, and a message box appears if none remain.
        /// </summary>
        private void GetTicketsForContainersCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            try
            {
                var result = runWorkerCompletedEventArgs.Result as List<ContainerViewModel>;
                if (result != null)
                {
                    innerContainerCollection.Clear();
                    foreach (var currentContainerWithTickets in result)
                    {
                        if (currentContainerWithTickets.HasUnconfirmedLicenseTransfers)
                        {
                            innerContainerCollection.Add(currentContainerWithTickets);
                        }
                    }

                    if (innerContainerCollection.Count == 0)
                    {
                        UserInteraction.ShowMessageBox(
                            "Could not find any CmContainer for which a License Confirmation is required.",
                            "No License Confirmation required");
                    }
                }

            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "GetTicketsForContainersCompleted");
            }
        }

        /// <summary>
        /// Expects exactly three elements: [0] a CallResult, [1] the updated List&lt;CmTicket&gt;
        /// and [2] the container name. For example, a two-element array leaves isConfirmed false
        /// and result as a fresh CallResult, so the error message is built from that and Failed
        /// becomes true.
        /// </summary>
        private void ConfirmLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                CallResult result = new CallResult();
                bool isConfirmed = false;
                var array = args.Result as object[];
                if (array != null && (array.Length == 3))
                {
                    // The container name is taken before the success check, so the labels can name
                    // the container even after a failure. A non-string element gives null.
                    processedContainer = array[2] as string;

                    // If element 0 is not a CallResult, result becomes null. isConfirmed is then
                    // false, and GenerateMessageString receives null.
                    result = array[0] as CallResult;

                    List<CmTicket> updatedTickets = array[1] as List<CmTicket>;

                    isConfirmed = result != null && result.Type == CallResultType.Success && updatedTickets != null;
                    if (isConfirmed)
                    {
                        List<TicketViewModel> updatedTicketCollection = new List<TicketViewModel>();

                        foreach (var ticket in updatedTickets)
                        {
                            updatedTicketCollection.Add(new TicketViewModel(ticket));
                        }

                        // The ticket list is replaced only on success. After a failure the
                        // previous tickets stay visible.
                        innerTicketCollection.Clear();
                        innerTicketCollection.AddRange(updatedTicketCollection);
                    }
                }

                if (isConfirmed)
                {
                    Result = string.Format(Resources.LicenseConfirmationViewModel_Succeeded, processedContainer);
                }
                else
                {
                    Result = CallResult.GenerateMessageString(result,
                        "An error occurred during license confirmation.", false);
                }

                // Failed and Finished are set before the notification and before NextCommand runs.
                // If that command raises another request for the finish view,
                // ConfirmNavigationRequest takes its else branch and allows it instead of starting
                // a second confirmation.
                Failed = !isConfirmed;
                Finished = true;

                OnPropertyChanged(string.Empty);

                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "ConfirmLicensesCompleted");
            }
        }

        /// <summary>
        /// Once Finished is set, container changes no longer rebuild the list, so the state shown
        /// with the result stays put.
        /// </summary>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!Finished)
            {
                CollectContainers();
            }
        }

        /// <summary>
        /// The work is dispatched by mode. Local and Lan pass the selected container, which
        /// ConfirmNavigationRequest has already checked is non-null. FileBased passes the file's
        /// full text, and a read failure lands in the catch, which sets Failed. The outcome arrives
        /// later in ConfirmLicensesCompleted, so "End." marks only that the call returned.
        /// </summary>
        private void PerformLicenseConfirmation()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "PerformLicenseConfirmation");

                switch (LicenseContainerAccess)
                {
                    case LicenseContainerAccess.Local:
                    case LicenseContainerAccess.Lan:
                        GatewayAccess.PerformConfirmation(
                            TargetContainer.WrappedItem,
                            ConfirmLicensesCompleted);
                        break;

                    case LicenseContainerAccess.FileBased:
                        GatewayAccess.PerformConfirmation(File.ReadAllText(ContextFilePath),
                                ConfirmLicensesCompleted);
                        break;
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "PerformLicenseConfirmation");
            }
            catch (Exception exception)
            {
                Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "PerformLicenseConfirmation");
            }
        }

        /// <summary>
        /// The list is emptied at once, and the singleton is refreshed for the current mode. The
        /// list is refilled only when the singleton raises PropertyChanged, which leads through
        /// LicenseContainersOnPropertyChanged to CollectContainers. In FileBased mode the method
        /// only clears the list.
        /// </summary>
        private void RescanContainers()
        {
            innerContainerCollection.Clear();

            if (LicenseContainerAccess == LicenseContainerAccess.Local)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local);
            }
            else if (LicenseContainerAccess == LicenseContainerAccess.Lan)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.Lan);
            }
        }

        /// <summary>
        /// The report covers the current ticket list. After a successful confirmation those are the
        /// updated tickets; after Reset the list is empty.
        /// </summary>
        private void CreateReport()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "CreateReport");
                UserInteraction.GenerateReport(GetTicketsForConfirmation(), "LicenseConfirmation");

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "CreateReport");
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "CreateReport");
            }
        }

        /// <summary>
        /// Also runs from the constructor. ContextFilePath is set through the property so that
        /// bindings are notified. The access mode, the container list and TargetContainer are left
        /// untouched.
        /// </summary>
        protected internal sealed override void Reset()
        {
            Result = string.Empty;
            processedContainer = string.Empty;
            ContextFilePath = string.Empty;
            innerTicketCollection.Clear();
            Failed = false;
            Finished = false;
        }

        #endregion

        #region IConfirmNavigationRequest

        /// <summary>
        /// Only a request for "LicenseConfirmationFinishView" while not finished is intercepted,
        /// and every other navigation is allowed. The checks run in this order: a container is
        /// selected for container-based modes; for file-based mode the path is non-empty, has the
        /// required suffix and exists; then the user answers Yes/No. Each failed check vetoes the
        /// navigation.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            if (navigationContext.Uri.OriginalString == "LicenseConfirmationFinishView" && !Finished)
                {
                if (ContainerBasedConfirmation && TargetContainer == null)
                {
                    UserInteraction.ShowMessageBox(
                        Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Select_a_CmContainer_to_perform_license_confirmation_,
                        Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_No_CmContainer_Selected);

                    continuationCallback(false);
                    return;
                }

                if (FileBasedConfirmation)
                {
                    if (string.IsNullOrEmpty(ContextFilePath))
                    {
                        UserInteraction.ShowMessageBox(
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Specify_a_WibuCmRaC_file_,
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_No_File_Specified);

                        continuationCallback(false);
                        return;
                    }

                    // string.EndsWith(string) compares case-sensitively with the current culture.
                    // A path ending in the same suffix in lower case is therefore rejected as the
                    // wrong file type.
                    if (!ContextFilePath.EndsWith("WibuCmRaC"))
                    {
                        UserInteraction.ShowMessageBox(
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Specify_a_WibuCmRaC_file_,
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Incorrect_File_Type);

                        continuationCallback(false);
                        return;
                    }

                    if (!File.Exists(ContextFilePath))
                    {
                        UserInteraction.ShowMessageBox(
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_The_specified_file_does_not_exist__Enter_a_valid_file_path_,
                            Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_File_Does_Not_Exist);

                        continuationCallback(false);
                        return;
                    }
                }

                var messageBoxResult = UserInteraction.ShowMessageBox(
                    Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Do_you_really_want_to_perform_license_confirmation_,
                    Resources.LicenseConfirmationViewModel_ConfirmNavigationRequest_Send_license_confirmation_, MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (MessageBoxResult.Yes != messageBoxResult)
                {
                    continuationCallback(false);
                    return;
                }

                // The navigation is vetoed even after a Yes. The wizard moves on only when
                // ConfirmLicensesCompleted calls the parent's NextCommand.
                PerformLicenseConfirmation();

                continuationCallback(false);
            }
            else
            {
                continuationCallback(true);
            }
        }

        #endregion

        #endregion
    }
}
