using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using torneTec.Common.Matlab;
using torneTec.InstallationManager.Core.Properties;
using torneTec.InstallationManager.Core.Utils;
using torneTec.InstallationManager.Interfaces;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using CommonServiceLocator;
using Prism.Commands;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// One row of the MATLAB installations list, tied to a single root path. Its button state and
    /// reason text are worked out once, in the constructor. Later add/remove events from the
    /// integration manager only re-raise change notices.
    /// </summary>
    public sealed class MatlabInstallationViewModel : INotifyPropertyChanged
    {
        private const string InformationNotAvailable = "<information not available>";
        private readonly bool hasCustomInstallationPath;
        private IInstallService installService;
        private bool isActionEnabled;
        private bool isMatlabInstallationAvailable;
        private string integrationStatusMessage = string.Empty;
        private MatlabIntegrationManager matlabIntegrationManager;
        private string matlabRootPath;
        public MatlabInstallationViewModel(string installation,
                                           bool hasCustomInstallationPath)
        {
            // The path must be stored before InitializeUiState runs, because that method reads it
            // through MatlabRootDirectory.
            matlabRootPath = installation;
            this.hasCustomInstallationPath = hasCustomInstallationPath;

            AddRemoveMatlabIntegrationCommand = new DelegateCommand(AddRemoveMatlabMatlabIntegration);

            InitializeUiState();

            // This subscription comes after the initial state is built. The handler only re-raises
            // a full refresh and does not recompute the state.
            MatlabIntegrationManager.PropertyChanged += MatlabIntegrationManagerOnPropertyChanged;
        }

        /// <summary>
        /// Works out whether the add/remove button is enabled and which reasons to show. A missing
        /// directory hides every other check. An unusable installation hides the integration,
        /// version and hook checks. The checks that remain can each append a line to the same
        /// message.
        /// </summary>
        private void InitializeUiState()
        {
            installService = MatlabIntegrationManager.CreateInstallService(MatlabRootDirectory);
            // InstallService is null when the path is not a MATLAB installation, and the
            // short-circuit keeps VerifyMatlabInstallation from running on null. For the same
            // reason, every getter that reads InstallService first checks
            // IsMatlabInstallationAvailable.
            isMatlabInstallationAvailable = (null != InstallService) && InstallService.VerifyMatlabInstallation();
            var matlabIntegrationStatus = new StringBuilder();

            // The caption is always the first line, so a shown message reads as the caption
            // followed by one reason per line.
            matlabIntegrationStatus.AppendLine(Resources.MlInt_Caption);

            var hasAccessRights = PreconditionRequest.Instance.HasCurrentMatlabHookWriteAccess;

            // These locals shadow the field, which is set once at the end through IsActionEnabled.
            // Without write access the action starts disabled. Its message is shown only if a
            // later check sets showMessage.
            var isActionEnabled = hasAccessRights;
            var showMessage = hasAccessRights;
            if (false == Directory.Exists(matlabRootPath))
            {
                isActionEnabled = false;
                showMessage = true;
                matlabIntegrationStatus.AppendLine("The path '" + matlabRootPath + "' is not valid.");
            }
            else
            {
                if (false == IsMatlabInstallationAvailable)
                {
                    isActionEnabled = false;
                    showMessage = true;
                    matlabIntegrationStatus.AppendLine(Resources.MlInt_CorruptedMatlab);
                }
                else
                {
                    if (false == PreconditionRequest.Instance.IsMatlabIntegrationWorkingProperly)
                    {
                        isActionEnabled = false;
                        showMessage = true;
                        matlabIntegrationStatus.AppendLine(Resources.MlInt_InsufficientAccessRights);
                    }

                    // This check is reached even when the integration check has already failed, so
                    // both reasons can be listed together.
                    if (IsMatlabVersionLessRel2007B(InstallService.MatlabVersionShort))
                    {
                        isActionEnabled = false;
                        showMessage = true;
                        matlabIntegrationStatus.AppendLine(Resources.MlInt_MatlabBefore2007b);
                    }

                    // The hook checks run only with write access. In that case showMessage is
                    // already true, so these reasons are always shown when they apply.
                    if (hasAccessRights)
                    {
                        if (IsDsMatlabHookInstalled)
                        {
                            if (false == CanRemoveDsMatlabHook)
                            {
                                isActionEnabled = false;
                                matlabIntegrationStatus.AppendLine(Resources.MlInt_InstalledButNotRemovable);
                            }
                        }
                        else
                        {
                            if (false == CanAddDsMatlabHook)
                            {
                                isActionEnabled = false;
                                matlabIntegrationStatus.AppendLine(Resources.MlInt_NotInstalledAndNotAddable);
                            }
                        }
                    }
                }
            }

            // Every appended reason also clears isActionEnabled. An enabled action therefore
            // always ends with an empty message.
            IsActionEnabled = isActionEnabled;
            IntegrationStatusMessage = (((false == isActionEnabled) && showMessage) ? matlabIntegrationStatus.ToString() : string.Empty);

            // An empty property name tells WPF bindings that every property of this object
            // changed.
            OnPropertyChanged(string.Empty); // to get a full update of UI
        }

        internal bool CanAddDsMatlabHook
        {
            get
            {
                return MatlabIntegrationManager.CanAddDsMatlabHook(MatlabRootDirectory);
            }
        }

        internal bool CanRemoveDsMatlabHook
        {
            get
            {
                return MatlabIntegrationManager.CanRemoveDsMatlabHook(MatlabRootDirectory);
            }
        }

        internal bool IsDsMatlabHookInstalled
        {
            get
            {
                return MatlabIntegrationManager.IsDsMatlabHookInstalled(matlabRootPath);
            }
        }

        public bool IsActionEnabled
        {
            get
            {
                return isActionEnabled;
            }
            private set
            {
                isActionEnabled = value;
            }
        }

        internal bool IsMatlabInstallationAvailable
        {
            get
            {
                return isMatlabInstallationAvailable;
            }
        }


        private IInstallService InstallService
        {
            get
            {
                return installService;
            }
        }

        /// <summary>
        ///     Gets the text telling whether the MATLAB installation is native 64 bit or 32 bit.
        /// </summary>
        public string BitVersion
        {
            get
            {
                if (IsMatlabInstallationAvailable)
                    return InstallService.IsNative64Bit ? "64 Bit" : "32 Bit";
                return InformationNotAvailable;
            }
        }

        /// <summary>
        ///     Gets the text for the action in the BUTTON.
        /// </summary>
        public string AddRemoveMatlabIntegrationActionText
        {
            get
            {
                if (IsMatlabInstallationAvailable)
                    return InstallService.IsDSMatlabHookInstalled ? "Remove integration" : "Add integration";
                return string.Empty;
            }
        }

        public string IntegrationStatus
        {
            get
            {
                if (IsMatlabInstallationAvailable)
                    return InstallService.IsDSMatlabHookInstalled ? "integrated" : "not integrated";
                return InformationNotAvailable;
            }
        }

        public string IntegrationStatusMessage
        {
            get
            {
                return integrationStatusMessage;
            }
            private set
            {
                integrationStatusMessage = value;
            }
        }

        /// <summary>
        /// The manager is resolved from the service locator on first use and then cached. If
        /// resolution fails, the field stays null, so the next access looks it up again and logs
        /// again.
        /// </summary>
        private MatlabIntegrationManager MatlabIntegrationManager
        {
            get
            {
                if (null == matlabIntegrationManager)
                {
                    matlabIntegrationManager = ServiceLocator.Current.GetInstance(typeof (MatlabIntegrationManager)) as MatlabIntegrationManager;
                    if (null == matlabIntegrationManager)
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), "Could not get MatlabIntegrationManager.");
                }
                return matlabIntegrationManager;
            }
        }

        /// <summary>
        ///     Gets the path to the MATLAB installation.
        /// </summary>
        public string MatlabRootDirectory
        {
            get
            {
                return matlabRootPath;
            }
        }

        /// <summary>
        ///     Gets the MATLAB version.
        /// </summary>
        public string MatlabVersion
        {
            get
            {
                if (IsMatlabInstallationAvailable)
                    return InstallService.MatlabVersionNormal;
                return InformationNotAvailable;
            }
        }

        /// <summary>
        ///     Gets the MATLAB release for the installed torneTec software.
        /// </summary>
        /// <value>
        ///     The MATLAB release.
        /// </value>
        public string Release
        {
            get
            {
                if (IsMatlabInstallationAvailable)
                    return InstallService.MatlabRelease;
                return InformationNotAvailable;
            }
        }

        public ICommand AddRemoveMatlabIntegrationCommand { get; }

        public bool HasCustomInstallationPath
        {
            get
            {
                return hasCustomInstallationPath;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // invoked, e.g. if MatlabPath was added or removed
        private void MatlabIntegrationManagerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only these two names cause a refresh; other change notices from the manager are
            // ignored. The refresh re-reads the getters but does not re-run InitializeUiState, so
            // IsActionEnabled and IntegrationStatusMessage keep their construction-time values.
            if ((propertyChangedEventArgs.PropertyName == "InstallationRemoved") ||
                (propertyChangedEventArgs.PropertyName == "InstallationAdded"))
            {
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        ///     Integrates or removes the app DLL with MATLAB.
        /// </summary>
        private void AddRemoveMatlabMatlabIntegration()
        {
            // Chooses remove or add from the current hook state and first asks the manager whether
            // that step is allowed. If it is not allowed, the user sees a message box and nothing
            // changes. Exceptions are logged, not shown.
            try
            {
                var statusBar = ServiceLocator.Current.GetInstance(typeof (IStatusBar)) as IStatusBar;
                statusBar.OnStartLongRunningTask(false);

                if (IsDsMatlabHookInstalled)
                {
                    if (MatlabIntegrationManager.CanRemoveDsMatlabHook(MatlabRootDirectory))
                        MatlabIntegrationManager.RemoveDsMatlabHook(MatlabRootDirectory);
                    else
                        UserInteraction.ShowMessageBox("The connection between this MATLAB installation and torneTec software could not be removed. " +
                                   "Possibly 'matlabrc.m' is read only.", "Failed to remove integration",
                                   MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    if (MatlabIntegrationManager.CanAddDsMatlabHook(MatlabRootDirectory))
                        MatlabIntegrationManager.AddDsMatlabHook(MatlabRootDirectory);
                    else
                        UserInteraction.ShowMessageBox("Could not add the torneTec MATLAB hook. " +
                                   "MATLAB has not been integrated. Please contact torneTec Support.", "Failed to add integration",
                                   MessageBoxButton.OK, MessageBoxImage.Hand);
                }

                statusBar.OnFinishedLongRunningTask();
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc);
            }
        }

        /// <summary>
        /// Returns true only when both strings are valid versions and version is neither greater
        /// than nor equal to the minimum. For example, "7.5" itself is not older, because equal
        /// versions are excluded. An invalid version or an exception gives false, so this check
        /// alone never disables the action in those cases.
        /// </summary>
        private bool IsMatlabVersionLessRel2007B(string version)
        {
            var minimalMatlabVersion = "7.5";
            var matlabQuery = MatlabIntegrationManager.CreateMatlabQuery();

            var isMatlabVersionLess2007B = false;
            try
            {
                if (matlabQuery.IsValidVersion(minimalMatlabVersion) && matlabQuery.IsValidVersion(version))
                {
                    if (!matlabQuery.IsSourceVersionGreaterDestinationVersion(version, minimalMatlabVersion) &&
                        !matlabQuery.AreVersionsEqual(version, minimalMatlabVersion))
                        isMatlabVersionLess2007B = true;
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManagerGUI.MatlabInstallationsView.MatlabInstallationInfo.IsMatlabVersionLessRel2007B.", exc);
            }

            return isMatlabVersionLess2007B;
        }

        #region private members

        /// <summary>
        /// With no argument, the caller's member name is used. An empty string means all
        /// properties.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
