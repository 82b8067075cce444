/*
 * Describes one MATLAB root folder for display in a list. It asks the integration manager for an
 * install service, checks the folder and the installation, and derives an enable flag and a status
 * message for the add/remove action. InitializeUiState computes all of this and then raises
 * PropertyChanged with an empty name, so bindings reread every property. The constructor runs it
 * once and subscribes weakly to the integration manager's PropertyChanged; when the manager
 * reports a change for this entry's root directory, the state is rebuilt. Most display properties
 * fall back to the raw path or a placeholder text when the installation could not be verified.
 */
using System;
using System.Text;
using System.ComponentModel;

using torneTec.Common.Matlab;
using torneTec.SessionManager;
using torneTec.SessionManager.EventArgs;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.Validator;
using torneTec.SessionManagerGUI.Properties;

namespace torneTec.SessionManagerGUI.MatlabInstallationsView
{
    public class MatlabInstallationInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Cached result of VerifyMatlabInstallation from the last InitializeUiState; most
        /// properties choose between install service data and a fallback based on it.
        /// </summary>
        bool isMatlabInstallationAvailable;
        /// <summary>
        /// The path exactly as passed to the constructor; it is the fallback for the root directory
        /// properties and the argument for AddDsMatlabHook and RemoveDsMatlabHook.
        /// </summary>
        string matlabRootPath;
        private string integrationStatusMessage = string.Empty;
        private const String InformationNotAvailable = "<information not available>";
        /// <summary>
        /// Replaced on each InitializeUiState; if the manager returns null, the installation counts
        /// as unavailable.
        /// </summary>
        private IInstallService installService;
        private bool isActionEnabled;

        internal MatlabInstallationInfo(string matlabRootPath)
        {
            this.matlabRootPath = matlabRootPath;

            InitializeUiState();
            // Weak subscription via WeakEventManager, so the manager's event list does not keep
            // this entry alive.
            System.Windows.WeakEventManager<MatlabIntegrationManager, System.ComponentModel.PropertyChangedEventArgs>.
                                                    AddHandler(ApplicationState.Instance.MatlabIntegrationManager, "PropertyChanged",
                                                         MatlabIntegrationManagerPropertyChanged);
        }

        void InitializeUiState()
        {
            // MatlabRootDirectory is read before isMatlabInstallationAvailable is updated. On the
            // first call the flag is still false, so the raw constructor path is used. On a later
            // call after a successful verification, the previous service's full root path is used
            // instead.
            installService = ApplicationState.Instance.MatlabIntegrationManager.CreateInstallService(MatlabRootDirectory);
            isMatlabInstallationAvailable = null != InstallService && InstallService.VerifyMatlabInstallation();           
            
            StringBuilder statusMessage = new StringBuilder();
            statusMessage.AppendLine(Resources.MlInt_Caption);

            // isIntegratable starts from hook write access and is only lowered below.
            // addStatusMessage also starts from it, so without write access the message stays
            // empty unless a folder or installation problem is found.
            bool isIntegrationPossible = PreconditionValidator.Instance.HasCurrentMatlabHookWriteAccess;
            bool isIntegratable = isIntegrationPossible;
            bool addStatusMessage = isIntegrationPossible;

            // The outer checks are exclusive: a missing folder skips the installation check, and
            // an unverified installation skips every remaining check, which all read from
            // InstallService.
            if (!System.IO.Directory.Exists(matlabRootPath))
            {
                isIntegratable = false;
                addStatusMessage = true;
                statusMessage.AppendLine("The path '" + matlabRootPath + "' is not valid.");
            }
            else if (!IsMatlabInstallationAvailable)
            {
                isIntegratable = false;
                addStatusMessage = true;
                statusMessage.AppendLine(Resources.MlInt_CorruptedMatlab);
            }
            else
            {
                if (!PreconditionValidator.Instance.IsMatlabIntegrationWorkingProperly)
                {
                    isIntegratable = false;
                    addStatusMessage = true;
                    statusMessage.AppendLine(Resources.MlInt_InsufficientAccessRights);
                }

                // Each failing check in this branch appends its own line, so one message can list
                // several reasons.
                if (IsMatlabVersionLessRel2007B(InstallService.MatlabVersionShort))
                {
                    isIntegratable = false;
                    addStatusMessage = true;
                    statusMessage.AppendLine(Resources.MlInt_MatlabBefore2007b);
                }

                // The hook checks run only with hook write access, and in that case
                // addStatusMessage is already true, so they need not set it.
                if (isIntegrationPossible)
                {
                    if (IsDsMatlabHookInstalled)
                    {
                        if (!CanRemoveDsMatlabHook)
                        {
                            isIntegratable = false;
                            statusMessage.AppendLine(Resources.MlInt_InstalledButNotRemovable);
                        }
                    }
                    else
                    {
                        if (!CanAddDsMatlabHook)
                        {
                            isIntegratable = false;
                            statusMessage.AppendLine(Resources.MlInt_NotInstalledAndNotAddable);
                        }
                    }
                }
            }

            IsActionEnabled = isIntegratable;
            // Example: the folder exists, the installation is verified and write access is
            // present, but the hook is installed and not removable. Then isIntegratable is false
            // and addStatusMessage is true, so the message is the caption plus the not-removable
            // line. Without write access and with no other problem, both flags are false and the
            // message is empty.
            IntegrationStatusMessage = (!isIntegratable && addStatusMessage) ? statusMessage.ToString() : string.Empty;
            // An empty property name tells WPF bindings that all properties changed, which covers
            // the computed getters that raise no notification of their own.
            OnPropertyChanged(String.Empty);
        }
        
        internal bool IsMatlabInstallationAvailable
        {
            get { return isMatlabInstallationAvailable; }
        }

        /// <remarks />
        public string ActionText
        {
            get
            {
                // Empty when the installation is not verified, so no action label is shown;
                // otherwise the label follows the install service's view of the hook.
                return IsMatlabInstallationAvailable ? (InstallService.IsDSMatlabHookInstalled ? "Remove" : "Add") : string.Empty;
            }
        }

        /// <remarks />
        public string BitVersion
        {
            get
            {
                return IsMatlabInstallationAvailable ?
                    (InstallService.IsNative64Bit ? ("64 Bit") : ("32 Bit")) : InformationNotAvailable;

            }
        }

        /// <remarks />
        public string IntegrationStatus
        {
            get
            {
                string retVal;
                if (IsMatlabInstallationAvailable)
                {
                    if (InstallService.IsDSMatlabHookInstalled)
                    {
                        retVal = "integrated";
                    }
                    else
                    {
                        retVal = "not integrated";
                    }
                }
                else
                {
                    retVal = InformationNotAvailable;
                }

                return retVal;
            }
        }

        /// <remarks />
        public string IntegrationStatusMessage
        {
            get { return integrationStatusMessage; }
            private set{ integrationStatusMessage = value; }
        }

        /// <remarks />
        public bool IsActionEnabled
        {
            get { return isActionEnabled; }
            private set { isActionEnabled = value; }
        }

        /// <remarks />
        public bool LocalInstallation
        {
            get { return IsMatlabInstallationAvailable ? InstallService.IsLocalInstallation : false; }
        }

        /// <remarks />
        public string MatlabRootDirectory
        {
            get { return IsMatlabInstallationAvailable ? InstallService.MatlabRootFullPath : matlabRootPath; }
        }

        /// <remarks />
        public string MatlabVersion
        {
            get { return IsMatlabInstallationAvailable ? InstallService.MatlabVersionNormal : InformationNotAvailable; }
        }

        /// <remarks />
        public string Release
        {
            get { return IsMatlabInstallationAvailable ? InstallService.MatlabRelease : InformationNotAvailable; }
        }

        private IInstallService InstallService
        {
            get { return installService; }
        }

        /// <summary>
        /// Unlike ActionText and IntegrationStatus, which ask the install service, this asks the
        /// integration manager at the moment of the call, keyed by the resolved root path.
        /// </summary>
        internal bool IsDsMatlabHookInstalled
        {
            get 
            { 
                return ApplicationState.Instance.MatlabIntegrationManager.IsDsMatlabHookInstalled(MatlabRootFullPath); 
            }
        }

        internal bool CanRemoveDsMatlabHook
        {
            get { return ApplicationState.Instance.MatlabIntegrationManager.CanRemoveDsMatlabHook(MatlabRootFullPath); }
        }

        internal bool CanAddDsMatlabHook
        {
            get { return ApplicationState.Instance.MatlabIntegrationManager.CanAddDsMatlabHook(MatlabRootFullPath); }
        }

        /// <summary>
        /// Same value as MatlabRootDirectory; used as the key for the manager's hook queries.
        /// </summary>
        internal string MatlabRootFullPath
        {
            get { return IsMatlabInstallationAvailable ? InstallService.MatlabRootFullPath : matlabRootPath; }
        }

        /// <remarks />
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void MatlabIntegrationManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // The handler expects the manager's event to carry MatlabIntegrationChangedEventArgs.
            // The assert runs only in debug builds, while the cast below applies in every build.
            System.Diagnostics.Debug.Assert(e is MatlabIntegrationChangedEventArgs);

            MatlabIntegrationChangedEventArgs evArgs = (MatlabIntegrationChangedEventArgs)e;
            // Plain string equality, so it is case-sensitive; a path spelled differently from
            // MatlabRootDirectory does not trigger a rebuild.
            if (evArgs.MatlabRootPath == MatlabRootDirectory)
            {
                InitializeUiState();
            }
        }

        void OnPropertyChanged(String property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Returns true only when the query accepts both versions and version is strictly below
        /// 7.5. For example, "7.4" is neither greater than nor equal to 7.5, so the result is true;
        /// "7.5" is equal, so it is false. Invalid versions and any exception leave the result
        /// false, and exceptions are logged, so in those cases the version check does not block
        /// integration.
        /// </summary>
        bool IsMatlabVersionLessRel2007B(string version)
        {
            string lowerVersionBorder = "7.5";
            var mq = ApplicationState.Instance.MatlabIntegrationManager.CreateMatlabQuery();
            bool retVal = false;
            try
            {
                if (mq.IsValidVersion(lowerVersionBorder) && mq.IsValidVersion(version))
                {
                    if (!mq.IsSourceVersionGreaterDestinationVersion(version, lowerVersionBorder) &&
                        !mq.AreVersionsEqual(version, lowerVersionBorder))
                    {
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method " +
                                                       "torneTec.SessionManagerGUI.MatlabInstallationsView.MatlabInstallationInfo.IsMatlabVersionLessRel2007B.", ex);
            }
            return retVal;
        }

        /// <summary>
        /// Passes the constructor's raw path, not the resolved MatlabRootFullPath used by the hook
        /// queries.
        /// </summary>
        internal void RemoveDsMatlabHook()
        {
            ApplicationState.Instance.MatlabIntegrationManager.RemoveDsMatlabHook(matlabRootPath);
        }

        internal void AddDsMatlabHook()
        {
            ApplicationState.Instance.MatlabIntegrationManager.AddDsMatlabHook(matlabRootPath);
        }
    }
}
