/*
 * Runs the license activation step of a Prism wizard. The user gathers tickets by single ID,
 * ticket group or imported report, checks the ones to activate, then picks a target container or
 * supplies a context file, and the activation runs as background work. Tickets sit in
 * innerTicketCollection behind a sorted, groupable ListCollectionView. Containers sit in
 * innerContainerCollection, which is rebuilt from the shared LicenseContainers instance when the
 * access mode, TargetActId or that instance changes. ConfirmNavigationRequest gates the wizard:
 * moving to the container view validates the checked tickets and fixes TargetActId, and moving to
 * the finish view confirms, starts activation and refuses navigation until a completion handler
 * sets Finished and calls the parent's NextCommand.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
    using System;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Linq;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Design;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Data;
    using System.Windows.Controls;
    using System.Text.RegularExpressions;
    using Prism.Regions;
    using Prism.Commands;
    using torneTec.SessionManager;
    using torneTec.SessionManager.Licensing;
    using torneTec.InstallationManager.Types;
    using torneTec.InstallationManager.Licensing.Misc;
    using torneTec.InstallationManager.Licensing.Models;
    using torneTec.InstallationManager.Licensing.Views;
    using torneTec.InstallationManager.Licensing.Properties;
    using torneTec.InstallationManager.Views;
    using LicenseContainerAccess = torneTec.InstallationManager.Licensing.Misc.LicenseContainerAccess;

    /// <summary>
    /// Result, Failed, Finished, ParentViewModel and OnPropertyChanged are not declared here, so
    /// they come from the base class. Failed and Finished drive both the finish texts and the
    /// navigation gate below.
    /// </summary>
    public class LicenseActivationViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest, INavigationAware
    {
        #region Private fields

        /// <summary>
        /// Holds every ticket in the list, checked or not. The Tickets view wraps it, and commands
        /// add, check and remove items here directly, so its CollectionChanged is the single hook
        /// for count-dependent properties.
        /// </summary>
        private readonly ObservableCollection<TicketViewModel> innerTicketCollection = new ObservableCollection<TicketViewModel>();
        /// <summary>
        /// Cleared and refilled by CollectContainers and emptied by RescanContainers. The
        /// Containers view wraps it, so a TargetContainer can outlive its place in this list.
        /// </summary>
        private readonly ObservableCollection<ContainerViewModel> innerContainerCollection = new ObservableCollection<ContainerViewModel>();
        /// <summary>
        /// Read as the context file in file-based mode and validated only when navigating to the
        /// finish view.
        /// </summary>
        private string contextFilePath;
        /// <summary>
        /// Chosen through BrowseUpdateFile during the finish-view checks and written by
        /// ActivateLicensesForContextCompleted.
        /// </summary>
        private string updateFilePath;
        private LicenseContainerAccess licenseContainerAccess;
        /// <summary>
        /// The CmActId shared by every checked ticket, or empty. It filters non-dongle containers
        /// in CollectContainers, decides creatability, and is compared with the product code read
        /// from a context file.
        /// </summary>
        private string targetActId;
        /// <summary>
        /// The serial used in result and blacklist messages after activation. It is filled from
        /// TargetContainer or from targetSerialFileBased when activation starts.
        /// </summary>
        private string targetSerial;
        /// <summary>
        /// Filled from the context file while the finish-view checks run, and copied into
        /// targetSerial only when file-based activation actually starts.
        /// </summary>
        private string targetSerialFileBased;
        private string currentTicketInput = string.Empty;
        private readonly ICollectionView tickets;
        private readonly ICollectionView containers;
        private ContainerViewModel targetContainer;
        /// <summary>
        /// Always one of SupportedGroupings. ConfigureGrouping and ApplyGrouping read this field
        /// instead of an argument, so it has to be assigned first.
        /// </summary>
        private string currentGrouping;
        /// <summary>
        /// Empty means no pending selection. Otherwise SelectCreatedContainer looks for this serial
        /// after every container rebuild.
        /// </summary>
        private string serialOfCreatedCmContainer = string.Empty;
        /// <summary>
        /// The last sort property that was not the grouping property. It starts as "None" and is
        /// re-applied with toggling off whenever the grouping changes.
        /// </summary>
        private string currentSorting = "None";

        #endregion

        #region View properties

        /// <summary>
        /// Used only as the DataContext of the visibility dialog. It is never replaced, so bindings
        /// to it stay valid for the view model's lifetime.
        /// </summary>
        public LicenseActivationTicketVisibilityViewModel TicketVisibility { get; } = new LicenseActivationTicketVisibilityViewModel();

        #endregion

        #region Constructor

        /// <summary>
        /// Several steps run in a set order. containers exists before the LicenseContainers
        /// subscription because the handler enumerates it through SelectCreatedContainer, and
        /// tickets exists before ConfigureGrouping and Reset, which use its group descriptions.
        /// </summary>
        public LicenseActivationViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            // Server dialog initialisation runs in the background while construction continues.
            ChooseServerDialog.InitializeAsync();

            // Commands created without ObservesCanExecute are always enabled, so their methods
            // have their own guards: input validity, a non-null container, or
            // TargetContainerIsCreatable.
            AddTicketCommand = new DelegateCommand(AddTickets);
            CreateCmActContainerCommand = new DelegateCommand(TriggerCreateCmActContainer);
            BrowseContextFileCommand = new DelegateCommand(BrowseContextFile);
            RescanCommand = new DelegateCommand(RescanContainers);
            UpdateTicketsSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(UpdateTicketsSelection);
            // ObservesCanExecute re-queries CanExecute only when the named property raises
            // PropertyChanged. IsAnyTicketSelected therefore has to be raised by hand whenever the
            // selection changes, as UpdateTicketsSelection does.
            ToggleSelectedTicketsCommand = new DelegateCommand(ToggleSelectedTickets).ObservesCanExecute(o => IsAnyTicketSelected);
            CheckAllTicketsCommand = new DelegateCommand(CheckAllTickets).ObservesCanExecute(o => IsAnyTicketAvailable);
            UncheckAllTicketsCommand = new DelegateCommand(UncheckAllTickets).ObservesCanExecute(o => IsAnyTicketAvailable);

            RemoveSelectedTicketsCommand = new DelegateCommand(RemoveSelectedTickets).ObservesCanExecute(o => IsAnyTicketSelected);
            RemoveAllTicketsCommand = new DelegateCommand(RemoveAllTickets).ObservesCanExecute(o => IsAnyTicketAvailable);
            RemoveNonActivatableTicketsCommand = new DelegateCommand(RemoveNonActivatableTickets).ObservesCanExecute(o => IsAnyTicketNonActivatable);

            UpdateFirmwareCommand = new DelegateCommand(UpdateFirmware);
            CreateReportCommand = new DelegateCommand(CreateReport);
            ImportFromReportCommand = new DelegateCommand(ImportFromReport);
            ChooseTargetContainerTypeCommand = new DelegateCommand(ChooseTargetContainerType);
            FlashLedCommand = new DelegateCommand(FlashContainerLed);
            SortingCommand = new DelegateCommand<DataGridSortingEventArgs>(ConfigureSorting);
            ConfigureTicketVisibilityCommand = new DelegateCommand(ConfigureTicketVisibility);

            // A plain view over the container collection, with no sort or grouping.
            containers = new ListCollectionView(innerContainerCollection);

            // The handler subscribes to the shared LicenseContainers instance and is never removed
            // in the code shown, so that instance keeps this view model alive.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersOnPropertyChanged;

            tickets = new ListCollectionView(innerTicketCollection);
            // This is the default order. Header clicks later change these SortDescriptions through
            // ConfigureSorting.
            tickets.SortDescriptions.Add(new SortDescription("LicenseName", ListSortDirection.Ascending));

            // These computed properties depend on the collection contents, so they are raised on
            // every add or remove to update the ObservesCanExecute commands.
            innerTicketCollection.CollectionChanged += (sender, args) =>
            {
                OnPropertyChanged("IsAnyTicketNonActivatable");
                OnPropertyChanged("IsAnyTicketAvailable");
            };

            // Apart from "None", each entry is used as a property path by PropertyGroupDescription
            // and must name a property on the ticket items.
            SupportedGroupings = new List<string> { "None", "LicenseName", "LicenseState" };
            currentGrouping = "LicenseName";

            // The grouping is set up before Reset, so the ticket view already has its groups when
            // Reset raises change notifications for all properties.
            ConfigureGrouping(currentGrouping);
            Reset();
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Only AppliesToActivation counts here, so a checked ticket that only applies to
        /// reactivation makes this false. No checked tickets gives true.
        /// </summary>
        private bool TicketsCanBeActivated
        {
            get
            {
                foreach (var ticket in TicketsForActivation)
                {
                    if (!ticket.AppliesToActivation)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        #endregion

        #region Public Properties

        public bool ContainerBasedProcessing
        {
            get
            {
                return !FileBasedProcessing;
            }
        }

        public ICollectionView Containers => containers;

        /// <summary>
        /// Setting the same path again raises nothing. Reset sets it to empty.
        /// </summary>
        public string ContextFilePath
        {
            get => contextFilePath;
            set
            {
                if (contextFilePath != value)
                {
                    contextFilePath = value;
                    OnPropertyChanged(nameof(ContextFilePath));
                }
            }
        }

        /// <summary>
        /// Reset does not clear this, so a path from an earlier run stays until the next browse
        /// replaces it.
        /// </summary>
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

        public string CurrentTicketInput
        {
            get => currentTicketInput;
            set
            {
                if (currentTicketInput != value)
                {
                    // Only spaces are trimmed; tabs and line breaks stay. The inequality check
                    // compares the untrimmed value, so entering " x" when the field holds "x"
                    // still raises notifications.
                    currentTicketInput = value.Trim(' ');
                    OnPropertyChanged(nameof(CurrentTicketInput));
                    // Validity depends on the list as well as the text, because a plain ticket
                    // already present is invalid. It is raised only here, not when tickets are
                    // added or removed.
                    OnPropertyChanged(nameof(CurrentTicketInputIsValid));
                }
            }
        }

        public bool CurrentTicketInputIsGroup
        {
            get
            {
                // A new Regex is built on each read. Example: "act-AB12C-00000-11111-22222-33333"
                // matches because the prefix letters are case-insensitive, and the anchors reject
                // anything before or after the five blocks.
                Regex pattern = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
                return pattern.IsMatch(CurrentTicketInput);
            }
        }

        public bool CurrentTicketInputIsValid
        {
            get
            {
                Regex pattern1 = new Regex("^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
                Regex pattern2 = new Regex("^[Aa]{1}[Cc]{1}[Tt]{1}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
                // Example: "AB12C-00000-11111-22222-33333" is valid only if not already in the
                // list. "ACT-" followed by five blocks of five characters is always valid, because
                // a group may yield tickets that are new.
                return (pattern1.IsMatch(CurrentTicketInput) && !ContainsTicket(CurrentTicketInput)) || pattern2.IsMatch(CurrentTicketInput);
            }
        }

        public string DisplayNameChooseTargetContainer
        {
            get
            {
                // Fixed English text, while the neighbouring display names come from resources.
                return "Select CmContainer for License Activation";
            }
        }

        public string DisplayNameEnterTickets
        {
            get
            {
                return Resources.LicenseActivationViewModel_DisplayNameEnterTickets;
            }
        }

        /// <summary>
        /// ContainerBasedProcessing is the negation of FileBasedProcessing, so the four texts cover
        /// a failed or a completed run in each mode.
        /// </summary>
        public override string DisplayNameFinish
        {
            get
            {
                if (Failed)
                {
                    if (FileBasedProcessing)
                    {
                        return Resources.Failed_to_Generate_Update_File;
                    }
                    else
                    {
                        return Resources.LicenseActivationViewModel_DisplayNameFinish_License_Activation_Failed;
                    }
                }
                else
                {
                    if (ContainerBasedProcessing)
                    {
                        return Resources.LicenseActivationViewModel_DisplayNameFinish_License_Activation_Completed;
                    }
                    else
                    {
                        return Resources.DisplayNameFinish_Update_File_Generation_Completed;
                    }
                }
            }
        }

        public bool FileBasedProcessing
        {
            get
            {
                // Local and Lan both count as container based.
                return LicenseContainerAccess == LicenseContainerAccess.FileBased;
            }
        }

        public LicenseContainerAccess LicenseContainerAccess
        {
            get => licenseContainerAccess;
            set
            {
                if (value != licenseContainerAccess)
                {
                    licenseContainerAccess = value;
                    OnPropertyChanged("LicenseContainerAccess");
                    // CollectContainers reads the new mode to choose between the local and Lan
                    // lists, and yields an empty list for FileBased, so it runs before the broad
                    // notification.
                    CollectContainers();
                    // An empty property name tells WPF bindings that every property may have
                    // changed. Many computed properties depend on the access mode.
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool LocalLicenseContainerAccess
        {
            get
            {
                return LicenseContainerAccess == LicenseContainerAccess.Local;
            }
        }

        /// <summary>
        /// Lan shares the local text, and any other enum value gives an empty description.
        /// </summary>
        public string LongDescriptionChooseTargetContainer
        {
            get
            {
                switch (LicenseContainerAccess)
                {
                    case LicenseContainerAccess.Local:
                    case LicenseContainerAccess.Lan:
                        return Resources.LicenseActivationViewModel_LongDescriptionChooseTargetContainer;
                    case LicenseContainerAccess.FileBased:
                        return Resources.LicenseActivationViewModel_LongDescriptionChooseTargetContainer_FileBased;
                    default:
                        return string.Empty;
                }
            }
        }

        public string LongDescriptionEnterTickets
        {
            get
            {
                return Resources.LicenseActivationViewModel_LongDescriptionEnterTickets;
            }
        }

        public string ResultOverviewLabel
        {
            get
            {
                return Resources.ResultOverviewLabel_State_of_your_processed_licenses;
            }
        }

        /// <summary>
        /// Empty on failure, so the explanatory text about the generated file appears only after a
        /// successful run.
        /// </summary>
        public string LongDescriptionFileBasedActivationResult
        {
            get
            {
                if (Failed)
                {
                    return String.Empty;
                }

                return Resources.LicenseActivationViewModel_LongDescriptionFileBasedActivationResult;
            }
        }

        public bool ShowFileBasedActivationResultOverview
        {
            get
            {
                return LicenseContainerAccess == LicenseContainerAccess.FileBased && !Failed;
            }
        }

        /// <summary>
        /// False only for a failed file-based run. A failed container-based run still shows the
        /// label above the ticket states.
        /// </summary>
        public bool ShowResultOverviewLabel
        {
            get
            {
                return !Failed || ContainerBasedProcessing;
            }
        }

        /// <summary>
        /// Private and set only through UpdateTargetActId. Reset writes the field directly. Each
        /// change rebuilds the container list and raises every property, because creatability and
        /// the container list depend on it.
        /// </summary>
        private string TargetActId
        {
            get => targetActId;
            set
            {
                if (targetActId != value)
                {
                    targetActId = value;
                    CollectContainers();
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        /// <summary>
        /// Example: checked tickets targeting CmActIds 5, 5 and 5 give one distinct value and pass,
        /// while 5, 5 and 7 give two and fail.
        /// </summary>
        private bool TargetActIdIsUnique
        {
            get
            {
                // This query is deferred. It is enumerated only after the All check below passes,
                // so no null TargetContainer is dereferenced.
                var tmp = from ticket in TicketsForActivation
                          select ticket.TargetContainer.CmActId;

                // A null TargetContainer on a checked ticket makes the ActId not unique.
                return TicketsForActivation.All(ticket => ticket.TargetContainer != null) && tmp.Distinct().Count() == 1;
            }
        }

        /// <summary>
        /// Keeps IsSelected on the container items in step with the choice: the previous container
        /// is cleared before the new one is marked. Null clears the selection.
        /// </summary>
        public ContainerViewModel TargetContainer
        {
            get
            {
                return targetContainer;
            }
            // The setter has no equality check, so assigning the same container still raises
            // notifications for all properties.
            set
            {
                if (targetContainer != null)
                {
                    targetContainer.IsSelected = false;
                }

                targetContainer = value;

                if (targetContainer != null)
                {
                    targetContainer.IsSelected = true;
                }

                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// File-based access never offers creation. For Local and Lan, CmContainer decides from
        /// TargetActId, so an empty TargetActId is passed when the checked tickets disagree.
        /// </summary>
        public bool TargetContainerIsCreatable
        {
            get
            {
                return (LicenseContainerAccess == LicenseContainerAccess.Local || LicenseContainerAccess == LicenseContainerAccess.Lan) && CmContainer.IsCreatableCmActContainer(TargetActId);
            }
        }

        public ICollectionView Tickets => tickets;

        /// <summary>
        /// Builds a new list on every read, so methods that read it several times filter the
        /// collection again each time. Removing from innerTicketCollection while iterating a copy
        /// taken from here does not break the enumeration.
        /// </summary>
        public List<TicketViewModel> TicketsForActivation
        {
            get
            {
                // A checked ticket is one marked for activation. Selection (IsSelected) is a
                // separate state driven by the grid.
                return (from ticketViewModel in innerTicketCollection where ticketViewModel.IsChecked select ticketViewModel).ToList();
            }
        }

        /// <summary>
        /// Meant to be read after RefreshTickets, so IsActivated reflects the container. No checked
        /// tickets gives true.
        /// </summary>
        private bool AllTicketsActivatedAsExpected
        {
            get
            {
                foreach (var ticket in TicketsForActivation)
                {
                    if (ticket.IsActivated == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Firmware updates are offered only for local containers, and the finish-view check
        /// refuses activation while FirmwareUpdateRequired is set.
        /// </summary>
        public bool FirmwareUpdateEnabled
        {
            get
            {
                return (TargetContainer != null) && TargetContainer.IsLocal && TargetContainer.FirmwareUpdateRequired;
            }
        }

        /// <summary>
        /// Reads the IsSelected flag that UpdateTicketsSelection keeps in sync with the grid, not
        /// the checked state.
        /// </summary>
        public bool IsAnyTicketSelected
        {
            get
            {
                return innerTicketCollection.Any(ticketViewModel => ticketViewModel.IsSelected);
            }
        }

        /// <summary>
        /// Raised by the CollectionChanged handler set up in the constructor, which keeps the
        /// check-all, uncheck-all and remove-all commands current.
        /// </summary>
        public bool IsAnyTicketAvailable
        {
            get
            {
                return innerTicketCollection.Count > 0;
            }
        }

        /// <summary>
        /// Returns the types supported by every selected ticket, kept in the order first seen. No
        /// selection gives an empty list.
        /// </summary>
        public List<TargetContainerViewModel> SupportedTargetContainerTypes
        {
            get
            {
                // The first pass gathers the union of types over the selected tickets, and the
                // second keeps only those that every selected ticket supports. Example: tickets
                // supporting {A, B} and {B, C} give the union A, B, C and the result B.
                List<TargetContainerViewModel> supportedContainerTypesOfAllSelectedTickets = new List<TargetContainerViewModel>();
                List<TargetContainerViewModel> supportedContainerTypesOfAllSelectedTicketsWithoutDuplicates = new List<TargetContainerViewModel>();

                // Determine supported containers for all tickets            
                foreach (var ticket in SelectedTickets)
                {
                    foreach (var supportedTargetContainer in ticket.SupportedTargetContainers)
                    {
                        // The candidate itself is passed as the equality comparer, so matching
                        // follows that type's comparer logic rather than reference identity.
                        if (!supportedContainerTypesOfAllSelectedTickets.Contains(supportedTargetContainer, supportedTargetContainer))
                        {
                            supportedContainerTypesOfAllSelectedTickets.Add(supportedTargetContainer);
                        }
                    }
                }

                // Determine container types which are supported for all tickets
                foreach (var supportedTargetContainer in supportedContainerTypesOfAllSelectedTickets)
                {
                    bool supportedForAllTickets = true;

                    foreach (var ticket in SelectedTickets)
                    {
                        if (!ticket.SupportedTargetContainers.Contains(supportedTargetContainer, supportedTargetContainer))
                        {
                            supportedForAllTickets = false;
                            break;
                        }
                    }

                    if (supportedForAllTickets)
                    {
                        supportedContainerTypesOfAllSelectedTicketsWithoutDuplicates.Add(supportedTargetContainer);
                    }
                }

                return supportedContainerTypesOfAllSelectedTicketsWithoutDuplicates;
            }
        }

        /// <summary>
        /// True only when the selected tickets share two or more types. One common type leaves
        /// nothing to choose, and zero means the selection has none in common.
        /// </summary>
        public bool CanChooseTargetContainerType
        {
            get
            {
                return SupportedTargetContainerTypes.Count > 1;
            }
        }

        /// <summary>
        /// Returns a fresh list in collection order on each read. Selection here is the grid-driven
        /// IsSelected flag, which is independent of IsChecked.
        /// </summary>
        public List<TicketViewModel> SelectedTickets
        {
            get
            {
                var selectedTickets = new List<TicketViewModel>();

                foreach (var ticket in innerTicketCollection)
                {
                    if (ticket.IsSelected)
                    {
                        selectedTickets.Add(ticket);
                    }
                }

                return selectedTickets;
            }
        }

        /// <summary>
        /// The null-conditional yields false when no container is selected, so SupportsFlashLed is
        /// read only after a local container is known.
        /// </summary>
        public bool FlashLedEnabled
        {
            get
            {
                return (Containers != null) && (TargetContainer?.IsLocal == true) && TargetContainer.SupportsFlashLed;
            }
        }

        /// <summary>
        /// Constant true, so the file-based option is always offered, while Lan depends on the
        /// admin setting.
        /// </summary>
        public bool SupportsFileBasedContainerAccess
        {
            get
            {
                return true;
            }
        }

        public List<string> SupportedGroupings { get; }

        public string CurrentGrouping
        {
            get
            {
                return currentGrouping;
            }

            set
            {
                // Values outside SupportedGroupings are ignored without notification. The field is
                // assigned before ConfigureGrouping reads it, and the current sort is then
                // re-applied to the new grouping with toggling off.
                if (SupportedGroupings.Contains(value))
                {
                    currentGrouping = value;
                    ConfigureGrouping(value);
                    ConfigureSorting(currentSorting, allowToggle: false);
                    OnPropertyChanged(nameof(CurrentGrouping));
                }
            }
        }

        /// <summary>
        /// A ticket counts when it applies to neither activation nor reactivation. The
        /// constructor's CollectionChanged handler raises this on every add or remove.
        /// </summary>
        public bool IsAnyTicketNonActivatable
        {
            get
            {
                return NonActivatableTickets.Count > 0;
            }
        }

        private List<TicketViewModel> NonActivatableTickets
        {
            get
            {
                var nonActivatableTickets = new List<TicketViewModel>();

                foreach (var ticket in innerTicketCollection)
                {
                    if (!ticket.AppliesToActivation && !ticket.AppliesToReactivation)
                    {
                        nonActivatableTickets.Add(ticket);
                    }
                }

                return nonActivatableTickets;
            }
        }

        /// <summary>
        /// Read from the application settings on each get, so a change of admin mode shows on the
        /// next notification.
        /// </summary>
        public bool LanLicenseContainerAccessSupported
        {
            get
            {
                return SessionManager.ApplicationSettings.IsLicAdminModeEnabled;
            }
        }
        #endregion

        #region ICommand members

        public ICommand SortingCommand { get; }

        public ICommand AddTicketCommand { get; }

        public ICommand ImportFromReportCommand { get; }

        public ICommand BrowseContextFileCommand { get; }

        public ICommand CreateReportCommand { get; }

        public ICommand ChooseTargetContainerTypeCommand { get; }

        public ICommand CreateCmActContainerCommand { get; }

        public ICommand RescanCommand { get; }

        public ICommand UpdateTicketsSelectionCommand { get; }

        public ICommand UpdateFirmwareCommand { get; }

        public ICommand ToggleSelectedTicketsCommand { get; }

        public ICommand FlashLedCommand { get; }

        public ICommand CheckAllTicketsCommand { get; }

        public ICommand UncheckAllTicketsCommand { get; }

        public ICommand RemoveAllTicketsCommand { get; }

        public ICommand RemoveSelectedTicketsCommand { get; }

        public ICommand RemoveNonActivatableTicketsCommand { get; }

        public ICommand ConfigureTicketVisibilityCommand { get; }

        #endregion

        #region ICommand implementations

        /// <summary>
        /// async void lets the command await the LED call. Exceptions from the awaited task are
        /// caught here, because no caller observes the task.
        /// </summary>
        private async void FlashContainerLed()
        {
            try
            {
                // The field is copied once, so the null check and the call use the same container
                // even if the selection changes.
                var ribbonPageViewModelLicenseContainer = targetContainer;

                if (ribbonPageViewModelLicenseContainer != null)
                {
                    await ribbonPageViewModelLicenseContainer.FlashLeds();
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(FlashContainerLed));
            }
        }

        /// <summary>
        /// Opens a modal type picker owned by the main window and offers only the types every
        /// selected ticket supports.
        /// </summary>
        private void ChooseTargetContainerType()
        {
            try
            {
                ChooseTargetContainerTypeDialog dialog = new ChooseTargetContainerTypeDialog()
                {
                    Owner = Application.Current.MainWindow,
                    SupportedContainerTypes = SupportedTargetContainerTypes,
                };

                // The chosen type goes to every selected ticket, not just the checked ones.
                // Cancelling or returning no type changes nothing. TargetActId is not recomputed
                // here but on the next navigation to the container view.
                if (dialog.ShowDialog() == true && dialog.CurrentContainerType != null)
                {
                    foreach (var ticket in SelectedTickets)
                    {
                        ticket.TargetContainer = dialog.CurrentContainerType;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ChooseTargetContainerType));
            }
        }

        /// <summary>
        /// Unwraps the checked view models into the session tickets, in collection order. Both
        /// report generation and activation use this list.
        /// </summary>
        private List<torneTec.SessionManager.Licensing.CmTicket> GetTicketsForActivation()
        {
            List<torneTec.SessionManager.Licensing.CmTicket> tickets = new List<torneTec.SessionManager.Licensing.CmTicket>();

            foreach (var ticket in TicketsForActivation)
            {
                tickets.Add(ticket.WrappedItem);
            }

            return tickets;
        }

        /// <summary>
        /// The report covers only the checked tickets. Its success or cancellation is not reported
        /// back here.
        /// </summary>
        private void CreateReport()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(CreateReport));
                UserInteraction.GenerateReport(GetTicketsForActivation(), "LicenseActivation", false);
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(CreateReport));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateReport));
            }
        }

        /// <summary>
        /// Each failure is logged and swallowed, so one bad ticket does not stop the loop in
        /// GetTicketsForTicketGroupOrFileCompleted.
        /// </summary>
        private void AddTicket(torneTec.SessionManager.Licensing.CmTicket ticket)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(AddTicket));
                TicketViewModel ticketViewModel = new TicketViewModel(ticket);

                // A new view model is used as its own comparer, so a ticket already in the list,
                // by that comparer, is skipped silently.
                if (!innerTicketCollection.Contains(ticketViewModel, ticketViewModel))
                {
                    innerTicketCollection.Add(ticketViewModel);
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(AddTicket));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(AddTicket));
            }
        }

        /// <summary>
        /// Only starts the lookup. The results arrive later in GetTicketCompleted or
        /// GetTicketsForTicketGroupOrFileCompleted, which add the tickets and clear the input.
        /// Invalid input does nothing and shows no message.
        /// </summary>
        private void AddTickets()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(AddTickets));

                if (CurrentTicketInputIsValid)
                {
                    // The group pattern has a prefix plus five blocks and the single pattern has
                    // only five blocks, so a valid input matches exactly one of the two forms.
                    if (CurrentTicketInputIsGroup)
                    {
                        // Input is ticket group

                        Models.Tickets.GetTicketsForTicketGroup(CurrentTicketInput, true, new RunWorkerCompletedEventHandler(GetTicketsForTicketGroupOrFileCompleted));
                    }
                    else
                    {
                        // Input is ticket

                        Models.Tickets.GetTicket(CurrentTicketInput, true, new RunWorkerCompletedEventHandler(GetTicketCompleted));
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(AddTickets));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(AddTickets));
            }
        }

        /// <summary>
        /// Ticket IDs read from a report go through the same lookup and completion handler as a
        /// ticket group. A false return from the read starts nothing.
        /// </summary>
        private void ImportFromReport()
        {
            try
            {
                List<string> tickets;
                bool success = UserInteraction.GetTicketsFromReport(out tickets);

                if (success)
                {
                    Models.Tickets.GetTickets(tickets, true, new RunWorkerCompletedEventHandler(GetTicketsForTicketGroupOrFileCompleted));
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ImportFromReport));
            }
        }

        /// <summary>
        /// On cancel the previous path is kept, because ContextFilePath is assigned only when a
        /// file was specified.
        /// </summary>
        private void BrowseContextFile()
        {
            string targetFilePath = null;
            bool fileSpecified = UserInteraction.BrowseContextFile(out targetFilePath);

            if (fileSpecified)
            {
                ContextFilePath = targetFilePath;
            }
        }

        /// <summary>
        /// UpdateFilePath changes only when a path was chosen. A false return makes the finish-view
        /// check refuse navigation.
        /// </summary>
        private bool BrowseUpdateFile()
        {
            string targetFilePath = null;
            bool fileSpecified = UserInteraction.BrowseUpdateFile(out targetFilePath, ContextFilePath);

            if (fileSpecified)
            {
                UpdateFilePath = targetFilePath;
            }

            return fileSpecified;
        }

        /// <summary>
        /// The collection is cleared before it is rebuilt, so a TargetContainer from an earlier
        /// list may no longer be in Containers.
        /// </summary>
        private void CollectContainers()
        {
            // Clearing first means that a TargetContainer no longer matching the filter stays
            // selected but disappears from the list.
            innerContainerCollection.Clear();
            ObservableCollection<ContainerViewModel> newItems = new ObservableCollection<ContainerViewModel>();

            // Dongle targets list every dongle for the access mode, while other targets are
            // filtered by ActId. File-based access never adds any container.
            if (SessionManager.Licensing.CmContainer.ContainerTypeIsDongle(TargetActId))
            {
                if (LicenseContainerAccess == LicenseContainerAccess.Local)
                {
                    foreach (var container in LicenseContainers.Instance.LocalTornetecDongles)
                    {
                        newItems.Add(new ContainerViewModel(container));
                    }
                }

                if (LicenseContainerAccess == LicenseContainerAccess.Lan)
                {
                    foreach (var container in LicenseContainers.Instance.LanTornetecDongles)
                    {
                        newItems.Add(new ContainerViewModel(container));
                    }
                }
            }
            else
            {
                if (LicenseContainerAccess == LicenseContainerAccess.Local)
                {
                    foreach (var container in LicenseContainers.Instance.LocalTornetecAct)
                    {
                        if (container.ActId == TargetActId)
                        {
                            newItems.Add(new ContainerViewModel(container));
                        }
                    }
                }

                if (LicenseContainerAccess == LicenseContainerAccess.Lan)
                {
                    foreach (var container in LicenseContainers.Instance.LanTornetecAct)
                    {
                        if (container.ActId == TargetActId)
                        {
                            newItems.Add(new ContainerViewModel(container));
                        }
                    }
                }
            }

            // ObservableCollection has no AddRange of its own, so this is an extension method. The
            // new items are built in a separate collection and added in one call after the
            // filtering.
            innerContainerCollection.AddRange(newItems);

            SelectCreatedContainer();
        }

        /// <summary>
        /// After a container is created, its serial is remembered so that the next rebuild of the
        /// list, triggered by the refresh, selects it automatically. The serial is not cleared
        /// after it matches, so later rebuilds select that container again.
        /// </summary>
        private void SelectCreatedContainer()
        {
            if (!string.IsNullOrEmpty(serialOfCreatedCmContainer))
            {
                foreach (var ribbonPageViewModelLicenseContainer in Containers)
                {
                    var ribbonPageViewModelLicenseContainerNew = ribbonPageViewModelLicenseContainer as ContainerViewModel;

                    // The loop does not stop at the first match. With duplicate serials the last
                    // match wins, and each match raises every property through the TargetContainer
                    // setter.
                    if ((ribbonPageViewModelLicenseContainerNew != null) && (ribbonPageViewModelLicenseContainerNew.Serial == serialOfCreatedCmContainer))
                    {
                        TargetContainer = ribbonPageViewModelLicenseContainerNew;
                    }
                }
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive string comparison against Identification, so the same
        /// ticket typed in different letter case passes here. The comparer in AddTicket is the
        /// later duplicate check.
        /// </summary>
        private bool ContainsTicket(string ticketId)
        {
            if (innerTicketCollection.Any(ticket => ticket.Identification == ticketId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lan creation needs a server. The server dialog is prepared in the background, and
        /// creation continues in PrepareChooseServerDialogCompleted. Local creation starts right
        /// away with no server.
        /// </summary>
        private void TriggerCreateCmActContainer()
        {
            try
            {
                if (LicenseContainerAccess == LicenseContainerAccess.Lan)
                {
                    BackgroundOperations.PrepareChooseServerDialog(new RunWorkerCompletedEventHandler(PrepareChooseServerDialogCompleted));
                }
                else
                {
                    CreateCmActContainer();
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(TriggerCreateCmActContainer));
            }
        }

        /// <summary>
        /// An empty server means local creation. The Lan path supplies a server chosen in
        /// ChooseServerDialog.
        /// </summary>
        private void CreateCmActContainer(string server = "")
        {
            try
            {
                // Without a creatable TargetActId, or in file-based mode, the command silently
                // does nothing.
                if (TargetContainerIsCreatable)
                {
                    bool dialogSuccessful = true;
                    // Cleared before any dialog, so a failed or cancelled creation cannot reselect
                    // a container created earlier.
                    serialOfCreatedCmContainer = string.Empty;
                    bool specialCmContainerRequested = false;

                    // The extra type-choice dialog only appears when both admin settings are on.
                    // Cancelling it aborts creation, otherwise the regular container type is used.
                    if (SessionManager.ApplicationSettings.IsLicAdminModeEnabled && SessionManager.ApplicationSettings.IsExtendedCmContainerCreationAllowed)
                    {
                        dialogSuccessful = false;
                        ChooseContainerTypeDialog chooseContainerTypeDialog = new ChooseContainerTypeDialog
                        {
                            Owner = Application.Current.MainWindow
                        };

                        if (chooseContainerTypeDialog.ShowDialog() == true)
                        {
                            specialCmContainerRequested = !chooseContainerTypeDialog.CreateDefaultCmContainerType;
                            dialogSuccessful = true;
                        }
                    }

                    if (dialogSuccessful)
                    {
                        string messageText = specialCmContainerRequested ? Resources.LicenseActivationViewModel_ConfirmCreateSpecialCmActContainer_MessageBoxText : Resources.LicenseActivationViewModel_ConfirmCreateRegularCmActContainer_MessageBoxText;
                        MessageBoxResult result = UserInteraction.ShowMessageBox(messageText, Resources.LicenseActivationViewModel_ConfirmCreateCmActContainer_MessageBoxCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.Yes)
                        {
                            // Creation runs in the background. CreateCmActContainerCompleted
                            // reports the outcome and triggers the refresh that brings the new
                            // container into the list.
                            BackgroundOperations.CreateCmActContainer(TargetActId, server, specialCmContainerRequested, new RunWorkerCompletedEventHandler(CreateCmActContainerCompleted));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateCmActContainer));
            }
        }

        private void CreateCmActContainerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // The worker result is expected to be a two-element array with the new serial at
                // index 1. An empty or null serial is treated as a failed creation.
                if ((args.Result is object[] array) && (array.Length == 2))
                {
                    // A non-string at index 1 throws here and is only logged, with no message to
                    // the user.
                    string serial = (string)array[1];

                    if (string.IsNullOrEmpty(serial))
                    {
                        UserInteraction.ShowMessageBox("Failed to create a new CmActContainer.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        serialOfCreatedCmContainer = serial;
                        UserInteraction.ShowMessageBox("Successfully created CmActLicense '" + serial + "'.", "CmActLicense created", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        // The refresh matches the access mode, so the new container appears
                        // through LicenseContainersOnPropertyChanged and gets picked up by
                        // SelectCreatedContainer.
                        if (LicenseContainerAccess == LicenseContainerAccess.Lan)
                        {
                            LicenseContainers.Instance.Refresh(CmContainerLocation.Network, false);
                        }
                        else
                        {
                            LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CreateCmActContainerCompleted));
            }
        }

        /// <summary>
        /// The background result is not read. Its completion only signals that the server dialog
        /// can be shown.
        /// </summary>
        private void PrepareChooseServerDialogCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                ChooseServerDialog chooseServerDialog = new ChooseServerDialog
                {
                    Owner = Application.Current.MainWindow
                };

                // Reset cursor for foreign window
                Cursor cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = null;

                // Cancelling, or confirming without a server, aborts creation without a message.
                // Otherwise creation continues with the chosen server, including the same type and
                // confirmation dialogs as local creation.
                if (chooseServerDialog.ShowDialog() == true && !string.IsNullOrEmpty(chooseServerDialog.CurrentServer))
                {
                    CreateCmActContainer(chooseServerDialog.CurrentServer);
                }

                // Reset previous cursor
                Mouse.OverrideCursor = cursor;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(PrepareChooseServerDialogCompleted));
            }
        }

        /// <summary>
        /// Shared by ticket-group lookups and report imports. A result of another type, or an empty
        /// list, leaves the list and the input unchanged.
        /// </summary>
        private void GetTicketsForTicketGroupOrFileCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is List<torneTec.SessionManager.Licensing.CmTicket> foundTickets && foundTickets.Count > 0)
                {
                    foreach (var ticket in foundTickets)
                    {
                        AddTicket(ticket);
                    }

                    // The input is only cleared when at least one ticket came back, so a failed
                    // lookup leaves the text for correction.
                    CurrentTicketInput = string.Empty; // Reset input.
                    ApplyGrouping(); // Apply new grouping state return from service.
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(GetTicketsForTicketGroupOrFileCompleted));
            }
        }

        /// <summary>
        /// Completion for Local and Lan activation. It builds Result and the failure state from the
        /// worker result and the refreshed tickets, then moves the wizard to the finish view.
        /// </summary>
        private void ActivateLicensesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                bool success = false;
                CallResult callResult = new CallResult();

                // The worker result is expected to be a four-element array with the CallResult at
                // index 3. Any other shape counts as failure with an empty CallResult.
                if (args.Result is object[] array && array.Length == 4)
                {
                    callResult = array[3] as CallResult;
                    success = callResult != null && callResult.Type == CallResultType.Success;
                }

                // On success Result stays empty unless the later checks add a mismatch or
                // blacklist text.
                Result = string.Empty; // Initialize.

                if (!success)
                {
                    // callResult may be the default instance, or null when index 3 held something
                    // other than a CallResult. Both are passed to GenerateMessageString as they
                    // are.
                    Result = CallResult.GenerateMessageString(callResult, string.Format(Resources.LicenseActivationViewModel_ActivateLicensesFailed_ErrorOccurred, targetSerial), false);
                }

                // Tickets are refreshed before AllTicketsActivatedAsExpected is read below, so
                // that check sees the container's current state.
                RefreshTickets();

                // TargetContainer is dereferenced without a null check. This handler is only
                // started from the Local or Lan branch, which requires a selected container.
                bool containerBlacklisted = TargetContainer.IsBlacklisted;

                if (containerBlacklisted)
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "CmContainer '" + targetSerial + "' has a FirmAccessCounter 0.", nameof(ActivateLicensesCompleted));
                    UserInteraction.ShowMessageBox(string.Format(Resources.CmContainerIsInvalidPleaseContactdSPACESupport, targetSerial), Resources.InvalidCmContainer, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                }

                // The call can report success while individual tickets did not end up activated.
                // The refreshed ticket states override the call result in that case.
                if (success && !AllTicketsActivatedAsExpected)
                {
                    success = false;
                    Result = string.Format(Resources.LicenseActivationViewModel_ActivateLicensesFailed_ErrorOccurred, targetSerial);
                }

                // The blacklist text is appended, so it also follows any failure message already
                // in Result.
                if (containerBlacklisted)
                {
                    Result += Resources.LicenseActivationViewModel_ActivateLicensesCompleted_BlacklistedCmContainer;
                }

                // The order matters. Failed and Finished must be set before NextCommand so that
                // ConfirmNavigationRequest lets the finish view through and DisplayNameFinish
                // picks the right text.
                RescanContainers();
                Failed = !success;
                Finished = true;
                OnPropertyChanged(string.Empty);
                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ActivateLicensesCompleted));
            }
        }

        /// <summary>
        /// Completion for file-based activation. Unlike ActivateLicensesCompleted, it casts the
        /// result directly, so a result of another shape throws into the catch below and the step
        /// is not marked finished.
        /// </summary>
        private void ActivateLicensesForContextCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Retrieve results.
                object[] resultArray = (object[])args.Result;
                // Index 3 holds the call result and index 4 the update content to write into
                // UpdateFilePath.
                CallResult callResult = (CallResult)resultArray[3];
                string resultString = (string)resultArray[4];

                // Success also requires non-empty update content, because an empty string would
                // write no update into the file.
                bool success = callResult != null && callResult.Type == CallResultType.Success && !string.IsNullOrEmpty(resultString);

                if (success)
                {
                    // Overwrites the file that the finish-view check already opened or created, so
                    // its earlier contents are replaced completely.
                    File.WriteAllText(UpdateFilePath, resultString);
                }

                if (!success)
                {
                    Result = CallResult.GenerateMessageString(callResult, string.Format(Resources.LicenseActivationViewModel_ActivateLicensesForContextCompleted_ErrorOccurred, targetSerial), false);
                }

                // Runs on both success and failure, so the finish view shows the current ticket
                // states in either case.
                RefreshTickets();

                if (success && !AllTicketsActivatedAsExpected)
                {
                    success = false;
                    Result = string.Format(Resources.LicenseActivationViewModel_ActivateLicensesForContextCompleted_ErrorOccurred, targetSerial);
                }

                RescanContainers();
                Failed = !success;
                Finished = true;
                OnPropertyChanged(string.Empty);
                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ActivateLicensesForContextCompleted));
            }
        }

        /// <summary>
        /// A null or non-ticket result means the lookup found nothing usable. The input is then
        /// kept so the user can correct it.
        /// </summary>
        private void GetTicketCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if (args.Result is torneTec.SessionManager.Licensing.CmTicket ticket)
                {
                    AddTicket(ticket);

                    CurrentTicketInput = string.Empty; // Reset input.
                    ApplyGrouping(); // Apply new grouping state return from service.
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(GetTicketCompleted));
            }
        }

        /// <summary>
        /// Container list changes are ignored after completion, so the list stays put while the
        /// result is shown.
        /// </summary>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Also called when LicenseContainers raises PropertyChanged after a Refresh started by
            // RescanContainers or by container creation.
            if (!Finished)
            {
                CollectContainers();
            }
        }

        /// <summary>
        /// Called only from the finish-view branch of ConfirmNavigationRequest, after its checks
        /// ensured a selected container for Local and Lan or a readable context file for file-based
        /// access.
        /// </summary>
        private void PerformLicenseActivation()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(PerformLicenseActivation));
                var tickets = GetTicketsForActivation();

                switch (LicenseContainerAccess)
                {
                    case LicenseContainerAccess.Local:
                    case LicenseContainerAccess.Lan:
                        targetSerial = TargetContainer.Serial;
                        GatewayAccess.ActivateLicenses(TargetContainer.WrappedItem, tickets, new RunWorkerCompletedEventHandler(ActivateLicensesCompleted));
                        break;
                    case LicenseContainerAccess.FileBased:

                        // In file-based mode, if the update file is missing nothing is started,
                        // and no completion handler runs to finish the step.
                        if (File.Exists(UpdateFilePath))
                        {
                            targetSerial = targetSerialFileBased;
                            GatewayAccess.ActivateLicenses(File.ReadAllText(ContextFilePath), tickets, new RunWorkerCompletedEventHandler(ActivateLicensesForContextCompleted));
                        }

                        break;
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(PerformLicenseActivation));
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the activation land here. Failures
                // reported by the background call are handled in the completion handlers.
                Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(PerformLicenseActivation));
            }
        }

        /// <summary>
        /// Only the checked tickets are refreshed, since those were sent for activation. The
        /// notifications make bindings to both collections read them again.
        /// </summary>
        private void RefreshTickets()
        {
            foreach (var ticket in TicketsForActivation)
            {
                ticket.Refresh();
            }

            OnPropertyChanged(nameof(Tickets));
            OnPropertyChanged(nameof(TicketsForActivation));
        }

        private void RescanContainers()
        {
            // The list is emptied here and refilled when LicenseContainers raises PropertyChanged,
            // which triggers CollectContainers. That only happens while Finished is false.
            innerContainerCollection.Clear();

            if (LicenseContainerAccess == LicenseContainerAccess.Local)
            {
                LicenseContainers.Instance.Refresh(SessionManager.Licensing.CmContainerLocation.Local, false);
            }
            else if (LicenseContainerAccess == LicenseContainerAccess.Lan)
            {
                LicenseContainers.Instance.Refresh(SessionManager.Licensing.CmContainerLocation.Network, false);
            }

            ChooseServerDialog.Reset();
        }

        private void UpdateTicketsSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                if (selectionChangedEventArgs != null)
                {
                    var addedItems = selectionChangedEventArgs.AddedItems;
                    var removedItems = selectionChangedEventArgs.RemovedItems;

                    foreach (var addedItem in addedItems)
                    {
                        if (addedItem is TicketViewModel ticket)
                        {
                            ticket.IsSelected = true;
                        }
                    }

                    foreach (var removedItem in removedItems)
                    {
                        if (removedItem is TicketViewModel ticket)
                        {
                            ticket.IsSelected = false;
                        }
                    }

                    // IsSelected on the tickets is kept in sync manually from the grid's added and
                    // removed items, since the grid's own selection is not bound.
                    OnPropertyChanged(nameof(IsAnyTicketSelected));
                    OnPropertyChanged(nameof(CanChooseTargetContainerType));
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(UpdateTicketsSelection));
            }
        }

        private void ToggleSelectedTickets()
        {
            try
            {
                // If any selected ticket is unchecked and not all are checked, all selected
                // tickets become checked. If every selected ticket is already checked, all become
                // unchecked. An empty selection does nothing.
                bool anyTicketSelected = SelectedTickets.Any(ticketViewModel => ticketViewModel.IsSelected && !ticketViewModel.IsChecked);
                bool allTicketSelected = SelectedTickets.All(ticketViewModel => ticketViewModel.IsSelected && ticketViewModel.IsChecked);

                // Example: with two selected tickets, one checked and one not, any is true and all
                // is false, so both become checked. Running it again makes all true, so both
                // become unchecked.
                foreach (var ticket in SelectedTickets)
                {
                    ticket.IsChecked = anyTicketSelected && !allTicketSelected;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ToggleSelectedTickets));
            }
        }

        private void UncheckAllTickets()
        {
            try
            {
                foreach (var ticket in innerTicketCollection)
                {
                    ticket.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(UncheckAllTickets));
            }
        }

        private void CheckAllTickets()
        {
            try
            {
                foreach (var ticket in innerTicketCollection)
                {
                    ticket.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(CheckAllTickets));
            }
        }

        /// <summary>
        /// Clearing raises CollectionChanged, which refreshes IsAnyTicketAvailable and disables the
        /// remove-all, check-all and uncheck-all commands.
        /// </summary>
        private void RemoveAllTickets()
        {
            innerTicketCollection.Clear();
        }

        /// <summary>
        /// The selected tickets are gathered into a separate list first, because removing from an
        /// ObservableCollection while enumerating it throws.
        /// </summary>
        private void RemoveSelectedTickets()
        {
            try
            {
                var selectedTickets = new List<TicketViewModel>();

                foreach (var ticket in innerTicketCollection)
                {
                    if (ticket.IsSelected)
                    {
                        selectedTickets.Add(ticket);
                    }
                }

                // Each Remove raises its own CollectionChanged, so the count-dependent
                // notifications fire once per removed ticket.
                foreach (var selectedTicket in selectedTickets)
                {
                    innerTicketCollection.Remove(selectedTicket);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(RemoveSelectedTickets));
            }
        }

        private void UpdateFirmware()
        {
            if (TargetContainer != null)
            {
                TargetContainer.PerformFirmwareUpdate();
                // Only IsAnyTicketSelected is raised here. The FirmwareUpdateEnabled state
                // refreshes on the next broad notification.
                OnPropertyChanged(nameof(IsAnyTicketSelected));
            }
        }

        private void UpdateTargetActId()
        {
            // TargetActId stays empty unless every checked ticket has the same target CmActId.
            // Setting it rebuilds the container list.
            if (TicketsForActivation.Count > 0 && TargetActIdIsUnique && TicketsForActivation[0].TargetContainer != null)
            {
                TargetActId = TicketsForActivation[0].TargetContainer.CmActId;
            }
            else
            {
                TargetActId = string.Empty;
            }
        }

        private void ConfigureGrouping(string grouping)
        {
            try
            {
                // An unsupported grouping leaves the existing group descriptions in place.
                if (SupportedGroupings.Contains(grouping))
                {
                    var groupDescriptions = Tickets.GroupDescriptions;

                    groupDescriptions.Clear();

                    // This tests the stored currentGrouping, not the argument, so the field has to
                    // be assigned before this call, as the constructor and the CurrentGrouping
                    // setter do.
                    if (currentGrouping != "None")
                    {
                        groupDescriptions.Add(new PropertyGroupDescription(grouping));
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureGrouping));
            }
        }

        /// <summary>
        /// Called after lookups add tickets. Clearing and re-adding the group description from
        /// currentGrouping makes the view rebuild its groups for the new items.
        /// </summary>
        private void ApplyGrouping()
        {
            try
            {
                if (Tickets != null)
                {
                    var groupDescriptions = Tickets.GroupDescriptions;

                    groupDescriptions.Clear();

                    if (currentGrouping != "None")
                    {
                        groupDescriptions.Add(new PropertyGroupDescription(currentGrouping));
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ApplyGrouping));
            }
        }

        /// <summary>
        /// Both the header-click handler and the CurrentGrouping setter end here. The previous
        /// currentSorting is passed to the extension method before it is replaced.
        /// </summary>
        private void ConfigureSorting(string sortingProperty, bool allowToggle)
        {
            try
            {
                // A sort on the grouping property is applied but not remembered as currentSorting,
                // so re-grouping does not keep a sort on the old group key.
                Tickets.SortDescriptions.ConfigureSorting(sortingProperty, allowToggle, currentSorting, currentGrouping);

                // Example: with grouping "LicenseName", a sort on LicenseName is applied but
                // currentSorting keeps its earlier value, such as "LicenseState".
                if (sortingProperty != currentGrouping)
                {
                    currentSorting = sortingProperty;
                }

                OnPropertyChanged("Sorting");
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureSorting));
            }
        }

        private void ConfigureSorting(DataGridSortingEventArgs args)
        {
            try
            {
                // SortMemberPath is the column's sort path, so it names the ticket property to
                // sort by and becomes currentSorting unless it equals the grouping.
                var sortingProperty = args.Column.SortMemberPath;
                ConfigureSorting(sortingProperty, allowToggle: true);
                // Marking the event as handled stops the DataGrid's built-in sort from overriding
                // the sort configured here.
                args.Handled = true;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureSorting));
            }
        }

        /// <summary>
        /// NonActivatableTickets returns a separate list, so removing from the collection while
        /// iterating it works. Each removal refreshes IsAnyTicketNonActivatable.
        /// </summary>
        private void RemoveNonActivatableTickets()
        {
            var nonActivatableTickets = NonActivatableTickets;

            foreach (var ticket in nonActivatableTickets)
            {
                innerTicketCollection.Remove(ticket);
            }
        }

        /// <summary>
        /// The dialog has no owner window set, unlike the other dialogs in this class.
        /// </summary>
        private void ConfigureTicketVisibility()
        {
            try
            {
                ConfigureBooleanPropertiesDialog dialog = new ConfigureBooleanPropertiesDialog()
                {
                    DataContext = TicketVisibility,
                };

                // The dialog result is ignored, so closing the dialog in any way keeps whatever it
                // wrote into TicketVisibility.
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfigureTicketVisibility));
            }
        }
        #endregion

        #region Base overrides

        /// <summary>
        /// targetActId is assigned to the field directly, bypassing the property setter, so the
        /// container list is not rebuilt during Reset.
        /// </summary>
        protected internal sealed override void Reset()
        {
            Result = string.Empty;
            CurrentTicketInput = string.Empty;
            // UpdateFilePath, the container selection and serialOfCreatedCmContainer are not
            // cleared here.
            targetActId = string.Empty;
            targetSerial = string.Empty;
            targetSerialFileBased = string.Empty;
            ContextFilePath = string.Empty;
            innerTicketCollection.Clear();
            // Clearing Failed and Finished gates the finish view again and lets
            // LicenseContainersOnPropertyChanged rebuild the container list.
            Failed = false;
            Finished = false;
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region IConfirmNavigationRequest Members

        /// <summary>
        /// Prism calls this before navigating. The callback must be called once, with true to allow
        /// or false to veto. Each branch below calls it and returns, and the end of the method
        /// allows navigation.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                // The view model is passed as the "ViewModel" navigation parameter. When it is
                // this instance, the request leaves one of this wizard's own steps. When it is the
                // parent view model, the request is for leaving the scenario after the finish
                // view.
                if (this == navigationContext.Parameters["ViewModel"])
                {
                    // Validation runs only when the target is the container-selection view, and
                    // other targets within the wizard pass unchecked.
                    if (navigationContext.Uri.OriginalString == "ChooseTargetContainerView")
                    {
                        // The checks below run in a fixed order and each one refuses with its own
                        // message. Only the first failing rule is shown to the user.
                        if (TicketsForActivation.Count < 1)
                        {
                            UserInteraction.ShowMessageBox("Specify at least one ticket for license activation.", "No Ticket", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        // The upper bound comes from application settings, so a single run never
                        // sends more checked tickets than LicenseAdministrationMaxCount.
                        if (TicketsForActivation.Count > SessionManager.ApplicationSettings.LicenseAdministrationMaxCount)
                        {
                            UserInteraction.ShowMessageBox(string.Format("The number of tickets which can be activated in one step is limited to {0}.", SessionManager.ApplicationSettings.LicenseAdministrationMaxCount), "Can Not Activate All Tickets", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        foreach (var ticket in TicketsForActivation)
                        {
                            // Unconfirmed tickets block the step unless they are reactivations.
                            if (ticket.HasUnconfirmedState && !ticket.AppliesToReactivation)
                            {
                                UserInteraction.ShowMessageBox("At least one ticket is unconfirmed. Remove all unconfirmed tickets from the list.", "Can Not Activate All Tickets", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                continuationCallback(false);
                                return;
                            }
                        }

                        if (!TicketsCanBeActivated)
                        {
                            UserInteraction.ShowMessageBox("Can not use all tickets for license activation. Remove the tickets whose License State field indicates that activation is not possible.", "Can Not Activate All Tickets", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        // This also fails when there are no checked tickets, because
                        // Distinct().Count() is then 0. The Count < 1 check above stops that case
                        // first.
                        if (!TargetActIdIsUnique)
                        {
                            UserInteraction.ShowMessageBox("Can not activate licenses. Not all tickets have the same 'Target CmContainer Type'. Click the 'Select Target CmContainer Type' button to change the 'Target CmContainer Type' for all selected tickets, or remove some tickets from the list.", "No Unique Target CmContainer Type", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            continuationCallback(false);
                            return;
                        }

                        bool anyTicketApplyingToReactivation = false;
                        // Counts reactivations so that a mix of activations and reactivations can
                        // be told apart from a set of pure reactivations.
                        int nmbOfTicketsApplyingToReactivation = 0;

                        // This uses the wrapped ticket's AppliesToReactivation(false), not the
                        // view-model property, when counting reactivations.
                        foreach (var ticket in TicketsForActivation)
                        {
                            if (ticket.WrappedItem.AppliesToReactivation(false))
                            {
                                anyTicketApplyingToReactivation = true;
                                nmbOfTicketsApplyingToReactivation++;
                            }
                        }

                        if (anyTicketApplyingToReactivation)
                        {
                            // The mixed-action message box shows only an OK button, so its result
                            // is never Yes. Whenever the counts differ, the step is refused.
                            if ((nmbOfTicketsApplyingToReactivation != TicketsForActivation.Count) && UserInteraction.ShowMessageBox("Can not activate licenses. Not all tickets have the same supported action. It is not possible to perform a license activation and a reactivation in one step.", "No Unique Supported Action", MessageBoxButton.OK, MessageBoxImage.Asterisk) != MessageBoxResult.Yes)
                            {
                                continuationCallback(false);
                                return;
                            }

                            // All checked tickets are reactivations at this point. The user must
                            // explicitly agree to continue before the step proceeds.
                            if (UserInteraction.ShowMessageBox("You are about to activate at least one license which is already activated an a CmContainer. Note that the CmContainer which already contains this license must not be used anymore. Do you want to continue?", "Reactivate licenses?", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) != MessageBoxResult.Yes)
                            {
                                continuationCallback(false);
                                return;
                            }
                        }

                        // This must run last. It sets TargetActId, which rebuilds the container
                        // list for the next view, and it relies on TargetActIdIsUnique having
                        // already passed.
                        UpdateTargetActId();
                    }
                    else if (navigationContext.Uri.OriginalString == "LicenseActivationFinishView")
                    {
                        // Once Finished is set, navigating to the finish view passes straight
                        // through, which is the path taken by NextCommand from the completion
                        // handlers.
                        if (!Finished)
                        {
                            // req2 holds the default duration text and is replaced by a minute
                            // estimate when the checked count exceeds the configured set size.
                            string req1 = string.Format("Do you really want to activate {0} license(s) on the selected CmContainer? ", TicketsForActivation.Count);
                            string req2 = "This may take some minutes.";

                            switch (LicenseContainerAccess)
                            {
                                case LicenseContainerAccess.Local:
                                case LicenseContainerAccess.Lan:
                                    // A missing container is checked first, because the firmware
                                    // check below dereferences TargetContainer.
                                    if (TargetContainer == null)
                                    {
                                        UserInteraction.ShowMessageBox("You must select a target CmContainer.", "No Target CmContainer Selected", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        continuationCallback(false);
                                        return;
                                    }
                                    else if (TargetContainer.FirmwareUpdateRequired)
                                    {
                                        UserInteraction.ShowMessageBox("The selected target CmContainer needs a firmware update before you can activate licenses on it.", "Firmware Update Required", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        continuationCallback(false);
                                        return;
                                    }

                                    // The key-ID match is enforced only for local containers, so
                                    // Lan containers skip this loop.
                                    if (LicenseContainerAccess == LicenseContainerAccess.Local)
                                    {
                                        foreach (var ticket in TicketsForActivation)
                                        {
                                            // Tickets without a required key ID pass for any
                                            // container. The first mismatching ticket is named in
                                            // the message and stops the loop.
                                            if (ticket.HasRequiredWibuKeyId && ticket.RequiredWibuKeyId != TargetContainer.WibuKeyId)
                                            {
                                                UserInteraction.ShowMessageBox("The ticket '" + ticket.Identification + "'can not be activated on the selected CmContainer because the CmContainer has the WibuKey Id '" + TargetContainer.WibuKeyId + "' and the ticket can only be activated on a CmContainer with the WibuKey ID '" + ticket.RequiredWibuKeyId + "'.", "Not matching WibuKey ID", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                                continuationCallback(false);
                                                return;
                                            }
                                        }
                                    }

                                    // Example: 25 tickets with a set size of 10 and 3 minutes per
                                    // set gives (25 / 10) * 3 = 6 minutes. Integer division drops
                                    // the partial set.
                                    if (TicketsForActivation.Count > SessionManager.ApplicationSettings.EstimatedActivationDurationSetSize)
                                    {
                                        // Both settings are read on each call. A set size of zero
                                        // would make the division throw, and that exception is
                                        // caught by the outer handler, which refuses navigation.
                                        int estimatedDurationMinutes = (TicketsForActivation.Count / SessionManager.ApplicationSettings.EstimatedActivationDurationSetSize) * SessionManager.ApplicationSettings.EstimatedActivationDurationMinutesPerSet;
                                        req2 = string.Format("This may take longer than {0} minutes.", estimatedDurationMinutes);
                                    }

                                    if (UserInteraction.ShowMessageBox(req1 + req2, "Activate licenses?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                    {
                                        continuationCallback(false);
                                        return;
                                    }

                                    break;
                                case LicenseContainerAccess.FileBased:

                                    // The checks run from cheapest to most costly: an empty path,
                                    // then the file-name suffix, then existence, and only then
                                    // reading and analysing the contents.
                                    if (string.IsNullOrEmpty(ContextFilePath))
                                    {
                                        UserInteraction.ShowMessageBox("Specify a WibuCmRaC  file.", "No File Specified", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        continuationCallback(false);
                                        return;
                                    }

                                    // The match is case-sensitive and compares the end of the
                                    // whole path, so any path whose last characters are not
                                    // exactly "WibuCmRaC" is refused.
                                    if (!ContextFilePath.EndsWith("WibuCmRaC"))
                                    {
                                        UserInteraction.ShowMessageBox("Specify a WibuCmRaC file.", "Invalid File Type", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        continuationCallback(false);
                                        return;
                                    }

                                    if (!File.Exists(ContextFilePath))
                                    {
                                        UserInteraction.ShowMessageBox("The specified file does not exist. Enter a valid file path.", "File Does Not Exist", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                        continuationCallback(false);
                                        return;
                                    }

                                    uint firmCode;
                                    uint productCode;
                                    string contextSerial;
                                    // The context's product code must equal TargetActId in its
                                    // decimal string form. The serial is kept in
                                    // targetSerialFileBased for the messages shown after
                                    // activation.
                                    CallResult callResultContext = CmContainer.GetContextInformation(File.ReadAllText(ContextFilePath), out firmCode, out productCode, out contextSerial);

                                    // A failed analysis leaves targetSerialFileBased unchanged and
                                    // refuses the step with a message naming the expected firm
                                    // code.
                                    if (callResultContext.Type == CallResultType.Success)
                                    {
                                        targetSerialFileBased = contextSerial;

                                        // Example: a product code of 1234 passes only when
                                        // TargetActId is the string "1234". Since uint.ToString is
                                        // never empty, an empty TargetActId always fails here.
                                        if (TargetActId != productCode.ToString())
                                        {
                                            SessionManagerLogging.WriteErrorLogEntry(GetType(), "The CmActId of the context file does not match the TargetCmActId. Licenses can not be activated.", nameof(ConfirmNavigationRequest));
                                            UserInteraction.ShowMessageBox("The WibuCmRaC file does not belong to a CmContainer of the expected type.", "Incorrect Target CmContainer Type", MessageBoxButton.OK, MessageBoxImage.Hand);
                                            continuationCallback(false);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry(GetType(), "Could not determine the CmActId for the specified context file. Licenses can not be activated.", nameof(ConfirmNavigationRequest));
                                        UserInteraction.ShowMessageBox(string.Format("Could not analyze the specified WibuCmRaC file. Make sure the WibuCmRaC file was generated from the Firm Code '{0}' of a torneTec CmContainer.", SessionManager.Licensing.Constants.FirmCode), "Could Not Analyze File", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        continuationCallback(false);
                                        return;
                                    }

                                    // The chosen update file is opened or created now without
                                    // changing its contents, so a path that cannot be written is
                                    // rejected before activation starts. PerformLicenseActivation
                                    // later requires this file to exist.
                                    if (BrowseUpdateFile())
                                    {
                                        try
                                        {
                                            using (File.Open(UpdateFilePath, FileMode.OpenOrCreate, FileAccess.Write)) { }
                                        }
                                        catch (Exception ex)
                                        {
                                            SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
                                            UserInteraction.ShowMessageBox("An error occurred while trying to write the specified file. Please choose another file path.", "Error", MessageBoxButton.OK);
                                            continuationCallback(false);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        continuationCallback(false);
                                        return;
                                    }

                                    // req1 is rebuilt with the serial read from the context file,
                                    // because file-based mode has no selected container.
                                    req1 = string.Format("Do you really want to activate {0} license(s) on the CmContainer '{1}' using the specified context file? ", TicketsForActivation.Count, contextSerial);
                                    req2 = "This may take some minutes.";

                                    if (TicketsForActivation.Count > SessionManager.ApplicationSettings.EstimatedActivationDurationSetSize)
                                    {
                                        int estimatedDurationMinutes = (TicketsForActivation.Count / SessionManager.ApplicationSettings.EstimatedActivationDurationSetSize) * SessionManager.ApplicationSettings.EstimatedActivationDurationMinutesPerSet;
                                        req2 = string.Format("This may take longer than {0} minutes.", estimatedDurationMinutes);
                                    }

                                    if (UserInteraction.ShowMessageBox(req1 + req2, "Activate license(s)?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                    {
                                        continuationCallback(false);
                                        return;
                                    }

                                    break;
                            }

                            PerformLicenseActivation();
                            // Navigation is always refused here even after activation starts; the
                            // completion handlers move to the finish view themselves through
                            // ParentViewModel.NextCommand once the background work reports back.
                            continuationCallback(false);
                            return;
                        }
                    }
                }
                else if (Finished && ParentViewModel == navigationContext.Parameters["ViewModel"])
                {
                    // Remove activated tickets from ticket pool.
                    List<TicketViewModel> ticketViewModels = TicketsForActivation;
                    // Leaving after the finish view removes every checked ticket, whether or not
                    // it was activated, because TicketsForActivation is read before the removals.
                    foreach (TicketViewModel ticketViewModel in ticketViewModels)
                    {
                        innerTicketCollection.Remove(ticketViewModel);
                    }

                    // Also remove non-activatable tickets from ticket pool.
                    RemoveNonActivatableTickets();

                    // Answering Yes keeps the scenario open. Navigation is refused, the state is
                    // cleared, and the wizard jumps back to step 1 with the remaining tickets.
                    if (innerTicketCollection.Count > 0 && UserInteraction.ShowMessageBox("There are some more tickets which can be activated. Do you want to continue with license activation?", "Continue with license activation?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // Navigation is refused before the state is cleared, and the wizard then
                        // restarts through NavigateTo(1) with the unchecked tickets that remain.
                        continuationCallback(false);
                        Failed = false;
                        Finished = false;
                        OnPropertyChanged(string.Empty);
                        ParentViewModel.NavigateTo(1);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(ConfirmNavigationRequest));
                // Any exception during the checks vetoes navigation, so the wizard stays on its
                // current view.
                continuationCallback(false);
                return;
            }

            // Reached when no check refused the navigation. An exception is logged and refuses
            // navigation.
            continuationCallback(true);
        }
        #endregion
    }
}
