/*
 * Drives a wizard that either migrates a WibuKey dongle or a non-UFC CmDongle to a UFC CmDongle,
 * or deactivates a WibuKey dongle. The dongle list and the two WibuKey lists are rebuilt from the
 * LicenseContainers and WibuBoxes singletons when those raise PropertyChanged. User-entered
 * tickets are fetched asynchronously and kept in a local list. Prism calls
 * ConfirmNavigationRequest before each page change; it checks the selections, asks for
 * confirmation and, on the way to the finish page, starts the gateway operation and cancels that
 * navigation. The completion handlers set Failed, Result and Finished, then execute the parent's
 * NextCommand, and Reset brings everything back for a new run.
 */
using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using CommonServiceLocator;
using Prism;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// One instance serves every page of the migration wizard, and through
    /// IConfirmNavigationRequest it vets each navigation between them; the attributes only silence
    /// analyzer rules.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling"),
     SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType"),
     SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1402:FileMayOnlyContainASingleClass"),
     SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods ",
        Justification = "as latter arguments may be expected to be null.")]
    public class MigrationViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        /// <summary>
        /// Backs MigratableWibuBoxes; WibuBoxesOnPropertyChanged fills it with one WibuBoxViewModel
        /// per entry of WibuBoxes.Instance.Items.
        /// </summary>
        private readonly ObservableCollection<WibuBoxViewModel> innerLocalWibuBoxesCollection =
            new ObservableCollection<WibuBoxViewModel>();

        /// <summary>
        /// Backs DeactivatableWibuBoxes with its own WibuBoxViewModel instances for the same boxes,
        /// so selecting a box for deactivation sets IsSelected on a different object than the one
        /// in the migration list.
        /// </summary>
        private readonly ObservableCollection<WibuBoxViewModel> innerDeactivatableWibuBoxesCollection =
            new ObservableCollection<WibuBoxViewModel>();

        /// <summary>
        /// Shared source of both MigratableDongles and UfcMigratableDongles; both views show the
        /// same ContainerViewModel objects, so a dongle selected through one is also marked
        /// selected in the other.
        /// </summary>
        private readonly ObservableCollection<ContainerViewModel> innerLocalDongleCollection =
            new ObservableCollection<ContainerViewModel>();

        /// <summary>
        /// Source box for the WibuKey migration; it may stay null, because the enter-ticket gate
        /// lets the user continue without a box after confirming.
        /// </summary>
        private WibuBoxViewModel wibuBoxForMigration;

        /// <summary>
        /// Box to deactivate; the finish gate requires it in deactivation mode.
        /// </summary>
        private WibuBoxViewModel wibuBoxForDeactivation;

        /// <summary>
        /// Set to CmDongleNonUfcToCmCongleUfc in the constructor; read by every branch that chooses
        /// texts, checks or the gateway call.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1125:UseShorthandForNullableTypes")]
        private MigrationType migrationType;

        /// <summary>
        /// Target CmDongle for both migration kinds; FirmwareUpdateEnabled is derived from it.
        /// </summary>
        private ContainerViewModel dongleForMigration;

        /// <summary>
        /// Starts empty rather than null, so CurrentTicketInputIsValid can run before the user has
        /// typed anything.
        /// </summary>
        private string currentTicketInput = string.Empty;

        /// <summary>
        /// Tickets fetched through AddTicket; ContainsTicket compares their Identification values
        /// to reject a second entry of the same ticket string.
        /// </summary>
        private readonly ObservableCollection<MigrationTicketViewModel> innerTicketCollection =
            new ObservableCollection<MigrationTicketViewModel>();

        /// <summary>
        /// Ticket checked by the choose-dongle and finish gates and handed to
        /// MigrateWibuBoxToCmDongle.
        /// </summary>
        private MigrationTicketViewModel selectedTicket;

        /// <summary>
        /// True while the dongle list still needs collecting; a successful CollectContainers clears
        /// it, Reset sets it again and OnNavigatedTo reads it.
        /// </summary>
        private bool updateInnerLocalDongleCollection = true;

        /// <summary>
        /// Same role for the two WibuKey lists: cleared once WibuBoxesOnPropertyChanged has rebuilt
        /// them, and set by Reset so the next visit to the choose-type page rescans.
        /// </summary>
        private bool updateInnerWibuBoxesCollection = true;

        /// <summary>
        /// Initializes a new instance of the MigrationViewModel class.
        /// </summary>
        /// <param name="parentViewModel">Parent startup viewmodel.</param>
        public MigrationViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel)
            : base(parentViewModel)
        {
            // Plain DelegateCommands without a CanExecute; UpdateFirmware and AddTicket check
            // their own preconditions instead.
            RescanCommand = new DelegateCommand(Rescan);
            RescanDonglesCommand = new DelegateCommand(RescanDongles);
            UpdateFirmwareCommand = new DelegateCommand(UpdateFirmware);
            AddTicketCommand = new DelegateCommand(AddTicket);
            NavigateToActivationCommand = new DelegateCommand(NavigateToActivation);

            // Each view wraps an inner collection that this class owns and rebuilds in place, so
            // bound controls keep their view while items are cleared and re-added.
            MigratableWibuBoxes = new ListCollectionView(innerLocalWibuBoxesCollection);
            DeactivatableWibuBoxes = new ListCollectionView(innerDeactivatableWibuBoxesCollection);
            MigratableDongles = new ListCollectionView(innerLocalDongleCollection);
            // UfcMigratableDongles and MigratableDongles wrap the same collection, and neither
            // view gets a filter here.
            UfcMigratableDongles = new ListCollectionView(innerLocalDongleCollection);
            Tickets = new ListCollectionView(innerTicketCollection);
            migrationType = MigrationType.CmDongleNonUfcToCmCongleUfc;

            // The handlers are attached before the first collection below, so change notifications
            // raised while collecting already reach them.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersOnPropertyChanged;
            WibuBoxes.Instance.PropertyChanged += WibuBoxesOnPropertyChanged;

            // CollectContainers fills the dongle list directly, whereas the WibuKey lists are only
            // ever filled by WibuBoxesOnPropertyChanged, not by Collect itself.
            CollectContainers();
            WibuBoxes.Instance.Collect();
        }

        /// <summary>
        /// Gets the text for the Finish page, dependent on task results.
        /// </summary>
        public override string DisplayNameFinish
        {
            get
            {
                // Failed and MigrationType together pick one of four titles; deactivation has its
                // own wording, and both migration types share the migration wording.
                if (Failed)
                {
                    return MigrationType == MigrationType.WibuBoxDeactivation
                        ? Resources.MigrationViewModel_DisplayNameFinish_Deactivation_Failed
                        : Resources.MigrationViewModel_DisplayNameFinish_Migration_Failed;
                }

                return MigrationType == MigrationType.WibuBoxDeactivation
                    ? Resources.MigrationViewModel_DisplayNameFinish_Deactivation_Completed
                    : Resources.MigrationViewModel_DisplayNameFinish_Migration_Completed;
            }
        }

        /// <summary>
        /// Gets the viewmodel text for the ChooseMigrationType page.
        /// </summary>
        public string DisplayNameChooseMigrationType
        {
            get { return Resources.MigrationViewModel_DisplayNameChooseMigrationType; }
        }

        /// <summary>
        /// Gets the viewmodel text for the ChooseDongle page.
        /// </summary>
        public string DisplayNameChooseDongle
        {
            get { return Resources.MigrationViewModel_DisplayNameChooseDongle; }
        }

        /// <summary>
        /// Gets the viewmodel text for the EnterTicket page.
        /// </summary>
        public string DisplayNameEnterTicket
        {
            get { return Resources.MigrationViewModel_DisplayNameEnterTicket; }
        }

        /// <summary>
        /// Gets or sets the migration type to be performed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods ",
            Justification = "MigrationType can not be null.")]
        public MigrationType MigrationType
        {
            get
            {
                return migrationType;
            }

            set
            {
                migrationType = value;
                // An empty property name tells WPF bindings that every property may have changed,
                // which refreshes the three mode flags and all descriptions that depend on the
                // type.
                OnPropertyChanged(string.Empty);
                // The parent is asked to navigate only after the notification, so anything it
                // reads from this view model already reflects the new type.
                ParentViewModel.NavigateToCurrentState();
            }
        }

        /// <summary>
        /// Gets the viewmodel description for the ChooseMigration page.
        /// </summary>
        public string LongDescriptionChooseMigrationType
        {
            get
            {
                // Any value outside the three known types yields an empty description.
                switch (MigrationType)
                {
                    case MigrationType.WibuBoxToCmDongleUfc:
                        return Resources.MigrationViewModel_LongDescriptionChooseMigrationType_WibuBoxToCmDongleUfc;
                    case MigrationType.CmDongleNonUfcToCmCongleUfc:
                        return Resources.MigrationViewModel_LongDescriptionChooseMigrationType_CmDongleToCmDongleUfc;
                    case MigrationType.WibuBoxDeactivation:
                        return Resources.MigrationViewModel_LongDescriptionChooseMigrationType_WibuBoxDeactivation;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the viewmodel description for the ChooseDongle page.
        /// </summary>
        public string LongDescriptionChooseDongle
        {
            get
            {
                // The resource format takes one argument: the selected box's license ID, or the
                // n/a placeholder when no box is selected.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.MigrationViewModel_LongDescriptionChooseMigrationType_WibuBoxToCmDongleUfc_ChooseDongle,
                    WibuBoxForMigrationLicenseId);
            }
        }

        /// <summary>
        /// Gets the description for the Ticket input page.
        /// </summary>
        public string LongDescriptionEnterTicket
        {
            get
            {
                // Without a selected box a fixed text is shown; otherwise the serial and license
                // ID go in as format arguments 0 and 1.
                return WibuBoxForMigration == null
                    ? Resources.MigrationViewModel_LongDescriptionEnterTicket_WithoutSelectedWibuBox
                    : string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.MigrationViewModel_LongDescriptionEnterTicket_ForSelectedWibuBox,
                        WibuBoxForMigrationSerial,
                        WibuBoxForMigrationLicenseId);
            }
        }

        /// <summary>
        /// Gets if migrating a WibuKey dongle with ticket to UFC dongle is the currently selected option.
        /// </summary>
        public bool MigrateFromWibuBoxToCmDongleUfc
        {
            get
            {
                return MigrationType == MigrationType.WibuBoxToCmDongleUfc;
            }
        }

        /// <summary>
        /// Gets if migrating a CmDongle to a UFC dongle is the currently selected option.
        /// </summary>
        public bool MigrateFromCmDongleNonUfcToCmCongleUfc
        {
            get
            {
                return MigrationType == MigrationType.CmDongleNonUfcToCmCongleUfc;
            }
        }

        /// <summary>
        /// Gets whether deactivating a WibuKey dongle is the currently selected option.
        /// </summary>
        public bool PerformWibuBoxDeactivation
        {
            get
            {
                return MigrationType == MigrationType.WibuBoxDeactivation;
            }
        }

        /// <summary>
        /// Gets the local WibuKey dongles that can be migrated to CmDongle.
        /// </summary>
        public ICollectionView MigratableWibuBoxes { get; }

        /// <summary>
        /// Gets or sets the local WibuKey dongle to be migrated.
        /// </summary>
        public WibuBoxViewModel WibuBoxForMigration
        {
            get
            {
                return wibuBoxForMigration;
            }

            set
            {
                // The old item is deselected before the field changes and the new one is selected
                // after it, so setting this property moves the IsSelected flag from one box to the
                // other; null just clears it.
                if (wibuBoxForMigration != null)
                {
                    wibuBoxForMigration.IsSelected = false;
                }

                wibuBoxForMigration = value;

                if (wibuBoxForMigration != null)
                {
                    wibuBoxForMigration.IsSelected = true;
                }

                // Notifies all properties because the serial, the license ID and both long
                // descriptions derive from this selection.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Gets the serial of the selected WibuBox, or n/a, if none is selected.
        /// </summary>
        public string WibuBoxForMigrationSerial
        {
            get
            {
                // Returns the literal n/a when nothing is selected, and the descriptions and
                // result messages show that text in that case.
                return WibuBoxForMigration == null ? "n/a" : WibuBoxForMigration.Serial;
            }
        }

        /// <summary>
        /// Gets the license ID of the selected WibuBox, or n/a, if none is selected.
        /// </summary>
        public string WibuBoxForMigrationLicenseId
        {
            get
            {
                return WibuBoxForMigration == null ? "n/a" : WibuBoxForMigration.LicenseIdAsString;
            }
        }

        /// <summary>
        /// Gets the local WibuKey dongles that can be deactivated.
        /// </summary>
        public ICollectionView DeactivatableWibuBoxes { get; }

        /// <summary>
        /// Gets or sets the local WibuKey dongle to be deactivated.
        /// </summary>
        public WibuBoxViewModel WibuBoxForDeactivation
        {
            get
            {
                return wibuBoxForDeactivation;
            }

            set
            {
                // Same deselect-then-select hand-over as WibuBoxForMigration, but only this
                // property is announced, since nothing else here derives from it.
                if (wibuBoxForDeactivation != null)
                {
                    wibuBoxForDeactivation.IsSelected = false;
                }

                wibuBoxForDeactivation = value;

                if (wibuBoxForDeactivation != null)
                {
                    wibuBoxForDeactivation.IsSelected = true;
                }

                OnPropertyChanged(nameof(WibuBoxForDeactivation));
            }
        }

        /// <summary>
        /// Gets local CmDongles that are Ufc-migratable.
        /// </summary>
        public ICollectionView MigratableDongles { get; }

        /// <summary>
        /// Gets all local CmDongles, because WibuKey dongle migration also targets CmDongles that are not Ufc-migratable at present.
        /// </summary>
        public ICollectionView UfcMigratableDongles { get; }

        /// <summary>
        /// Gets or sets the migration target dongle.
        /// </summary>
        public ContainerViewModel DongleForMigration
        {
            get
            {
                return dongleForMigration;
            }

            set
            {
                // Moves IsSelected from the previous target to the new one; null only clears it,
                // as UpdateFirmware and Reset do.
                if (dongleForMigration != null)
                {
                    dongleForMigration.IsSelected = false;
                }

                dongleForMigration = value;

                if (dongleForMigration != null)
                {
                    dongleForMigration.IsSelected = true;
                }

                OnPropertyChanged("DongleForMigration");
                // FirmwareUpdateEnabled derives from the selection, so it has to be re-announced
                // here for the firmware button to update.
                OnPropertyChanged("FirmwareUpdateEnabled");
            }
        }

        /// <summary>
        /// Gets the command for triggering a Wibu + dongle rescan.
        /// </summary>
        public ICommand RescanCommand { get; }

        /// <summary>
        /// Gets the command for triggering a dongle rescan.
        /// </summary>
        public ICommand RescanDonglesCommand { get; }

        /// <summary>
        /// Gets the command for triggering the firmware update of the selected dongle.
        /// </summary>
        public ICommand UpdateFirmwareCommand { get; }

        /// <summary>
        /// Gets a value indicating whether the selected migration target dongle firmware may be updated.
        /// </summary>
        public bool FirmwareUpdateEnabled
        {
            get
            {
                // False both when no target is selected and when the selected one needs no update.
                return DongleForMigration != null && DongleForMigration.FirmwareUpdateRequired;
            }
        }

        /// <summary>
        /// Gets or sets the last ticket user input.
        /// </summary>
        public string CurrentTicketInput
        {
            get => currentTicketInput;

            set
            {
                // The comparison uses the untrimmed value, so the stored text is always trimmed.
                // For example, setting "ABCDE " while "ABCDE" is stored counts as a change, stores
                // "ABCDE" again and raises both notifications. Only space characters are trimmed,
                // not tabs or line breaks.
                if (currentTicketInput != value)
                {
                    currentTicketInput = value.Trim(' ');
                    OnPropertyChanged("CurrentTicketInput");
                    // Validity depends on the text, so it is re-announced together with it.
                    OnPropertyChanged("CurrentTicketInputIsValid");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the input ticket is valid.
        /// </summary>
        public bool CurrentTicketInputIsValid
        {
            get
            {
                // Accepts exactly five groups of five ASCII letters or digits joined by hyphens,
                // 29 characters in all, such as AAAAA-BBBBB-CCCCC-DDDDD-EEEEE. The pattern is
                // anchored at both ends, so any extra character fails.
                var ticketRegex = new Regex("^[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}-[0-9a-zA-Z]{5}$");
                // Input that already matches a listed ticket is also invalid, so the same ticket
                // is not fetched twice; the check is an exact, case-sensitive comparison with
                // Identification.
                return ticketRegex.IsMatch(CurrentTicketInput) && !ContainsTicket(CurrentTicketInput);
            }
        }

        /// <summary>
        /// Gets an ICollectionView on the user-provided tickets.
        /// </summary>
        public ICollectionView Tickets { get; }

        /// <summary>
        /// Gets the ticket add command.
        /// </summary>
        public ICommand AddTicketCommand { get; }

        /// <summary>
        /// Gets or sets the currently selected ticket in the Tickets ICollectionView.
        /// </summary>
        public MigrationTicketViewModel SelectedTicket
        {
            get
            {
                return selectedTicket;
            }

            set
            {
                // Moves IsSelected from the old ticket to the new one; Reset sets this to null
                // before clearing the list, so no removed ticket stays marked.
                if (selectedTicket != null)
                {
                    selectedTicket.IsSelected = false;
                }

                selectedTicket = value;

                if (selectedTicket != null)
                {
                    selectedTicket.IsSelected = true;
                }

                OnPropertyChanged("SelectedTicket");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the wizard button bar displays a button to navigate to the Activate page.
        /// </summary>
        public bool AllowNavigateToActivationPage
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the WPF command to navigate to the Activation wizard page.
        /// </summary>
        public ICommand NavigateToActivationCommand { get; }

        /// <summary>
        /// True until a migration or deactivation has been started; Reset restores it.
        /// </summary>
        private bool showDongleInfo = true;

        /// <summary>
        /// Gets a value indicating whether containers should be displayed, because the job is not done yet.
        /// </summary>
        public bool ShowDongleInfo
        {
            get => showDongleInfo;

            // Only PerformMigration and Reset change this value.
            private set
            {
                showDongleInfo = value;
                OnPropertyChanged(nameof(ShowDongleInfo));
            }
        }

        private void NavigateToActivation()
        {
            try
            {
                var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods", Justification = "WibuBox cannot be null")]
        private void WibuBoxesOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Any PropertyChanged from WibuBoxes rebuilds both lists from scratch, whatever
            // property changed. Because new view model objects are created, the currently selected
            // boxes are not among the rebuilt items.
            innerLocalWibuBoxesCollection.Clear();
            innerDeactivatableWibuBoxesCollection.Clear();
            var localBoxesList = new List<WibuBoxViewModel>();
            var localDeactivatebleBoxesList = new List<WibuBoxViewModel>();

            foreach (var box in WibuBoxes.Instance.Items)
            {
                // Creating two separate WibuBoxViewModel objects per box keeps the selection flags
                // of the migration list and the deactivation list independent.
                localBoxesList.Add(new WibuBoxViewModel(box));
                localDeactivatebleBoxesList.Add(new WibuBoxViewModel(box));
            }

            // AddRange comes from the extension class imported by the static using at the top;
            // items are added only after both lists have been fully built.
            innerLocalWibuBoxesCollection.AddRange(localBoxesList);
            innerDeactivatableWibuBoxesCollection.AddRange(localDeactivatebleBoxesList);
            // Marks the lists as filled, so OnNavigatedTo does not rescan them until Reset sets
            // the flag again.
            updateInnerWibuBoxesCollection = false;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods", Justification = "Container cannot be null")]
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Once a run has finished, container change notifications no longer rebuild the dongle
            // list; it keeps its current objects until Reset clears Finished.
            if (!Finished)
            {
                CollectContainers();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void CollectContainers()
        {
            try
            {
                // The list is cleared before enumerating. If AllLocalDongles throws, the list
                // stays empty and the flag keeps its value, so OnNavigatedTo tries again while the
                // flag is still true.
                innerLocalDongleCollection.Clear();
                var localContainerList = new List<ContainerViewModel>();

                foreach (var item in LicenseContainers.Instance.AllLocalDongles)
                {
                    // Every local dongle gets a new ContainerViewModel, so after a rebuild the
                    // previous DongleForMigration object is no longer one of the listed items.
                    localContainerList.Add(new ContainerViewModel(item));
                }

                innerLocalDongleCollection.AddRange(localContainerList);
                updateInnerLocalDongleCollection = false;
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        private void Rescan()
        {
            // Dongles are rescanned first, then WibuKey boxes. Both lists are emptied at once and
            // are refilled only through the change handlers, the constructor or OnNavigatedTo.
            RescanDongles();
            RescanWibuBoxes();
        }

        private void RescanDongles()
        {
            // Clearing here does not set updateInnerLocalDongleCollection, so OnNavigatedTo will
            // not recollect on its own. The list refills through
            // LicenseContainersOnPropertyChanged, which skips the rebuild once Finished is set.
            innerLocalDongleCollection.Clear();
            LicenseContainers.Instance.Refresh();
        }

        private void RescanWibuBoxes()
        {
            // Both WibuKey lists are emptied before Collect, and only WibuBoxesOnPropertyChanged
            // fills them again.
            innerLocalWibuBoxesCollection.Clear();
            innerDeactivatableWibuBoxesCollection.Clear();
            WibuBoxes.Instance.Collect();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void PerformMigration()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(PerformMigration));

                // Starts exactly one asynchronous gateway operation for the selected type and
                // passes the matching completion handler; the results arrive later in those
                // handlers, not here.
                switch (MigrationType)
                {
                    case MigrationType.WibuBoxToCmDongleUfc:
                        // The source box may be null here, because the enter-ticket gate lets the
                        // user continue without one after confirming; in that case the
                        // null-conditional passes null to the gateway.
                        WibuBox wibuBox = WibuBoxForMigration?.WrappedItem;
#pragma warning disable CA1062 // DongleForMigration will not be null here
                        // Before this point the finish gate has rejected a missing target dongle,
                        // and the choose-dongle gate has rejected a missing ticket.
                        GatewayAccess.MigrateWibuBoxToCmDongle(wibuBox, DongleForMigration.WrappedItem, SelectedTicket.WrappedItem, MigrateWibuBoxToCmDongleCompleted);
#pragma warning restore CA1062
                        break;
                    case MigrationType.CmDongleNonUfcToCmCongleUfc:
#pragma warning disable CA1062 // DongleForMigration will not be null here
                        GatewayAccess.MigrateToUfc(DongleForMigration.WrappedItem, MigrateToUfcCompleted);
#pragma warning restore CA1062
                        break;
                    case MigrationType.WibuBoxDeactivation:
#pragma warning disable CA1062 // WibuBoxForDeactivation will not be null here
                        GatewayAccess.DeactivateWibuBox(WibuBoxForDeactivation.WrappedItem, DeactivateWibuBoxCompleted);
#pragma warning restore CA1062
                        break;
                }

                // Hides the container display as soon as the operation has been handed off,
                // whether or not it later succeeds.
                ShowDongleInfo = false;
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(PerformMigration));
            }
            catch (Exception ex)
            {
                // A synchronous failure marks the run as failed but leaves Finished false and
                // Result unchanged, so the finish-page gate still intercepts the next attempt.
                Failed = true;
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void MigrateWibuBoxToCmDongleCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // The defaults describe a failed call: if the result is not the expected
                // seven-element array, success stays false and a fresh CallResult goes into the
                // message.
                bool success = false;
                var callResult = new CallResult();
                bool updateNecessary = false;

                // The seven-element layout is fixed: index 4 holds the CallResult and index 6 a
                // bool saying whether a follow-up UFC migration is needed; the other slots are not
                // read.
                if (args.Result is object[] result && result.Length == 7)
                {
                    callResult = result[4] as CallResult;
                    updateNecessary = (bool)result[6];
                    // Success needs a non-null CallResult of type Ok; any other object at index 4
                    // becomes null through the as cast and counts as a failure.
                    success = callResult != null && callResult.Type == CallResultType.Ok;
                }

                // Only a successful migration that also needs the UFC step chains into
                // MigrateToUfc. The run then ends in MigrateToUfcCompleted, whose branch for this
                // migration type reports the WibuKey-to-UFC outcome.
                if (success && updateNecessary)
                {
#pragma warning disable CA1062 // DongleForMigration will not be null here
                    GatewayAccess.MigrateToUfc(DongleForMigration.WrappedItem, MigrateToUfcCompleted);
#pragma warning restore CA1062
                }
                else
                {
                    // Otherwise the run ends here, either after a failed first step or after a
                    // success that needs no UFC step.
                    Failed = !success;
                    // On failure, the CallResult details are combined with a localized text naming
                    // the box serial and the target dongle. On success, the text lists the box
                    // serial, the license ID, the dongle serial and its WibuKey ID.
                    Result = Failed
                        ? CallResult.GenerateMessageString(
                            callResult,
                            string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_MigrateWibuBoxToCmDongleFailed, WibuBoxForMigrationSerial, DongleForMigration.Serial))
                        : string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.MigrationViewModel_MigrateWibuBoxToCmDongleSucceeded,
                            WibuBoxForMigrationSerial,
                            WibuBoxForMigrationLicenseId,
                            DongleForMigration.Serial,
                            DongleForMigration.WibuKeyId);
                    // Finished is set before NextCommand runs, so a finish-page navigation it
                    // triggers passes ConfirmNavigationRequest instead of starting the operation
                    // again.
                    Finished = true;
                    // Refresh is requested after Finished is set, so
                    // LicenseContainersOnPropertyChanged will not rebuild the dongle list in
                    // response.
                    LicenseContainers.Instance.Refresh();
                    // Announces all properties so that the finish title and Result are read again.
                    OnPropertyChanged(string.Empty);
                    ParentViewModel.NextCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void MigrateToUfcCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                bool success = false;
                var callResult = new CallResult();

                // MigrateToUfc reports a three-element array with the CallResult at index 2;
                // anything else is treated as a failure with an empty CallResult.
                if (args.Result is object[] result && result.Length == 3)
                {
                    callResult = result[2] as CallResult;
                    success = callResult != null && callResult.Type == CallResultType.Ok;
                }

                Failed = !success;
                // This handler serves both the direct CmDongle upgrade and the follow-up step
                // after a WibuKey migration, so MigrationType chooses the message; the WibuKey
                // texts show n/a when no box was selected.
                if (MigrationType == MigrationType.CmDongleNonUfcToCmCongleUfc)
                {
                    Result = Failed
                         ? CallResult.GenerateMessageString(callResult, string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_MigrateNonUfcToUfcFailed, DongleForMigration.Serial))
                         : string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_MigrateNonUfcToUfcSucceeded, DongleForMigration.Serial);
                }
                else
                {
                    Result = Failed
                         ? CallResult.GenerateMessageString(
                            callResult,
                            string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_MigrateWibuKeyToUfcFailed, WibuBoxForMigrationSerial, WibuBoxForMigrationLicenseId, DongleForMigration.Serial))
                         : string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.MigrationViewModel_MigrateWibuKeyToUfcSucceeded,
                            WibuBoxForMigrationSerial,
                            WibuBoxForMigrationLicenseId,
                            DongleForMigration.Serial,
                            DongleForMigration.WibuKeyId);
                }

                // Finishes in the same order as the WibuKey handler: Finished, container refresh,
                // full notification, then NextCommand.
                Finished = true;
                LicenseContainers.Instance.Refresh();
                OnPropertyChanged(string.Empty);
                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void DeactivateWibuBoxCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Deactivation delivers the CallResult directly as the worker result, not wrapped
                // in an array; any other result type counts as a failure.
                var callResult = args.Result as CallResult;
                var success = callResult != null && callResult.Type == CallResultType.Ok;
                Failed = !success;
                // The message names the deactivated box by serial, and on success also by license
                // ID.
                Result = Failed
                    ? CallResult.GenerateMessageString(
                        callResult,
                        string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_DeactivateWibuBoxFailed, WibuBoxForDeactivation.Serial))
                    : string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_DeactivateWibuBoxSucceeded, WibuBoxForDeactivation.Serial, WibuBoxForDeactivation.LicenseIdAsString);
                Finished = true;
                OnPropertyChanged(string.Empty);
                // The WibuKey lists are rescanned instead of the containers being refreshed;
                // WibuBoxesOnPropertyChanged does not check Finished, so these lists can be
                // rebuilt even though the run is over.
                RescanWibuBoxes();
                ParentViewModel.NextCommand.Execute(null);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        private void UpdateFirmware()
        {
            // Does nothing without a selected target. After the update starts, the selection is
            // cleared, which also turns FirmwareUpdateEnabled off, so the user has to pick the
            // dongle again.
            if (DongleForMigration != null)
            {
                DongleForMigration.PerformFirmwareUpdate();
                DongleForMigration = null;
            }
        }

        private bool ContainsTicket(string ticketId)
        {
            // Exact, case-sensitive comparison with each ticket's Identification; an empty list
            // yields false.
            if (innerTicketCollection.Any(ticket => ticket.Identification == ticketId))
            {
                return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void AddTicket()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(AddTicket));

                // Invalid or duplicate input is ignored silently, apart from the two log entries.
                if (CurrentTicketInputIsValid)
                {
                    // Picks one of two firm codes depending on Constants.FirmCode; the lookup runs
                    // asynchronously and reports to GetTicketCompleted.
                    uint firmCode = Constants.FirmCode == 6000010 ? 10u : 102372;
                    Models.Tickets.GetTicket(CurrentTicketInput, true, firmCode, GetTicketCompleted);
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(AddTicket));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void GetTicketCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                // Only a CmTicket result is added. With null or any other result, the input stays
                // as it is so the user can correct it, and no message is shown.
                var ticket = args.Result as CmTicket;

                if (ticket != null)
                {
                    AddTicket(ticket);
                    // Clearing the input after adding also re-announces CurrentTicketInputIsValid,
                    // which is false for the empty text.
                    CurrentTicketInput = string.Empty;
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        /// <summary>
        /// Adds the given ticket.
        /// </summary>
        /// <param name="ticket">Ticket to be added.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods", Justification = "Exceptions are logged")]
        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        private void AddTicket(CmTicket ticket)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", nameof(AddTicket));
                var newTicket = new MigrationTicketViewModel(ticket);

                // The ticket is added unless the list already holds an equal
                // MigrationTicketViewModel, as decided by that type's equality.
                if (!innerTicketCollection.Contains(newTicket))
                {
                    innerTicketCollection.Add(newTicket);
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", nameof(AddTicket));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        /// <summary>
        /// In case no containers have been collected yet, refreshes the container state.
        /// </summary>
        /// <returns>true if a refresh was done</returns>
        private bool CheckRefreshContainers()
        {
            bool result = false;

            // Triggers a full Refresh only when no local containers have been collected yet; the
            // return value tells OnNavigatedTo whether a refresh was started.
            if (!LicenseContainers.Instance.LocalContainersCollected)
            {
                LicenseContainers.Instance.Refresh();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Resets the state of the Migration view, i.e. resets the maintained viewmodel state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "Logging")]
        protected internal override void Reset()
        {
            try
            {
                // Clearing Finished re-arms the finish-page gate and lets container notifications
                // rebuild the dongle list again.
                Finished = false;
                Failed = false;
                Result = string.Empty;
                // Selections are reset through their setters rather than the fields, so the old
                // items lose IsSelected and bindings are notified; the ticket is deselected before
                // the list is cleared.
                SelectedTicket = null;
                innerTicketCollection.Clear();
                // Goes through the setter, which acts only when the stored text actually differs.
                CurrentTicketInput = string.Empty;

                ShowDongleInfo = true;
                DongleForMigration = null;
                WibuBoxForMigration = null;
                WibuBoxForDeactivation = null;

                // Both flags are set so that the next OnNavigatedTo for the choose-type page
                // collects again, now that the lists have been emptied here.
                updateInnerLocalDongleCollection = true;
                updateInnerWibuBoxesCollection = true;

                innerLocalDongleCollection.Clear();
                innerLocalWibuBoxesCollection.Clear();
                innerDeactivatableWibuBoxesCollection.Clear();
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
            }
        }

        /// <summary>
        /// Called when the navigation controller requests permission. Allows for example to ask the user for confirmation whether to navigate.
        /// </summary>
        /// <param name="navigationContext">Navigation context to work with.</param>
        /// <param name="continuationCallback">Callback to handle confirmation request.</param>
        [SuppressMessage("Usage", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity okay")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments (!) of public methods", Justification = "No problems with parameter check")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint", Justification = "'uint' == Firmcode is for external types")]
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // First gate: moving from the type page to the ticket page. Both URIs are compared as
            // exact strings with the view names.
            if (navigationContext.Uri.OriginalString == "MigrationEnterTicketView" && navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "MigrationChooseMigrationTypeView")
            {
                // With no box selected, navigation continues only if the user answers Yes; No is
                // the default button, and any answer other than Yes cancels.
                if (WibuBoxForMigration == null && MessageBoxResult.Yes != UserInteraction.ShowMessageBox(
                    string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_NoWibuBoxSelected), Resources.MigrationViewModel_ConfirmNavigationRequest_Continue_migration_, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                {
                    continuationCallback(false);
                    return;
                }

                // A selected box whose license ID is not defined needs the same Yes confirmation.
                if (WibuBoxForMigration != null && !WibuBoxForMigration.WrappedItem.LicenseIdDefined && MessageBoxResult.Yes != UserInteraction.ShowMessageBox(
                    string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_DisabledWibuBoxSelected), Resources.MigrationViewModel_ConfirmNavigationRequest_Continue_migration_, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                {
                    continuationCallback(false);
                    return;
                }

                // After either confirmation, the user is also warned that a correct ticket is
                // needed; this box only offers OK, so navigation then continues.
                if (WibuBoxForMigration == null || !WibuBoxForMigration.WrappedItem.LicenseIdDefined)
                {
                    UserInteraction.ShowMessageBox(
                        Resources.MigrationViewModel_ConfirmNavigationRequest_EnterCorrectTicketToCompleteMigration,
                        Resources.MigrationViewModel_ConfirmNavigationRequest_EnterCorrectTicket,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK);
                }
            }
            else if (navigationContext.Uri.OriginalString == "MigrationChooseDongleView")
            {
                // Second gate, for any navigation to the choose-dongle page: a ticket must be
                // selected, otherwise navigation is cancelled.
                if (SelectedTicket == null)
                {
                    UserInteraction.ShowMessageBox(
                        Resources.MigrationViewModel_ConfirmNavigationRequest_You_must_select_a_ticket_to_continue,
                        Resources.MigrationViewModel_ConfirmNavigationRequest_No_Ticket_Selected,
                        MessageBoxButton.OK,
                        MessageBoxImage.Information);

                    continuationCallback(false);
                    return;
                }

                if (WibuBoxForMigration != null && WibuBoxForMigration.WrappedItem.LicenseIdDefined)
                {
                    // The ticket's license name must contain the box's license ID as text
                    // anywhere; for example, a license ID of 1234 matches any name containing
                    // 1234. On a mismatch, only an explicit No cancels, and Yes continues.
                    if (!SelectedTicket.LicenseName.Contains(WibuBoxForMigration.LicenseId.ToString(CultureInfo.CurrentCulture))
                        && MessageBoxResult.No == UserInteraction.ShowMessageBox(
                            string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_ConfirmNavigationRequest_SelectedTicketDoesNotMatchWibuBox, WibuBoxForMigration.Serial, WibuBoxForMigration.LicenseId),
                            Resources.MigrationViewModel_ConfirmNavigationRequest_WrongTicket,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Warning,
                            MessageBoxResult.No))
                    {
                        continuationCallback(false);
                        return;
                    }
                }

                // ticket used already?
                var ticketUsedOnCmContainer = SelectedTicket.WrappedItem.GetCurrentContainerSerial();
                // A ticket already bound to a CmDongle only triggers an information box here; the
                // finish gate is where another target dongle is rejected.
                if (!string.IsNullOrEmpty(ticketUsedOnCmContainer))
                {
                    UserInteraction.ShowMessageBox(
                        string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_ConfirmNavigationRequest_MigrationChooseDongleView_TicketHasAlreadyBeenUsed, ticketUsedOnCmContainer),
                        string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_ConfirmNavigationRequest_TicketForCmDongle, ticketUsedOnCmContainer),
                        MessageBoxButton.OK,
                        MessageBoxImage.Information);
                }
            }
            else if (navigationContext.Uri.OriginalString == "MigrationFinishView" && !Finished)
            {
                // Third gate, only while not finished: each type checks its selections and asks
                // for confirmation, and any rejection cancels the navigation.
                switch (MigrationType)
                {
                    case MigrationType.WibuBoxToCmDongleUfc:
                        if (DongleForMigration == null)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.MigrationViewModel_ConfirmNavigationRequest_Select_a_CmDongle_to_migrate_to_,
                                Resources.MigrationViewModel_ConfirmNavigationRequest_No_CmDongle_Selected,
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                            continuationCallback(false);
                            return;
                        }

                        // A ticket already used on a CmDongle may only target that same dongle,
                        // compared by serial string.
                        var ticketUsedOnCmContainer = SelectedTicket.WrappedItem.GetCurrentContainerSerial();
                        if (!string.IsNullOrEmpty(ticketUsedOnCmContainer) && DongleForMigration.Serial != ticketUsedOnCmContainer)
                        {
                            UserInteraction.ShowMessageBox(
                                string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_ConfirmNavigationRequest_TicketAlreadyUsedForCmDongle, ticketUsedOnCmContainer),
                                Resources.MigrationViewModel_ConfirmNavigationRequest_WrongCmDongle,
                                MessageBoxButton.OK,
                                MessageBoxImage.Stop);
                            continuationCallback(false);
                            return;
                        }

                        // The firmware has to be updated first, through the separate update
                        // command, which also clears the selection.
                        if (DongleForMigration.FirmwareUpdateRequired)
                        {
                            UserInteraction.ShowMessageBox(
                            Resources.MigrationViewModel_ConfirmNavigationRequest_The_selected_target_CmContainer_needs_a_firmware_update_before_you_can_migrate_it_,
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Firmware_Update_Required,
                            MessageBoxButton.OK,
                            MessageBoxImage.Stop);
                            continuationCallback(false);
                            return;
                        }

                        // If the target already has a WibuKey ID, the ticket's license name is
                        // expected to contain it as text; as in the choose-dongle gate, only an
                        // explicit No cancels.
                        if (DongleForMigration.WrappedItem.HasWibuKeyId)
                        {
                            if (!SelectedTicket.LicenseName.Contains(DongleForMigration.WrappedItem.WibuKeyId.ToString(CultureInfo.CurrentCulture))
                            && MessageBoxResult.No == UserInteraction.ShowMessageBox(
                                string.Format(CultureInfo.CurrentCulture, Resources.MigrationViewModel_ConfirmNavigationRequest_SelectedTicketDoesNotMatchCmDongle, SelectedTicket.LicenseName, DongleForMigration.Serial, DongleForMigration.WibuKeyId),
                                Resources.MigrationViewModel_ConfirmNavigationRequest_WrongTicket,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Warning,
                                MessageBoxResult.No))
                            {
                                continuationCallback(false);
                                return;
                            }
                        }

                        // With a source box, the localized text takes the serial, the license ID
                        // and the dongle serial as arguments 0 to 2. Without one, the assembled
                        // literal has no placeholders, so the format arguments go unused.
                        var migrateStr = WibuBoxForMigration != null ?
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Do_you_really_want_to_migrate_from_WibuKey_dongle___0____LicenseId___1____to_CmDongle___2___ :
                            "Do you really want to migrate to CmDongle " + DongleForMigration.Serial + "?";
                        // With YesNoCancel, both No and Cancel stop here.
                        if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(
                            string.Format(
                                    CultureInfo.CurrentCulture,
                                    migrateStr,
                                    WibuBoxForMigrationSerial,
                                    WibuBoxForMigrationLicenseId,
                                    DongleForMigration.Serial),
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Migrate_from_WibuKey_dongle_to_CmDongle_,
                            MessageBoxButton.YesNoCancel,
                            MessageBoxImage.Question))
                        {
                            continuationCallback(false);
                            return;
                        }

                        break;
                    case MigrationType.CmDongleNonUfcToCmCongleUfc:
                        // The CmDongle upgrade needs only a selected target, no pending firmware
                        // update and a Yes.
                        if (DongleForMigration == null)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.MigrationViewModel_ConfirmNavigationRequest_Select_a_CmDongle_for_migration_,
                                Resources.MigrationViewModel_ConfirmNavigationRequest_No_CmDongle_Selected,
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                            continuationCallback(false);
                            return;
                        }

                        if (DongleForMigration.FirmwareUpdateRequired)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.MigrationViewModel_ConfirmNavigationRequest_The_selected_CmDongle_needs_a_firmware_update_before_you_can_continue_,
                                Resources.MigrationViewModel_ConfirmNavigationRequest_Firmware_Update_Required,
                                MessageBoxButton.OK,
                                MessageBoxImage.Stop);
                            continuationCallback(false);
                            return;
                        }

                        if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Do_you_really_want_to_migrate_the_selected_CmDongle_,
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Migrate_CmDongle_,
                            MessageBoxButton.YesNoCancel,
                            MessageBoxImage.Question))
                        {
                            continuationCallback(false);
                            return;
                        }

                        break;
                    case MigrationType.WibuBoxDeactivation:
                        // Deactivation needs only a selected box and a Yes.
                        if (WibuBoxForDeactivation == null)
                        {
                            UserInteraction.ShowMessageBox(
                                Resources.MigrationViewModel_ConfirmNavigationRequest_Select_a_WibuKey_dongle_to_be_deactivated_,
                                Resources.MigrationViewModel_ConfirmNavigationRequest_No_WibuKey_Dongle_Selected,
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                            continuationCallback(false);
                            return;
                        }

                        if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Do_you_really_want_to_deactivate_the_selected_WibuKey_dongle_,
                            Resources.MigrationViewModel_ConfirmNavigationRequest_Deactivate_WibuKey_dongle_,
                            MessageBoxButton.YesNoCancel,
                            MessageBoxImage.Question))
                        {
                            continuationCallback(false);
                            return;
                        }

                        break;
                }

                // All checks passed: the operation starts and this navigation is cancelled. The
                // completion handler later sets Finished and executes NextCommand, and a
                // finish-page request after that is no longer intercepted.
                PerformMigration();
                continuationCallback(false);
                return;
            }

            // Every navigation not stopped above is allowed, including finish-page requests once
            // Finished is true.
            continuationCallback(true);
        }

        /// <summary>
        /// Method is called on NavigationContext change.
        /// It checks if we navigated to ChooseMigrationTypeView and then refreshes containers.
        /// </summary>
        /// <param name="navigationContext">Navigation context</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only arriving at the choose-type page triggers collection; the other wizard pages
            // reuse the current lists.
            if (navigationContext.Uri.OriginalString == "MigrationChooseMigrationTypeView")
            {
                // If CheckRefreshContainers starts a refresh, CollectContainers is not called
                // here; otherwise the list is collected only while its flag marks it as outdated.
                if (!CheckRefreshContainers() && updateInnerLocalDongleCollection)
                {
                    CollectContainers();
                }

                // The WibuKey lists are emptied and recollected only while their flag is set, that
                // is, before the first rebuild and after Reset.
                if (updateInnerWibuBoxesCollection)
                {
                    RescanWibuBoxes();
                }
            }
        }
    }
}
