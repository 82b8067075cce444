using Prism.Regions;
using System;
using System.Collections.Generic;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Licensing.Views;
using torneTec.InstallationManager;
using System.Windows.Forms;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// Class providing data to the <see cref="MigrationStartupView"/>. Inherits from
    /// <see cref="LicenseAdministrationScenarioStartupViewModel"/>.
    /// </summary>
    /// <remarks>
    /// Koordinates process of license administration of type migration.
    /// </remarks>
    public class MigrationStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
    {
        private MigrationViewModel migrationViewModel;

        /// <summary>
        /// Constructor of class <see cref="MigrationStartupViewModel"/>.
        /// </summary>
        public MigrationStartupViewModel()
        {
         
        }

        /// <summary>
        /// Display name of scenario for use in GUI.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Resources.MigrationViewModel_DisplayName;
            }
        }

        /// <summary>
        /// Text for describing the context of this scenario for use in GUI.
        /// </summary>
        public override string Description
        {
            get
            {
                return Resources.MigrationViewModel_LongDescription;
            }
        }

        /// <summary>
        /// Class providing <see cref="MigrationViewModel"/>.
        /// </summary>
        private MigrationViewModel MigrationViewModel
        {
            get
            {
                // Created lazily on first use and then reused, so all migration steps see the same
                // selections.
                return migrationViewModel ?? (migrationViewModel = new MigrationViewModel(this));
            }
        }

        public override bool IsVisibleAdministrationSzenario
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns based on given integer the corresponding view model.
        /// </summary>
        /// <param name="state">Integer to indicate the wanted view model.</param>
        /// <returns>View model object.</returns>
        protected override object GetViewModel(int state)
        {
            // State 0 is the start view, which binds to this scenario object; every later state
            // shares the single inner migration view model.
            if (state == 0)
            {
                return this;

            }
            return MigrationViewModel;
        }

        /// <summary>
        /// Generates list of supported states.
        /// </summary>
        /// <returns>List with the names of all supported state views.</returns>
        protected override List<string> GenerateSupportedStates()
        {
            // Before the migration type is chosen only the common start, type choice and finish
            // views are offered; checking the field rather than the property avoids creating the
            // inner view model here.
            if (migrationViewModel == null)
            {
                return new List<string>() {  "MigrationStartView",
                                                    "MigrationChooseMigrationTypeView",
                                                    "MigrationFinishView"};

            }

            // The step list depends on the chosen migration type, so it must be regenerated after
            // the type changes for the wizard to show the right views.
            switch (migrationViewModel.MigrationType)
            {
                case MigrationType.WibuBoxToCmDongleUfc:
                    return new List<string>() {   "MigrationStartView",
                                                    "MigrationChooseMigrationTypeView",
                                                    "MigrationEnterTicketView",
                                                    "MigrationChooseDongleView",
                                                    "MigrationFinishView"};
                case MigrationType.CmDongleNonUfcToCmCongleUfc:
                    return new List<string>() {   "MigrationStartView",
                                                    "MigrationChooseMigrationTypeView",
                                                    "MigrationFinishView"};
                case MigrationType.WibuBoxDeactivation:
                    return new List<string>() {   "MigrationStartView",
                                                    "MigrationChooseMigrationTypeView",
                                                    "MigrationFinishView"};
                // An unknown migration type yields an empty list, leaving no supported states.
                default:
                    return new List<string>();

            }

        }

        /// <summary>
        /// Resetting the stored values to prepare for a new migration request.
        /// </summary>
        protected internal override sealed void Reset()
        {
            base.Reset();

            // Going through the property rather than the field ensures the inner view model exists
            // before it is reset, even if no migration step was shown yet.
            MigrationViewModel.Reset();
        }

        /// <summary>
        ///  Implementation of <see cref="IConfirmNavigationRequest"/>. 
        ///  Refuses navigation to a migration view while the license server is not available.
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        /// <param name="continuationCallback">Callback that confirms or refuses the navigation.</param>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // Only targets whose URI starts with "Migration" need the license server; other
            // navigation is always confirmed.
            if (navigationContext.Uri.OriginalString.StartsWith("Migration") && !TornetecServerAvailable)
            {
                // Navigation is refused before the connection check runs, so the current view
                // stays while the server is checked again.
                continuationCallback(false);
                VerifyConnectionToTornetecServer(false, true, true);
            }
            else
            {
                continuationCallback(true);
            }

        }
    }
}
