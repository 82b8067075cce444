/*
 * License update wizard scenario, built like the deactivation one. The page list follows the
 * license container source: three pages when machine-locked, four with a target container page
 * when network-locked or a dongle, and none otherwise. Later pages share one lazily created update
 * model. Only navigation to the license choice page waits for a successful server check.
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
    public class LicenseUpdateStartupViewModel : LicenseAdministrationScenarioStartupViewModel,
        IConfirmNavigationRequest

    {
        private LicenseUpdateViewModel licenseUpdateViewModel;
        private torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource licenseContainerInfoSource;

        #region Constructor

        public LicenseUpdateStartupViewModel()
        {
        }

        #endregion

        #region LicenseUpateStartupViewModel

        /// <inheritdoc />
        public override string DisplayName => Resources.LicenseUpdateViewModel_DisplayName;

        /// <inheritdoc />
        public override string Description => Resources.LicenseUpdateViewModel_LongDescription;

        private LicenseUpdateViewModel LicenseUpdateViewModel
        {
            get
            {
                // One instance for all pages after the start page, created on first read.
                return licenseUpdateViewModel ?? (licenseUpdateViewModel = new LicenseUpdateViewModel(this));
            }
        }

        /// <inheritdoc />
        public override bool IsVisibleAdministrationSzenario => true;

        #endregion

        #region RequestLicensesViewModel

        public torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource LicenseContainerInfoSource
        {
            get
            {
                return this.licenseContainerInfoSource;
            }
            set
            {
                // Only a real change is stored. The empty property name refreshes every binding,
                // since page count, button states and captions all follow from the source.
                if (value != this.licenseContainerInfoSource)
                {
                    this.licenseContainerInfoSource = value;
                    this.OnPropertyChanged(string.Empty);
                }
            }
        }

        public bool LanLicenseContainerAccessSupported
        {
            get
            {
                // Taken from application settings on each read; no change notification is raised
                // for it.
                return torneTec.SessionManager.ApplicationSettings.IsLicAdminModeEnabled;
            }
        }

        #endregion
        protected override object GetViewModel(int state)
        {
            switch (state)
            {
                case 0:
                    // The start page binds to this object for the container source and server
                    // availability.
                    return this;
                default:
                    return this.LicenseUpdateViewModel;
            }
        }


        protected override System.Collections.Generic.List<string> GenerateSupportedStates()
        {
            // With MachineLocked, Finish is on page 1 and Close on page 2. NetworkLocked or Dongle
            // adds a page, which moves Finish to 2 and Close to 3.
            switch (this.LicenseContainerInfoSource)
            {
                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.MachineLocked:
                    return new System.Collections.Generic.List<string>{ "LicenseUpdateStartView",
                                                                          "LicenseUpdateChooseLicensesView",
                                                                          "LicenseUpdateFinishView"};

                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.NetworkLocked:
                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.Dongle:
                    return new System.Collections.Generic.List<string>{ "LicenseUpdateStartView",
                                                                          "LicenseUpdateChooseTargetContainerView",
                                                                          "LicenseUpdateChooseLicensesView",
                                                                          "LicenseUpdateFinishView"};
                default:
                    // Other sources get no pages: Next is disabled and every navigation index is
                    // out of range.
                    return new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>
        /// Sealed so the base index reset always comes before the shared update model is cleared.
        /// </summary>
        protected internal override sealed void Reset()
        {
            base.Reset();

            this.LicenseUpdateViewModel.Reset();
        }
    
        public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            // The target container page is not gated; only the license choice page needs the
            // server. When a step is refused, a successful check reruns Next from the current
            // index.
            if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView" && !this.TornetecServerAvailable)
            {
                continuationCallback(false);
                this.VerifyConnectionToTornetecServer(false, true, true);
                return;
            }
            continuationCallback(true);
        }

    }
}
