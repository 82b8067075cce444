/*
 * Represents one MATLAB installation in relation to one installation set row, for binding in the
 * view. The constructor pulls three objects from the application's MATLAB integration manager: a
 * query object, the shared integration info and an install service for the given MATLAB path. It
 * throws if any of them is null. IsPreferred and IsIntegrated are not stored: their getters ask
 * the manager on every read, and their setters may ask the user for confirmation, depending on
 * MATLAB version support, before writing through the manager's save methods. Because this state
 * lives in the manager, UpdateIsPreferred and UpdateIsIntegrated exist to make bindings read it
 * again.
 */
namespace torneTec.SessionManagerGUI.SessionManagerView
{
    using System.ComponentModel;

    using torneTec.Common.Matlab;
    using torneTec.SessionManager;
    using torneTec.SessionManagerGUI.Properties;
	using torneTec.SessionManagerGUI.UserMessages;
	using torneTec.SessionManagerInterfaces.Enums;
	using torneTec.SessionManagerInterfaces.Exceptions;

    using MessageBox = System.Windows.MessageBox;
    using MessageBoxButton = System.Windows.MessageBoxButton;
    using MessageBoxImage = System.Windows.MessageBoxImage;
    using MessageBoxResult = System.Windows.MessageBoxResult;

    // ReSharper disable once UnusedMember.Global - this class is used in markup
    public class MatlabIntegrationInfo : INotifyPropertyChanged
    {
        #region fields

        private bool isMatlabInstallationConnectable;
        private bool dynamicAspectsForbidMatlabConnection;

        #endregion

        #region Construction

        /// <summary>
        /// A null installationSet is only logged and construction continues. Members that read
        /// InstallationSet need it to be non-null.
        /// </summary>
        public MatlabIntegrationInfo(string matlabPath, InstallationSetInfo installationSet)
        {
            this.InstallationSet = installationSet;
            if (installationSet == null)
            {
                SessionManagerLogging.WriteErrorLogEntry("The initialization of a MatlabIntegrationInfo instance failed because the passed reference to InstallationSetInfo is null.");
            }

            // Each of the three services below is required; a null result throws
            // SessionManagerException, with the MATLAB path in the message.
            MatlabQuery = ApplicationState.Instance.MatlabIntegrationManager.CreateMatlabQuery();
            if (MatlabQuery == null)
            {
                throw new SessionManagerException($"Error at constructor of torneTec.SessionManagerGUI.SessionManagerView.MatlabIntegrationInfo. Could not get a valid IMatlabQuery. Constructor parameter: matlabPath = '{matlabPath}'.");
            }

            this.MatlabIntegration = ApplicationState.Instance.MatlabIntegrationManager.MatlabIntegrationInfo;
            if (this.MatlabIntegration == null)
            {
                throw new SessionManagerException($"Error at constructor of torneTec.SessionManagerGUI.SessionManagerView.MatlabIntegrationInfo. Could not get a valid IMatlabIntegrationInfo. Constructor parameter: matlabPath = '{matlabPath}'.");
            }

            this.InstallService = ApplicationState.Instance.MatlabIntegrationManager.CreateInstallService(matlabPath);
            if (this.InstallService == null)
            {
                throw new SessionManagerException($"Error at constructor of torneTec.SessionManagerGUI.SessionManagerView.MatlabIntegrationInfo. Could not get a valid IInstallService. Constructor parameter: matlabPath = '{matlabPath}'.");
            }
        }

        #endregion

        #region Properties

        internal InstallationSetInfo InstallationSet { get; private set; }
        internal IMatlabIntegrationInfo MatlabIntegration { get; private set; }
        internal IInstallService InstallService { get; private set; }
        internal IMatlabQuery MatlabQuery { get; private set; }
        /// <summary>
        /// Raises notifications for both itself and IsMatlabInstallationCurrentlyConnectable,
        /// because the latter is derived from it.
        /// </summary>
        public bool IsMatlabInstallationConnectable
        {
            get { return isMatlabInstallationConnectable; }
            internal set
            {
                if (this.isMatlabInstallationConnectable != value)
                {
                    this.isMatlabInstallationConnectable = value;
                    OnPropertyChanged(nameof(IsMatlabInstallationConnectable));
                    OnPropertyChanged(nameof(IsMatlabInstallationCurrentlyConnectable));
                }
            }
        }

        /// <summary>
        /// Connectable right now only when the static flag is true and nothing dynamic forbids it;
        /// e.g. connectable true with forbid true gives false.
        /// </summary>
        public bool IsMatlabInstallationCurrentlyConnectable
        {
            get { return IsMatlabInstallationConnectable && DynamicAspectsForbidMatlabConnection == false; }
        }
        /// <summary>
        /// A change of the forbid flag notifies only the derived property, since this one is
        /// internal and not bound.
        /// </summary>
        internal bool DynamicAspectsForbidMatlabConnection
        {
            get { return dynamicAspectsForbidMatlabConnection; }
            set
            {
                if (this.dynamicAspectsForbidMatlabConnection != value)
                {
                    this.dynamicAspectsForbidMatlabConnection = value;
                    OnPropertyChanged(nameof(IsMatlabInstallationCurrentlyConnectable));
                }
            }
        }

        public bool HasMatlabIntegration => InstallationSet.DependsOnMatlab;

        public bool HasPreferredMatlab => InstallationSet.HasPreferredMatlab;

        /// <summary>
        /// The getter asks the manager on every read. The setter acts only when switching to true
        /// and the installation is not yet preferred; setting false does nothing. If the pair is
        /// already integrated, no confirmation is needed; otherwise ConfirmSwitchingToMatlab must
        /// return true before the preference is saved. No change event is raised here.
        /// </summary>
        public bool IsPreferred
        {
            get => ApplicationState.Instance.MatlabIntegrationManager.IsPreferredMatlabInstallation(InstallationSet.RootDirectory, InstallService.MatlabRootFullPath);
            set
            {
                if (value && (IsPreferred == false))
                {
                    if (IsIntegrated || ConfirmSwitchingToMatlab())
                    {
                        ApplicationState.Instance.MatlabIntegrationManager.SetPreferredMatlabInstallationAndSave(InstallationSet.RootDirectory, InstallService.MatlabRootFullPath);
                    }
                }
            }
        }

        /// <summary>
        /// The setter acts only when the value differs from the manager's current answer. Clearing
        /// goes ahead without confirmation, while adding needs ConfirmSwitchingToMatlab to return
        /// true. If the user cancels, the manager stays unchanged.
        /// </summary>
        public bool IsIntegrated
        {
            get => ApplicationState.Instance.MatlabIntegrationManager.IsIntegrated(InstallationSet.RootDirectory, InstallService.MatlabRootFullPath);
            set
            {
                if (this.IsIntegrated != value)
                {
                    if (value == false || ConfirmSwitchingToMatlab())
                    {
                        if (value)
                        {
                            ApplicationState.Instance.MatlabIntegrationManager.AddIntegratedAndSave(InstallationSet.RootDirectory, InstallService.MatlabRootFullPath);
                        }
                        else
                        {
							ApplicationState.Instance.MatlabIntegrationManager.ClearIntegratedAndSave(InstallationSet.RootDirectory, InstallService.MatlabRootFullPath, true);
						}
                    }
                }
            }
        }

        public string MatlabRootDirectory => InstallService.MatlabRootFullPath;

        /// <summary>
        /// Empty when the MATLAB installation fails verification; otherwise the release plus the
        /// bitness, e.g. "R2021b (64 Bit)". Verification runs again on every read.
        /// </summary>
        public string Release => InstallService.VerifyMatlabInstallation() ? InstallService.MatlabRelease + " (" + (InstallService.IsNative64Bit ? "64 Bit" : "32 Bit" ) + ")" : string.Empty;

        public string BitVersion { get; set; }

        #endregion

        #region RequestService

        public event PropertyChangedEventHandler PropertyChanged;

	    /// <summary>
	    /// Turns the manager's support verdict for this set and this MATLAB into a decision:
	    /// Unknown and any unlisted value refuse, PreRelease accepts without asking, and Official
	    /// shows an OK/Cancel message and accepts only on OK.
	    /// </summary>
	    private bool ConfirmSwitchingToMatlab()
	    {
		    switch (ApplicationState.Instance.MatlabIntegrationManager.GetMatlabVersionSupport(this.InstallationSet.InstallationSet, this.InstallService))
		    {
			    case MatlabVersionSupport.Unknown:
			        return false;
			    case MatlabVersionSupport.Official:
			        return
			            (MessageBoxResult.OK == MessageHandler.Instance.WriteToLogAndDisplay(Resources.SmView_OfficiallySupported, Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel, MessageBoxImage.Information, false));
			    case MatlabVersionSupport.PreRelease:
			        return true;
			    default:
			        return false;
		    }
	    }

		private void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Lets code that changed the manager's preferred state elsewhere refresh this row's
        /// binding; UpdateIsIntegrated does the same for IsIntegrated.
        /// </summary>
        internal void UpdateIsPreferred()
        {
            OnPropertyChanged(nameof(IsPreferred));
        }

        internal void UpdateIsIntegrated()
        {
            OnPropertyChanged(nameof(IsIntegrated));
        }

        #endregion
    }
}
