/*
 * Keeps the deactivation ticket's per-field visibility flags in step with the user settings object
 * K.Default. Each flag is read from its TicketVisibility_LicenseDeactivation_ key at construction.
 * The same flags are written back and saved when the process exits or the instance is finalized.
 * Reset restores only the keys with that prefix and reloads, so other scenarios' keys are left as
 * they are. Load and Save must pair each property with the same key, or a flag would be read from
 * one key and stored under another.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using torneTec.SessionManager;
    using K = torneTec.InstallationManager.Licensing.Properties.Settings;
    using SM = torneTec.SessionManager;

    /// <summary>
    /// Ticket field visibility for license deactivation, using the LicenseDeactivation settings
    /// keys; LicenseDeactivationViewModel holds one for its dialog.
    /// </summary>
    public class LicenseDeactivationTicketVisibilityViewModel : TicketVisisbilityBaseViewModel
    {
        /// <summary>
        /// Reads the stored choices when the view model creates it, before the dialog can show
        /// them.
        /// </summary>
        public LicenseDeactivationTicketVisibilityViewModel()
        {
            // Runs before the constructor returns, so every Value already holds its stored flag
            // when the dialog first binds to it.
            this.LoadSettings();
            // The lambda captures this, so the static ProcessExit event holds the instance until
            // the process ends and then saves its current flags; every new instance adds one more
            // handler.
            System.AppDomain.CurrentDomain.ProcessExit += (sender, args) => this.SaveSettings();
        }

        /// <summary>
        /// Also saves when the garbage collector finalizes this instance.
        /// </summary>
        ~LicenseDeactivationTicketVisibilityViewModel()
        {
            // Uses the same SaveSettings path as the exit handler, which logs its own errors, so
            // no settings exception leaves the finalizer.
            this.SaveSettings();
        }

        /// <summary>
        /// Keys follow TicketVisibility_LicenseDeactivation_&lt;Field&gt;_Visible, except Id, which
        /// uses LicenseId; keep Load and Save in the same mapping.
        /// </summary>
        private void LoadSettings()
        {
            // One try covers all reads, so the first failing key ends loading: if the
            // MaintenancePeriodEnd read throws, the four flags from LicenseName to LicenseState
            // hold stored values and MaintenancePeriodEnd onward keep what they had.
            try
            {
                this.LicenseName.Value = K.Default.TicketVisibility_LicenseDeactivation_LicenseName_Visible;
                this.Id.Value = K.Default.TicketVisibility_LicenseDeactivation_LicenseId_Visible;
                this.SupportedLicenseTransfer.Value = K.Default.TicketVisibility_LicenseDeactivation_SupportedLicenseTransfer_Visible;
                this.LicenseState.Value = K.Default.TicketVisibility_LicenseDeactivation_LicenseState_Visible;
                this.MaintenancePeriodEnd.Value = K.Default.TicketVisibility_LicenseDeactivation_MaintenancePeriodEnd_Visible;
                this.ConfirmationState.Value = K.Default.TicketVisibility_LicenseDeactivation_ConfirmationState_Visible;
                this.CurrentContainer.Value = K.Default.TicketVisibility_LicenseDeactivation_CurrentContainer_Visible;
                this.RecentContainer.Value = K.Default.TicketVisibility_LicenseDeactivation_RecentContainer_Visible;
                this.SupportedTargetContainerTypeNames.Value = K.Default.TicketVisibility_LicenseDeactivation_SupportedTargetContainerTypeNames_Visible;
                this.Accessibility.Value = K.Default.TicketVisibility_LicenseDeactivation_Accessibility_Visible;
                this.LicenseQuantity.Value = K.Default.TicketVisibility_LicenseDeactivation_LicenseQuantity_Visible;
                this.UsagePeriod.Value = K.Default.TicketVisibility_LicenseDeactivation_UsagePeriod_Visible;
                this.ExpirationDate.Value = K.Default.TicketVisibility_LicenseDeactivation_ExpirationDate_Visible;
                this.RequiredWibuKeyId.Value = K.Default.TicketVisibility_LicenseDeactivation_RequiredWibuKeyId_Visible;
                this.Identification.Value = K.Default.TicketVisibility_LicenseDeactivation_Identification_Visible;
                this.CustomInfo.Value = K.Default.TicketVisibility_LicenseDeactivation_CustomInfo_Visible;
                this.ProductCode.Value = K.Default.TicketVisibility_LicenseDeactivation_ProductCode_Visible;
                this.LingerTime.Value = K.Default.TicketVisibility_LicenseDeactivation_LingerTime_Visible;
            }
            catch (System.Exception exception)
            {
                // On failure the fields not yet read keep their previous values and the error is
                // only logged.
                SM.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.LoadSettings));
            }
        }

        /// <summary>
        /// Called from both the exit handler and the finalizer, so it can run more than once for
        /// one instance; each run writes the flags as they stand at that moment.
        /// </summary>
        private void SaveSettings()
        {
            // All writes share one try, so a failure partway leaves the earlier keys changed in
            // memory and skips Save; those changes are written by the next Save of K.Default from
            // any caller.
            try
            {
                K.Default.TicketVisibility_LicenseDeactivation_LicenseName_Visible = this.LicenseName.Value;
                // Id writes to the LicenseId key, matching the read in LoadSettings.
                K.Default.TicketVisibility_LicenseDeactivation_LicenseId_Visible = this.Id.Value;
                K.Default.TicketVisibility_LicenseDeactivation_SupportedLicenseTransfer_Visible = this.SupportedLicenseTransfer.Value;
                K.Default.TicketVisibility_LicenseDeactivation_LicenseState_Visible = this.LicenseState.Value;
                K.Default.TicketVisibility_LicenseDeactivation_MaintenancePeriodEnd_Visible = this.MaintenancePeriodEnd.Value;
                K.Default.TicketVisibility_LicenseDeactivation_ConfirmationState_Visible = this.ConfirmationState.Value;
                K.Default.TicketVisibility_LicenseDeactivation_CurrentContainer_Visible = this.CurrentContainer.Value;
                K.Default.TicketVisibility_LicenseDeactivation_RecentContainer_Visible = this.RecentContainer.Value;
                K.Default.TicketVisibility_LicenseDeactivation_SupportedTargetContainerTypeNames_Visible = this.SupportedTargetContainerTypeNames.Value;
                K.Default.TicketVisibility_LicenseDeactivation_Accessibility_Visible = this.Accessibility.Value;
                K.Default.TicketVisibility_LicenseDeactivation_LicenseQuantity_Visible = this.LicenseQuantity.Value;
                K.Default.TicketVisibility_LicenseDeactivation_UsagePeriod_Visible = this.UsagePeriod.Value;
                K.Default.TicketVisibility_LicenseDeactivation_ExpirationDate_Visible = this.ExpirationDate.Value;
                K.Default.TicketVisibility_LicenseDeactivation_RequiredWibuKeyId_Visible = this.RequiredWibuKeyId.Value;
                K.Default.TicketVisibility_LicenseDeactivation_Identification_Visible = this.Identification.Value;
                K.Default.TicketVisibility_LicenseDeactivation_CustomInfo_Visible = this.CustomInfo.Value;
                K.Default.TicketVisibility_LicenseDeactivation_ProductCode_Visible = this.ProductCode.Value;
                K.Default.TicketVisibility_LicenseDeactivation_LingerTime_Visible = this.LingerTime.Value;
                // Saves the whole Settings object, so unsaved changes made elsewhere to it are
                // written as well.
                K.Default.Save();
            }
            catch (System.Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.SaveSettings));
            }
        }

        /// <summary>
        /// Restores the defaults of the deactivation ticket visibility keys only, then reloads this
        /// instance from them.
        /// </summary>
        protected override void Reset()
        {
            // Every key used in LoadSettings and SaveSettings starts with this prefix, so a new
            // key must keep it to be covered by Reset.
            K.Default.ResetToDefaults("TicketVisibility_LicenseDeactivation_");

            // Resetting changes only the settings object; without this reload the bound Value
            // properties would keep showing the old flags.
            this.LoadSettings();
        }
    }
}
