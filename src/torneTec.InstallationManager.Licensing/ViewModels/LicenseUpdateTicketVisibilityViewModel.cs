/*
 * Holds the update ticket's per-field visibility flags and mirrors them to the
 * TicketVisibility_LicenseUpdate_ keys of the shared settings object K.Default. Values flow in
 * once at construction and again after Reset. They flow out through SaveSettings when the process
 * exits or the garbage collector finalizes the instance. Each field is read in LoadSettings and
 * written in SaveSettings against the same key. Reset touches only this prefix, so the activation
 * and deactivation keys keep their values.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using torneTec.SessionManager;
    using K = torneTec.InstallationManager.Licensing.Properties.Settings;
    using SM = torneTec.SessionManager;

    /// <summary>
    /// Ticket field visibility for license update, stored under the LicenseUpdate settings keys.
    /// </summary>
    public class LicenseUpdateTicketVisibilityViewModel : TicketVisisbilityBaseViewModel
    {
        /// <summary>
        /// Stored choices are loaded at construction so bindings start from persisted values.
        /// </summary>
        public LicenseUpdateTicketVisibilityViewModel()
        {
            // Loads before the exit handler is attached, so the first thing a later save can write
            // is the stored state or the user's edits to it.
            this.LoadSettings();
            // The captured this keeps the instance referenced by the static event until process
            // exit, when its current flags are saved.
            System.AppDomain.CurrentDomain.ProcessExit += (sender, args) => this.SaveSettings();
        }

        /// <summary>
        /// Also saves when the garbage collector finalizes this instance.
        /// </summary>
        ~LicenseUpdateTicketVisibilityViewModel()
        {
            // SaveSettings catches and logs its own exceptions, so running it from the finalizer
            // throws nothing out of it.
            this.SaveSettings();
        }

        /// <summary>
        /// One assignment per field; Id reads the LicenseId key. A field left out of this list
        /// keeps its base default.
        /// </summary>
        private void LoadSettings()
        {
            // A single try spans all eighteen reads, so if, say, the LicenseQuantity read throws,
            // the ten flags before it are loaded and the last seven stay unchanged.
            try
            {
                this.LicenseName.Value = K.Default.TicketVisibility_LicenseUpdate_LicenseName_Visible;
                // The Id property pairs with the LicenseId key; SaveSettings writes it back to the
                // same key.
                this.Id.Value = K.Default.TicketVisibility_LicenseUpdate_LicenseId_Visible;
                this.SupportedLicenseTransfer.Value = K.Default.TicketVisibility_LicenseUpdate_SupportedLicenseTransfer_Visible;
                this.LicenseState.Value = K.Default.TicketVisibility_LicenseUpdate_LicenseState_Visible;
                this.MaintenancePeriodEnd.Value = K.Default.TicketVisibility_LicenseUpdate_MaintenancePeriodEnd_Visible;
                this.ConfirmationState.Value = K.Default.TicketVisibility_LicenseUpdate_ConfirmationState_Visible;
                this.CurrentContainer.Value = K.Default.TicketVisibility_LicenseUpdate_CurrentContainer_Visible;
                this.RecentContainer.Value = K.Default.TicketVisibility_LicenseUpdate_RecentContainer_Visible;
                this.SupportedTargetContainerTypeNames.Value = K.Default.TicketVisibility_LicenseUpdate_SupportedTargetContainerTypeNames_Visible;
                this.Accessibility.Value = K.Default.TicketVisibility_LicenseUpdate_Accessibility_Visible;
                this.LicenseQuantity.Value = K.Default.TicketVisibility_LicenseUpdate_LicenseQuantity_Visible;
                this.UsagePeriod.Value = K.Default.TicketVisibility_LicenseUpdate_UsagePeriod_Visible;
                this.ExpirationDate.Value = K.Default.TicketVisibility_LicenseUpdate_ExpirationDate_Visible;
                this.RequiredWibuKeyId.Value = K.Default.TicketVisibility_LicenseUpdate_RequiredWibuKeyId_Visible;
                this.Identification.Value = K.Default.TicketVisibility_LicenseUpdate_Identification_Visible;
                this.CustomInfo.Value = K.Default.TicketVisibility_LicenseUpdate_CustomInfo_Visible;
                this.ProductCode.Value = K.Default.TicketVisibility_LicenseUpdate_ProductCode_Visible;
                this.LingerTime.Value = K.Default.TicketVisibility_LicenseUpdate_LingerTime_Visible;
            }
            catch (System.Exception exception)
            {
                // Errors are logged and swallowed, so a missing key stops loading partway through
                // without failing the caller.
                SM.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.LoadSettings));
            }
        }

        /// <summary>
        /// Can run twice for one instance, from the exit handler and from the finalizer; each run
        /// copies the flags as they are at that point.
        /// </summary>
        private void SaveSettings()
        {
            // One try spans the writes and Save, so an exception partway skips Save and leaves the
            // keys written so far changed only in memory.
            try
            {
                K.Default.TicketVisibility_LicenseUpdate_LicenseName_Visible = this.LicenseName.Value;
                // Same Id-to-LicenseId pairing as in LoadSettings.
                K.Default.TicketVisibility_LicenseUpdate_LicenseId_Visible = this.Id.Value;
                K.Default.TicketVisibility_LicenseUpdate_SupportedLicenseTransfer_Visible = this.SupportedLicenseTransfer.Value;
                K.Default.TicketVisibility_LicenseUpdate_LicenseState_Visible = this.LicenseState.Value;
                K.Default.TicketVisibility_LicenseUpdate_MaintenancePeriodEnd_Visible = this.MaintenancePeriodEnd.Value;
                K.Default.TicketVisibility_LicenseUpdate_ConfirmationState_Visible = this.ConfirmationState.Value;
                K.Default.TicketVisibility_LicenseUpdate_CurrentContainer_Visible = this.CurrentContainer.Value;
                K.Default.TicketVisibility_LicenseUpdate_RecentContainer_Visible = this.RecentContainer.Value;
                K.Default.TicketVisibility_LicenseUpdate_SupportedTargetContainerTypeNames_Visible = this.SupportedTargetContainerTypeNames.Value;
                K.Default.TicketVisibility_LicenseUpdate_Accessibility_Visible = this.Accessibility.Value;
                K.Default.TicketVisibility_LicenseUpdate_LicenseQuantity_Visible = this.LicenseQuantity.Value;
                K.Default.TicketVisibility_LicenseUpdate_UsagePeriod_Visible = this.UsagePeriod.Value;
                K.Default.TicketVisibility_LicenseUpdate_ExpirationDate_Visible = this.ExpirationDate.Value;
                K.Default.TicketVisibility_LicenseUpdate_RequiredWibuKeyId_Visible = this.RequiredWibuKeyId.Value;
                K.Default.TicketVisibility_LicenseUpdate_Identification_Visible = this.Identification.Value;
                K.Default.TicketVisibility_LicenseUpdate_CustomInfo_Visible = this.CustomInfo.Value;
                K.Default.TicketVisibility_LicenseUpdate_ProductCode_Visible = this.ProductCode.Value;
                K.Default.TicketVisibility_LicenseUpdate_LingerTime_Visible = this.LingerTime.Value;
                // Persists all user-scoped values of the shared Settings instance, not only the
                // update keys.
                K.Default.Save();
            }
            catch (System.Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.SaveSettings));
            }
        }

        /// <summary>
        /// Restores the defaults of the update ticket visibility keys only, then reloads this
        /// instance from them.
        /// </summary>
        protected override void Reset()
        {
            // Uses the prefix shared by every key in this class, so a key named without it would
            // survive a reset.
            K.Default.ResetToDefaults("TicketVisibility_LicenseUpdate_");

            // Without reloading, the bound flags would still show pre-reset values although the
            // settings were restored.
            this.LoadSettings();
        }
    }
}
