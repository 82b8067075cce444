/*
 * Keeps the column visibility choices of the ticket info view in the application settings. The
 * constructor copies each stored TicketInfoView_ setting into the matching inherited
 * BoolPropertyViewModel. The values are written back and saved on process exit and again from the
 * finalizer. Reset restores the stored defaults and loads them into the items.
 */
using System;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.ViewModels;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    ///     ViewModel to specify the visibility of the elements in the TicketInfoView.
    /// </summary>
    public class TicketInfoTicketVisibilityViewModel : TicketVisisbilityBaseViewModel
    {
        /// <summary>
        ///     Constructs a new instance.
        /// </summary>
        public TicketInfoTicketVisibilityViewModel()
        {
            // Settings are loaded before the exit handler is registered. The handler's lambda
            // refers to this instance, so the static ProcessExit event keeps the instance
            // reachable until the process ends.
            LoadSettings();
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => SaveSettings();
        }

        /// <summary>
        ///     Destructs a TicketInfoTicketVisibilityViewModel instance.
        /// </summary>
        ~TicketInfoTicketVisibilityViewModel() => SaveSettings();

        /// <summary>
        ///     Loads user settings into this view model.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Each inherited visibility item maps to a setting named
                // TicketInfoView_<Name>_Visible, except Id, which maps to LicenseId. A new column
                // needs a base property, a setting, and matching lines both here and in
                // SaveSettings.
                LicenseName.Value = Settings.Default.TicketInfoView_LicenseName_Visible;
                Id.Value = Settings.Default.TicketInfoView_LicenseId_Visible;
                SupportedLicenseTransfer.Value = Settings.Default.TicketInfoView_SupportedLicenseTransfer_Visible;
                LicenseState.Value = Settings.Default.TicketInfoView_LicenseState_Visible;
                MaintenancePeriodEnd.Value = Settings.Default.TicketInfoView_MaintenancePeriodEnd_Visible;
                ConfirmationState.Value = Settings.Default.TicketInfoView_ConfirmationState_Visible;
                CurrentContainer.Value = Settings.Default.TicketInfoView_CurrentContainer_Visible;
                RecentContainer.Value = Settings.Default.TicketInfoView_RecentContainer_Visible;
                SupportedTargetContainerTypeNames.Value = Settings.Default.TicketInfoView_SupportedTargetContainerTypeNames_Visible;
                Accessibility.Value = Settings.Default.TicketInfoView_Accessibility_Visible;
                LicenseQuantity.Value = Settings.Default.TicketInfoView_LicenseQuantity_Visible;
                UsagePeriod.Value = Settings.Default.TicketInfoView_UsagePeriod_Visible;
                ExpirationDate.Value = Settings.Default.TicketInfoView_ExpirationDate_Visible;
                RequiredWibuKeyId.Value = Settings.Default.TicketInfoView_RequiredWibuKeyId_Visible;
                Identification.Value = Settings.Default.TicketInfoView_Identification_Visible;
                CustomInfo.Value = Settings.Default.TicketInfoView_CustomInfo_Visible;
                ProductCode.Value = Settings.Default.TicketInfoView_ProductCode_Visible;
                LingerTime.Value = Settings.Default.TicketInfoView_LingerTime_Visible;
            }
            catch (Exception e)
            {
                // If one setting read throws, the items after it keep the values they held before,
                // because the assignments run in order and the rest are skipped.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(LoadSettings));
            }
        }

        /// <summary>
        ///     Save user settings of this view model.
        /// </summary>
        private void SaveSettings()
        {
            // This is called at process exit and from the finalizer. An exception escaping either
            // ends the process, which is why everything here is caught.
            try
            {
                // This mirrors LoadSettings key by key, so the two lists must stay aligned. A key
                // missing here would keep its old stored value.
                Settings.Default.TicketInfoView_LicenseName_Visible = LicenseName.Value;
                Settings.Default.TicketInfoView_LicenseId_Visible = Id.Value;
                Settings.Default.TicketInfoView_SupportedLicenseTransfer_Visible = SupportedLicenseTransfer.Value;
                Settings.Default.TicketInfoView_LicenseState_Visible = LicenseState.Value;
                Settings.Default.TicketInfoView_MaintenancePeriodEnd_Visible = MaintenancePeriodEnd.Value;
                Settings.Default.TicketInfoView_ConfirmationState_Visible = ConfirmationState.Value;
                Settings.Default.TicketInfoView_CurrentContainer_Visible = CurrentContainer.Value;
                Settings.Default.TicketInfoView_RecentContainer_Visible = RecentContainer.Value;
                Settings.Default.TicketInfoView_SupportedTargetContainerTypeNames_Visible =
                    SupportedTargetContainerTypeNames.Value;
                Settings.Default.TicketInfoView_Accessibility_Visible = Accessibility.Value;
                Settings.Default.TicketInfoView_LicenseQuantity_Visible = LicenseQuantity.Value;
                Settings.Default.TicketInfoView_UsagePeriod_Visible = UsagePeriod.Value;
                Settings.Default.TicketInfoView_ExpirationDate_Visible = ExpirationDate.Value;
                Settings.Default.TicketInfoView_RequiredWibuKeyId_Visible = RequiredWibuKeyId.Value;
                Settings.Default.TicketInfoView_Identification_Visible = Identification.Value;
                Settings.Default.TicketInfoView_CustomInfo_Visible = CustomInfo.Value;
                Settings.Default.TicketInfoView_ProductCode_Visible = ProductCode.Value;
                Settings.Default.TicketInfoView_LingerTime_Visible = LingerTime.Value;
                // Without Save the assignments above would change only the in-memory settings and
                // would be lost when the process ends.
                Settings.Default.Save();
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, nameof(SaveSettings));
            }
        }

        /// <summary>
        ///     Resets all properties in this ViewModel back to the their default values.
        /// </summary>
        protected override void Reset()
        {
            // Restores the defaults of the TicketInfoView settings only. LoadSettings must follow,
            // or the items keep showing the old values.
            Settings.Default.ResetToDefaults("TicketInfoView_");
            LoadSettings();
        }
    }
}
