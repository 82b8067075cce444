using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using torneTec.SetupGen.MasterSetup.Base;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Core;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;
using torneTec.SetupGen.MasterSetup.Helper.Path;
using torneTec.SetupGen.MasterSetup.Helper.Validation;
using torneTec.SetupGen.MasterSetup.Main.Session;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.DataTypeAttributes;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.Export;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.Properties;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.DialogConfiguration
{
    /// <summary>
    ///   Connects presentation layer with the setupGen-initiated dialog configuration.
    ///   Writer/reader of initial installation configuration.
    /// </summary>
    public class DialogConnector : ValidationBase, IDialogConnector
    {
        /// <summary>
        ///   Provides a public static instance of the singleton pattern.
        /// </summary>
        private static DialogConnector _obj;
        /// <summary>
        ///   The install mode
        /// </summary>
        private InstallStateEnum _runMode = InstallStateEnum.Unknown;
        /// <summary>
        ///   The finish state
        /// </summary>
        private FinishStateEnum _finishState;
        /// <summary>
        ///   release label to be displayed
        /// </summary>
        private string _releaseLabel;
        /// <summary>
        ///   release mapping name containing information for price lists and download locations
        /// </summary>
        private string _releaseMappingName;
        /// <summary>
        ///   title of selection page
        /// </summary>
        private string selectionPageTitle;
        /// <summary>
        ///   name of item (singular) in lists of selection
        /// </summary>
        private string itemNameSingular;
        /// <summary>
        ///   name of item (plural) in lists of selection
        /// </summary>
        private string itemNamePlural;
        /// <summary>
        ///   The DVD identifier
        /// </summary>
        private string _dvdId;
        /// <summary>
        ///   The release URL
        /// </summary>
        private string _releaseUrl;
        /// <summary>
        ///   The global installation path
        /// </summary>
        private string _globalInstallationPath;
        /// <summary>
        ///   Determines whether this instance is pre release.
        /// </summary>
        private bool _preRelease = true;
        /// <summary>
        ///   Determines whether the session manager runs by default.
        /// </summary>
        private bool _runSessionManagerDefault = true;
        /// <summary>
        ///   The configuration image path
        /// </summary>
        private Uri _configurationImagePath;
        /// <summary>
        ///   The hel image path
        /// </summary>
        private Uri _helpImagePath;
        /// <summary>
        ///   The hel PDF path
        /// </summary>
        private Uri _helpPdfPath;
        /// <summary>
        ///   The support request URL
        /// </summary>
        private string _supportRequestUrl;
        /// <summary>
        ///   The product support center URL
        /// </summary>
        private string _productSupportCenterUrl;
        /// <summary>
        ///   The knowledge base URL
        /// </summary>
        private string _knowledgeBaseUrl;
        /// <summary>
        ///   The updates patches URL
        /// </summary>
        private string _updatesPatchesUrl;
        /// <summary>
        ///   The version compatibility information URL
        /// </summary>
        private string _versionCompatibilityInformationUrl;
        /// <summary>
        ///   The training URL
        /// </summary>
        private string _trainingUrl;
        /// <summary>
        ///   The something installable product ID
        /// </summary>
        private List<string> _instanceableProductSets;
        /// <summary>
        ///   list of product sets for dialog
        /// </summary>
        private static List<DsProductSet> _productSets;
        /// <summary>
        ///   summary of dialog
        /// </summary>
        private string _summary;

        /// <summary>
        ///   Gets public static instance of class (singleton pattern).
        /// </summary>
        /// <value>
        ///   Returns public static instance of class.
        /// </value>
        public static IDialogConnector Obj
        {
            // Lazily creates the single instance under a lock, so concurrent first reads get the
            // same object. The constructor also assigns _obj, so any later "new DialogConnector()"
            // replaces the instance returned here.
            get
            {
                lock (sigletonLock)
                {
                    if (_obj == null)
                    {
                        _obj = new DialogConnector();
                    }

                    return _obj;
                }
            }
            set
            {
                // The setter takes no lock and casts to DialogConnector, so assigning any other
                // IDialogConnector implementation throws InvalidCastException.
                _obj = (DialogConnector)value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show allways].
        /// </summary>
        public bool ShowAllways { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show empty reference hint].
        /// </summary>
        public bool ShowEmptyReferenceHint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Start up cancled].
        /// </summary>
        public bool StartUpCancled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [installation aborted].
        /// </summary>
        public bool InstallationAborted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [reboot system on application exit].
        /// </summary>
        public bool RebootSystemOnAppExit { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the welcome dialog was left.
        /// </summary>
        /// <value>
        ///   <c>true</c> if welcome dialog was left; otherwise, <c>false</c>.
        /// </value>
        public bool WelcomeDialogLeft { get; set; }

        /// <summary>
        ///   Gets or sets the ingored orpah guids.
        /// </summary>
        /// <value>
        ///   The ingored orpah guids.
        /// </value>
        private List<Guid> IngoredOrpahGuids { get; set; }

        /// <summary>
        ///   Gets a value indicating whether to shutdown after installation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if configuration says shut system down after installation, <c>false</c>
        ///   otherwise
        /// </value>
        public virtual bool ShutdownAfterInstallation
        {
            // Reads false and ignores writes while no session exists, so a value set before
            // loading is lost.
            get => MssInstallSession == null ? false : MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished;

            set
            {
                if (MssInstallSession != null)
                {
                    MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.ShutDownAfterSetupFinished = value;
                }
            }
        }

        public virtual bool StartInstallationManager
        {
            // Same rule as ShutdownAfterInstallation: false and writes dropped until a session
            // exists.
            get => MssInstallSession == null ? false : MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager;

            set
            {
                if (MssInstallSession != null)
                {
                    MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager = value;
                }
            }
        }

        public virtual bool UseRecordedDataProductSetSelection
        {
            get => MasterSetupSession.Instance.UseRecordedDataProductSetSelection;
            set => MasterSetupSession.Instance.UseRecordedDataProductSetSelection = value;
        }

        public virtual bool UseRecordedDataRunIm
        {
            get => MasterSetupSession.Instance.UseRecordedDataRunIm;
            set => MasterSetupSession.Instance.UseRecordedDataRunIm = value;
        }

        /// <summary>
        /// Gets or sets the dialog sequence title.
        /// </summary>
        /// <value>
        /// The dialog sequence title.
        /// </value>
        public Dictionary<string, string> DialogSequenceTitle { get; internal set; }

        public virtual string DvdRootLocation => MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath;

        /// <summary>
        ///   Gets the install session of the master setup session and logs an error if it is not ready.
        /// </summary>
        private IDsInstallSession MssInstallSession
        {
            get
            {
                // Only logs when the session is missing or not ready. The session object, which
                // may be null, is still returned, so callers that dereference it need the session
                // to be loaded first.
                if (MasterSetupSession.Instance.InstallSession == null || !MasterSetupSession.Instance.InstallSession.Ready)
                {
                    Logger.Instance.LogErrorMessage("Error in MasterSetupSession.Instance.InstallSession: Not initiated, closing setup.");
                }

                return MasterSetupSession.Instance.InstallSession;
            }
        }

        public bool RunPostInstall
        {
            get => MasterSetupSession.Instance.RunPostInstall;
            set => MasterSetupSession.Instance.RunPostInstall = value;
        }

        public virtual bool OnlyFixedTargetDirs => CheckOnlyFixedTargetDirs();

        private bool CheckOnlyFixedTargetDirs()
        {
            // True only if every setup on the DVD declares a default target base directory. An
            // empty DVD list also yields true, because All over nothing is true.
            return MssInstallSession.DsReleaseDvd.DsProductSetupsOnDvd.All(cS =>
                !string.IsNullOrEmpty(cS.Value.SetupInfoXml.DefaultTargetBaseDir));
        }

        /// <summary>
        ///   Gets a value indicating whether installation started.
        /// </summary>
        /// <value>
        ///   Is <c>true</c> if installation started, <c>false</c> otherwise.
        /// </value>
        public bool InstallationStarted { get; private set; }

        /// <summary>
        ///   Gets or sets the install mode of MasterSetup.
        /// </summary>
        /// <value>
        ///   MasterSetup Install Mode.
        /// </value>
        [Required]
        public InstallStateEnum RunMode
        {
            get
            {
                // Blocks the calling thread, polling without a pause, until the install session
                // reports Ready. The only way out without a mode is StartUpCancled, which
                // RaiseSessionLoadedCancelled sets. A read on the UI thread before the session
                // loads holds that thread until one of the two happens.
                while (_runMode == InstallStateEnum.Unknown)
                {
                    if (MasterSetupSession.Instance != null && MasterSetupSession.Instance.InstallSession != null &&
                        MasterSetupSession.Instance.InstallSession.Ready)
                    {
                        _runMode = MasterSetupSession.Instance.SessionState;
                        Logger.Instance.LogTraceMessage("Successfully allocating DialogConnector.RunMode: {0}", _runMode);
                    }

                    // Checked after the readiness test, so a cancellation that arrives after the
                    // mode was taken still resets the mode to Unknown and returns it.
                    if (StartUpCancled)
                    {
                        _runMode = InstallStateEnum.Unknown;
                        Logger.Instance.LogTraceMessage("Fail to allocate DialogConnector.RunMode because previous failure.");
                        return _runMode;
                    }
                }

                return _runMode;
            }

            set
            {
                // Equal values return early, so no trace is written and no ContentChanged is
                // raised when the mode is re-assigned unchanged.
                if (_runMode == value)
                {
                    return;
                }

                _runMode = value;
                Logger.Instance.LogTraceMessage("Change DialogConnector.RunMode to: {0} (user selection)", _runMode);
                RaiseContentChanged();
            }
        }

        /// <summary>
        ///   Gets or sets the finish state of MasterSetup.
        /// </summary>
        /// <value>
        ///   MasterSetup finish state.
        /// </value>
        public FinishStateEnum FinishState
        {
            get => _finishState;

            set
            {
                // The finish state only moves forward in enum order. A lower or equal value is
                // ignored, so a late, milder result cannot overwrite a worse one already recorded.
                if (value <= _finishState)
                {
                    return;
                }

                _finishState = value;
                Logger.Instance.LogTraceMessage("Change DialogConnector.FinishState to: {0}", _finishState);
                RaiseContentChanged();
            }
        }

        public virtual string LogPath => MssInstallSession.InstallSessionFinalLogDir;

        /// <summary>
        ///   Gets a value indicating whether this installation is a pre release or not.
        /// </summary>
        /// <value>
        ///   The state.
        /// </value>
        public virtual bool PreRelease
        {
            get
            {
                // Returns false without touching the cached field until the session is ready.
                // After that the DVD config value wins on every read, so the setter only has
                // effect while the session is not ready.
                if (MasterSetupSession.Instance.InstallSession == null || !MasterSetupSession.Instance.InstallSession.Ready)
                {
                    return false;
                }

                _preRelease = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.IsPreRelease;
                return _preRelease;
            }

            set => _preRelease = value;
        }

        /// <summary>
        ///   Gets or sets a value indicating whether this installation is a Setup update.
        /// </summary>
        /// <value>
        ///   The state.
        /// </value>
        public virtual bool UpdateSetup => MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.UpdateSetup;

        public List<DsEulaConfiguration> EulaConfigurationsToShow
        {
            get
            {
                return FilterRequiredEulas();
            }
        }
        public List<DsEulaConfiguration> FilterRequiredEulas()
        {
            List<string> requiredEulas = new List<string>();
            // Licences are collected only in Install and Modify. In every other mode the result is
            // empty, even if licences are configured.
            if (RunMode == InstallStateEnum.Install || RunMode == InstallStateEnum.Modify) {
                foreach (DsProductSet ps in ProductSets) {
                    if (ps.Eulas != null && ps.Eulas.Count > 0) {
                        foreach (DsProductSetInstance DsProdSetInstance in ps.DsProductSetInstances) {
                            // An instance needs the licence when it will be installed, or when it
                            // is managed and was not already kept. A Manage instance whose default
                            // state is Keep adds nothing.
                            if(DsProdSetInstance.UiActionState == InstallationActionStateEnum.Install ||
                                   (DsProdSetInstance.UiActionState == InstallationActionStateEnum.Manage &&
                                    DsProdSetInstance.UiActionDefaultState != InstallationActionStateEnum.Keep)) {
                                requiredEulas.AddRange(ps.Eulas);
                            }
                        }
                    }
                }
            }
            // Several instances or sets can name the same licence, so names are de-duplicated
            // before matching.
            List<string> eulaList = requiredEulas.Distinct().ToList<string>();
            List<DsEulaConfiguration> eulasToShow = new List<DsEulaConfiguration>();
            // The result follows the order of the DVD licence configuration, not the order of
            // selection, and names with no configuration entry are dropped.
            foreach(DsEulaConfiguration e in this.DsEulaConfigurationsDvdConfig) {
                if (eulaList.Contains(e.UniqueEulaName)) {
                    eulasToShow.Add(e);
                }
            }

            return eulasToShow;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to run the session manager.
        /// </summary>
        /// <value>
        /// <c>true</c> if configuration says to run the session manager; otherwise, <c>false</c> .
        /// </value>
        public virtual bool RunSessionManagerDefault
        {
            get
            {
                // Same pattern as PreRelease: false before the session is ready, then always the
                // DVD config value, overwriting whatever the setter stored.
                if (MasterSetupSession.Instance.InstallSession == null ||
                       !MasterSetupSession.Instance.InstallSession.Ready)
                {
                    return false;
                }

                _runSessionManagerDefault = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.RunSessionManagerDefault;
                return _runSessionManagerDefault;
            }

            set => _runSessionManagerDefault = value;
        }

        /// <summary>
        ///   Gets a summary of the installation sequence for the user.
        /// </summary>
        /// <value>
        ///   MasterSetup summary.
        /// </value>
        public string Summary => GetSummary();

        public virtual List<string> SetupsToBeActivated => GetInstallationSetsToBeActivated();


        /// <summary>
        ///   Occurs when [installation finished].
        /// </summary>
        public event EventHandler<ValueEventArgs> InstallationFinished;

        /// <summary>
        ///   Raises the torneTec Setup installation finished event.
        /// </summary>
        public void RaiseInstallationFinished(FinishStateEnum installationState)
        {
            var handler = InstallationFinished;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, new ValueEventArgs(installationState));
            }
            else
            {
                DsUiDispatcher.Invoke(
                    () =>
                    {
                        handler?.Invoke(
                            this,
                            new ValueEventArgs(installationState));
                    });
            }
        }

        /// <summary>
        ///   Occurs when [installation step description changed].
        /// </summary>
        public event EventHandler<ValueEventArgs> InstallationStepDescriptionChanged;

        /// <summary>
        ///   Raises the torneTec Setup installation description changed event.
        /// </summary>
        public void RaiseInstallationStepDescriptionChanged(string installationStepDescription)
        {
            var handler = InstallationStepDescriptionChanged;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, new ValueEventArgs(installationStepDescription));
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(
                                                      this,
                                                      new ValueEventArgs(installationStepDescription)));
            }
        }

        /// <summary>
        ///   Occurs when [installation wait for shutdown].
        /// </summary>
        public event EventHandler InstallationWaitForShutdown;

        /// <summary>
        ///   Raises the torneTec Setup installation wait for shutdown event.
        /// </summary>
        public void RaiseInstallationWaitForShutdown()
        {
            var handler = InstallationWaitForShutdown;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>
        ///   Occurs when [content changed].
        /// </summary>
        public event EventHandler ContentChanged;

        /// <summary>
        ///   Raises the torneTec Setup content changed event.
        /// </summary>
        public void RaiseContentChanged()
        {
            var handler = ContentChanged;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.HasApplication)
            {
                if (DsUiDispatcher.NoApplicationOrOnItsThread)
                {
                    handler?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
                }
            }
        }

        /// <summary>
        /// Occurs when [session loaded].
        /// </summary>
        public event EventHandler SessionLoaded;

        /// <summary>
        /// Raises the torneTec Setup session loaded event.
        /// </summary>
        public void RaiseSessionLoaded()
        {
            var handler = SessionLoaded;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>
        /// Occurs when [session loaded cancelled].
        /// </summary>
        public event EventHandler SessionLoadedCancelled;

        /// <summary>
        /// Raises the torneTec Setup session loaded cancelled event.
        /// </summary>
        public void RaiseSessionLoadedCancelled()
        {
            var handler = SessionLoadedCancelled;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            StartUpCancled = true;
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>
        /// Occurs when [command line parsed success].
        /// </summary>
        public event EventHandler CommandLineParsedSuccess;

        /// <summary>
        /// Raises the torneTec Setup command line parsed success event.
        /// </summary>
        public void RaiseCommandLineParsedSuccess()
        {
            var handler = CommandLineParsedSuccess;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>
        /// Occurs when [disable abort].
        /// </summary>
        public event EventHandler<ValueEventArgs> DisableAbort;

        /// <summary>
        /// Raises the torneTec Setup disable abort event.
        /// </summary>
        public void RaiseDisableAbort(bool disable)
        {
            var handler = DisableAbort;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, new ValueEventArgs(disable));
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, new ValueEventArgs(disable)));
            }
        }

        /// <summary>
        /// Occurs when [user wants reboot].
        /// </summary>
        public event EventHandler UserWantsReboot;

        private void RaiseInstallationUserWantsReboot()
        {
            var handler = UserWantsReboot;

            // test if in test case, but ensure that UI is not accessed from outside the UI and cause crash
            if (DsUiDispatcher.NoApplicationOrOnItsThread)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DsUiDispatcher.Invoke(() => handler?.Invoke(this, EventArgs.Empty));
            }

            // Set after the handlers have run, so handlers still see the previous value.
            RebootSystemOnAppExit = true;
        }

        /// <summary>
        ///   Gets the torneTec Setup navigation elements and configuration.
        /// </summary>
        public List<DialogNavigationElement> NavigationConfiguration => GenerateNavigationConfiguration();

        /// <summary>
        ///   Generates the navigation configuration.
        /// </summary>
        /// <returns>
        ///   Returns list of navigation elements.
        /// </returns>
        private List<DialogNavigationElement> GenerateNavigationConfiguration()
        {
            var navigationConfiguration = new List<DialogNavigationElement>();

            try
            {
                // The licence placeholder is added only in Install or Modify, and only when the
                // DVD config defines at least one licence. Otherwise the sequence runs straight
                // from Products to Summary.
                string variableSequence = string.Empty;
                if (RunMode == InstallStateEnum.Install || RunMode == InstallStateEnum.Modify)
                {
                    // if eulas are installed in addition, show CUSTOM_EULA_SEQUENCE, after show eulas
                    if (DsEulaConfigurationsDvdConfig.Count > 0)
                    {
                        variableSequence = "CUSTOM_EULA_SEQUENCE;";
                    }
                }

                // Rebuilt from scratch on each call, so pages from a previous mode do not linger.
                // In FirstStart it stays empty and the result is an empty list.
                DialogSequenceTitle = new Dictionary<string, string>();
                if (RunMode != InstallStateEnum.FirstStart)
                {
                    string navigationSequence = string.Empty;

                    switch (RunMode)
                    {
                        case InstallStateEnum.Install:
                            // Page names separated by ';'. Each name maps to
                            // \Content\Release\<name>.xaml below. For example, "Path" becomes
                            // \Content\Release\Path.xaml.
                            navigationSequence = "Welcome;Eula;Information;Path;Products;" + variableSequence + "Summary;Install;Finish";
                            break;
                        case InstallStateEnum.Modify:
                            navigationSequence = "Welcome;Products;" + variableSequence + "Summary;Install;Finish";
                            break;
                        case InstallStateEnum.Repair:
                            navigationSequence = "Welcome;Products;Summary;Install;Finish";
                            break;
                        case InstallStateEnum.Uninstall:
                            navigationSequence = "Welcome;Summary;Uninstall;Finish";
                            break;
                        case InstallStateEnum.Backup:
                            navigationSequence = "Welcome;Summary;Install;Finish";
                            break;
                        case InstallStateEnum.Restore:
                            navigationSequence = "Welcome;Summary;Install;Finish";
                            break;
                        // Unknown leaves the sequence empty, which leads to the Error404 page
                        // below.
                        case InstallStateEnum.Unknown:
                            break;
                        case InstallStateEnum.FirstStart:
                            break;
                    }

                    if (!string.IsNullOrEmpty(navigationSequence))
                    {
                        foreach (var item in navigationSequence.Split(';'))
                        {
                            // Skips empty pieces, such as the one produced by a trailing ';'.
                            if (!string.IsNullOrEmpty(item.Trim()))
                            {
                                switch (item)
                                {
                                    case "Welcome":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Welcome;
                                        break;
                                    case "Eula":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Eula;
                                        break;
                                    case "Information":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Information;
                                        break;
                                    case "Path":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Path;
                                        break;
                                    case "Products":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = SelectionPageTitle;
                                        break;
                                    case "CUSTOM_EULA_SEQUENCE":
                                        // The key is a marker, not a page path. The loop below
                                        // replaces it with one page per licence that needs to be
                                        // shown.
                                        DialogSequenceTitle["CUSTOM_EULA_SEQUENCE"] = "CUSTOM_EULA_SEQUENCE";
                                        break;
                                    case "Summary":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Summary;
                                        break;
                                    case "Install":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Install;
                                        // The Install page title defaults to install, then is
                                        // replaced for Modify and Repair. Backup and Restore keep
                                        // the install title.
                                        switch (RunMode)
                                        {
                                            case InstallStateEnum.Modify:
                                                DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Modify;
                                                break;
                                            case InstallStateEnum.Repair:
                                                DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Repair;
                                                break;
                                            case InstallStateEnum.Unknown:
                                                break;
                                        }

                                        break;
                                    case "Uninstall":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Uninstall;
                                        break;
                                    case "Finish":
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = Resources.NavigationConfiguration_Finish;
                                        break;
                                    default:
                                        // An unmapped page name still gets an entry, titled "404"
                                        // plus the name, so the sequence length stays the same.
                                        DialogSequenceTitle[@"\Content\Release\" + item + ".xaml"] = "404" + item;
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        DialogSequenceTitle[@"\Content\Error404.xaml"] = "Error";
                        navigationConfiguration.Add(
                            new DialogNavigationElement(navigationConfiguration)
                            {
                                Checked = Visibility.Hidden, // selection page shouldn't be visible in navigation window, only button should be shown...
                                Name = "Error",
                                Path = @"\Content\Error404.xaml"
                            });
                    }
                }

                // Navigation follows the enumeration order of DialogSequenceTitle, which is filled
                // in sequence order above.
                foreach (var item in DialogSequenceTitle)
                {
                    if (item.Key.Equals("CUSTOM_EULA_SEQUENCE"))
                    {
                        // Each licence gets its own navigation element on the same Eula2 page. The
                        // part after '#' carries the dialog title so the page can tell the
                        // licences apart. If no licence needs showing, the placeholder produces no
                        // page.
                        foreach (DsEulaConfiguration eulaEntry in EulaConfigurationsToShow)
                        {
                            navigationConfiguration.Add(
                                new DialogNavigationElement(navigationConfiguration)
                                {
                                    Checked = Visibility.Hidden, // selection page shouldn't be visible in navigation window, only button should be shown...
                                    Name = eulaEntry.NavigationName,
                                    Path = @"\Content\Release\Eula2.xaml" + "#" + eulaEntry.DlgTitle
                                });
                        }
                    }
                    else
                    {
                        navigationConfiguration.Add(
                            new DialogNavigationElement(navigationConfiguration)
                            {
                                Checked = Visibility.Hidden, // selection page shouldn't be visible in navigation window, only button should be shown...
                                Name = item.Value,
                                Path = item.Key
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage("Could not create navigation configuration. Reason\n:" + ex.Message);
                // Any failure discards the partial list and returns only the error page, so the
                // navigation is never left half built.
                navigationConfiguration = new List<DialogNavigationElement>();
                // Adds to the dictionary already filled above, so the titles can hold more entries
                // than the navigation list returned.
                DialogSequenceTitle[@"\Content\Error404.xaml"] = "Error";
                navigationConfiguration.Add(
                       new DialogNavigationElement(navigationConfiguration)
                       {
                           Checked = Visibility.Hidden, // selection page shouldn't be visible in navigation window, only button should be shown...
                           Name = "Error",
                           Path = @"\Content\Error404.xaml"
                       });
            }

            return navigationConfiguration;
        }

        /// <summary>
        ///   Gets the label of the release in the title bar.
        /// </summary>
        /// <value>
        ///   The current release title in title bar.
        /// </value>
        public virtual string ReleaseLabel
        {
            get
            {
                try
                {
                    // Cached once read. Until the session exists an empty string is returned and
                    // nothing is cached, so a later read can still pick up the real value.
                    if (_releaseLabel == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        // May cache null if the config value is null, in which case the lookup
                        // repeats on the next read.
                        _releaseLabel = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName;
                    }

                    return _releaseLabel;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        ///   Gets the name of the release mapping that contains information about download location and price list.
        /// </summary>
        /// <value>
        ///   The release mapping name.
        /// </value>
        public virtual string ReleaseMappingName
        {
            get
            {
                try
                {
                    if (_releaseMappingName == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        _releaseMappingName = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdReleaseName;
                    }

                    return _releaseMappingName;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the title of selection page..
        /// </summary>
        /// <value>
        /// The selection page title.
        /// </value>
        public virtual string SelectionPageTitle
        {
            get
            {
                try
                {
                    if (selectionPageTitle == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        selectionPageTitle = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.TitleSelectionPage;
                    }

                    return selectionPageTitle;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the name of the item (singular) in lists of selection.
        /// </summary>
        /// <value>
        /// The name of the item (singular) in lists of selection.
        /// </value>
        public virtual string ItemNameSingular
        {
            get
            {
                try
                {
                    if (itemNameSingular == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        itemNameSingular = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNameSingular;
                    }

                    return itemNameSingular;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the name of the item (plural) in lists of selection.
        /// </summary>
        /// <value>
        /// The name of the item (plural) in lists of selection.
        /// </value>
        public virtual string ItemNamePlural
        {
            get
            {
                try
                {
                    if (itemNamePlural == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        itemNamePlural = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.ItemNamePlural;
                    }

                    return itemNamePlural;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        ///   Gets the DVD identifier.
        /// </summary>
        /// <value>
        ///   The DVD identifier.
        /// </value>
        public virtual string DvdId
        {
            get
            {
                try
                {
                    if (_dvdId == null)
                    {
                        if (MasterSetupSession.Instance.InstallSession == null)
                        {
                            return string.Empty;
                        }

                        _dvdId = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId;
                    }

                    return _dvdId;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        ///   Gets the backup folders.
        /// </summary>
        /// <value>
        ///   The backup folders.
        /// </value>
        public List<string> BackupFolders
        {
            get
            {
                try
                {
                    // An empty list is returned only when both the DVD id is uncached and no
                    // session exists. Otherwise the session's list is returned as is.
                    if (_dvdId == null && MasterSetupSession.Instance.InstallSession == null)
                    {
                        return new List<string>();
                    }

                    return MasterSetupSession.Instance.BackupFolders;
                }
                catch (Exception)
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        ///   Gets the release URL.
        /// </summary>
        /// <value>
        ///   The release URL.
        /// </value>
        public virtual string ReleaseUrl
        {
            get
            {
                try
                {
                    if (_releaseUrl == null)
                    {
                        // Unlike the labels above, this one also waits for the session to be Ready
                        // before caching.
                        if (MasterSetupSession.Instance.InstallSession == null ||
                            !MasterSetupSession.Instance.InstallSession.Ready)
                        {
                            return string.Empty;
                        }

                        _releaseUrl = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdReleaseUrl;
                    }

                    return _releaseUrl;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        ///   Gets or sets the global installation path.
        /// </summary>
        /// <value>
        ///   The installation path.
        /// </value>
        [Required]
        [IsValidGlobalInstallPath]
        public virtual string GlobalInstallationPath
        {
            get
            {
                if (_globalInstallationPath == null)
                {
                    // Seeded from the x64 target directory on first read. The setter only changes
                    // the local copy; SaveInstallPathToCore writes it back to the session.
                    _globalInstallationPath = MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64;
                }

                return _globalInstallationPath;
            }

            set => _globalInstallationPath = value;
        }

        /// <summary>
        ///   Gets the installation path comment.
        /// </summary>
        /// <value>
        ///   The installation path comment.
        /// </value>
        public string InstallationPathComment => Resources.InstallationPathComment;

        public string ReleaseReferencePathComment =>
            string.Format(Resources.ReferencedReleasesComment, ItemNamePlural.ToLower(), ItemNameSingular.ToLower());

        /// <summary>
        ///   Gets a collection of product sets which are displayed in dialog.
        /// </summary>
        /// <value>
        ///   The product sets.
        /// </value>
        [IsValidActionRequired]
        public virtual IEnumerable<DsProductSet> ProductSets => GetProductSets();

        /// <summary>
        ///   Gets a list of all referenced releases.
        /// </summary>
        /// <value>
        ///   Returns a list of all referenced releases.
        /// </value>
        public virtual List<string> ReferencedReleases
        {
            get
            {
                // Reads the cached field directly, so GetProductSets must have run first. Only
                // instances whose action is Install, Uninstall, Manage or Repair count. The names
                // are de-duplicated and sorted ordinally by the default string comparer.
                var retVal = _productSets.SelectMany(ee =>
                            ee.DsProductSetInstances.Where(ff =>
                                ff.UiActionState == InstallationActionStateEnum.Install || ff.UiActionState == InstallationActionStateEnum.Uninstall ||
                                ff.UiActionState == InstallationActionStateEnum.Manage ||
                                ff.UiActionState == InstallationActionStateEnum.Repair)).SelectMany(ee =>
                            ee.Products).SelectMany(ee =>
                            ee.ReferencedReleases).Distinct().ToList();
                retVal.Sort();
                return retVal;
            }
        }

        /// <summary>
        ///   Gets the image path of the configuration.
        /// </summary>
        /// <value>
        ///   The configuration image path.
        /// </value>
        public virtual Uri ConfigurationImagePath
        {
            get
            {
                try
                {
                    if (_configurationImagePath == null)
                    {
                        // A missing app setting gives null, Uri throws, and the catch turns that
                        // into a null result. Nothing is cached in that case, so the lookup
                        // repeats.
                        _configurationImagePath =
                            new Uri(ConfigurationManager.AppSettings["ConfigurationImagePath"], UriKind.Relative);
                    }

                    return _configurationImagePath;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the help image path.
        /// </summary>
        /// <value>
        ///   The help image path.
        /// </value>
        public Uri HelpImagePath
        {
            get
            {
                try
                {
                    if (_helpImagePath == null)
                    {
                        _helpImagePath = new Uri(
                            ConfigurationManager.AppSettings["HelpImagePath"],
                            UriKind.Relative);
                    }

                    return _helpImagePath;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the help PDF path.
        /// </summary>
        /// <value>
        ///   The help PDF path.
        /// </value>
        public virtual Uri HelpPdfPath
        {
            get
            {
                try
                {
                    if (_helpPdfPath == null)
                    {
                        _helpPdfPath = new Uri(ConfigurationManager.AppSettings["HelpPdfPath"], UriKind.Relative);
                    }

                    return _helpPdfPath;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the support request URL.
        /// </summary>
        /// <value>
        ///   The support request URL.
        /// </value>
        public string SupportRequestUrl
        {
            get
            {
                try
                {
                    if (_supportRequestUrl == null)
                    {
                        // A missing key leaves the field null, so the configuration is read again
                        // on every access.
                        _supportRequestUrl = ConfigurationManager.AppSettings["SupportRequestUrl"];
                    }

                    return _supportRequestUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the product support center URL.
        /// </summary>
        /// <value>
        ///   The product support center URL.
        /// </value>
        public string ProductSupportCenterUrl
        {
            get
            {
                try
                {
                    if (_productSupportCenterUrl == null)
                    {
                        _productSupportCenterUrl = ConfigurationManager.AppSettings["ProductSupportCenterUrl"];
                    }

                    return _productSupportCenterUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the knowledge base URL.
        /// </summary>
        /// <value>
        ///   The knowledge base URL.
        /// </value>
        public string KnowledgeBaseUrl
        {
            get
            {
                try
                {
                    if (_knowledgeBaseUrl == null)
                    {
                        _knowledgeBaseUrl = ConfigurationManager.AppSettings["KnowledgeBaseUrl"];
                    }

                    return _knowledgeBaseUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the updates patches URL.
        /// </summary>
        /// <value>
        ///   The updates patches URL.
        /// </value>
        public string UpdatesPatchesUrl
        {
            get
            {
                try
                {
                    if (_updatesPatchesUrl == null)
                    {
                        _updatesPatchesUrl = ConfigurationManager.AppSettings["UpdatesPatchesUrl"];
                    }

                    return _updatesPatchesUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the version compatibility information URL.
        /// </summary>
        /// <value>
        ///   The version compatibility information URL.
        /// </value>
        public string VersionCompatibilityInformationUrl
        {
            get
            {
                try
                {
                    if (_versionCompatibilityInformationUrl == null)
                    {
                        _versionCompatibilityInformationUrl = ConfigurationManager.AppSettings["VersionCompatibilityInformationUrl"];
                    }

                    return _versionCompatibilityInformationUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the training URL.
        /// </summary>
        /// <value>
        ///   The training URL.
        /// </value>
        public string TrainingUrl
        {
            get
            {
                try
                {
                    if (_trainingUrl == null)
                    {
                        _trainingUrl = ConfigurationManager.AppSettings["TrainingUrl"];
                    }

                    return _trainingUrl;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///   Gets the something installable product identifier.
        /// </summary>
        /// <value>
        ///   The something installable product identifier.
        /// </value>
        public List<string> InstanceableProductSets =>
            _instanceableProductSets ?? (_instanceableProductSets = ProductSets
                .Where(e => e.MultiInstance != null && e.MultiInstance.Value).Select(e => e.UiName).ToList());

        /// <summary>
        /// Gets the eula configurations from current DVD content.
        /// </summary>
        /// <value>
        /// The dс eula configurations dvd configuration.
        /// </value>
        public List<DsEulaConfiguration> DsEulaConfigurationsDvdConfig =>
            MasterSetupSession.Instance?.InstallSession?.DsReleaseDvd.DsReleaseDvDConfig.DsEulaConfigurations ?? new List<DsEulaConfiguration>();

        /// <summary>
        ///   Gets a list of product sets.
        /// </summary>
        /// <returns>
        ///   Returns list of product sets.
        /// </returns>
        private IEnumerable<DsProductSet> GetProductSets()
        {
            // The list is static and built once per process from the DVD definitions. Every later
            // call, and every instance, shares the same UI copies.
            if (_productSets == null)
            {
                _productSets = new List<DsProductSet>();
                var aborted = MasterSetupSession.Instance.GetAbortedFlag() > 0;
                foreach (var productSet in MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
                {
                    // Each definition is cloned with flags for repair mode, a loaded answer file,
                    // and a previously aborted run, so the UI edits copies while the session keeps
                    // the originals.
                    var add = productSet.Clone(
                        RunMode == InstallStateEnum.Repair,
                        !string.IsNullOrEmpty(MsCmdLineStates.LoadFileName),
                        aborted);
                    add.DsProductSetInstances.ForEach(i => i.Inaktiv = i.DsProductFeatures.Any(f => MssInstallSession.DsReleaseDvd.DsProductSetupsOnDvd.TryGetValue(f.MainProductCode, out var product) && product.IsInactiveInstallation));
                    _productSets.Add(add);
                }

                // Sorted with the set's own comparison. Code that pairs these sets with the
                // session definitions matches them by name, not by position.
                _productSets.Sort();

                // A fresh install has nothing to keep, so every instance left at Keep after
                // cloning is switched to Install.
                if (RunMode == InstallStateEnum.Install)
                {
                    foreach (var item in _productSets.SelectMany(s => s.DsProductSetInstances.Where(i =>
                            i.UiActionState ==
                            InstallationActionStateEnum.Keep)))
                    {
                        item.UiActionState = InstallationActionStateEnum.Install;
                    }
                }
            }

            return _productSets;
        }

        /// <summary>
        ///   Gets all product sets which have an dependency to <c>shortname</c>
        /// </summary>
        /// <param name="shortName">Name of the dependency</param>
        /// <returns>
        ///   List of product sets, or else empty list
        /// </returns>
        public IEnumerable<DsProductSetInstance> GetProductSetDependency(string shortName)
        {
            var retVal = new List<DsProductSetInstance>();
            var ps = ProductSets.FirstOrDefault(e => e.UniqueProductSetName == shortName);
            if (ps != null)
            {
                // Returns the instances of the sets that the named set depends on, not the sets
                // that depend on it. An unknown name gives an empty list.
                var depPs = ProductSets.Where(e => ps.ProductSetDependencies.Contains(e.UniqueProductSetName));
                retVal.AddRange(depPs.SelectMany(e => e.DsProductSetInstances));
            }

            return retVal;
        }

        public bool HasProductSetDependency(string shortName, out DsProductSet parentDetails)
        {
            foreach (var item in ProductSets)
            {
                if (item.UniqueProductSetName == shortName)
                {
                    // Stops at the first dependency that exists among the product sets. Later
                    // dependencies are not reported, and missing ones are skipped.
                    foreach (var strDependency in item.ProductSetDependencies)
                    {
                        var parent = ProductSets.FirstOrDefault(e => e.UniqueProductSetName == strDependency);
                        if (parent != null)
                        {
                            parentDetails = parent;
                            return true;
                        }
                    }
                }
            }

            parentDetails = null;
            return false;
        }

        public bool HasProductSetDependencyInstall(string name)
        {
            foreach (var item in ProductSets)
            {
                // True when any set with at least one instance marked Install lists the given name
                // among its dependencies.
                if (item.DsProductSetInstances.Any(e => e.UiActionState == InstallationActionStateEnum.Install) &&
                    item.ProductSetDependencies.Contains(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///   Gets the product set instance details by ui ident.
        /// </summary>
        /// <param name="uiIdent">The ui ident.</param>
        /// <returns>
        ///   Returns the product set instance or <c>null</c> if no item found
        /// </returns>
        public DsProductSetInstance GetProductSetInstanceDetailsByUiIdent(string uiIdent)
        {
            foreach (var item in ProductSets)
            {
                // The match is substring based: the first instance whose UiIdent occurs anywhere
                // inside the given string wins, in product set order. If an instance's UiIdent is
                // empty, it matches any input.
                var instance = item.DsProductSetInstances.FirstOrDefault(e => uiIdent.Contains(e.UiIdent));
                if (instance != null)
                {
                    return instance;
                }
            }

            return null;
        }

        /// <summary>
        ///   Gets the product set details search result.
        /// </summary>
        /// <param name="search">
        ///   The search.
        /// </param>
        /// <returns>
        ///   Returns a list of product sets
        /// </returns>
        public DsProductSetCollection GetProductSetDetailsSearchResult(string search)
        {
            var retVal = new List<DsProductSet>();
            // An empty or null search returns an empty collection, not every set.
            if (!string.IsNullOrEmpty(search))
            {
                foreach (var item in ProductSets)
                {
                    if (item.HasSearchTerm(search))
                    {
                        if (RunMode == InstallStateEnum.Repair)
                        {
                            // In repair mode, sets whose instances all have a default state other
                            // than Keep are left out of the results.
                            if (item.DsProductSetInstances.All(e => e.UiActionDefaultState != InstallationActionStateEnum.Keep))
                            {
                                continue;
                            }
                        }

                        retVal.Add(item);
                    }
                }
            }

            return new DsProductSetCollection(retVal);
        }

        #region Gui

        /// <summary>
        ///   Gets the summary.
        /// </summary>
        /// <returns>
        ///   returns summary string
        /// </returns>
        private string GetSummary()
        {
            // Reset on every build. It is set again below only when a reference section is shown
            // while no referenced releases exist.
            ShowEmptyReferenceHint = false;
            string sum = string.Empty;
            string Add = string.Empty;
            string Add_auto = string.Empty;
            string Add_auto_ref = string.Empty;
            string Manage = string.Empty;
            string Remove = string.Empty;
            string Remove_auto = string.Empty;
            string Replace = string.Empty;
            string Rights = string.Empty;
            string Rights_ref = string.Empty;
            bool configonlyInstallationAlreadyListesOnSummary = false;
            // When updating over an older installed version in Install mode, entries that would
            // raise a reference count are listed with the installs instead of in their own
            // section.
            if (RunMode == InstallStateEnum.Install &&
                UpdateSetup && !string.IsNullOrEmpty(FindOlderGrVersion()))
            {
                configonlyInstallationAlreadyListesOnSummary = true;
            }

            foreach (var item in ProductSets)
            {
                if (RunMode != InstallStateEnum.Uninstall)
                {
                    Add += item.GetSummary(InstallationActionStateEnum.Install, ReferencedReleases);
                    // In configuration-only installs, kept instances are also listed as installs,
                    // because their configuration is rewritten.
                    if (RunMode == InstallStateEnum.Install && MsCmdLineStates.Configonly)
                    {
                        Add += item.GetSummary(InstallationActionStateEnum.Keep, ReferencedReleases);
                    }

                    Add_auto += item.GetSummary(InstallationActionStateEnum.Manage, ReferencedReleases);
                    if (!configonlyInstallationAlreadyListesOnSummary)
                    {
                        Add_auto_ref += item.GetSummary(InstallationActionStateEnum.Install, ReferencedReleases, true);
                        if (RunMode == InstallStateEnum.Install && MsCmdLineStates.Configonly)
                        {
                            Add_auto_ref += item.GetSummary(InstallationActionStateEnum.Keep, ReferencedReleases, true);
                        }
                    }
                    else
                    {
                        Add += item.GetSummary(InstallationActionStateEnum.Install, ReferencedReleases, true);
                        if (RunMode == InstallStateEnum.Install && MsCmdLineStates.Configonly)
                        {
                            Add += item.GetSummary(InstallationActionStateEnum.Keep, ReferencedReleases, true);
                        }
                    }

                    Add_auto_ref += item.GetSummary(InstallationActionStateEnum.Manage, ReferencedReleases, true);
                    Remove += item.GetSummary(InstallationActionStateEnum.Uninstall, ReferencedReleases);
                    Rights_ref += item.GetSummary(InstallationActionStateEnum.Uninstall, ReferencedReleases, true);

                    // With several sets, not-installable entries go under Ignore and repairs under
                    // Repair. After an aborted run they are listed under Repair instead. A single
                    // set lists them inline, for Install or Repair mode only.
                    if (ProductSets.Count() > 1)
                    {
                        if (MasterSetupSession.Instance.GetAbortedFlag() < 1)
                        {
                            Replace += item.GetSummary(InstallationActionStateEnum.NotInstallable, ReferencedReleases);
                            Manage += item.GetSummary(InstallationActionStateEnum.Repair, ReferencedReleases);
                        }
                        else
                        {
                            Manage += item.GetSummary(InstallationActionStateEnum.NotInstallable, ReferencedReleases);
                        }
                    }
                    else if (RunMode == InstallStateEnum.Install)
                    {
                        Add += item.GetSummary(
                            InstallationActionStateEnum.NotInstallable,
                            ReferencedReleases,
                            false,
                            true);
                    }
                    else if (RunMode == InstallStateEnum.Repair)
                    {
                        Manage += item.GetSummary(
                            InstallationActionStateEnum.NotInstallable,
                            ReferencedReleases,
                            false,
                            true);
                        Manage += item.GetSummary(InstallationActionStateEnum.Repair, ReferencedReleases);
                    }
                }
                else
                {
                    // Uninstall lists kept and uninstalled instances together under the remove
                    // headline, plus their reference decreases.
                    Rights += item.GetSummary(InstallationActionStateEnum.Keep, ReferencedReleases);
                    Rights_ref += item.GetSummary(InstallationActionStateEnum.Keep, ReferencedReleases, true);
                    Rights += item.GetSummary(InstallationActionStateEnum.Uninstall, ReferencedReleases);
                    Rights_ref += item.GetSummary(InstallationActionStateEnum.Uninstall, ReferencedReleases, true);
                }
            }

            // only add text for different removement if in uninstall (uninstall all states of torneTec Setup within backup)
            if (RunMode == InstallStateEnum.Uninstall)
            {
                // Orphan installations are listed only in uninstall mode. IngoredOrpahGuids,
                // filled by UnselectAll, tells each set which guids to leave out.
                Remove_auto = GetAllOrphanSetups();
            }

            if (!string.IsNullOrEmpty(Remove_auto))
            {
                // The "[b]" prefix marks each headline for bold display. Sections are appended in
                // a fixed order, and empty ones are left out.
                sum = sum + "[b]" +
                      string.Format(
                          "Installations to Remove because not required by any {0}\n{1}\n\n",
                          ItemNameSingular,
                          Remove_auto);
            }

            if (!string.IsNullOrEmpty(Add))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_to_install,
                          ItemNamePlural) + "\n" + Add + "\n\n";
            }

            if (!string.IsNullOrEmpty(Add_auto))
            {
                sum = sum + "[b]" +
                      Resources.summary_headline_dependent_installation +
                      "\n" + Add_auto + "\n\n";
            }

            if (!string.IsNullOrEmpty(Add_auto_ref))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_the_reference_increased,
                          ItemNamePlural) + "\n" + Add_auto_ref + "\n\n";
                if (ReferencedReleases.Count == 0)
                {
                    ShowEmptyReferenceHint = true;
                }
            }

            if (!string.IsNullOrEmpty(Remove))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_to_remove,
                          ItemNamePlural) + "\n" + Remove + "\n\n";
            }

            if (!string.IsNullOrEmpty(Replace))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_to_ignore,
                          ItemNamePlural) + "\n" + Replace + "\n\n";
            }

            if (!string.IsNullOrEmpty(Manage))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_to_repair,
                          ItemNamePlural) + "\n" + Manage + "\n\n";
            }

            if (!string.IsNullOrEmpty(Rights))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_to_remove,
                          ItemNamePlural) + "\n" + Rights + "\n\n";
            }

            if (!string.IsNullOrEmpty(Rights_ref))
            {
                sum = sum + "[b]" + string.Format(
                          Resources.summary_headline_product_sets_the_reference_decreased,
                          ItemNamePlural) + "\n" + Rights_ref + "\n\n";
                if (ReferencedReleases.Count == 0)
                {
                    ShowEmptyReferenceHint = true;
                }
            }

            // diskspace need to be rechecked? currently the disabled ui elements will be shown in the summary
            if (RunMode != InstallStateEnum.Repair && RunMode != InstallStateEnum.Uninstall)
            {
                sum = sum + "[b]" + Resources.headline_space_on_drive + "\n";
                var diskspace = GetDiskSpace().Where(e => e.IsRequired);
                foreach (var item in diskspace)
                {
                    sum = sum + item.Volume + "\t" + item.Required + "\t(" + item.Available + " " +
                          Resources.summary_space_on_drive + ")\n";
                }
            }

            // ContentChanged is raised only when the text actually changes. Bindings that read
            // Summary again on that event therefore do not loop.
            if (sum != _summary)
            {
                _summary = sum;
                RaiseContentChanged();
            }

            return _summary;
        }

        private string GetAllOrphanSetups()
        {
            var orphanInstallPaths = new List<string>();
            foreach (var item in ProductSets)
            {
                // Each set returns a string, and identical strings, including empty ones, collapse
                // into a single entry before joining.
                orphanInstallPaths.Add(item.GetOrphanInstallPathes(IngoredOrpahGuids));
            }

            orphanInstallPaths = orphanInstallPaths.Distinct().ToList();
            return string.Join("\n", orphanInstallPaths.ToArray());
        }

        /// <summary>
        /// Gets the installation sets to be activated.
        /// </summary>
        /// <returns>
        /// Returns the display names of all installations to be activated
        /// </returns>
        private List<string> GetInstallationSetsToBeActivated()
        {
            var valOut = new List<string>();

            if (MssInstallSession.DsReleaseDvd.DsProductSetupsOnDvd == null)
            {
                return valOut;
            }

            var inActiveOnDvd = new Dictionary<Guid, DsProduct>();
            var guidsOut = new Dictionary<Guid, DsProductFeature>();

            foreach (var item in MssInstallSession.DsReleaseDvd.DsProductSetupsOnDvd)
            {
                // Collects the DVD setups marked as inactive installations, keyed by product code.
                if (item.Value.IsInactiveInstallation)
                {
                    inActiveOnDvd[item.Key] = item.Value;
                }
            }

            foreach (var item in ProductSets)
            {
                foreach (var productSetInstance in item.DsProductSetInstances)
                {
                    if (productSetInstance.UiActionState == InstallationActionStateEnum.Install ||
                        productSetInstance.UiActionState == InstallationActionStateEnum.Manage ||
                        productSetInstance.UiActionState == InstallationActionStateEnum.Repair ||
                        productSetInstance.UiActionState == InstallationActionStateEnum.Uninstall)
                    {
                        foreach (var feature in productSetInstance.DsProductFeatures)
                        {
                            // Product codes of every feature in instances that will be installed,
                            // managed, repaired or uninstalled. Later entries overwrite earlier
                            // ones with the same code.
                            guidsOut[feature.MainProductCode] = feature;
                        }
                    }
                }
            }

            foreach (var item in inActiveOnDvd)
            {
                // A display name is returned only when an inactive DVD setup's code is among those
                // touched codes.
                if (guidsOut.ContainsKey(item.Key))
                {
                    valOut.Add(item.Value.SetupInfoXml.DisplayName);
                }
            }

            return valOut;
        }

        #endregion

        #region Session

        /// <summary>
        ///   Saves the install path to core.
        /// </summary>
        public void SaveInstallPathToCore()
        {
            // The 32-bit branch writes only the x86 directory. Other bit sizes match neither case
            // and write nothing.
            switch (DsTargetSystemInformations.Instance.OsBitSize)
            {
                case 32:
                    MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 =
                        _globalInstallationPath;
                    break;

                case 64:
                    // A path inside the 64-bit Program Files also yields its x86 counterpart. For
                    // example, if ProgramFilesFolderPath64 is C:\Program Files, then C:\Program
                    // Files\App maps to the x86 folder plus \App.
                    if (PathParse.IsPartOfPath(
                            DsTargetSystemInformations.Instance.ProgramFilesFolderPath64,
                            _globalInstallationPath))
                    {
                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = _globalInstallationPath;
                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 =
                            Regex.Replace(
                                _globalInstallationPath,
                                Regex.Escape(DsTargetSystemInformations.Instance.ProgramFilesFolderPath64),
                                DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86,
                                RegexOptions.IgnoreCase);
                    }
                    else if (PathParse.IsPartOfPath(
                                 DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86,
                                 _globalInstallationPath))
                    {
                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 =
                            Regex.Replace(
                                _globalInstallationPath,
                                Regex.Escape(
                                    DsTargetSystemInformations.Instance.ProgramFilesFolderPathX86),
                                DsTargetSystemInformations.Instance.ProgramFilesFolderPath64,
                                RegexOptions.IgnoreCase);
                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 =
                            _globalInstallationPath;
                    }
                    else
                    {
                        // A path outside both Program Files folders is used unchanged for both
                        // architectures.
                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 =
                            _globalInstallationPath;

                        MssInstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86 =
                            _globalInstallationPath;
                    }

                    break;
            }
        }

        /// <summary>
        ///   Saves the data to core.
        /// </summary>
        /// <returns>
        ///   Returns a boolean value to identify the success of the method
        /// </returns>
        public bool SaveDataToCore()
        {
            Logger.Instance.LogTraceMessage("Save Data To Core");

            // valid install path: as the path dialog takes it (environment variables expanded,
            // trimmed), also where it comes from the session or an INI
            GlobalInstallationPath = PathTransform.GetTransformedPath(GlobalInstallationPath);
            if (MsCmdLineStates.Unattended)
            {
                // Unattended input bypasses the path page, so the same checks are repeated here.
                // Each failure logs, records an error and stops before anything is written.
                if (PathTransform.GetIsReparsePoint(GlobalInstallationPath))
                {
                    DsErrorState.IncrementErrorCount();
                    Logger.Instance.LogErrorMessage(
                        "The main installation path (TargetDirectory) in configuration file is invalid: <{0}>",
                        GlobalInstallationPath);
                    return false;
                }

                if (!Validate(GlobalInstallationPath, "GlobalInstallationPath"))
                {
                    DsErrorState.IncrementErrorCount();
                    Logger.Instance.LogErrorMessage("The main installation path (TargetDirectory) in configuration file is invalid: <{0}>", GlobalInstallationPath);
                    return false;
                }

                if (!ReadWriteAccess.CheckWriteAccess(GlobalInstallationPath))
                {
                    var error = "No write access to global installation path: <" + GlobalInstallationPath + ">";
                    Logger.Instance.LogErrorMessage(error);
                    DsErrorState.AddMessage(error);
                    return false;
                }

                if (OtherInstallations.FindDSInstallationInPath(GlobalInstallationPath))
                {
                    var error = "Path is part of another torneTec installation: <" + GlobalInstallationPath + ">";
                    Logger.Instance.LogErrorMessage(error);
                    DsErrorState.AddMessage(error);
                    return false;
                }
            }

            // valid install path and selection of all product sets
            if (Validate())
            {
                // The chosen mode is written to the session before any selection, so the session
                // acts in the mode shown to the user.
                MasterSetupSession.Instance.SessionState = RunMode;

                // only write install directory if its not in configuration only tests
                if (!MsCmdLineStates.Configonly)
                {
                    SaveInstallPathToCore();
                }

                // write global installation path
                if (MsCmdLineStates.Unattended && RunMode != InstallStateEnum.Uninstall)
                {
                    PromoteNewTargetDirToCore(GlobalInstallationPath);
                }

                // write installation data
                foreach (var _set in _productSets)
                {
                    try
                    {

                        // UI sets are matched to session definitions by unique name. Their
                        // instances are then paired by index, so both lists must have the same
                        // count and order.
                        foreach (var coreSet in MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.Where(
                            coreSet => _set.UniqueProductSetName == coreSet.UniqueProductSetName))
                        {
                            for (int i = 0; i < _set.DsProductSetInstances.Count; i++)
                            {
                                if (RunMode == InstallStateEnum.Uninstall)
                                {
                                    // In uninstall mode every instance is forced to Uninstall
                                    // before it is written, whatever was selected in the UI.
                                    _set.DsProductSetInstances[i].UiActionState = InstallationActionStateEnum.Uninstall;
                                }

                                Logger.Instance.LogInfoMessage("--------------------------------");
                                Logger.Instance.LogInfoMessage("Update selection for ProductSet: <{0}>", _set.UniqueProductSetName);
                                coreSet.DsProductSetInstances[i].SetSelectionState(
                                    _set.DsProductSetInstances[i],
                                    MsCmdLineStates.Configonly,
                                    RunMode == InstallStateEnum.Modify,
                                    RunMode == InstallStateEnum.Repair);
                                Logger.Instance.LogInfoMessage("--------------------------------");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogErrorException(e);
                        DsErrorState.IncrementErrorCount();
                        var result = (int)MessageBoxResult.Cancel;
                        // A failure on any set counts as an error. Interactive runs show a
                        // message; unattended runs go straight to shutdown with exit code 2. The
                        // loop still goes on to the next set, and the method still returns true.
                        if (!MsCmdLineStates.Unattended)
                        {
                            if (DsUiDispatcher.HasApplication)
                            {
                                result = (int)DsUiDispatcher
                                .Invoke(() => DsModernDialog.ShowMessage(Resources.DialogConnector_SaveDataToCore_Failed_to_start_installations__See_log_files_for_details_, DsBasicInformation.CurrentLogPath, Resources.Title_Setup, MessageBoxButton.OK));
                            }
                        }
                        else
                        {
                            result = (int)MessageBoxResult.OK;
                        }
                        if (result == (int)MessageBoxResult.OK)
                        {
                            DsUiDispatcher.Shutdown(2);
                        }
                    }
                }

                return true;
            }

            // Interactive runs only warn, because the user can correct the input. Unattended runs
            // count it as an error.
            if (!MsCmdLineStates.Unattended)
            {
                Logger.Instance.LogWarningMessage("Could not validate. Do not write data to entities!");
            }
            else
            {
                Logger.Instance.LogErrorMessage("Could not validate. Abort installation.");
                DsErrorState.IncrementErrorCount();
            }

            return false;
        }

        #endregion

        #region Session-Start

        /// <summary>
        ///   Starts this instance.
        /// </summary>
        public virtual void Start()
        {
            if (!MsCmdLineStates.Unattended)
            {
                Logger.Instance.LogInfoMessage("--- start summary ---");
                Logger.Instance.LogInfoMessage(Environment.NewLine + _summary);
                Logger.Instance.LogInfoMessage("--- end summary ---");
            }

            // Marked as started and abort disabled before the data is saved, so the UI cannot
            // abort during the write.
            InstallationStarted = true;
            RaiseDisableAbort(true);

            // write data to session
            if (SaveDataToCore())
            {
                // do installation when nothing broken
                if (!MsCmdLineStates.Configonly)
                {
                    Obj.RunPostInstall = true;

                    if (MsCmdLineStates.Test)
                    {
                        // Runs on a worker thread. Unattended runs wait for it so the process does
                        // not end first. Interactive runs return at once and learn of progress
                        // through events.
                        var task = Task.Factory.StartNew(() => MasterSetupSession.Instance.TestInstall(RunMode));
                        if (MsCmdLineStates.Unattended)
                        {
                            task.Wait();
                        }
                    }
                    else
                    {
                        var task = Task.Factory.StartNew(() => MasterSetupSession.Instance.DoInstall(RunMode));
                        if (MsCmdLineStates.Unattended)
                        {
                            task.Wait();
                        }
                    }
                }
                else
                {
                    Obj.RunPostInstall = false;
                }
            }
            else
            {
                // A failed save still starts the failure handling on the session. Post-install is
                // turned off.
                var task = Task.Factory.StartNew(() => MasterSetupSession.Instance.DoFailure());
                if (MsCmdLineStates.Unattended)
                {
                    task.Wait();
                }

                Obj.RunPostInstall = false;
            }
        }

        /// <summary>
        /// Ends the setup if abord was pressed.
        /// </summary>
        public virtual void InstallationAbort()
        {
            MasterSetupSession.Instance.AbortInstall();
            InstallationAborted = true;
        }

        /// <summary>
        ///   Promotes the new target dir to core.
        /// </summary>
        /// <param name="path">
        ///   The path.
        /// </param>
        public virtual bool PromoteNewTargetDirToCore(string path)
        {
            // The 8.3 naming state of the target partition is refreshed before the messages are,
            // since the messages depend on the chosen path.
            DsTargetSystemInformations.Instance.UpdateTargetPartition8Dot3NamingEnabled(path);

            // refresh product set message
            bool ret = RefreshProductSetMessages();

            // set global installation path
            SaveInstallPathToCore();
            return ret;
        }

        /// <summary>
        ///   Resets the target dir.
        /// </summary>
        /// <returns>
        ///   Returns boolean
        /// </returns>
        public virtual bool ResetInvalidTargetDir()
        {
            bool invalidPathChanged = false;
            // The checks use the transformed path. Only when all checks pass is the transformed
            // value stored back.
            string globalInstallationPath = PathTransform.GetTransformedPath(GlobalInstallationPath);

            // A reparse point resets the path to the 64-bit Program Files folder. The checks below
            // still test the original transformed value, so one invalid path can log several
            // warnings.
            if (PathTransform.GetIsReparsePoint(globalInstallationPath))
            {
                Logger.Instance.LogWarningMessage("The main installation path (TargetDirectory) in configuration file is invalid: <{0}>", GlobalInstallationPath);
                GlobalInstallationPath = DsTargetSystemInformations.Instance.ProgramFilesFolderPath64;
                Logger.Instance.LogWarningMessage("Value of installation path (TargetDirectory) will be set to default value: <{0}>", GlobalInstallationPath);
                invalidPathChanged = true;
            }

            // Checks run in order: validation, write access, then any other torneTec installation.
            // Only the first failing check resets the path.
            if (!Validate(globalInstallationPath, "GlobalInstallationPath"))
            {
                Logger.Instance.LogWarningMessage("The main installation path (TargetDirectory) in configuration file is invalid: <{0}>", globalInstallationPath);
                GlobalInstallationPath = DsTargetSystemInformations.Instance.ProgramFilesFolderPath64;
                Logger.Instance.LogWarningMessage("Value of installation path (TargetDirectory) will be set to default value: <{0}>", GlobalInstallationPath);
                invalidPathChanged = true;
            }
            else if (!ReadWriteAccess.CheckWriteAccess(globalInstallationPath))
            {
                Logger.Instance.LogWarningMessage("No write access to global installation path: <{0}>", globalInstallationPath);
                GlobalInstallationPath = DsTargetSystemInformations.Instance.ProgramFilesFolderPath64;
                Logger.Instance.LogWarningMessage("Value of main installation path (TargetDirectory) will be set to default value: <{0}>", GlobalInstallationPath);
                invalidPathChanged = true;
            }
            else if (OtherInstallations.FindDSInstallationInPath(globalInstallationPath))
            {
                Logger.Instance.LogWarningMessage("Path is part of another torneTec Installation: <{0}>", globalInstallationPath);
                GlobalInstallationPath = DsTargetSystemInformations.Instance.ProgramFilesFolderPath64;
                Logger.Instance.LogWarningMessage("Value of main installation path (TargetDirectory) will be set to default value: <{0}>", GlobalInstallationPath);
                invalidPathChanged = true;
            }
            else if (!invalidPathChanged)
            {
                GlobalInstallationPath = globalInstallationPath;
            }

            return invalidPathChanged;
        }

        /// <summary>
        ///   Selects the products by unattended data.
        /// </summary>
        public void SelectProductsByUnattendedData()
        {
            if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
            {
                MasterSetupSession.Instance.SelectProductsByUnattendedData(
                    RunMode);

                // After the session applies the answer file, the UI copies are refreshed from it.
                // In uninstall mode no refresh happens, since SaveDataToCore forces every instance
                // to Uninstall anyway.
                if (RunMode != InstallStateEnum.Uninstall)
                {
                    ReloadProductSetSelectionStates();
                }
            }
        }

        /// <summary>
        /// Finds the blocked paths by selection.
        /// </summary>
        /// <param name="objProductSets">The object product sets.</param>
        public Dictionary<string, List<string>> FindBlockedPathsBySelection(
            IEnumerable<DsProductSet> objProductSets)
        {
            return MasterSetupSession.Instance.FindBlockedPathsBySelection(objProductSets);
        }

        /// <summary>
        ///   Unselects all.
        /// </summary>
        public void UnselectAll()
        {
            // The ignore list is cleared on every call, in every mode. It is refilled only in
            // uninstall mode.
            IngoredOrpahGuids = new List<Guid>();
            if (RunMode == InstallStateEnum.Uninstall)
            {
                Logger.Instance.LogTraceMessage(
                    "Unselect all " + ItemNamePlural.ToLower() +
                    " because InstallStateEnum.Uninstall");
                foreach (var set in _productSets)
                {
                    for (int i = 0; i < set.DsProductSetInstances.Count; i++)
                    {
                        // Only kept instances switch to Uninstall. Instances already set to
                        // another action are left as they are.
                        if (set.DsProductSetInstances[i].UiActionState == InstallationActionStateEnum.Keep)
                        {
                            set.DsProductSetInstances[i].UiActionState = InstallationActionStateEnum.Uninstall;
                            foreach (var prod in set.DsProductSetInstances[i].DsProductFeatures)
                            {
                                prod.UnselectOnUninstallAll = false;

                                // Product codes are recorded once each so the orphan listing
                                // leaves these products out.
                                if (!IngoredOrpahGuids.Contains(prod.TransformedMpc))
                                {
                                    IngoredOrpahGuids.Add(prod.TransformedMpc);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Finds the new er gr version.
        /// </summary>
        public string FindNewerGrVersion()
        {
            // search for newer 'Setup Version' gr_ID e.g. gr_10000
            string str = MasterSetupSession.Instance.FindNewerGrVersionInstalled();
            if (!string.IsNullOrEmpty(str))
            {
                var sum = "A newer version of this setup is already installed: " + str;
                Logger.Instance.LogTraceMessage(sum);
            }

            return str;
        }

        /// <summary>
        ///   Finds the older gr version.
        /// </summary>
        public string FindOlderGrVersion()
        {
            // search for older 'Setup Version' gr_ID e.g. gr_10000
            string str = MasterSetupSession.Instance.FindOlderGrVersionInstalled();
            if (!string.IsNullOrEmpty(str))
            {
                var sum = "An older version of this setup is already installed: " + str;
                Logger.Instance.LogTraceMessage(sum);
            }

            return str;
        }

        /// <summary>
        ///   Reloads stored informations.
        /// </summary>
        private void ReloadProductSetSelectionStates()
        {
            foreach (var coreSet in MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
            {
                // Pairs UI sets with session definitions by name, then copies both states by
                // instance index, which relies on the same count and order.
                foreach (var ps in from curDcPs in ProductSets
                                   where curDcPs.UniqueProductSetName == coreSet.UniqueProductSetName
                                   select curDcPs)
                {
                    for (var i = 0; i < ps.DsProductSetInstances.Count; i++)
                    {
                        // old messy behaviour
                        ps.DsProductSetInstances[i].SelectionState = coreSet.DsProductSetInstances[i].SelectionState;

                        // new behaviour which will manegable over session restarts (page switching)
                        ps.DsProductSetInstances[i].UiActionState =
                            coreSet.DsProductSetInstances[i].UiActionState;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the currently needed label messages. For Mvvm Bindings.
        /// </summary>
        /// <returns>
        /// Returns true if at least one product set in customised setGenDlgCfg has changed.
        /// </returns>
        public virtual bool RefreshProductSetMessages()
        {
            // refresh labelmessages based on selected installation path
            MasterSetupSession.Instance.SetUiProdSetMessages();

            // check changes
            var hasChanged = false;

            foreach (var set in ProductSets)
            {
                // First throws when a UI set has no definition with the same name in the session.
                var overSet = MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.First(
                    e => e.UniqueProductSetName == set.UniqueProductSetName);

                // Lock and warning messages are compared and copied separately. The details are
                // copied only when the main message differs.
                if (set.UiProdSetLockMessage != overSet.UiProdSetLockMessage)
                {
                    hasChanged = true;

                    // set customized installation userinterface
                    set.UiProdSetLockMessage = overSet.UiProdSetLockMessage;
                    set.UiProdSetLockMessageDetails = overSet.UiProdSetLockMessageDetails;
                }

                if (set.UiProdSetWarnMessage != overSet.UiProdSetWarnMessage)
                {
                    hasChanged = true;

                    // set customized installation userinterface
                    set.UiProdSetWarnMessage = overSet.UiProdSetWarnMessage;
                    set.UiProdSetWarnMessageDetails = overSet.UiProdSetWarnMessageDetails;
                }
            }

            return hasChanged;
        }

        #endregion

        #region Diskspace

        /// <summary>
        /// Gets the required by releases.
        /// </summary>
        /// <param name="installPath">The install path.</param>
        public virtual List<DiskSpaceItem> GetDiskSpace(string installPath = null)
        {
            var valOut = new List<DiskSpaceItem>();

            // install system drive
            string systemDir = Path.GetPathRoot(string.IsNullOrEmpty(Environment.SystemDirectory) ? Path.GetTempPath() : Environment.SystemDirectory); // Mono on Linux names no system folder

            // install path drive
            string installPathDir = Path.GetPathRoot(string.IsNullOrEmpty(installPath) ? Obj.GlobalInstallationPath : installPath);

            if (!string.IsNullOrEmpty(installPathDir))
            {
                // check if install path is in system drive
                bool installPathIsInSystemPartition = installPathDir.Equals(
                    systemDir,
                    StringComparison.CurrentCultureIgnoreCase);

                // get disk cost of system setups
                float fSystemDisk = 0f;
                // The extra system cost in MB applies only to fresh installs, and only when the
                // DVD config sets it.
                if (RunMode == InstallStateEnum.Install && !string.IsNullOrEmpty(MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.GlobalDiskCostSystemMb))
                {
                    // float.Parse follows the current culture, so the configured value must be
                    // written in that culture's number format.
                    fSystemDisk = float.Parse(MssInstallSession.DsReleaseDvd.DsReleaseDvDConfig.GlobalDiskCostSystemMb);
                }

                // add system drive disk cost
                try
                {
                    // The system drive comes first and carries the system cost. It is told whether
                    // the install path is on the same drive, so the cost of both can be added
                    // together there.
                    valOut.Add(
                        new DiskSpaceItem(
                            systemDir,
                            ProductSets,
                            installPathIsInSystemPartition,
                            fSystemDisk) { IsRequired = true });
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogWarningMessage(ex.Message);
                }

                // add install path drive disk cost
                if (!installPathIsInSystemPartition)
                {
                    try
                    {
                        // A separate install drive gets an entry with no system cost.
                        valOut.Add(
                            new DiskSpaceItem(
                                installPathDir,
                                ProductSets,
                                false,
                                0) { IsRequired = true });
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogWarningMessage(ex.Message);
                    }
                }
            }

            // add missing systems drives (drives which don't contain any products will be handled in DiskspaceItem)
            foreach (var driveInfo in DriveInfo.GetDrives())
            {
                // Only ready local fixed drives are added. CD-ROM, network and removable drives
                // are skipped.
                if (driveInfo.IsReady && driveInfo.DriveType != DriveType.CDRom &&
                    driveInfo.DriveType != DriveType.Network && driveInfo.DriveType != DriveType.Removable)
                {
                    try
                    {
                        // AddUnique adds an entry only when that drive is not listed yet, so the
                        // required entries above take precedence. These extra drives are marked
                        // not required and are not counted by validation.
                        valOut.AddUnique(
                            new DiskSpaceItem(
                                driveInfo.RootDirectory.Name,
                                ProductSets) { IsRequired = false });
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogWarningMessage(ex.Message);
                    }
                }
            }

            // The final order comes from DiskSpaceItem's own comparison, not from the order items
            // were added.
            valOut.Sort();
            return valOut;
        }

        #endregion

        #region Methods

        private static readonly object sigletonLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogConnector"/> class.
        /// </summary>
        public DialogConnector()
        {
            // Initialised before the session events are wired, so a handler fired during
            // construction finds the list present.
            IngoredOrpahGuids = new List<Guid>();
            RebootSystemOnAppExit = false;

            // Subscribes to the session's singleton events. Each new instance adds its own
            // handlers, and nothing here removes them.
            MasterSetupSession.Instance.InstallSequenceEndedBase += InstallationSequenceEndedEventHandler;
            MasterSetupSession.Instance.InstallStepChangedBase += InstallationStepChangedEventHandler;
            MasterSetupSession.Instance.InstallationSequenceDisableAbort += InstallationSequenceDisableAbortEventHandler;
            MasterSetupSession.Instance.InstallationSequenceAborted += InstallationWaitForShutdownEventHandler;
            MasterSetupSession.Instance.InstallationUserWantsReboot += InstallationUserWantsRebootEventHandler;
            MasterSetupSession.Instance.InstallSessionLoaded += InstallationSessionLoadedEventHandler;
            MasterSetupSession.Instance.InstallSessionLoadedCancelled += InstallationSessionLoadedCancelledEventHandler;
            MasterSetupSession.Instance.InstallSessionCommandLineParsedSuccess += InstallSessionCommandLineParsedSuccessEventHandler;

            DialogSequenceTitle = new Dictionary<string, string>();
            // The newest instance becomes the singleton, even when it was created directly rather
            // than through Obj.
            _obj = this;
        }

        private void InstallationUserWantsRebootEventHandler(object sender, ValueEventArgs e)
        {
            RaiseInstallationUserWantsReboot();
        }

        private void InstallationSequenceDisableAbortEventHandler(object sender, ValueEventArgs e)
        {
            // The event value must be a boolean, or the cast throws.
            RaiseDisableAbort((bool)e.Value);
        }

        /// <summary>
        /// Installations the step changed event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueEventArgs" /> instance containing the event data.</param>
        private void InstallationStepChangedEventHandler(object sender, ValueEventArgs e)
        {
            RaiseInstallationStepDescriptionChanged(e.Value.ToString());
        }

        /// <summary>
        /// Installations the wait for shutdown event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueEventArgs" /> instance containing the event data.</param>
        private void InstallationWaitForShutdownEventHandler(object sender, ValueEventArgs e)
        {
            RaiseInstallationWaitForShutdown();
        }

        /// <summary>
        /// Installations the session ended event handler.
        /// </summary>
        public void InstallationSequenceEndedEventHandler(object sender, ValueEventArgs e)
        {
            // The event value must be a FinishStateEnum, or the cast throws.
            RaiseInstallationFinished((FinishStateEnum)e.Value);
        }

        /// <summary>
        /// Installations the session loaded event handler.
        /// </summary>
        public void InstallationSessionLoadedEventHandler(object sender, ValueEventArgs e)
        {
            // set install mode if prerequisite is ready
            if (MasterSetupSession.Instance.InstallSession != null &&
                    MasterSetupSession.Instance.InstallSession.Ready)
            {
                // Runs the setter, so the user mode, trace and ContentChanged follow the session
                // state once it is ready. Session-loaded handlers then run before a second content
                // refresh.
                RunMode = MasterSetupSession.Instance.SessionState;

                RaiseSessionLoaded();
                RaiseContentChanged();
            }
        }

        /// <summary>
        /// Installations the session loaded cancelled event handler.
        /// </summary>
        public void InstallationSessionLoadedCancelledEventHandler(object sender, ValueEventArgs e)
        {
            RaiseSessionLoadedCancelled();
        }

        /// <summary>
        ///   Events when the argument commandline is already parsed by mastersetup session
        /// </summary>
        public void InstallSessionCommandLineParsedSuccessEventHandler(object sender, ValueEventArgs e)
        {
            RaiseCommandLineParsedSuccess();
        }

        /// <summary>
        /// Validates all properties with [Required] and/or [CheckObjValid] attributes (see DataAnnotations)
        /// </summary>
        protected bool Validate(string value = null, string propertyName = "")
        {
            Logger.Instance.LogTraceMessage("Start global validation.");

            // With a value given, only that property is validated. This is the path WPF bindings
            // use for a single field.
            if (value != null)
            {
                // in wpf bindings ui-String validation is done from here
                Validate(value, this, propertyName);
            }
            else
            {
                // disk space check is done first
                List<DiskSpaceItem> diskspace = GetDiskSpace();
                // A required drive short of space fails at once, before any property is checked.
                // The log lists every drive, including the ones not required.
                if (diskspace.Where(e => e.IsRequired).Any(e => e.Error))
                {
                    var info = new StringBuilder();
                    foreach (var item in diskspace)
                    {
                        info.Append("<Volume: " + item.Volume + " required: " + item.Required + ", free: " + item.Available + ".> ");
                    }

                    if (!MsCmdLineStates.Unattended)
                    {
                        Logger.Instance.LogWarningMessage("Could not validate - by not enough disk space: {0}", info.ToString());
                    }
                    else
                    {
                        Logger.Instance.LogErrorMessage("Could not validate - not enough disk space: {0}", info.ToString());
                        DsErrorState.IncrementErrorCount();
                    }

                    return false;
                }

                // not wpf dependent ui-String validation is done from here: only the string
                // properties are read (the page sequence's type needs WPF)
                foreach (var field in typeof(IDialogConnector).GetProperties().Where(p => p.PropertyType == typeof(string)))
                {
                    var fieldValue = field.GetValue(this) as string;
                    if (fieldValue != null)
                    {
                        Validate(fieldValue, this, field.Name);
                    }
                }
            }

            // HasErrors covers errors recorded by earlier calls too, so a property left invalid
            // from before keeps the whole check failing.
            if (HasErrors)
            {
                Logger.Instance.LogWarningMessage("Could not validate.");
                return false;
            }

            Logger.Instance.LogTraceMessage("Validation successful.");
            return true;
        }

        /// <summary>
        ///   Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected bool Validate(
            string value,
            object instance = null,
            [CallerMemberName] string propertyName = "")
        {
            // The old error for this property is removed first, so a now-valid value clears its
            // error. Only the first failing rule's message is stored, although the log lists them
            // all.
            if (_modelErrors.TryRemove(propertyName, out var results))
            {
                OnErrorsChanged(propertyName);
            }
            var result = new List<ValidationResult>();
            var isValid = true;
            if (instance == null)
            {
                instance = this;
            }

            // The context is built on the instance cast to IDialogConnector, so the instance
            // passed in must implement it.
            var validationContext = new ValidationContext((IDialogConnector)instance);
            validationContext.MemberName = propertyName;
            if (!Validator.TryValidateProperty(value, validationContext, result))
            {
                if (result.Count > 0)
                {
                    var message = new StringBuilder();
                    foreach (var iValidationResult in result)
                    {
                        message.AppendLine(iValidationResult.ErrorMessage);
                    }

                    Logger.Instance.LogWarningMessage(
                        "Could not validate: {0}, reason: {1}",
                        new object[] { propertyName, message });
                    _modelErrors.AddOrUpdate(
                        propertyName,
                        new List<ValidationResult>() { new ValidationResult(result[0].ErrorMessage) },
                        (key, existingVal) => new List<ValidationResult>()
                            { new ValidationResult(result[0].ErrorMessage) });
                    OnErrorsChanged(propertyName);
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        ///   Performs several checks (dvdroot, maintenance). Shuts the application down if a error occurred.
        /// </summary>
        public virtual bool CheckMaintenancePreconditions()
        {
            // A cancelled or failed DVD root check ends the application with exit code 0 and
            // returns false. Without a WPF application it only returns false.
            if (!MasterSetupSession.Instance.GetDvdRoot())
            {
                Logger.Instance.LogTraceMessage(
                            "User canceled DVD root dialog or check was aborted by a preceding error. Aborting torneTec Setup.");
                DsUiDispatcher.Shutdown(0);

                return false;
            }

            return true;
        }

        /// <summary>
        ///   Performs the running programs startup check. Shuts the application down if a error occurred.
        /// </summary>
        public virtual bool CheckStartupPreconditions()
        {
            // Same rule as the maintenance check: cancelling the running-programs dialog ends the
            // application with exit code 0.
            if (!MasterSetupSession.Instance.CheckRunningPrograms())
            {
                Logger.Instance.LogTraceMessage(
                        "User canceled check running programs dialog. Aborting torneTec Setup.");
                DsUiDispatcher.Shutdown(0);

                return false;
            }

            return true;
        }

        #endregion
    }
}
