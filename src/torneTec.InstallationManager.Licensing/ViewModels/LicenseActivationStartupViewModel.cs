/*
 * Drives the license activation wizard as one scenario on top of the shared wizard base. It
 * supplies four page names and hands itself to the start page. Every later page gets one lazily
 * created activation page model. Navigation toward activation pages is held back until the server
 * is known to be reachable.
 */
using System.ComponentModel;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using CommonServiceLocator;
using Prism.Commands;
using Prism.Mef;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseActivationStartupViewModel : LicenseAdministrationScenarioStartupViewModel,
                                                     IConfirmNavigationRequest
    {
        private LicenseActivationViewModel licenseActivationViewModel;

        #region Constructor

        public LicenseActivationStartupViewModel()
        {
        }

        #endregion

        #region LicenseActivationStartupViewModel

        /// <inheritdoc />
        public override string DisplayName => Resources.LicenseActivationViewModel_DisplayName;

        /// <inheritdoc />
        public override string Description => Resources.LicenseActivationViewModel_LongDescription;

        /// <summary>
        /// Second paragraph of description text for the start page; it is not part of the base
        /// class contract.
        /// </summary>
        public string Description2 => Resources.LicenseActivationViewModel_LongDescription2;

        private LicenseActivationViewModel LicenseActivationViewModel
        {
            // Created on first access and then reused, so all pages after the start page share one
            // instance and its state.
            get { return licenseActivationViewModel ?? (licenseActivationViewModel = new LicenseActivationViewModel(this)); }
        }

        /// <inheritdoc />
        public override bool IsVisibleAdministrationSzenario => true;

        #endregion LicenseActivationStartupViewModel

        #region Abstract members of LicenseAdministrationScenarioViewModel

        /// <summary>
        /// State 0 passes this object as the "ViewModel" navigation parameter. Any other index,
        /// including out-of-range ones, passes the shared activation model.
        /// </summary>
        protected override object GetViewModel(int state)
        {
            switch (state)
            {
                case 0:
                    return this;
                default:
                    return this.LicenseActivationViewModel;
            }
        }

        protected override System.Collections.Generic.List<string> GenerateSupportedStates()
        {
            return new System.Collections.Generic.List<string>{ "LicenseActivationStartView",
                                                                 "LicenseActivationEnterTicketsView",
                                                                 "ChooseTargetContainerView",
                                                                 "LicenseActivationFinishView"};
        }

        /// <summary>
        /// Sealed so the base always resets the page index first, then clears the shared activation
        /// model. Reading the property here creates that model if it did not exist yet.
        /// </summary>
        protected internal override sealed void Reset()
        {
            base.Reset();

            this.LicenseActivationViewModel.Reset();
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            // Targets are matched by prefix, so every page starting with "LicenseActivation" is
            // held back, including the start and finish pages, while "ChooseTargetContainerView"
            // never is. When a target is refused, the check runs with navigateNextOnSuccess true.
            // A successful check then executes Next from the unchanged current index.
            if (navigationContext.Uri.OriginalString.StartsWith("LicenseActivation") && !this.TornetecServerAvailable)
            {
                continuationCallback(false);
                this.VerifyConnectionToTornetecServer(false, true, true);
                return;
            }
            continuationCallback(true);
        }
 
        #endregion Abstract members of LicenseAdministrationScenarioViewModel
    }
}
