/*
 * Holds the column-visibility switches for the borrow license overview and keeps them across runs
 * in the application settings under the BorrowLicenseOverview_ prefix. The constructor adds five
 * borrow-specific switches to the inherited PropertyItems list, copies the stored values into the
 * switches, and then hides base columns that do not apply here. SaveSettings writes the values
 * back and saves them, both on process exit and from the finalizer. Reset asks the settings store
 * to restore the prefixed defaults and then reloads them, so the switches and the store agree
 * again.
 */
using System;
using System.ComponentModel.Composition;
using torneTec.SessionManager;
using torneTec.InstallationManager.ViewModels;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// ViewModel for a borrow license overview.
    /// </summary>

    public class BorrowLicenseVisisbilityViewModel : LicenseVisisbilityBaseViewModel
    {
        #region Creation

        /// <summary>
        /// Creates a new instance of the <see cref="BorrowLicenseVisisbilityViewModel"/> class.
        /// </summary>
        public BorrowLicenseVisisbilityViewModel()
            : base()
        {
            // The five switches must exist before LoadSettings runs, because it assigns their
            // Value. A null switch there would throw inside its try, and every assignment after
            // that point would be skipped.
            TargetBorrowCmContainerTypeName = new BoolPropertyViewModel("TargetBorrowCmContainerTypeName", true, "Target CmContainer Type");
            // The order of these Add calls sets the order of the five new switches relative to
            // each other in PropertyItems.
            PropertyItems.Add(TargetBorrowCmContainerTypeName);
            SupportedBorrowTargetCmContainerTypeNames = new BoolPropertyViewModel("SupportedBorrowTargetCmContainerTypeNames", true, "Supported CmContainer Types");
            PropertyItems.Add(SupportedBorrowTargetCmContainerTypeNames);
            BorrowableItemsCount = new BoolPropertyViewModel("BorrowableItemsCount", true, "#Available");
            PropertyItems.Add(BorrowableItemsCount);
            BorrowedItemsCount = new BoolPropertyViewModel("BorrowedItemsCount", true, "#Borrowed");
            PropertyItems.Add(BorrowedItemsCount);
            MaxBorrowPeriod = new BoolPropertyViewModel("MaxBorrowPeriod", true, "Max Borrow Period");
            PropertyItems.Add(MaxBorrowPeriod);
            // Loading comes after creation and before hiding, so stored values reach every switch,
            // including ones about to be hidden.
            LoadSettings();
            //Hide properties of normal licenses.
            BorrowType.Visible = false;
            BorrowExpirationTime.Visible = false;
            BorrowSourceCmContainer.Visible = false;
            LingerTime.Visible = false;
            // Type is hidden here, yet LoadSettings still fills its Value and SaveSettings still
            // writes it. Visible and Value are therefore independent: hiding a column neither
            // changes nor drops its stored choice.
            Type.Visible = false;

            // Each constructed instance adds its own handler to the process-wide exit event. All
            // of them write the same BorrowLicenseOverview_ keys, and handlers run in registration
            // order, so with several instances the last-registered one decides what is stored.
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => SaveSettings();
        }

        /// <summary>
        /// Destructor of the class <see cref="BorrowLicenseVisisbilityViewModel"/>.
        /// </summary>
        ~BorrowLicenseVisisbilityViewModel()
        {
            // SaveSettings catches and logs every exception, so no exception escapes from this
            // finalizer.
            SaveSettings();
        }

        #endregion Creation

        #region Properties

        /// <summary>
        /// The ViewModel for default visibility property of the target CmContainer type name for borrowing
        /// for a borrow license overview.
        /// </summary>
        public BoolPropertyViewModel TargetBorrowCmContainerTypeName { get; }

        /// <summary>
        /// The ViewModel for default visibility property of supported CmContainerTypenames for borrowing
        /// for a borrow license overview.
        /// </summary>
        public BoolPropertyViewModel SupportedBorrowTargetCmContainerTypeNames { get; }

        /// <summary>
        /// The ViewModel for default visibility property of borrowable licenses
        /// for a borrow license overview.
        /// </summary>
        public BoolPropertyViewModel BorrowableItemsCount { get; }

        /// <summary>
        /// The ViewModel for default visibility property of borrowed licenses
        /// for a borrow license overview.
        /// </summary>
        public BoolPropertyViewModel BorrowedItemsCount { get; }

        /// <summary>
        /// The ViewModel for default visibility property of MaxBorrowPeriod of licenses.
        /// for a borrow license overview.
        /// </summary>
        public BoolPropertyViewModel MaxBorrowPeriod { get; }

        #endregion Properties

        #region Utils

        /// <summary>
        /// Copies each BorrowLicenseOverview_ setting into the matching switch, twenty-three
        /// assignments in one try. If one assignment throws, the earlier columns keep their loaded
        /// values and the later ones keep whatever they held before the call.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                LicenseName.Value = Properties.Settings.Default.BorrowLicenseOverview_Name_Visible;
                Id.Value = Properties.Settings.Default.BorrowLicenseOverview_Id_Visible;
                Type.Value = Properties.Settings.Default.BorrowLicenseOverview_Type_Visible;
                CmContainer.Value = Properties.Settings.Default.BorrowLicenseOverview_CmContainer_Visible;
                CmContainerName.Value = Properties.Settings.Default.BorrowLicenseOverview_CmContainerName_Visible;
                Location.Value = Properties.Settings.Default.BorrowLicenseOverview_Location_Visible;
                CmContainerType.Value = Properties.Settings.Default.BorrowLicenseOverview_CmContainerType_Visible;
                LicenseQuantity.Value = Properties.Settings.Default.BorrowLicenseOverview_LicenseQuantity_Visible;
                MaintenancePeriodEnd.Value = Properties.Settings.Default.BorrowLicenseOverview_MaintenancePeriodEnd_Visible;
                UsagePeriodStart.Value = Properties.Settings.Default.BorrowLicenseOverview_UsagePeriodStart_Visible;
                UsagePeriodEnd.Value = Properties.Settings.Default.BorrowLicenseOverview_UsagePeriodEnd_Visible;
                UsagePeriod.Value = Properties.Settings.Default.BorrowLicenseOverview_UsagePeriod_Visible;
                ExpirationTime.Value = Properties.Settings.Default.BorrowLicenseOverview_ExpirationTime_Visible;
                ServerAddress.Value = Properties.Settings.Default.BorrowLicenseOverview_ServerAddress_Visible;
                ServerName.Value = Properties.Settings.Default.BorrowLicenseOverview_ServerName_Visible;
                Accessibility.Value = Properties.Settings.Default.BorrowLicenseOverview_Accessibility_Visible;
                TicketIdentification.Value = Properties.Settings.Default.BorrowLicenseOverview_TicketIdentification_Visible;
                ProductCode.Value = Properties.Settings.Default.BorrowLicenseOverview_ProductCode_Visible;
                BorrowableItemsCount.Value = Properties.Settings.Default.BorrowLicenseOverview_BorrowableItemsCount_Visible;
                BorrowedItemsCount.Value = Properties.Settings.Default.BorrowLicenseOverview_BorrowedItemsCount_Visible;
                MaxBorrowPeriod.Value = Properties.Settings.Default.BorrowLicenseOverview_MaxBorrowPeriod_Visible;
                // The property name contains Cm but the setting key does not
                // (TargetBorrowContainerTypeName). The same holds for the next line, so renaming
                // either side must keep these pairs matched here and in SaveSettings.
                TargetBorrowCmContainerTypeName.Value = Properties.Settings.Default.BorrowLicenseOverview_TargetBorrowContainerTypeName_Visible;
                SupportedBorrowTargetCmContainerTypeNames.Value = Properties.Settings.Default.BorrowLicenseOverview_SupportedBorrowTargetContainerTypeNames_Visible;
            }
            catch (Exception exception)
            {
                // The failure is logged with the method name and swallowed, so the constructor and
                // Reset carry on with whichever values were applied.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "LoadSettings");
            }
        }

        /// <summary>
        /// Writes the same twenty-three keys that LoadSettings reads, taking them from the
        /// switches, and then persists them. Both methods must list matching key and switch pairs,
        /// or a column would load from one key and save to another.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.BorrowLicenseOverview_Name_Visible = LicenseName.Value;
                Properties.Settings.Default.BorrowLicenseOverview_Id_Visible = Id.Value;
                Properties.Settings.Default.BorrowLicenseOverview_Type_Visible = Type.Value;
                Properties.Settings.Default.BorrowLicenseOverview_CmContainer_Visible = CmContainer.Value;
                Properties.Settings.Default.BorrowLicenseOverview_CmContainerName_Visible = CmContainerName.Value;
                Properties.Settings.Default.BorrowLicenseOverview_Location_Visible = Location.Value;
                Properties.Settings.Default.BorrowLicenseOverview_CmContainerType_Visible = CmContainerType.Value;
                Properties.Settings.Default.BorrowLicenseOverview_LicenseQuantity_Visible = LicenseQuantity.Value;
                Properties.Settings.Default.BorrowLicenseOverview_MaintenancePeriodEnd_Visible = MaintenancePeriodEnd.Value;
                Properties.Settings.Default.BorrowLicenseOverview_UsagePeriodStart_Visible = UsagePeriodStart.Value;
                Properties.Settings.Default.BorrowLicenseOverview_UsagePeriodEnd_Visible = UsagePeriodEnd.Value;
                Properties.Settings.Default.BorrowLicenseOverview_UsagePeriod_Visible = UsagePeriod.Value;
                Properties.Settings.Default.BorrowLicenseOverview_ExpirationTime_Visible = ExpirationTime.Value;
                Properties.Settings.Default.BorrowLicenseOverview_ServerAddress_Visible = ServerAddress.Value;
                Properties.Settings.Default.BorrowLicenseOverview_ServerName_Visible = ServerName.Value;
                Properties.Settings.Default.BorrowLicenseOverview_Accessibility_Visible = Accessibility.Value;
                Properties.Settings.Default.BorrowLicenseOverview_TicketIdentification_Visible = TicketIdentification.Value;
                Properties.Settings.Default.BorrowLicenseOverview_ProductCode_Visible = ProductCode.Value;
                Properties.Settings.Default.BorrowLicenseOverview_BorrowableItemsCount_Visible = BorrowableItemsCount.Value;
                Properties.Settings.Default.BorrowLicenseOverview_BorrowedItemsCount_Visible = BorrowedItemsCount.Value;
                Properties.Settings.Default.BorrowLicenseOverview_MaxBorrowPeriod_Visible = MaxBorrowPeriod.Value;
                Properties.Settings.Default.BorrowLicenseOverview_TargetBorrowContainerTypeName_Visible = TargetBorrowCmContainerTypeName.Value;
                Properties.Settings.Default.BorrowLicenseOverview_SupportedBorrowTargetContainerTypeNames_Visible = SupportedBorrowTargetCmContainerTypeNames.Value;
                // Save is reached only if every assignment above succeeded. After a failure, the
                // keys already assigned are changed in Settings.Default in memory but are not
                // saved by this call.
                Properties.Settings.Default.Save();
            }
            catch (Exception exception)
            {
                // Swallowing the exception keeps both the exit handler and the finalizer from
                // throwing.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "SaveSettings");
            }
        }

        /// <inheritdoc />
        protected override void Reset()
        {
            // Restores the defaults of this overview's columns only.
            Properties.Settings.Default.ResetToDefaults("BorrowLicenseOverview_");
            // Reloading pushes the restored defaults into the switches. Without it, the switches
            // would keep showing the old choices while the store held the defaults.
            LoadSettings();
        }

        #endregion Utils
    }
}
