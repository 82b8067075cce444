/*
 * The main window's view model: Initialize builds the installations, help and MATLAB installations
 * view models on one session manager and sets the title. Bound flags then drive which tabs can be
 * used, whether the develop tab shows, and which of the restriction notices is visible. While an
 * async license or session manager action runs, its SetTabAccessibility method switches every tab
 * but one. Each flag is changed through its own property setter, so a binding hears only real
 * changes.
 */
using System.ComponentModel;
using torneTec.SessionManagerGUI.HelpVM;
using System.Text;
using System;

using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.Validator;
using torneTec.SessionManagerGUI.InstallationsVM;

namespace torneTec.SessionManagerGUI.MainWindowVM
{
    /// <summary>
    /// Holds tab enable flags, the develop tab visibility, the admin and restriction notices and
    /// the window title for the main window. All flags raise change notifications only when the
    /// value actually changes.
    /// </summary>
    public class MainWindowViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// These three stay null until Initialize runs, and their private setters raise no
        /// PropertyChanged, so a binding that reads them earlier sees null and is not told when
        /// they are assigned.
        /// </summary>
        public InstallationsViewModel InstallationsVM { get; private set; }
        public HelpViewModel HelpVM { get; private set; }
        public MatlabInstallationsVM.MatlabInstallationsViewModel MatlabInstallationsVM { get; private set; }

        #region Members for tab accessibility
        /// <summary>
        /// Every tab starts enabled; only the two SetTabAccessibility methods or a direct setter
        /// call turn them off.
        /// </summary>
        bool licenseViewEnabled = true;
        bool diagnosticsViewEnabled = true;
        bool installationSetViewEnabled = true;
        bool matlabViewEnabled = true;
        bool extensionViewEnabled = true;
        #endregion

        #region Member to determine the development options tab visibility
        /// <summary>
        /// The develop tab starts hidden and changes only through the public IsDevelopTabVisible
        /// setter.
        /// </summary>
        bool isDevelopTabVisible = false;
        #endregion

        #region Member for informing about current admin mode
        /// <summary>
        /// Starts empty, so a bound notice shows no text until the private setter is given a
        /// message.
        /// </summary>
        string adminModeAvailableMsg = string.Empty;
        #endregion

        #region Member for informing about restricted functionality
        /// <summary>
        /// These start values already match the no-restriction state, so exactly one notice is
        /// shown before ShowRestrictedFunctionality first runs.
        /// </summary>
        bool showRestriction = false;
        bool showNoRestriction = true;
        #endregion

        #region Construction and initialization

        /// <summary>
        /// Does no work: the child view models and WindowTitle exist only after Initialize has been
        /// called.
        /// </summary>
        public MainWindowViewModel()
        {
        }

        /// <summary>
        /// Creates and initializes the tabs' view models on the session manager and builds the title.
        /// AdminModeAvailableMsg is not filled here and stays empty unless it is set elsewhere.
        /// </summary>
        internal bool Initialize(SessionManager.InstallationSetServer sessionManager)
        {
            InstallationsVM = new InstallationsViewModel();
            HelpVM = new HelpViewModel();
            MatlabInstallationsVM = new MatlabInstallationsVM.MatlabInstallationsViewModel();
            // The single & does not short-circuit, so all three Initialize calls run even when an
            // earlier one fails; the result is true only if all succeed, e.g. false, true, true
            // still runs all three and yields false.
            bool result = InstallationsVM.Initialize(sessionManager) & HelpVM.Initialize() & MatlabInstallationsVM.Initialize(sessionManager);
            // WindowTitle raises no change notification, so the title must be set here before the
            // window binds to it.
            WindowTitle = BuildWindowTitle();
            return result;
        }

        #endregion
        #region Properties for members related to view accessibility: accessibility of tab items
        public bool LicenseViewEnabled
        {
            get
            {
                return licenseViewEnabled;
            }
            set
            {

                // The equality check keeps PropertyChanged from firing when the same value is set
                // again, which the SetTabAccessibility methods do for tabs whose state has not
                // changed.
                if (value != licenseViewEnabled)
                {
                    licenseViewEnabled = value;
                    OnPropertyChanged("LicenseViewEnabled");
                }
            }
        }

        public bool DiagnosticsViewEnabled
        {
            get
            {
                return diagnosticsViewEnabled;
            }
            set
            {

                if (value != diagnosticsViewEnabled)
                {
                    diagnosticsViewEnabled = value;
                    OnPropertyChanged("DiagnosticsViewEnabled");
                }
            }
        }
        public bool InstallationSetViewEnabled
        {
            get
            {
                return installationSetViewEnabled;
            }
            set
            {

                if (value != installationSetViewEnabled)
                {
                    installationSetViewEnabled = value;
                    OnPropertyChanged("InstallationSetViewEnabled");
                }
            }
        }

        public bool MatlabViewEnabled
        {
            get
            {
                return matlabViewEnabled;
            }
            set
            {

                if (value != matlabViewEnabled)
                {
                    matlabViewEnabled = value;
                    OnPropertyChanged("MatlabViewEnabled");
                }
            }
        }

        public bool ExtensionViewEnabled
        {
            get
            {
                return extensionViewEnabled;
            }
            set
            {

                if (value != extensionViewEnabled)
                {
                    extensionViewEnabled = value;
                    OnPropertyChanged("ExtensionViewEnabled");
                }
            }
        }

        private string BuildAdminModeAvailableMsg()
        {
            string msg;
            // Asks the PreconditionValidator singleton, so the wording depends on its answer at
            // call time.
            if (PreconditionValidator.Instance.HasUserAdminRights)
            {
                // Embeds Environment.UserName, the account the process runs under.
                msg = "The current account '" + System.Environment.UserName + "' has administrative privileges.";
            }
            else
            {
                // Reads HasUserAdminRights and the account name each time it is called, so the
                // text reflects the state at call time.
                msg = "The current account '" + System.Environment.UserName + "' has not administrative privileges (limited functionality).";
            }
            return msg;
        }



        #endregion
        #region Properties for members related to view accessibility: interoperability with the main window


        private string BuildWindowTitle()
        {
            StringBuilder title = new StringBuilder();
            // The title is the product name resource, one space, then the version resource; names
            // "A" and "B" give "A B".
            title.Append(Properties.Resources.ProductName);
            title.Append(@" ");
            title.Append(Properties.Resources.IM_TornetecProductVersion);
            return title.ToString();
        }

        /// <summary>
        /// Set once in Initialize through a private setter and never announced, so later changes
        /// would not reach the view.
        /// </summary>
        public string WindowTitle { get; private set; }
        #endregion

        public bool IsDevelopTabVisible
        {
            get
            {
                return isDevelopTabVisible;
            }
            set
            {

                if (value != isDevelopTabVisible)
                {
                    isDevelopTabVisible = value;
                    OnPropertyChanged("IsDevelopTabVisible");
                }
            }
        }

        public string AdminModeAvailableMsg
        {
            get
            {
                return adminModeAvailableMsg;
            }
            private set
            {

                // String != compares contents, so assigning equal text raises no notification.
                if (value != adminModeAvailableMsg)
                {
                    adminModeAvailableMsg = value;
                    OnPropertyChanged("AdminModeAvailableMsg");
                }
            }
        }

        #region Members for INotifyPropertyChanged interface support (MVVM)

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <param name="property"></param>
        public void OnPropertyChanged(string property)
        {
            // With no handler attached nothing is raised, and the event arguments are not created.
            if (this.PropertyChanged != null)
            {
                // The property name is passed as a literal string, so renaming a property means
                // updating the literal in its setter or bindings stop refreshing.
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
            }

        }

        #endregion

        #region Support for the management of async and sync SessionManager actions

        /// <summary>
        /// The license tab stays usable while async license actions run; every other tab follows
        /// the enabled flag.
        /// </summary>
        internal void SetTabAccessibilityForAsyncLicenseActions(bool enabled)
        {
            // Each assignment goes through a setter, so only tabs whose state actually changes
            // notify; calling this twice with false raises nothing the second time.
            LicenseViewEnabled = true;      // Always enable.
            ExtensionViewEnabled = enabled;
            DiagnosticsViewEnabled = enabled;
            InstallationSetViewEnabled = enabled;
            MatlabViewEnabled = enabled;
        }

        /// <summary>
        /// Mirrors the license variant: here the installation set tab always stays enabled and the
        /// others follow the flag.
        /// </summary>
        internal void SetTabAccessibilityForAsyncSessionManagerActions(bool enabled)
        {
            // Called with false when a session manager action starts and true when it ends; the
            // installation set tab is never disabled by this method.
            LicenseViewEnabled = enabled;
            ExtensionViewEnabled = enabled;
            DiagnosticsViewEnabled = enabled;
            InstallationSetViewEnabled = true;      // Always enable.
            MatlabViewEnabled = enabled;
        }


        #endregion

        #region Support for restrictions and troubleshooting

        public bool ShowRestriction
        {
            get
            {
                return showRestriction;
            }
            set
            {

                if (value != showRestriction)
                {
                    showRestriction = value;
                    OnPropertyChanged("ShowRestriction");
                }
            }
        }

        public bool ShowNoRestriction
        {
            get
            {
                return showNoRestriction;
            }
            set
            {

                if (value != showNoRestriction)
                {
                    showNoRestriction = value;
                    OnPropertyChanged("ShowNoRestriction");
                }
            }
        }

        /// <summary>
        /// The two flags are always set as opposites, so exactly one of the restriction and
        /// no-restriction notices is visible.
        /// </summary>
        internal void ShowRestrictedFunctionality()
        {
            // Read afresh on every call, so calling again after the validator's state changes
            // updates the notices.
            bool hasRestrictions = PreconditionValidator.Instance.HasRestrictions;

            if (hasRestrictions)
            {
                // Clearing one flag before setting the other means both can briefly read false
                // between the two notifications, but never both true.
                ShowNoRestriction = false;
                ShowRestriction = true;
            }
            else
            {
                ShowNoRestriction = true;
                ShowRestriction = false;
            }
        }


        #endregion

    }
}
