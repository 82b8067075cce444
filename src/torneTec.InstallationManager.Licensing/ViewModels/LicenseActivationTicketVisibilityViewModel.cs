/*
 * Keeps the visibility choices for the fields of a license activation ticket in step with the
 * application's settings store. The constructor copies eighteen stored values into the base class
 * properties. SaveSettings writes the same eighteen back and persists them, and it runs on process
 * exit and again from the finalizer. Reset restores the stored defaults for this key group and
 * reloads them, so the view shows the defaults at once while persisting them waits for the next
 * save.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using torneTec.SessionManager;
    using K = torneTec.InstallationManager.Licensing.Properties.Settings;
    using SM = torneTec.SessionManager;

    public class LicenseActivationTicketVisibilityViewModel : TicketVisisbilityBaseViewModel
    {
        public LicenseActivationTicketVisibilityViewModel()
        {
            // Loading happens before the exit handler is attached, so a save from that handler
            // writes back the values read from the store plus any later edits.
            this.LoadSettings();
            // The lambda captures this, so the static ProcessExit event keeps the instance
            // reachable until the process ends, and its current values are saved then.
            System.AppDomain.CurrentDomain.ProcessExit += (sender, args) => this.SaveSettings();
        }

        /// <summary>
        /// Also saves when the garbage collector finalizes this instance.
        /// </summary>
        ~LicenseActivationTicketVisibilityViewModel()
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Copies each stored value into the matching property in a fixed order. If one read or
        /// assignment throws, the remaining properties keep their prior values and the exception is
        /// logged rather than rethrown, so construction and Reset still complete.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                this.LicenseName.Value = K.Default.TicketVisibility_LicenseActivation_LicenseName_Visible;
                // The LicenseId setting feeds the property named Id; in the other seventeen pairs
                // the setting and the property share the same name.
                this.Id.Value = K.Default.TicketVisibility_LicenseActivation_LicenseId_Visible;
                this.SupportedLicenseTransfer.Value = K.Default.TicketVisibility_LicenseActivation_SupportedLicenseTransfer_Visible;
                this.LicenseState.Value = K.Default.TicketVisibility_LicenseActivation_LicenseState_Visible;
                this.MaintenancePeriodEnd.Value = K.Default.TicketVisibility_LicenseActivation_MaintenancePeriodEnd_Visible;
                this.ConfirmationState.Value = K.Default.TicketVisibility_LicenseActivation_ConfirmationState_Visible;
                this.CurrentContainer.Value = K.Default.TicketVisibility_LicenseActivation_CurrentContainer_Visible;
                this.RecentContainer.Value = K.Default.TicketVisibility_LicenseActivation_RecentContainer_Visible;
                this.SupportedTargetContainerTypeNames.Value = K.Default.TicketVisibility_LicenseActivation_SupportedTargetContainerTypeNames_Visible;
                this.Accessibility.Value = K.Default.TicketVisibility_LicenseActivation_Accessibility_Visible;
                this.LicenseQuantity.Value = K.Default.TicketVisibility_LicenseActivation_LicenseQuantity_Visible;
                this.UsagePeriod.Value = K.Default.TicketVisibility_LicenseActivation_UsagePeriod_Visible;
                this.ExpirationDate.Value = K.Default.TicketVisibility_LicenseActivation_ExpirationDate_Visible;
                this.RequiredWibuKeyId.Value = K.Default.TicketVisibility_LicenseActivation_RequiredWibuKeyId_Visible;
                this.Identification.Value = K.Default.TicketVisibility_LicenseActivation_Identification_Visible;
                this.CustomInfo.Value = K.Default.TicketVisibility_LicenseActivation_CustomInfo_Visible;
                this.ProductCode.Value = K.Default.TicketVisibility_LicenseActivation_ProductCode_Visible;
                this.LingerTime.Value = K.Default.TicketVisibility_LicenseActivation_LingerTime_Visible;
            }
            catch (System.Exception exception)
            {
                SM.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.LoadSettings));
            }
        }

        /// <summary>
        /// Mirrors LoadSettings key for key and then calls Save. Save runs only after all eighteen
        /// assignments succeed, because a throw jumps straight to the logging catch and skips it.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                K.Default.TicketVisibility_LicenseActivation_LicenseName_Visible = this.LicenseName.Value;
                K.Default.TicketVisibility_LicenseActivation_LicenseId_Visible = this.Id.Value;
                K.Default.TicketVisibility_LicenseActivation_SupportedLicenseTransfer_Visible = this.SupportedLicenseTransfer.Value;
                K.Default.TicketVisibility_LicenseActivation_LicenseState_Visible = this.LicenseState.Value;
                K.Default.TicketVisibility_LicenseActivation_MaintenancePeriodEnd_Visible = this.MaintenancePeriodEnd.Value;
                K.Default.TicketVisibility_LicenseActivation_ConfirmationState_Visible = this.ConfirmationState.Value;
                K.Default.TicketVisibility_LicenseActivation_CurrentContainer_Visible = this.CurrentContainer.Value;
                K.Default.TicketVisibility_LicenseActivation_RecentContainer_Visible = this.RecentContainer.Value;
                K.Default.TicketVisibility_LicenseActivation_SupportedTargetContainerTypeNames_Visible = this.SupportedTargetContainerTypeNames.Value;
                K.Default.TicketVisibility_LicenseActivation_Accessibility_Visible = this.Accessibility.Value;
                K.Default.TicketVisibility_LicenseActivation_LicenseQuantity_Visible = this.LicenseQuantity.Value;
                K.Default.TicketVisibility_LicenseActivation_UsagePeriod_Visible = this.UsagePeriod.Value;
                K.Default.TicketVisibility_LicenseActivation_ExpirationDate_Visible = this.ExpirationDate.Value;
                K.Default.TicketVisibility_LicenseActivation_RequiredWibuKeyId_Visible = this.RequiredWibuKeyId.Value;
                K.Default.TicketVisibility_LicenseActivation_Identification_Visible = this.Identification.Value;
                K.Default.TicketVisibility_LicenseActivation_CustomInfo_Visible = this.CustomInfo.Value;
                K.Default.TicketVisibility_LicenseActivation_ProductCode_Visible = this.ProductCode.Value;
                K.Default.TicketVisibility_LicenseActivation_LingerTime_Visible = this.LingerTime.Value;
                // Without this call the assignments above exist only in the in-memory settings
                // object and are not persisted.
                K.Default.Save();
            }
            catch (System.Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.SaveSettings));
            }
        }

        /// <summary>
        /// Restores the defaults of the activation ticket visibility keys only, then reloads this
        /// instance from them.
        /// </summary>
        protected override void Reset()
        {
            // Every key read and written in this class starts with this prefix, so all eighteen
            // visibility values fall within the reset.
            K.Default.ResetToDefaults("TicketVisibility_LicenseActivation_");

            // Reloading pushes the restored defaults into the properties; they reach persistent
            // storage only when SaveSettings next runs, on process exit or finalization.
            this.LoadSettings();
        }
    }
}
