/*
 * Wraps one InstallationSet as a bindable row for the view. Most properties read straight through
 * to the wrapped set, while a few format values for display (version, platform, active text) or
 * combine the set's flags with AllActionsDisabled to enable or disable commands. When the wrapped
 * set raises PropertyChanged, the wrapper re-raises it with an empty name so that bindings refresh
 * every property. For three kinds, the active text consults the session manager's installation
 * sets and the MATLAB integration manager to add a note about the MATLAB tied to an active classic
 * platform set; if that fails, the failure is logged and the plain "yes" is kept.
 */
namespace torneTec.SessionManagerGUI.SessionManagerView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using torneTec.SessionManager;
    using torneTec.SessionManagerGUI.Properties;
    using torneTec.SessionManagerGUI.UserMessages;
    using torneTec.SessionManagerGUI.Utils;
    using torneTec.SessionManagerGUI.Validator;
    using torneTec.SessionManagerInterfaces;
    using torneTec.SessionManagerInterfaces.Enums;
    using torneTec.SessionManagerInterfaces.Exceptions;

    // ReSharper disable once UnusedMember.Global - this class is used in markup
    public class InstallationSetInfo : INotifyPropertyChanged
    {
        #region Fields

        private readonly InstallationSet installationSet;
        private bool allActionsDisabled;
        private string annotation;
        private bool? dependsOnMatlab;
        private bool isAnnotationReadOnly;
        private bool hide;

        #endregion

        #region Construction

        /// <summary>
        /// Subscribes to the wrapped set's change events only if the set implements
        /// INotifyPropertyChanged. The handler is never removed here, so as long as the set lives,
        /// it holds a reference to this wrapper.
        /// </summary>
        internal InstallationSetInfo(InstallationSet installationSet)
        {
            this.installationSet = installationSet;
            this.Hide = false;
            // All actions are disabled up front when the user lacks admin rights or a reboot is
            // pending. The flag is read only at construction, so later changes must go through the
            // setter.
            this.AllActionsDisabled = !PreconditionRequest.Instance.HasUserAdminRights
                                      || PreconditionRequest.Instance.IsSystemRebootRequired;
            if (installationSet is INotifyPropertyChanged observableSet)
            {
                observableSet.PropertyChanged += this.InstallationSetPropertyChanged;
            }
        }

        #endregion

        #region Properties

        internal InstallationSet InstallationSet => this.installationSet;

        /// <summary>
        /// A new value raises PropertyChanged with an empty name, which WPF treats as "all
        /// properties changed", so every Is...Enabled binding re-evaluates; assigning the same
        /// value raises nothing.
        /// </summary>
        internal bool AllActionsDisabled
        {
            get => this.allActionsDisabled;
            set
            {
                if (this.allActionsDisabled != value)
                {
                    this.allActionsDisabled = value;
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        /// <summary>
        /// Plain flag with no change notification of its own; a binding sees a new value only when
        /// it first binds or when an empty-name notification refreshes the whole row.
        /// </summary>
        public bool Hide
        {
            get
            {
                return hide;
            }
            set { hide = value; }
        }

        public string RootDirectory => this.InstallationSet.RootDirectory;

        public InstallationSetKind Type => this.InstallationSet.Type;

        public string DisplayName => this.InstallationSet.DisplayName;

        public string CategoryDisplayName => this.Type.ToDisplayString();

        /// <summary>
        /// Appends a marker for pre-releases, e.g. Version "5.1" with IsPreRelease true displays as
        /// "5.1 pre-release".
        /// </summary>
        public string Version
        {
            get
            {
                if (this.InstallationSet.IsPreRelease)
                {
                    return this.InstallationSet.Version + " pre-release";
                }
                else
                {
                    return this.InstallationSet.Version;
                }
            }
        }

        /// <summary>
        /// Only x86 and x64 map to text; any other PlatformType value shows "--".
        /// </summary>
        public string Platform
        {
            get
            {
                switch (this.InstallationSet.PlatformType)
                {
                    case PlatformType.x86:
                        return "32 Bit";
                    case PlatformType.x64:
                        return "64 Bit";
                }

                return "--";
            }
        }

        public IEnumerable<IProduct> Products => this.InstallationSet.Products;

        /// <summary>
        /// Computed lazily on the first read: true as soon as one product depends on MATLAB, and
        /// false when there are no products. The cached result is never cleared, so later changes
        /// to the product list are not picked up.
        /// </summary>
        public bool DependsOnMatlab
        {
            get
            {
                if (!dependsOnMatlab.HasValue)
                {
                    dependsOnMatlab = false;

                    foreach (var product in InstallationSet.Products)
                    {
                        if (product.DependsOnMatlab)
                        {
                            dependsOnMatlab = true;
                            break;
                        }
                    }
                }

                return dependsOnMatlab.Value;
            }
        }

        /// <summary>
        /// True only for the five listed kinds, and only when that kind's own Is...Less check
        /// returns false; every other kind yields false.
        /// </summary>
        public bool HasPreferredMatlab
        {
            get
            {
                if ((InstallationSet.Type == InstallationSetKind.RcpAndHil) && !InstallationSet.IsRCPAndHILLess72())
                {
                    return true;
                }
                if ((InstallationSet.Type == InstallationSetKind.Mlip) && !InstallationSet.IsMOCLess22())
                {
                    return true;
                }
                if ((InstallationSet.Type == InstallationSetKind.PythonExtension) && !InstallationSet.IsPyExtLess12())
                {
                    return true;
                }
                if ((InstallationSet.Type == InstallationSetKind.SimulinkAutomationInterface) && !InstallationSet.IsAUDLess35())
                {
                    return true;
                }
                if ((InstallationSet.Type == InstallationSetKind.SynectSimulink) && !InstallationSet.IsSynectLess13())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The annotation is held on this wrapper, not on the wrapped set, and a change is raised
        /// only when the text actually differs.
        /// </summary>
        public string Annotation
        {
            get => annotation;
            set
            {
                if (annotation != value)
                {
                    annotation = value;
                    OnPropertyChanged(nameof(Annotation));
                }
            }
        }

        public bool IsAnnotationReadOnly
        {
            get => isAnnotationReadOnly;
            set
            {
                if (isAnnotationReadOnly != value)
                {
                    isAnnotationReadOnly = value;
                    OnPropertyChanged(nameof(IsAnnotationReadOnly));
                }
            }
        }

        /// <summary>
        /// CanActivate and CanDeactivate both come from SupportsActivation; the matching
        /// Is...Enabled properties add the runtime conditions.
        /// </summary>
        public bool CanActivate => this.InstallationSet.SupportsActivation;

        public bool IsActive => this.InstallationSet.IsActive;

        public string Active => this.ActiveToText();

        /// <summary>
        /// Activate is enabled only when actions are allowed, the set allows activation and the set
        /// is not yet active; deactivation below mirrors this but requires IsActive.
        /// </summary>
        public bool IsActivateEnabled => !this.AllActionsDisabled && this.InstallationSet.AllowsActivation && !this.InstallationSet.IsActive;

        public bool CanDeactivate => this.InstallationSet.SupportsActivation;

        public bool IsDeactivateEnabled => !this.AllActionsDisabled && this.InstallationSet.AllowsDeactivation && this.InstallationSet.IsActive;

        public bool CanRestoreToFactorySettings => this.InstallationSet.SupportsRestoreToFactorySettings;
        public bool IsResetToFactoryDefaultsEnabled => !this.AllActionsDisabled && this.InstallationSet.CanRestoreToFactorySettings;

        public bool CanRemove => this.InstallationSet.CanRemove;

        public bool IsRemoveEnabled => !this.AllActionsDisabled && this.InstallationSet.CanRemove;

        #endregion

        #region RequestService

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any change of the wrapped set is forwarded as an empty-name notification, because most
        /// wrapper properties derive from the set and specific names are not mapped.
        /// </summary>
        private void InstallationSetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Public so that other code can force a refresh; an empty string refreshes every binding
        /// on this row.
        /// </summary>
        public void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// TargetLink, Mlip and DataDictionary get the MATLAB-association text. For all other
        /// kinds, a pending reboot replaces yes/no with a notice.
        /// </summary>
        private string ActiveToText()
        {
            switch (this.InstallationSet.Type)
            {
                case InstallationSetKind.TargetLink:
                case InstallationSetKind.Mlip:
                case InstallationSetKind.DataDictionary:
                    return this.ActiveToTextForTlAndMoc();
                default:
                    {
                        if (PreconditionValidator.Instance.IsSystemRebootRequired)
                        {
                            return "information not available: system reboot is pending.";
                        }

                        return this.InstallationSet.IsActive ? "yes" : "no";
                    }
            }
        }

        /// <summary>
        /// The result starts as "yes" and is enriched only when all of these hold: an active
        /// classic platform set exists, its MATLAB root is found and non-blank, and that MATLAB
        /// installation verifies. The result then reads "yes (Note: MATLAB &lt;release&gt; is
        /// associated with &lt;classic display name&gt;)".
        /// </summary>
        private string ActiveToTextForTlAndMoc()
        {
            string activeTlorMocResult = "yes";

            if (this.IsTornetecClassicActive(out IInstallationSet classicInstallationSet)) //active TL / MOC must in use torneTec Classic
            {
                string tornetecClassicRootDirectory = classicInstallationSet.RootDirectory;

                torneTec.Common.Matlab.IMatlabQuery matlabQuery = ApplicationState.Instance.MatlabIntegrationManager.CreateMatlabQuery();
                try
                {
                    if (matlabQuery.GetMatlabInstallationForClassicTornetecInstallation(tornetecClassicRootDirectory, out string classicMatlabRootDirectory))
                    {
                        if (string.IsNullOrWhiteSpace(classicMatlabRootDirectory) == false)
                        {
                            torneTec.Common.Matlab.IInstallService installService = ApplicationState.Instance.MatlabIntegrationManager.CreateInstallService(classicMatlabRootDirectory);
                            if (installService?.VerifyMatlabInstallation() == true) //concerned matlab must be correct
                            {
                                activeTlorMocResult = string.Format("yes (Note: MATLAB {0} is associated with {1})", installService.MatlabRelease, classicInstallationSet.DisplayName);
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from the query or the install service is logged and swallowed,
                    // which leaves the result at "yes".
                    MessageHandler.Instance.WriteExceptionToLog("Failed to create user information regarding active TL / MOC.", exception, true);
                    //just user annotation --> ignore the error and do nothing
                }
            }

            return activeTlorMocResult;
        }

        /// <summary>
        /// Returns the first set in the session manager's list that is of kind ClassicPlatform and
        /// active. When none is found, the out value stays null and the method returns false.
        /// </summary>
        private bool IsTornetecClassicActive(out IInstallationSet classicInstallationSet)
        {
            classicInstallationSet = null;

            foreach (var current in ApplicationState.Instance.SessionManager.InstallationSets)
            {
                if (current.Type == InstallationSetKind.ClassicPlatform && current.IsActive)
                {
                    classicInstallationSet = current;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removal is delegated to the wrapped set; this row refreshes only through the set's own
        /// change events, if the set raises any.
        /// </summary>
        internal void Remove()
        {
            this.InstallationSet.Remove();
        }

        #endregion
    }
}
