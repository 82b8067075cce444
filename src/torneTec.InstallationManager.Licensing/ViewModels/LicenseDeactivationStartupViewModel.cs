/*
 * Deactivation wizard scenario whose page list depends on where the licenses live. A
 * machine-locked container gets three pages, network-locked and dongle containers get an extra
 * target container page, and any other source gets no pages at all. Pages after the start share
 * one lazily created deactivation model. Navigation to the license and container choice pages
 * waits until the server check succeeds.
 */
using System;
using System.ComponentModel;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using CommonServiceLocator;
using Prism.Commands;
using Prism.Mef;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class LicenseDeactivationStartupViewModel : LicenseAdministrationScenarioStartupViewModel,
        IConfirmNavigationRequest

    {
        private LicenseDeactivationViewModel licenseDeactivationViewModel;
        private torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource licenseContainerInfoSource;

        #region Constructor

        public LicenseDeactivationStartupViewModel()
        {
        }

        #endregion

        #region LicenseDeactivationStartupViewModel

        /// <inheritdoc />
        public override string DisplayName => Resources.LicenseDeactivationViewModel_DisplayName;

        /// <inheritdoc />
        public override string Description => Resources.LicenseDeactivationViewModel_LongDescription;

        private LicenseDeactivationViewModel LicenseDeactivationViewModel
        {
            get
            {
                // Created on first use and reused for every page after the start page.
                return licenseDeactivationViewModel ?? (licenseDeactivationViewModel = new LicenseDeactivationViewModel(this));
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
                // Changing the source changes the page list, so every binding is refreshed; the
                // current index is kept as it is.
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
                // Read from application settings on every access, without change notification.
                return torneTec.SessionManager.ApplicationSettings.IsLicAdminModeEnabled;
            }
        }

        #endregion
        protected override object GetViewModel(int state)
        {
            switch (state)
            {
                // The start page gets this object, so its bindings see the container source and
                // server flag.
                case 0:
                    return this;
                default:
                    return this.LicenseDeactivationViewModel;
            }
        }

        protected override System.Collections.Generic.List<string> GenerateSupportedStates()
        {
            // With MachineLocked the buttons read Next, Finish, Close on pages 0, 1 and 2. With
            // NetworkLocked or Dongle they read Next, Next, Finish, Close.
            switch (this.LicenseContainerInfoSource)
            {
                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.MachineLocked:
                    return new System.Collections.Generic.List<string>{ "LicenseDeactivationStartView",
                                                                          "LicenseDeactivationChooseLicensesView",
                                                                          "LicenseDeactivationFinishView"};

                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.NetworkLocked:
                case torneTec.InstallationManager.Licensing.Misc.LicenseContainerInfoSource.Dongle:
                    return new System.Collections.Generic.List<string>{ "LicenseDeactivationStartView",
                                                                          "LicenseDeactivationChooseTargetContainerView",
                                                                          "LicenseDeactivationChooseLicensesView",
                                                                          "LicenseDeactivationFinishView"};
                default:
                    // An empty list disables Next and makes NavigateTo ignore every index, so the
                    // wizard stays where it is until a known source is chosen.
                    return new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>
        /// The base clears the index first, then the shared model is reset; reading the property
        /// creates that model if needed.
        /// </summary>
        protected internal override sealed void Reset()
        {
            base.Reset();
            this.LicenseDeactivationViewModel.Reset();
        }


        public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            try
            {
                // Only these two targets need the server; the start and finish pages pass without
                // a check.
                if (navigationContext.Uri.OriginalString == "LicenseDeactivationChooseLicensesView" ||
                    navigationContext.Uri.OriginalString == "LicenseDeactivationChooseTargetContainerView")
                {
                    if (!this.TornetecServerAvailable)
                    {
                        continuationCallback(false);
                        // After a refusal, a successful check runs Next again from the unchanged
                        // current index.
                        this.VerifyConnectionToTornetecServer(false, true, true);
                        return;
                    }
                }
                continuationCallback(true);
            }
            catch(Exception ex)
            {
                // Any exception is logged and the navigation is refused.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "ConfirmNavigationRequest");
                continuationCallback(false);
            }

        }

    }
}
