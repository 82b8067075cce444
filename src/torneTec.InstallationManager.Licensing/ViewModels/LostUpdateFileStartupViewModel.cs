using torneTec.InstallationManager.Licensing.Properties;
using Prism.Regions;
using System.Collections.Generic;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// This is a startup view model for the license administration scenario that requests a lost over-the-cloud update file (WibuCmRaU) again for a ticket.
    /// </summary>
    public class LostUpdateFileStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
    {
        #region Member

        /// <summary>
        /// Owned view model.
        /// </summary>
        private LostUpdateFileViewModel? lostUpdateFileViewModel;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="LostUpdateFileStartupViewModel"/> class.
        /// </summary>
        public LostUpdateFileStartupViewModel()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the long description as string to show in UI.
        /// </summary>
        public override string Description
        {
            get => Resources.LostUpdateFileStartupViewModel_LongDescription;
        }

        /// <summary>
        /// Gets the display name as string to show in UI.
        /// </summary>
        public override string DisplayName
        {
            get => Resources.LostUpdateFileStartupViewModel_DisplayName;
        }

        /// <summary>
        /// Gets the own view model.
        /// </summary>
        private LostUpdateFileViewModel LostUpdateFileViewModel
        {
            // Created on first use and then kept. Reset goes through this getter, so it may create
            // the instance only to reset it.
            get => this.lostUpdateFileViewModel ?? (this.lostUpdateFileViewModel = new LostUpdateFileViewModel(this));
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="LostUpdateFileStartupViewModel"/> should be visible/tasks provided.
        /// </summary>
        public override bool IsVisibleAdministrationSzenario
        {
            // Visibility follows a static flag of LicenseAdministrationViewModel, not the state of
            // this instance.
            get => LicenseAdministrationViewModel.ShowAllLicenseAdministrationSzenarios;
        }

        #endregion

        #region InnertClass

        // - none

        #endregion

        #region InnerMethods

        /// <summary>
        /// Generates the supported states.
        /// </summary>
        /// <returns>A list of supported states.</returns>
        protected override List<string> GenerateSupportedStates()
        {
            // Order matters: GetViewModel maps state indices onto this list, with 0 being the
            // start view.
            return new List<string>
            {
                nameof(Views.LostUpdateFileStartView),
                nameof(Views.LostUpdateFileEnterTicketsView),
                nameof(Views.LostUpdateFileFinishView)
            };
        }

        /// <summary>
        /// Gets the <see cref="LicenseAdministrationScenarioStartupViewModel.State" />.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>The view model.</returns>
        protected override object? GetViewModel(int state)
        {
            // The enter-tickets and finish views share one view model, so tickets, the chosen path
            // and the result carry over from one to the other.
            switch (state)
            {
                case 0: // LostUpdateFileStartView
                    return this;

                default: // LostUpdateFileEnterTicketsView, LostUpdateFileFinishView
                    return this.LostUpdateFileViewModel;
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        protected internal override void Reset()
        {
            base.Reset();
            this.LostUpdateFileViewModel.Reset();
        }
        #endregion

        #region Callbacks

        // - none

        #endregion

        #region IConfirmNavigation

        /// <summary>
        /// Confirms the navigation to the specific regions.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <param name="continuationCallback">Used to confirm the navigation.</param>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            // Any target whose name begins with "LostUpdateFile" is refused while the server is
            // reported unavailable. Only an explicit false blocks navigation.
            if (navigationContext.Uri.OriginalString.StartsWith("LostUpdateFile") &&
                this.TornetecServerAvailable is false)
            {
                // show warning before to ensure that view will not be shown
                continuationCallback(false);
                this.VerifyConnectionToTornetecServer(false, true, true);
            }
            else
            {
                // allow navigation to view
                continuationCallback(true);
            }
        }
        #endregion
    }
}
