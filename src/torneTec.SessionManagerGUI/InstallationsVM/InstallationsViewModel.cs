/*
 * A view model that lists the installation sets of an InstallationSetServer and fills the
 * collections for the selected set: license files, classic-set pairings, app extensions, products
 * and Matlab integrations. Initialize must run first, because it stores the server, builds
 * InstallationSetInfos together with a root-directory lookup map, and subscribes to the Matlab
 * integration manager. The Assemble methods are then called for a selected set.
 * allMatlabIntegrations holds every Matlab entry built, and MatlabIntegrationInfos is the subset
 * that passes the ShowAvailableMatlabInstallationsOnly filter. Activate, deactivate, factory reset
 * and remove each ask for confirmation, check write access and running programs, and then run the
 * work on a BackgroundWorker. Each completion handler clears the progress UI and reports the
 * result, which may include a reboot prompt.
 */
using torneTec.SessionManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace torneTec.SessionManagerGUI.InstallationsVM
{
    /// <summary>
    /// The view model for the standard tab view.
    /// </summary>
    public class InstallationsViewModel : INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Starts as true, so the Matlab list first shows only entries whose
        /// IsMatlabInstallationConnectable is true; the setter refilters through
        /// UpdateMatlabIntegrationInfos.
        /// </summary>
        private bool showAvailableMatlabInstallationsOnly = true;
        private bool isAppExtensionTabVisible = true;
        private bool isProductTabVisible = true;
        /// <summary>
        /// Holds every MatlabIntegrationInfo built for the selected set, before any filtering;
        /// matlabIntegrationInfos is derived from it, so add entries here and then call
        /// UpdateMatlabIntegrationInfos.
        /// </summary>
        private readonly List<SessionManagerView.MatlabIntegrationInfo> allMatlabIntegrations;
        /// <summary>
        /// This is the single instance exposed by MatlabIntegrationInfos. It is emptied and
        /// refilled in place, never replaced, so existing bindings keep seeing the same collection.
        /// </summary>
        private readonly ObservableCollection<SessionManagerView.MatlabIntegrationInfo> matlabIntegrationInfos;
        /// <summary>
        /// Set by RefreshLicenseFileVisibility from the application's ShowLicenseTab and Verbose
        /// flags.
        /// </summary>
        private bool isLicenseFileTabVisible;
        /// <summary>
        /// Set only by AddTornetecIntegrationViewIfRequired each time AssembleTornetecClassicInfos
        /// runs for a newly selected set.
        /// </summary>
        private bool isTornetecIntegrationVisible;

        /// <summary>
        /// Follows the selected set's DependsOnMatlab value; it is set at the start of
        /// AssembleMatlabIntegrationInfos.
        /// </summary>
        private bool isMatlabIntegrationTabVisible;

        private SessionManagerView.InstallationSetInfo selectedInstallationSet;

        /// <summary>
        /// True between StartProgressBar and StopProgressBar, that is, while a background action
        /// runs.
        /// </summary>
        private bool showProgress;
        /// <summary>
        /// Maps each accepted set's RootDirectory to the set. AssembleInstallationSets uses it to
        /// reject a second set with the same root. ApplyToRelatedInstallationSets uses it to turn
        /// root directories returned by the integration manager back into sets. Keys use the
        /// dictionary's default string comparison, which is ordinal and case-sensitive.
        /// </summary>
        private readonly Dictionary<string, SessionManagerInterfaces.IInstallationSet> root2InstallationSet = new Dictionary<string, SessionManagerInterfaces.IInstallationSet>();
        
        /// <summary>
        /// The session manager.
        /// </summary>
        private SessionManager.InstallationSetServer sessionManager;


        #endregion Private fields
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationsViewModel"/> class.
        /// </summary>
        public InstallationsViewModel()
        {
            // Note these initialization may not depend on the session manager instance.
            // The initialization is required to support the XAML Designer which initializes this ViewModel 
            // without session manager instance.

            this.LicenseFileInfos = new ObservableCollection<SessionManagerView.LicenseFileInfo>();

            // Both tables are read from static Table members of the two view-model types rather
            // than created here. AssembleAppExtensionInfos and AssembleProductInfos later refill
            // them through the matching static ReInit calls.
            this.AppExtensions = SessionManagerView.AppExtensionViewModel.Table;
            this.Products = SessionManagerView.ProductViewModel.Table;

            // Collections that depend on the server stay empty until Initialize and the Assemble
            // methods run, so bindings have an object to attach to from the start.
            this.InstallationSetInfos = new ObservableCollection<SessionManagerView.InstallationSetInfo>();
            this.TornetecClassicInfos = new ObservableCollection<SessionManagerView.TornetecClassicInfo>();
            this.allMatlabIntegrations = new List<SessionManagerView.MatlabIntegrationInfo>();
            this.matlabIntegrationInfos = new ObservableCollection<SessionManagerView.MatlabIntegrationInfo>();
            // Starts as true; DeActivateInstallationSet sets it to false while a deactivation runs
            // and back to true at the end of its completion handler.
            this.CanCloseWindow = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Switches the Matlab list between connectable entries only and all entries. The filtered
        /// collection is rebuilt before this property's notification is raised, so listeners
        /// reacting to the change already see the new list.
        /// </summary>
        public bool ShowAvailableMatlabInstallationsOnly
        {
            get { return this.showAvailableMatlabInstallationsOnly; }
            set
            {
                if (this.showAvailableMatlabInstallationsOnly != value)
                {
                    this.showAvailableMatlabInstallationsOnly = value;
                    this.UpdateMatlabIntegrationInfos();
                    this.OnPropertyChanged("ShowAvailableMatlabInstallationsOnly");
                }
            }
        }

        /// <summary>
        /// Returns null until Initialize has stored the server, so AssembleInstallationSets and
        /// AssembleTornetecClassicInfos must not run before it.
        /// </summary>
        private SessionManager.InstallationSetServer SessionManager { get { return this.sessionManager; } }

        /// <summary>
        /// One entry per SetClassic set on the server, each paired with the selected set; it is
        /// rebuilt by AssembleTornetecClassicInfos.
        /// </summary>
        public ObservableCollection<SessionManagerView.TornetecClassicInfo> TornetecClassicInfos { get; set; }

        /// <summary>
        /// Holds one entry per distinct root directory, in the order the server lists its sets;
        /// RemoveInstallationSet removes entries through ClearCurrentInstallationSet.
        /// </summary>
        public ObservableCollection<SessionManagerView.InstallationSetInfo> InstallationSetInfos { get; set; }

        /// <summary>
        /// Gets the Matlab integration infos.
        /// </summary>
        /// <value>
        /// The Matlab integration infos.
        /// </value>
        public ObservableCollection<SessionManagerView.MatlabIntegrationInfo> MatlabIntegrationInfos { get { return this.matlabIntegrationInfos; } }

        /// <summary>
        /// Refers to the static ProductViewModel table; ClearCurrentInstallationSet empties it
        /// through ProductViewModel.Clear when the last set is removed.
        /// </summary>
        public ObservableCollection<SessionManagerView.ProductViewModel> Products { get; set; }

        /// <summary>
        /// Gets the license file infos.
        /// </summary>
        /// <value>
        /// The license file infos.
        /// </value>
        public ObservableCollection<SessionManagerView.LicenseFileInfo> LicenseFileInfos { get; set; }

        /// <summary>
        /// Gets the AppExtensions
        /// </summary>
        /// <value>All available AppExtensions.</value>
        public ObservableCollection<SessionManagerView.AppExtensionViewModel> AppExtensions { get; set; }


        /// <summary>
        /// Tells whether the window may close; it is false only while a deactivation started by
        /// DeActivateInstallationSet is in progress.
        /// </summary>
        public bool CanCloseWindow { get; set; }

        /// <summary>
        /// The value is read from the PreconditionValidator singleton on every get. No change
        /// notification is raised from this class, so a binding sees a new value only when it reads
        /// the property again.
        /// </summary>
        public bool IsTornetecMatlabIntegrationInstalled { get { return Validator.PreconditionValidator.Instance.IsTornetecMatlabIntegrationInstalled; } }

        /// <summary>
        /// Like the other notifying setters below, it stores the value and raises PropertyChanged
        /// only when the new value differs, so setting the current value again does nothing.
        /// </summary>
        public bool IsLicenseFileTabVisible
        {
            get { return this.isLicenseFileTabVisible; }
            set
            {
                if (this.isLicenseFileTabVisible != value)
                {
                    this.isLicenseFileTabVisible = value;
                    this.OnPropertyChanged("IsLicenseFileTabVisible");
                }
            }
        }

        /// <summary>
        /// Drives whether the integration view for the selected set is shown; it is computed from
        /// the set's kind and version checks.
        /// </summary>
        public bool IsTornetecIntegrationVisible
        {
            get { return this.isTornetecIntegrationVisible; }
            set
            {
                if (this.isTornetecIntegrationVisible != value)
                {
                    this.isTornetecIntegrationVisible = value;
                    this.OnPropertyChanged("IsTornetecIntegrationVisible");
                }
            }
        }

        /// <summary>
        /// AssembleAppExtensionInfos sets this to false and then true around the table refill, so
        /// each selection causes two changes.
        /// </summary>
        public bool IsAppExtensionTabVisible
        {
            get { return this.isAppExtensionTabVisible; }
            set
            {
                if (this.isAppExtensionTabVisible != value)
                {
                    this.isAppExtensionTabVisible = value;
                    this.OnPropertyChanged("AppExtensionsVisibility");
                }
            }
        }

        /// <summary>
        /// AssembleProductInfos sets this to false and then true around the product table refill,
        /// in the same way as the app extension tab.
        /// </summary>
        public bool IsProductTabVisible
        {
            get { return this.isProductTabVisible; }
            set
            {
                if (this.isProductTabVisible != value)
                {
                    this.isProductTabVisible = value;
                    this.OnPropertyChanged("ProductVisibility");
                }
            }
        }

        /// <summary>
        /// Assigned from instSet.DependsOnMatlab, so a set that does not depend on Matlab hides the
        /// tab while its list is still rebuilt.
        /// </summary>
        public bool IsMatlabIntegrationTabVisible
        {
            get { return this.isMatlabIntegrationTabVisible; }
            set
            {
                if (this.isMatlabIntegrationTabVisible != value)
                {
                    this.isMatlabIntegrationTabVisible = value;
                    this.OnPropertyChanged("IsMatlabIntegrationTabVisible");
                }
            }
        }

        /// <summary>
        /// On a real change, the setter notifies and then asks View to update. View can be null,
        /// for example when no view has been attached, and then only the notification happens.
        /// Selecting the set that is already selected does not refresh anything.
        /// </summary>
        public SessionManagerView.InstallationSetInfo SelectedInstallationSet
        {
            get { return this.selectedInstallationSet; }
            set
            {
                if (this.selectedInstallationSet != value)
                {
                    this.selectedInstallationSet = value;
                    this.OnPropertyChanged("SelectedInstallationSet");
                    // Called after the notification, so the view updates from the already stored
                    // selection.
                    this.View?.Update();
                }
            }
        }

        /// <summary>
        /// The view that shows the selected set's products, licence files, extensions and MATLAB links; updated
        /// when another set is selected.
        /// </summary>
        internal SessionManagerView.IUpdateView View { get; set; }

        /// <summary>
        /// Empty when idle; StartProgressBar sets it to the work description and StopProgressBar
        /// resets it to an empty string.
        /// </summary>
        private string actionDescription = string.Empty;
        public string ActionDescription
        {
            get { return this.actionDescription; }
            set
            {
                if (this.actionDescription != value)
                {
                    this.actionDescription = value;
                    this.OnPropertyChanged("ActionDescription");
                }
            }
        }

        /// <summary>
        /// Raised as a notification so the progress indicator can appear and disappear with the
        /// background work.
        /// </summary>
        public bool ShowProgress
        {
            get { return this.showProgress; }
            set
            {
                if (this.showProgress != value)
                {
                    this.showProgress = value;
                    this.OnPropertyChanged("ShowProgress");
                }
            }
        }

        /// <summary>
        /// Starts as true. StartProgressBar sets it to false and StopProgressBar sets it back, so
        /// the view cannot be used while a background action runs.
        /// </summary>
        private bool isInstallationsViewEnabled=true;
        public bool IsInstallationsViewEnabled
        {
            get { return this.isInstallationsViewEnabled; }
            set
            {
                if (this.isInstallationsViewEnabled != value)
                {
                    this.isInstallationsViewEnabled = value;
                    this.OnPropertyChanged("IsInstallationsViewEnabled");
                }
            }
        }

        #endregion Properties
        #region Interfaces

        /// <summary>
        /// The event called when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Interfaces
        #region Methods

        /// <summary>
        /// Stores the server, builds the installation-set list and subscribes to integration
        /// changes. Every path returns true. Each call adds another subscription to the manager's
        /// PropertyChanged event.
        /// </summary>
        internal bool Initialize(SessionManager.InstallationSetServer sessionManager)
        {
            this.sessionManager = sessionManager;

            this.AssembleInstallationSets();

            // Subscribes the handler that refreshes the preferred and integrated flags of listed
            // Matlab entries whenever the manager reports such a change.
            ApplicationState.Instance.MatlabIntegrationManager.PropertyChanged+=new PropertyChangedEventHandler(MatlabIntegrationManagerPropertyChanged);

            return true;
        }

        /// <summary>
        /// Walks the server's sets in order and keeps the first set for each root directory. A
        /// later set with the same root is reported through a message and left out of both the map
        /// and InstallationSetInfos. For example, with sets A, B and C, where A and C share a root,
        /// only A and B are listed, and C triggers the message.
        /// </summary>
        private void AssembleInstallationSets()
        {
            // Empties the lookup map so duplicate detection starts fresh for this pass.
            this.root2InstallationSet.Clear();

            foreach (SessionManager.InstallationSet set in this.SessionManager.InstallationSets)
            {
                // The duplicate check is exact on the RootDirectory string, so the same folder
                // spelled with different case counts as a different root.
                if (this.root2InstallationSet.ContainsKey(set.RootDirectory))
                {
                    string msg = string.Format(Properties.Resources.SmView_IdenticalInstallationSet, set.RootDirectory);
                    UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(msg, Properties.Resources.IM_CaptionInstallationManager,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                }
                else
                {
                    // The map entry and the list entry are added together, so every listed set can
                    // be found again by its root.
                    this.root2InstallationSet.Add(set.RootDirectory, set);
                    SessionManagerView.InstallationSetInfo info = new SessionManagerView.InstallationSetInfo(set);
                    this.InstallationSetInfos.Add(info);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="property">The name of the new property value.</param>
        private void OnPropertyChanged(string property)
        {
            // Without subscribers the event is null, so it is raised only when at least one
            // handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #region Data related private methods

        /// <summary>
        /// IsTornetecIntegrationVisible is true only for SetCockpitClassic or SetSystemDeskBS sets
        /// where IsMOCLess22 or IsTLLess33 holds. It is false for every other set.
        /// </summary>
        private void AddTornetecIntegrationViewIfRequired(SessionManagerView.InstallationSetInfo instSet)
        {
            // Any kind other than the two listed ones hides the integration view without checking
            // a version.
            var instType = instSet.InstallationSet.Type;
            switch (instType)
            {
                case SessionManagerInterfaces.Enums.InstallationSetKind.SetCockpitClassic:
                case SessionManagerInterfaces.Enums.InstallationSetKind.SetSystemDeskBS:
                    {
                        // Either version check is enough to show the view; when both are false the
                        // view is hidden.
                        if (instSet.InstallationSet.IsMOCLess22() || instSet.InstallationSet.IsTLLess33())
                        {
                            this.IsTornetecIntegrationVisible = true;
                        }
                        else
                        {
                            this.IsTornetecIntegrationVisible = false;
                        }
                        break;
                    }
                default:
                    this.IsTornetecIntegrationVisible = false;
                    return;
            }
            
        }

        /// <summary>
        /// Computes two flags for each given entry. DynamicAspectsForbidMatlabConnection is the
        /// negation of MatlabCanCurrentlyBeIntegrated. IsMatlabInstallationConnectable is true when
        /// the installation can be integrated now, and otherwise falls back to
        /// MatlabCanBeIntegrated. For example, if the current check returns false and the general
        /// check returns true, forbid is true and connectable is true.
        /// </summary>
        private void UpdateMatlabConnectabilityStateInIntegrationInfos(IEnumerable<SessionManagerView.MatlabIntegrationInfo> mInfoList)
        {
            foreach (var mInfo in mInfoList)
            {
                mInfo.DynamicAspectsForbidMatlabConnection = !ApplicationState.Instance.MatlabIntegrationManager.
                                        MatlabCanCurrentlyBeIntegrated(mInfo.InstallationSet.RootDirectory,
                                                                      mInfo.MatlabRootDirectory);

                // Because || short-circuits, MatlabCanBeIntegrated is called only when the current
                // check failed.
                mInfo.IsMatlabInstallationConnectable = !mInfo.DynamicAspectsForbidMatlabConnection ||
                                        ApplicationState.Instance.MatlabIntegrationManager.
                                        MatlabCanBeIntegrated(mInfo.InstallationSet.RootDirectory,
                                        mInfo.MatlabRootDirectory);
            }
        }

        /// <summary>
        /// The callback receives the SetClassic set being handled, a related set found through the
        /// same Matlab installation, and that Matlab installation's root directory.
        /// </summary>
        private delegate void HandleMatlabAssociation(SessionManagerInterfaces.IInstallationSet iSetTornetec,
                                                        SessionManagerInterfaces.IInstallationSet iSetMlRelated,
                                                        string associatedMatlabRoot);

        /// <summary>
        /// Does nothing unless info is a SetClassic set. The set must have exactly one associated
        /// Matlab installation: with none, nothing happens, and with several, a log entry is
        /// written and nothing else happens. For each other set tied to that Matlab installation,
        /// func runs only when the related set's kind matches a component that info contains.
        /// </summary>
        private void ApplyToRelatedInstallationSets(SessionManagerView.InstallationSetInfo info,
                                           HandleMatlabAssociation func)
        {
            if (info.InstallationSet.Type != SessionManagerInterfaces.Enums.InstallationSetKind.SetClassic)
            {
                return;
            }

            try
            {

                // Returns the Matlab root directories associated with this set's root; the count
                // decides whether the rest runs.
                var rootMatlab = ApplicationState.Instance.MatlabIntegrationManager.GetAssociatedMatlabInstallations(info.InstallationSet.RootDirectory);

                if (rootMatlab.Count > 1)
                {
                    UserMessages.MessageHandler.Instance.WriteToLog(string.Format("torneTec Installation '{0}' with more than one " +
                         "associated MATLAB installations.", info.InstallationSet.RootDirectory), true);
                    return;
                }
                else if (rootMatlab.Count < 1)
                {
                    return;
                }

                // At this point exactly one association exists, so index 0 is that single Matlab
                // root.
                var associatedMatlab = rootMatlab[0];

                // Returns root directories of the sets tied to the same Matlab installation; they
                // serve as keys into root2InstallationSet.
                var relatedInstSets = ApplicationState.Instance.MatlabIntegrationManager.GetAssociatedInstallationsSets(associatedMatlab);

                foreach (var instSet in relatedInstSets)
                {
                    // Roots not in the map are skipped, including a set rejected as a duplicate in
                    // AssembleInstallationSets.
                    if (root2InstallationSet.ContainsKey(instSet))
                    {
                        var iSetMl = root2InstallationSet[instSet];

                        // A SetCockpitClassic set needs ContainsTargetLink, a SetTestModulePP set
                        // needs ContainsTargetLinkBS, and a SetSystemDeskBS set needs
                        // ContainsModelCompare. Other kinds have no case and are skipped.
                        switch (iSetMl.Type)
                        {
                            case SessionManagerInterfaces.Enums.InstallationSetKind.SetCockpitClassic:
                                if (info.InstallationSet.ContainsTargetLink())
                                {
                                    func(info.InstallationSet, iSetMl, associatedMatlab);
                                }
                                break;
                            case SessionManagerInterfaces.Enums.InstallationSetKind.SetTestModulePP:
                                if (info.InstallationSet.ContainsTargetLinkBS())
                                {
                                    func(info.InstallationSet, iSetMl, associatedMatlab);
                                }
                                break;
                            case SessionManagerInterfaces.Enums.InstallationSetKind.SetSystemDeskBS:
                                if (info.InstallationSet.ContainsModelCompare())
                                {
                                    func(info.InstallationSet, iSetMl, associatedMatlab);
                                }
                                break;
                        }
                    }
                }


            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the activation completion handler
                // that calls this continues and still shows its result message.
                UserMessages.MessageHandler.Instance.WriteExceptionToLog(string.Format("Handling associated Matlab Installations for " +
                        "torneTec Installation '{0}' failed.", info.InstallationSet.RootDirectory), e, true);
            }
        }
        
        /// <summary>
        /// Uses ClearAndLockMatlabAssociationforInstallationSet as the callback, so related sets
        /// lose their integration with the shared Matlab installation. ActivateInstallationSet
        /// calls this only after a successful activation.
        /// </summary>
        private void ActivateTornetecHandleMatlabAssociations(SessionManagerView.InstallationSetInfo info)
        {
            HandleMatlabAssociation func = new HandleMatlabAssociation(this.ClearAndLockMatlabAssociationforInstallationSet);

            this.ApplyToRelatedInstallationSets(info, func);
        }

        #endregion Data related private methods
        #region Action related private methods

        /// <summary>
        /// Locks the main window tabs, starts the progress UI and runs doWork on a BackgroundWorker
        /// thread. An exception thrown inside doWork arrives in runWorkerCompleted as e.Error and
        /// does not reach the caller's catch. The completion handler must call StopProgressBar and
        /// unlock the tabs, because this method does not undo either.
        /// </summary>
        private void DoWorkAsyncronously(System.ComponentModel.DoWorkEventHandler doWork,
                                        string workDescription,
                                        RunWorkerCompletedEventHandler runWorkerCompleted)
        {
            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncSessionManagerActions(false);

            this.StartProgressBar(workDescription);

            BackgroundWorker worker = new BackgroundWorker();

            worker.WorkerReportsProgress = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += runWorkerCompleted;
            // Returns at once, so code after the DoWorkAsyncronously call in the action methods
            // runs while the work is still in progress.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Mouse.OverrideCursor applies the wait cursor across the whole application until
        /// StopProgressBar sets it back to null.
        /// </summary>
        private void StartProgressBar(string description)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            this.IsInstallationsViewEnabled = false;
            this.ActionDescription = description;
            this.ShowProgress = true;
        }

        /// <summary>
        /// Reverses StartProgressBar; the action description is cleared to an empty string rather
        /// than null.
        /// </summary>
        private void StopProgressBar()
        {
            this.ActionDescription = "";
            this.ShowProgress = false;
            this.IsInstallationsViewEnabled = true;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The validator is refreshed first because the reboot decision reads
        /// IsSystemRebootRequired from it afterwards. When a reboot is required, every set's
        /// actions are disabled. An admin is offered Yes/No to reboot now, while other users get an
        /// OK message. isError only selects the error or information icon.
        /// </summary>
        private void NotifyUserActionCompleted(string msg, bool isError = false)
        {
            Validator.PreconditionValidator.Instance.Refresh();
            ApplicationState.Instance.MainWindowViewModel.ShowRestrictedFunctionality();

            MessageBoxImage msgBoxImage = isError ? MessageBoxImage.Error : MessageBoxImage.Information;

            bool isSystemRebootRequired =
                Validator.PreconditionValidator.Instance.IsSystemRebootRequired;

            if (isSystemRebootRequired)
            {
                this.DisableInstallationSetActions();

                if (Validator.PreconditionValidator.Instance.HasUserAdminRights == true)
                {
                    string reboot = Properties.Resources.Msg_RebootRequiredIsAdmin;
                    // In the admin case the action message and the reboot text are joined with a
                    // space. In the non-admin case below they are concatenated directly.
                    reboot = string.Format("{0} {1}", msg, reboot);

                    var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(reboot,
                        Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.YesNo,
                        msgBoxImage, false);

                    // Only a Yes answer starts the reboot; No leaves the actions disabled with no
                    // further message.
                    if (result == MessageBoxResult.Yes)
                    {
                        // Reboot returning false leads to a second message that uses the same icon
                        // as the first.
                        if (OS.SystemService.Reboot() == false)
                        {
                            UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(Properties.Resources.Msg_RebootFailed,
                                Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OK,
                                msgBoxImage, false);
                        }
                    }
                }
                else
                {
                    string reboot = Properties.Resources.Msg_RebootRequiredIsNotAdmin;
                    reboot = msg + reboot;

                    UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(reboot,
                     Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OK,
                     msgBoxImage, false);
                }
            }
            else
            {
                UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(msg,
                           Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OK,
                               msgBoxImage, false);

            }
        }


        /// <summary>
        /// Repeats until no conflicting GUI programs remain or the user cancels. Each pass reads
        /// the list again and shows the names, and OK checks again. For example, with two programs
        /// open, if the user closes one and clicks OK, the next pass lists only the other. Cancel
        /// returns false. Otherwise the result of killing the conflicting programs without a GUI
        /// decides.
        /// </summary>
        private bool CheckForRunningPrograms()
        {
            while (true)
            {
                // A new builder is made on each pass, so names from an earlier pass do not pile up
                // in the message.
                StringBuilder stb = new StringBuilder();
                stb.AppendLine();
                stb.AppendLine();

                var conflictingGuiPrograms = ApplicationState.Instance.RunningProgramsManager.ConflictingGuiPrograms;

                if (conflictingGuiPrograms.Count > 0)
                {
                    foreach (var conflictingGuiProgram in conflictingGuiPrograms)
                    {
                        stb.AppendLine(conflictingGuiProgram);
                    }

                    string msg = Properties.Resources.IM_CheckRunningPrograms;
                    // The resource text is inserted at position 0, so the message reads: text, two
                    // blank lines, then one program name per line.
                    stb.Insert(0, msg);
                    msg = stb.ToString();

                    var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(
                           msg, Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel,
                           MessageBoxImage.Warning, false);

                    if (result == MessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
                else
                {
                    break;
                }
            }

            // GUI programs are left for the user to close, while the manager ends programs without
            // a GUI; its boolean result becomes the return value that lets the action go on.
            return ApplicationState.Instance.RunningProgramsManager.KillConflictingGuilessPrograms();
        }
        
        /// <summary>
        /// Sets AllActionsDisabled on every listed set; NotifyUserActionCompleted calls this when a
        /// reboot is required.
        /// </summary>
        private void DisableInstallationSetActions()
        {
            foreach (var info in this.InstallationSetInfos)
            {
                info.AllActionsDisabled = true;
            }
        }


        /// <summary>
        /// Removes the entry. If none remain, the selection is cleared and the license, Matlab and
        /// product data are emptied. Otherwise the first remaining set becomes selected, and
        /// through the SelectedInstallationSet setter that also updates View.
        /// </summary>
        private void ClearCurrentInstallationSet(SessionManagerView.InstallationSetInfo instSet)
        {
            InstallationSetInfos.Remove(instSet);

            if (this.InstallationSetInfos.Count == 0)
            {
                // Setting the selection to null goes through the setter, so the view is updated
                // before the collections are emptied.
                this.SelectedInstallationSet = null;
                this.LicenseFileInfos.Clear();
                this.allMatlabIntegrations.Clear();
                this.matlabIntegrationInfos.Clear();
                SessionManagerView.ProductViewModel.Clear();

            }
            else
            {
                this.SelectedInstallationSet = this.InstallationSetInfos[0];
            }
        }

        /// <summary>
        /// Reads the Matlab roots of the related set and, for each one equal to
        /// associatedMatlabRoot ignoring case, clears the integration and saves if it is currently
        /// integrated. For example, with roots "M1" and "M2" and an associatedMatlabRoot of "m1",
        /// only "M1" is cleared. Failures are logged and not rethrown.
        /// </summary>
        private void ClearAndLockMatlabAssociationforInstallationSet(SessionManagerInterfaces.IInstallationSet iSetTornetec,
                                                        SessionManagerInterfaces.IInstallationSet iSetMlRelated,
                                                        string associatedMatlabRoot)
        {
            try
            {
                string torneTecRootMlRelated = iSetMlRelated.RootDirectory;
                var resMatlabRoots = ApplicationState.Instance.MatlabIntegrationManager
                                                .GetAssociatedMatlabInstallations(torneTecRootMlRelated);

                foreach (var currMatlabRoot in resMatlabRoots)
                {
                    // The comparison ignores case, unlike the case-sensitive keys in
                    // root2InstallationSet.
                    if (currMatlabRoot.Equals(associatedMatlabRoot, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (ApplicationState.Instance.MatlabIntegrationManager.IsIntegrated(torneTecRootMlRelated,
                                                               associatedMatlabRoot))
                        {
                            ApplicationState.Instance.MatlabIntegrationManager.ClearIntegratedAndSave(torneTecRootMlRelated,
                                                                   associatedMatlabRoot, true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UserMessages.MessageHandler.Instance.WriteExceptionToLog(string.Format("Clearing the Matlab Installations '{0}' for InstallationSet '{1}' failed.",
                                                            associatedMatlabRoot, iSetMlRelated.RootDirectory), e, true);
            }
        }

        #endregion Action related private methods

        #endregion Methods
        #region Event Handlers

        /// <summary>
        /// The handler expects the manager to raise MatlabIntegrationChangedEventArgs; any other
        /// argument type makes the cast throw. Only the entries in the filtered
        /// MatlabIntegrationInfos are refreshed, not those left out of it.
        /// </summary>
        private void MatlabIntegrationManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SessionManager.EventArgs.MatlabIntegrationChangedEventArgs previousConnecteListEventArgs = (SessionManager.EventArgs.MatlabIntegrationChangedEventArgs)e;

            // Integration and preference changes are tracked separately, so each entry refreshes
            // only the aspect that changed.
            bool isIntegratedChanged = (previousConnecteListEventArgs.IntegrationAdded || previousConnecteListEventArgs.IntegrationRemoved);
            bool isPreferredChanged = (previousConnecteListEventArgs.PreferredAdded || previousConnecteListEventArgs.PreferredRemoved);
            if (isIntegratedChanged || isPreferredChanged)
            {
                // check all matlab integration infos if selected ...
                foreach (SessionManagerView.MatlabIntegrationInfo info in this.MatlabIntegrationInfos)
                {
                    if (isPreferredChanged)
                    {
                        info.UpdateIsPreferred();
                    }
                    
                    if (isIntegratedChanged)
                    {
                        info.UpdateIsIntegrated();
                    }
                }
            }
        }

        #endregion Event Handlers
        #region Imported Code

        /// <summary>
        /// Rebuilds LicenseFileInfos with one entry per license file path of the set, in the order
        /// the set returns them; the paths are copied into a list before the loop.
        /// </summary>
        internal void AssembleLicenseFileInfos(SessionManagerView.InstallationSetInfo instSet)
        {
            this.LicenseFileInfos.Clear();

            var licenseFilePaths = instSet.InstallationSet.LicenseFilePaths;
            List<string> pathes = new List<string>(licenseFilePaths);
            foreach (string path in pathes)
            {
                SessionManagerView.LicenseFileInfo info = new SessionManagerView.LicenseFileInfo(path);
                this.LicenseFileInfos.Add(info);
            }
        }

        
        /// <summary>
        /// Sets integration visibility first, then rebuilds TornetecClassicInfos. For a selected
        /// set of kind SetCockpitClassic, SetTestModulePP or SetSystemDeskBS, it adds one entry per
        /// SetClassic set on the server, each paired with the selected set. For any other kind the
        /// collection stays empty. It needs Initialize to have stored the server.
        /// </summary>
        internal void AssembleTornetecClassicInfos(SessionManagerView.InstallationSetInfo instSet)
            {
                this.AddTornetecIntegrationViewIfRequired(instSet);
                TornetecClassicInfos.Clear();

                if (instSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.SetCockpitClassic ||
                    (instSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.SetTestModulePP ||
                     instSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.SetSystemDeskBS))
                {
                    // This walks the server's full set list, so duplicate-root sets left out of
                    // InstallationSetInfos still get an entry here.
                    foreach (var anInstallationSet in this.SessionManager.InstallationSets)
                    {
                        if (anInstallationSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.SetClassic)
                        {
                            SessionManagerView.TornetecClassicInfo info = new SessionManagerView.TornetecClassicInfo(anInstallationSet, instSet);
                            TornetecClassicInfos.Add(info);
                            // Initialize runs after the entry is already in the bound collection.
                            info.Initialize();
                        }
                    }
                }
            }

        /// <summary>
        /// Fill the app extension tab with empty app contents
        /// </summary>
        /// <param name="instSet">The currently selected torneTec installation</param>
        internal void AssembleAppExtensionInfos(SessionManagerView.InstallationSetInfo instSet)
        {
            // toggle visibiltiy - good for GUI cleaning
            this.IsAppExtensionTabVisible = false;

            // This is necessary, since the table updates do not refresh the `GridControl`
            SessionManagerView.AppExtensionViewModel.ReInit(instSet);

            this.IsAppExtensionTabVisible = true;
        }

        /// <summary>
        /// Fill the torneTec tab with empty content.
        /// </summary>
        /// <param name="instSet">The currently selected torneTec Installation.</param>
        internal void AssembleProductInfos(SessionManagerView.InstallationSetInfo instSet)
        {
            // toggle visibility - good for GUI cleaning
            this.IsProductTabVisible = false;

            // This is necessary, since the table updates do not refresh the `GridControl`, basically mirror AppExtentions
            SessionManagerView.ProductViewModel.ReInit(instSet);

            this.IsProductTabVisible = true;
        }

        /// <summary>
        /// Shows the tab according to DependsOnMatlab and rebuilds the full list from the manager's
        /// installations that pass IsValidAndCandidate. An installation whose entry cannot be built
        /// is logged and skipped. The flags are then computed and the filtered list rebuilt.
        /// </summary>
        internal void AssembleMatlabIntegrationInfos(SessionManagerView.InstallationSetInfo instSet)
        {
            this.IsMatlabIntegrationTabVisible = instSet.DependsOnMatlab;

            this.allMatlabIntegrations.Clear();
           
            var matlabInstallationSet = ApplicationState.Instance.MatlabIntegrationManager.GetMatlabInstallations(Common.Matlab.MatlabPlatformFilter.IsValidAndCandidate);

            foreach (var matlabInstallation in matlabInstallationSet)
            {
                try
                {
                    SessionManagerView.MatlabIntegrationInfo mi = new SessionManagerView.MatlabIntegrationInfo(matlabInstallation, instSet);
                    this.allMatlabIntegrations.Add(mi);
                }
                catch (Exception e)
                {
                    // Only that one Matlab installation is left out; the loop goes on with the
                    // rest.
                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.InstallationsVM." + 
                        "AssembleMatlabIntegrationInfos while creating a MatlabIntegrationInfo instance for this Matlab: '" + matlabInstallation + 
                        "'. The corresponding Matlab integration to the torneTec installation '" + instSet.RootDirectory + "' will not be available.", e);
                }
            }

            // This must run before UpdateMatlabIntegrationInfos, because the filter reads
            // IsMatlabInstallationConnectable, which is set here.
            this.UpdateMatlabConnectabilityStateInIntegrationInfos(this.allMatlabIntegrations);

            this.UpdateMatlabIntegrationInfos();
        }

        /// <summary>
        /// Refills the bound collection from allMatlabIntegrations, keeping an entry when the
        /// filter is off or the entry is connectable. For example, with three entries of which one
        /// is connectable, the list shows one entry when filtered and three when not. Order follows
        /// allMatlabIntegrations.
        /// </summary>
        private void UpdateMatlabIntegrationInfos()
        {
            matlabIntegrationInfos.Clear();
            foreach (SessionManagerView.MatlabIntegrationInfo info in this.allMatlabIntegrations)
            {
                if ((this.ShowAvailableMatlabInstallationsOnly==false) || (info.IsMatlabInstallationConnectable))
                {
                    this.matlabIntegrationInfos.Add(info);
                }
            }
            // The property notification is raised even though the collection instance is
            // unchanged, after the per-item add notifications.
            this.OnPropertyChanged("MatlabIntegrationInfos");
        }

        /// <summary>
        /// Passes the current list to the static helper on InstallationSetUserAnnotation, which
        /// saves the annotations.
        /// </summary>
        internal void SaveUserAnnotations()
        {
            SessionManagerView.InstallationSetUserAnnotation.SaveUserAnnotations(this.InstallationSetInfos);
        }

        /// <summary>
        /// Passes the current list to the same static helper for loading, so the sets must already
        /// be assembled.
        /// </summary>
        internal void LoadUserAnnotations()
        {
            SessionManagerView.InstallationSetUserAnnotation.LoadUserAnnotations(this.InstallationSetInfos);
        }
            
        /// <summary>
        /// Follows the same sequence as the other set actions. A confirmation is shown, and Cancel
        /// ends with nothing done. Then write access and running programs are checked, the work is
        /// started in the background, and the completion handler stops progress, unlocks tabs and
        /// reports success or failure.
        /// </summary>
        internal void ResetToFactoryDefaults(SessionManagerView.InstallationSetInfo instSet)
        {
            var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.Msg_ConfirmAction, "Resetting"),
                Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel,
                MessageBoxImage.Warning, false);

            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            try
            {
                // With && the running-program check is skipped when write access is missing. If
                // either check fails, the method returns without showing a message here.
                if (Validator.PreconditionValidator.Instance.HasGeneralWriteAccessRight == true &&
                    this.CheckForRunningPrograms())
                {
                    this.DoWorkAsyncronously(
                        (object sender, DoWorkEventArgs e) =>
                        {
                            // This runs on the worker thread; an exception it throws appears as
                            // e.Error in the completion handler.
                            instSet.InstallationSet.RestoreToFactorySettings();

                        },
                        Properties.Resources.Info_DuringRestoreFactorySettings,
                        (object sender, RunWorkerCompletedEventArgs e) =>
                        {
                            // Progress is stopped and tabs are unlocked before the result message
                            // is shown, so the UI is usable again when the message appears.
                            this.StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncSessionManagerActions(true);

                            if (e.Error != null)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.InstallationsVM." +
                                    "ResetToFactoryDefaults: " + e.Error.Message);

                                string errorMsg = "Resetting installation set '" + instSet.DisplayName + "' failed. Please contact torneTec support.";

                                this.NotifyUserActionCompleted(errorMsg, true);
                            }
                            else
                            {
                                string msg = "Factory settings of installation set '" + instSet.DisplayName + "' have been restored.";

                                this.NotifyUserActionCompleted(msg, false);
                            }

                        }
                    );
                    // Runs right after the worker starts, while the reset is still in progress.
                    ApplicationState.Instance.MainWindowViewModel.ShowRestrictedFunctionality();
                    UserMessages.MessageHandler.Instance.WriteToLog("Restore to factory settings triggerd for Installation Set: '" + instSet.DisplayName + "'", false);
                }
            }
            catch (Exception e)
            {
                    // This catch handles only failures in the confirmation, the checks or starting
                    // the worker, not the background work itself.
                    UserMessages.MessageHandler.Instance.WriteExceptionToLog("Restoring factory settings of Installation Set: '" + instSet.DisplayName + "' failed.", e, false);

                    string msg = "Restoring factory settings of installation set '" + instSet.DisplayName + "' failed. Please contact torneTec support.";
                    this.NotifyUserActionCompleted(msg, true);
                }
        }

        /// <summary>
        /// Follows the same sequence as ResetToFactoryDefaults and calls Activate on the background
        /// thread. After it finishes, the connectability flags are recomputed. On success, the
        /// Matlab associations of related sets are cleared before the result is reported.
        /// </summary>
        internal void ActivateInstallationSet(SessionManagerView.InstallationSetInfo instSet)
        {
            var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.Msg_ConfirmAction, "Activating"),
                          Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel,
                          MessageBoxImage.Warning, false);

            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            try
            {
                if (Validator.PreconditionValidator.Instance.HasGeneralWriteAccessRight == true &&
                  this.CheckForRunningPrograms())
                {
                    this.DoWorkAsyncronously(
                        (object sender, DoWorkEventArgs e) =>
                        {
                            instSet.InstallationSet.Activate();
                        },
                        Properties.Resources.Info_DuringActivation,
                        (object sender, RunWorkerCompletedEventArgs e) =>
                        {
                            this.StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncSessionManagerActions(true);
                            // Recomputes the flags for the listed Matlab entries after success and
                            // after failure; entries left out by the filter are not included.
                            this.UpdateMatlabConnectabilityStateInIntegrationInfos(this.MatlabIntegrationInfos);
                            // The MATLAB associations of related sets are cleared only when
                            // activation succeeded.
                            if (e.Error == null)
                            {
                                this.ActivateTornetecHandleMatlabAssociations(instSet);
                            }

                            if (e.Error != null)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.InstallationsVM." +
                                    "ActivateInstallationSet: " + e.Error.Message);

                                // The failure message is built from a resource string formatted
                                // with the set's display name.
                                this.NotifyUserActionCompleted(string.Format(Properties.Resources.Msg_ActivationInstSetFailed, instSet.DisplayName), true);
                            }
                            else
                            {
                            
                                this.NotifyUserActionCompleted(string.Format(Properties.Resources.Msg_ActivationInstSetCompleted, instSet.DisplayName), false);
                            }
                        }
                    );
                    ApplicationState.Instance.MainWindowViewModel.ShowRestrictedFunctionality();
                    UserMessages.MessageHandler.Instance.WriteToLog("Activation of Installation Set: '" + instSet.DisplayName + "'", false);
                }
            }
            catch (Exception e)
            {
                UserMessages.MessageHandler.Instance.WriteExceptionToLog("Activation of Installation Set: '" + instSet.DisplayName + "' failed.", e, false);
                this.NotifyUserActionCompleted(string.Format(Properties.Resources.Msg_ActivationInstSetFailed, instSet.DisplayName), true);
            }
             
        }

        /// <summary>
        /// Follows the same sequence as ActivateInstallationSet. CanCloseWindow is false while the
        /// deactivation runs and is set back to true at the end of the completion handler, after
        /// the result has been reported.
        /// </summary>
        internal void DeActivateInstallationSet(SessionManagerView.InstallationSetInfo instSet)
        {
            var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.Msg_ConfirmAction, "Deactivating"),
                          Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel,
                          MessageBoxImage.Warning, false);

            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            try
            {
                if (Validator.PreconditionValidator.Instance.HasGeneralWriteAccessRight == true &&
                  this.CheckForRunningPrograms())
                {
                    this.DoWorkAsyncronously(
                        (object sender, DoWorkEventArgs e) =>
                        {
                            // Set on the worker thread before the deactivation starts; if
                            // Deactivate throws, the completion handler still sets it back to
                            // true.
                            this.CanCloseWindow = false;
                            instSet.InstallationSet.Deactivate();
                        
                        },
                        Properties.Resources.Info_DuringDeactivateInstSet,
                        (object sender, RunWorkerCompletedEventArgs e) =>
                        {
                            this.StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncSessionManagerActions(true);
                            // The connectability flags are recomputed after success and after
                            // failure, before the result message.
                            this.UpdateMatlabConnectabilityStateInIntegrationInfos(this.MatlabIntegrationInfos);

                            if (e.Error != null)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.InstallationsVM." +
                                    "DeActivateInstallationSet: " + e.Error.Message);

                                this.NotifyUserActionCompleted(string.Format(Properties.Resources.Msg_DeactivationInstSetFailed, instSet.DisplayName), true);
                            }
                            else
                            {
                                this.NotifyUserActionCompleted(string.Format(Properties.Resources.Msg_DeactivationInstSetCompleted, instSet.DisplayName), false);
                            }

                            this.CanCloseWindow = true;
                        }
                    );
                    ApplicationState.Instance.MainWindowViewModel.ShowRestrictedFunctionality();
                    UserMessages.MessageHandler.Instance.WriteToLog(String.Format("Deactivation of Installation Set: '{0}'", instSet.DisplayName), false);
                }
            }
            catch (Exception e)
            {
                // The same formatted resource text is used both for the log and for the user
                // message.
                var msg = String.Format(Properties.Resources.Msg_DeactivationInstSetFailed, instSet.DisplayName);
                UserMessages.MessageHandler.Instance.WriteExceptionToLog(msg, e, false);
                this.NotifyUserActionCompleted(msg, true);
            }

        }

        /// <summary>
        /// The tab is visible when either ShowLicenseTab or Verbose is set on the application
        /// state.
        /// </summary>
        internal void RefreshLicenseFileVisibility()
        {
            this.IsLicenseFileTabVisible = ApplicationState.Instance.ShowLicenseTab || ApplicationState.Instance.Verbose;
        }

        /// <summary>
        /// Follows the same sequence as the other set actions, but the background step calls Remove
        /// on the info itself rather than on its InstallationSet.
        /// </summary>
        internal void RemoveInstallationSet(SessionManagerView.InstallationSetInfo instSet)
        {
            var result = UserMessages.MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.Msg_ConfirmAction, "Removing"),
                                  Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel,
                                  MessageBoxImage.Warning, false);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }
            try
            {
                if (Validator.PreconditionValidator.Instance.HasGeneralWriteAccessRight == true &&
                    this.CheckForRunningPrograms())
                {
                    this.DoWorkAsyncronously(
                        (object sender, DoWorkEventArgs e) =>
                        {
                            instSet.Remove();
                        },
                        Properties.Resources.Info_DuringRemoveInstSet,
                        (object sender, RunWorkerCompletedEventArgs e) =>
                        {
                            this.StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncSessionManagerActions(true);
                            // Runs before e.Error is checked, so the entry leaves the list and the
                            // selection moves on whether or not the removal succeeded.
                            this.ClearCurrentInstallationSet(instSet);

                            if (e.Error != null)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.InstallationsVM." +
                                    "RemoveInstallationSet: " + e.Error.Message);

                                string errorMsg = "Removing installation set '" + instSet.DisplayName + "' failed. Please contact torneTec support.";

                                this.NotifyUserActionCompleted(errorMsg, true);
                            }
                            else
                            {
                                string msg = "The installation set '" + instSet.DisplayName + "' has been removed.";

                                this.NotifyUserActionCompleted(msg, false);
                            }
                        }
                    );
                    // Logged right after the worker starts, so this line is written before the
                    // removal has finished.
                    UserMessages.MessageHandler.Instance.WriteToLog("'Remove' triggered for Installation Set: '" + instSet.DisplayName + "'", false);
                }
            }
            catch (Exception e)
            {
                    UserMessages.MessageHandler.Instance.WriteExceptionToLog("Removing the Installation Set: '" + instSet.DisplayName + "' failed.", e, false);

                    string msg = "Removing the installation set '" + instSet.DisplayName + "' failed. Please contact torneTec support.";
                    this.NotifyUserActionCompleted(msg, true);
            }
        }

        #endregion
    }
}
