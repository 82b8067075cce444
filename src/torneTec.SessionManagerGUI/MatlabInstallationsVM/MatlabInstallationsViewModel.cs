using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

using torneTec.Common.Matlab;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.MatlabInstallationsView;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.Validator;
using torneTec.SessionManagerInterfaces;

using i18n1_ = torneTec.SessionManagerGUI.Properties.Resources;

namespace torneTec.SessionManagerGUI.MatlabInstallationsVM
{
    /// <summary>
    /// Exposes the detected and user-added MATLAB installations, the MRU path list and the
    /// validation message for the entered path. Initialize must run before any member that reaches
    /// the session manager or the installation list.
    /// </summary>
    public class MatlabInstallationsViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Class members

        #region Members that reference to a SessionManager.MCD.ManagerAccessor object

        private ISessionManager sessionManager;

        #endregion

        #region Handling of global SessionSettings for: MRU and last used Matlab path 

        private MruMatlabPathManager mruManager = new MruMatlabPathManager();

        private string currentMatlabPath;
        private string currentMatlabPathValidationStatusMessage = string.Empty;

        #endregion

        #region Members for determining, adding and removing Matlab integration entries

        private MatlabInstallationInfo selectedMlInstallation = null;
        #endregion

        #endregion

        #region Construction an initialization

        public MatlabInstallationsViewModel()
        {
            // Must be initialized in order to register event handling at the XAML GUI level. 
            this.MlInstallations = new ObservableCollection<MatlabInstallationInfo>();
        }

        /// <summary>
        /// Order matters: the MRU is loaded before CurrentMatlabPath is seeded from its first
        /// entry, and installations are assembled last. Always returns true; failures inside are
        /// logged, not reported.
        /// </summary>
        internal bool Initialize(ISessionManager sessionManager)
        {
            // Handle SessionManagerAccessor instance.
            this.sessionManager = sessionManager;

            // Get the Most Recently Used (MRU) and last known Matlab paths from the user settings.
            LoadSettingsToMRU();

            // Remember last used Matlab: porpulate the CurrentMatlabPath property, if applicable.
            if (this.MruMatlabPaths.Count > 0)
            {
                // Goes through the setter, so a path that no longer validates as an installation
                // is not taken over and the property stays unset.
                CurrentMatlabPath = MruMatlabPaths[0];
            }

            // Get Matlab installations and create entries within the Matlab installations GUI.
            AssembleMatlabInstallations();

            // Done.
            return true;
        }

        #endregion

        #region Members for workling with global SessionSettings for: MRU and last used Matlab path 

        #region Read-only properties to inform backing GUI of updated values

        /// <summary>
        /// List of most recently used (MRU) Matlab paths.
        /// </summary>
        public ObservableCollection<string> MruMatlabPaths
        {
            get
            {
                return this.mruManager.MruMatlabPaths;
            }
        }
        #endregion


        #region Read-Write properties linked to backing GUI


        /// <summary>
        /// Collection that stores Matlab installations information.
        /// Remark: This property is actually readonly. No need for "public void OnPropertyChanged(string property){ }".
        /// </summary>
        public ObservableCollection<MatlabInstallationInfo> MlInstallations
        {
            get;
            private set;
        }

        /// <summary>
        /// Save Mru into settings file.
        /// </summary>
        internal void SaveMRUToSettings()
        {
            mruManager.SaveMRUToSettings();
        }

        /// <summary>
        /// Get Mru from settings file.
        /// </summary>
        internal void LoadSettingsToMRU()
        {
            mruManager.LoadSettingsToMRU();
        }

        internal void MRUHandler(string path)
        {
            mruManager.MRUHandler(path);
        }
        #endregion

        #endregion

        #region Members for entering, adding and removing Matlab integration entries

        /// <summary>
        /// Gets an editable text field that stores the path of the preferred Matlab installation 
        /// (associated with the Add new installation combobox).
        /// </summary>
        public string CurrentMatlabPath
        {
            get
            {
                return currentMatlabPath;
            }
            set
            {
                // The value is stored only when it validates as an installation and is not blank.
                // An invalid path or an empty one leaves the field unchanged, and validation may
                // still update the status message as a side effect.
                if ((IsValidMatlabInstallationPath(value)) && (!string.IsNullOrWhiteSpace(value)))
                {
                    currentMatlabPath = value;
                    OnPropertyChanged("CurrentMatlabPath");
                }
            }



        }

        /// <summary>
        /// Gets text displayed near the Matlab installation textbox. 
        /// This Message indicates whether or not, the enetered path is valid or not.
        /// </summary>
        public string CurrentMatlabPathValidationStatusMessage
        {
            get
            {
                return currentMatlabPathValidationStatusMessage;
            }
            set
            {
                if (value != currentMatlabPathValidationStatusMessage)
                {
                    currentMatlabPathValidationStatusMessage = value;
                    OnPropertyChanged("CurrentMatlabPathValidationStatusMessage");
                }
            }
        }

        #region Matlab installation handling

        /// <summary>
        /// Called when an attempt to assemble Matlab installations is made. Instances of MatlabInstallationInfo associated
        /// with the Matlab releases found, are added to the GUI.
        /// </summary>
        internal void AssembleMatlabInstallations()
        {
            // Any exception from discovery is logged, and entries added before it stay in the
            // list.
            try
            {
                // Get Matlab installations from the Matlab integration manager.
                IList<string> matlabInstallations = ApplicationState.Instance.MatlabIntegrationManager
                    .GetMatlabInstallations(MatlabPlatformFilter.Matching64BitApps);

                // Create and add MatlabInstallationInfo to view.
                foreach (string matlabRootPath in matlabInstallations)
                {
                    CreateMatlabInstallationInfo(matlabRootPath);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true,
                        "An error occurred at method torneTec.SessionManagerGUI.MatlabInstallationsVM.MatlabInstallationsViewModel.AssembleMatlabInstallations.", ex);
            }
        }

        /// <summary>
        /// The new entry is not validated here; callers decide whether the path is a real
        /// installation.
        /// </summary>
        private void CreateMatlabInstallationInfo(string matlabRootPath)
        {
            MatlabInstallationInfo MatlabInstallationInfo = new MatlabInstallationInfo(matlabRootPath);
            AddToViewIfRequired(MatlabInstallationInfo);
        }


        /// <summary>
        /// Called, when a new MatlabInstallationInfo has been created. Adds the MatlabInstallationInfo to the GUI.
        /// </summary>
        /// <param name="MatlabInstallationInfo"></param>
        private void AddToViewIfRequired(MatlabInstallationInfo MatlabInstallationInfo)
        {
            // Paths are compared ordinally and case-insensitively, so "C:\MATLAB" and "c:\matlab"
            // count as the same installation. The loop does not stop early, so the last match
            // wins.
            if (MatlabInstallationInfo != null)
            {
                // Determine whether or not an installation with equal (!) path already exists.
                MatlabInstallationInfo existingMatlabInstallationInfo = null;

                foreach (MatlabInstallationInfo mm in this.MlInstallations)
                {
                    if (mm.MatlabRootFullPath.Equals(MatlabInstallationInfo.MatlabRootFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        existingMatlabInstallationInfo = mm;
                    }

                }

                // Act accordingly: add to list or select existing element, respectively.
                if (existingMatlabInstallationInfo == null)
                {
                    // The entry joins the view before the integration manager stores it, so it
                    // stays visible even when persisting fails or integration is not working.
                    MlInstallations.Add(MatlabInstallationInfo);
                    if (PreconditionValidator.Instance.IsMatlabIntegrationWorkingProperly)
                    {
                        try
                        {
                            ApplicationState.Instance.MatlabIntegrationManager.AddMatlabInstallationAndSave(MatlabInstallationInfo.MatlabRootFullPath);
                        }
                        catch (Exception ex)
                        {
                            MessageHandler.Instance.WriteExceptionToLog("Adding new Matlab installation failed.", ex, true);
                        }
                    }
                    else
                    {
                        SessionManagerLogging.WriteErrorLogEntry("An error occurred in method torneTec.SessionManagerGUI.MatlabInstallationsVM.MatlabInstallationsViewModel.AddToViewIfRequired: Property PreconditionValidator.IsMatlabIntegrationWorkingProperly returned false to indicate problems with Matlab integrations.");
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManagerGUI.MatlabInstallationsVM.MatlabInstallationsViewModel.AddToViewIfRequired: The MatlabInstallationInfo already exists and will be ignored.");

                    // A duplicate is not added again; the existing entry is selected instead,
                    // which raises a change notification.
                    SelectedMlInstallation = existingMatlabInstallationInfo;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last used Matlab installation (last combobox input). 
        /// This member is synchronized with the backing GUI class MatlabInstallationView.xaml(cs)
        /// via event-handling.
        /// </summary>
        public MatlabInstallationInfo SelectedMlInstallation // Updated by the GUI 
        {
            get
            {
                return this.selectedMlInstallation;
            }
            set
            {
                if (this.selectedMlInstallation != value)
                {
                    this.selectedMlInstallation = value;
                    this.OnPropertyChanged("SelectedMlInstallation");
                }
            }
        }

        /// <summary>
        /// Adds a new MatlabInstallationInfo instance to the GUI only if this path points to a valid MATLAB installation.
        /// </summary>
        /// <param name="path"></param>
        internal void AddMatlabInstallationByPath(string path)
        {
            // Only a path that passes validation is added to the view and pushed into the MRU. An
            // invalid one shows an error box and leaves both untouched.
            if ((IsValidMatlabInstallationPath(path)))
            {
                CreateMatlabInstallationInfo(path);
                mruManager.MRUHandler(path);
            }
            else
            {
                // Error.
                MessageHandler.Instance.WriteToLogAndDisplay(string.Format(i18n1_.Msg_InvalidMatlabInstallationPath, path),
                        i18n1_.IM_CaptionInstallationManager, System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error, false);
            }
        }

        /// <summary>
        /// Retrieves whether or not a given path indicates a valid Matlab installation.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsValidMatlabInstallationPath(string path)
        {
            // Sets CurrentMatlabPathValidationStatusMessage as a side effect on failure. It is
            // left unchanged on success, and also when no install service is returned.
            bool ret = false;

            if ((string.IsNullOrEmpty(path)))
            // Ignore empty path strings, since the path is not "valid" in this case.
            {
                // Display Validation message.
                CurrentMatlabPathValidationStatusMessage = i18n1_.Info_InvalidMatlabInstallationPath;
                return false;
            }

            // DirectoryInfo throws on malformed paths such as illegal characters; callers do not
            // catch this.
            DirectoryInfo mlRootDir = new DirectoryInfo(path);

            if (mlRootDir.Exists)
            {
                IInstallService installService = ApplicationState.Instance.MatlabIntegrationManager.CreateInstallService(path);
                if (installService != null)
                {
                    if (installService.VerifyMatlabInstallation())
                    {
                        ret = true;
                    }
                    else
                    // Validation status message: assets missing.
                    {
                        CurrentMatlabPathValidationStatusMessage = i18n1_.Info_InvalidMatlabInstallationPath_1;
                    }
                }
            }
            else
            // Validation status message: path not found.
            {
                CurrentMatlabPathValidationStatusMessage = i18n1_.Info_InvalidMatlabInstallationPath;
            }

            return ret;
        }

        #region Additional handling of global SessionSettings for: MRU 

        /// <summary>
        /// Clear Mru list.
        /// </summary>
        internal void ClearMlMru()
        {
            // Writes the backing field directly, so no change notification is raised and the bound
            // text may still show the old path.
            currentMatlabPath = string.Empty;
            mruManager.MruMatlabPaths.Clear();
            // Persists the now-empty list at once, so the cleared MRU survives a restart.
            mruManager.SaveMRUToSettings();
        }

        #endregion

        #endregion

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// The explorer launch is attempted even when the root is missing; that case is only
        /// logged.
        /// </summary>
        internal void ExploreMlRoot(MatlabInstallationInfo mii)
        {
            DirectoryInfo mlRoot = new DirectoryInfo(mii.MatlabRootDirectory);
            if (!mlRoot.Exists)
            {
                MessageHandler.Instance.WriteToLog("Internal: MATLAB root does not exist: '" + mlRoot.FullName + "'.", true);
            }
            bool ret = SystemService.StartExternalProcess("explorer.exe", "/root," + mlRoot.FullName);
            if (ret == false)
            {
                MessageHandler.Instance.WriteToLog("Internal: Launching explorer.exe failed.", true);
            }
        }

        internal void AddCustomMatlabInstallationByPath(string path)
        {
            // The setter ignores an invalid path, so this assignment only takes effect for a
            // valid one. For an invalid one the validation message is set by the call below.
            this.CurrentMatlabPath = path;
            AddMatlabInstallationByPath(path);
        }

        internal void HandleUserRequestToDeleteMatlabIntegrationEntry(MatlabInstallationInfo info)
        {
            if (info == null)
            {
                MessageHandler.Instance.WriteToLog("Internal: Could not determine the MATLAB installation to be removed.", true);
            }
            else
            {
                // An installed hook that cannot be removed blocks deletion; the user is only told,
                // and the entry stays.
                if (info.IsDsMatlabHookInstalled)
                {
                    if (info.CanRemoveDsMatlabHook)
                    {
                        info.RemoveDsMatlabHook();
                        PerformUserRequestToDeleteMatlabIntegrationEntry(info);
                    }
                    else
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(i18n1_.Msg_RemoveMatlabHook,
                            i18n1_.IM_CaptionInstallationManager, System.Windows.MessageBoxButton.OK, 
                            System.Windows.MessageBoxImage.Information, true);
                    }
                }
                else
                {
                    PerformUserRequestToDeleteMatlabIntegrationEntry(info);
                }
            }
        }

        private void PerformUserRequestToDeleteMatlabIntegrationEntry(MatlabInstallationInfo info)
        {
            // The entry is removed from the view first. When saving the removal fails it is only
            // logged, so view and stored state can differ until the next load.
            MlInstallations.Remove(info);

            try
            {
                ApplicationState.Instance.MatlabIntegrationManager.RemoveMatlabInstallationAndSave(info.MatlabRootFullPath);
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed to remove custom MATLAB installation '{0}'",
                    info.MatlabRootFullPath), ex, true);
            }
        }

        internal void ClearCurrentMatlabPathValidationStatusMessage()
        {
            this.CurrentMatlabPathValidationStatusMessage = "";
        }

        internal void CustomMatlabPathChanged(string newPath)
        {
            if (IsValidMatlabInstallationPath(newPath))
            {
                // On success the status message is set to the path itself, since validation leaves
                // the message unchanged then.
                this.CurrentMatlabPathValidationStatusMessage = newPath;
            }
        }

        public bool IsTornetecMatlabIntegrationInstalled
        {
            get
            {
                return PreconditionValidator.Instance.IsTornetecMatlabIntegrationInstalled;
            }
        }
    }

    /// <summary>
    /// Keeps at most 4 distinct paths, oldest at index 0. They are persisted as one ';'-joined
    /// setting, so a path containing ';' would split into several entries on reload.
    /// </summary>
    public class MruMatlabPathManager
    {
        public MruMatlabPathManager()
        {
            MruMatlabPaths = new ObservableCollection<string>();
        }

        /// <summary>
        /// List of most recently used (MRU) Matlab paths.
        /// </summary>
        public ObservableCollection<string> MruMatlabPaths
        {
            get;
            private set;
        }

        /// <summary>
        /// Stores an additional Matlab installation paths provided by the user into the MRU.
        /// </summary>
        /// <param name="newPath"></param>
        internal void MRUHandler(string newPath)
        {
            // Only add paths that are not yet contained.
            if (!MruMatlabPaths.Contains(newPath))
            {
                // Replace oldest entry.
                if (MruMatlabPaths.Count >= 4)
                {
                    // At the limit of 4 the oldest entry is dropped before the new one is
                    // appended.
                    MruMatlabPaths.RemoveAt(0);
                }
                MruMatlabPaths.Add(newPath);
            }
        }

        /// <summary>
        /// Adds last known Matlab installation paths to the MRU.
        /// </summary>
        internal void LoadSettingsToMRU()
        {
            try
            {   // Fill the MRU list with last used MATLAB paths stored in SessionSettings.
                string[] separator = { ";" };
                string mruPath = Properties.Settings.Default.MruMatlabPath;
                // Load appends without clearing and does not enforce the limit of 4, so calling it
                // twice duplicates entries.
                if (mruPath != "")
                {
                    string[] mrumlpath = mruPath.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                    foreach (string p in mrumlpath)
                    {
                        if (p != "")
                        {
                            this.MruMatlabPaths.Add(p);
                        }
                    }
                }
                // Done.
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true,
                    "An error occurred at method torneTec.SessionManagerGUI.MatlabInstallationsVM.MruMatlabPathManager.LoadSettingsToMRU.", ex);
            }
        }

        /// <summary>
        /// Writes the last known Matlab installation paths into the user settings file.
        /// </summary>
        internal void SaveMRUToSettings()
        {
            string lastMlInstLoc = string.Empty;
            foreach (string p in this.MruMatlabPaths)
            {
                lastMlInstLoc += p;
                lastMlInstLoc += ";";
            }
            if (lastMlInstLoc.Length > 0)
            {
                // Drops the trailing separator, for example "A;B;" becomes "A;B". An empty list
                // stores "".
                lastMlInstLoc = lastMlInstLoc.Remove(lastMlInstLoc.Length - 1);
            }
            Properties.Settings.Default.MruMatlabPath = lastMlInstLoc;
            Properties.Settings.Default.Save();
        }
    }
}
