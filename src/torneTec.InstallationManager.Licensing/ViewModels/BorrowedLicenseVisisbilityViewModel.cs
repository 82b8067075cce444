/*
 * Holds the column-visibility switches for the overview of borrowed and returned borrowed
 * licenses, stored under the ReturnBorrowedLicense_ settings prefix. The constructor adds two
 * borrow-server switches to the inherited PropertyItems, loads the stored values, and then hides
 * many base columns this overview does not show. Only eight columns are persisted: SaveSettings
 * writes them on process exit and from the finalizer. Reset restores the prefixed defaults through
 * the settings store and reloads them.
 */
using System;
using System.ComponentModel.Composition;
using torneTec.SessionManager;
using torneTec.InstallationManager.ViewModels;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// ViewModel for a borrowed license or a returned borrowed license overview.
    /// </summary>
    public class BorrowedLicenseVisisbilityViewModel : LicenseVisisbilityBaseViewModel
    {
        #region Creation

        /// <summary>
        /// Creates a new instance of the <see cref="BorrowedLicenseVisisbilityViewModel"/> class.
        /// </summary>
        public BorrowedLicenseVisisbilityViewModel()
            : base()
        {
            // Both server switches must exist before LoadSettings assigns their Value. A null
            // switch would throw inside its try and skip the remaining loads.
            BorrowServerAddress = new BoolPropertyViewModel("BorrowServerAddress", true, "Borrow Server Address");
            PropertyItems.Add(BorrowServerAddress);
            BorrowServerName = new BoolPropertyViewModel("BorrowServerName", true, "Borrow Server Name");
            PropertyItems.Add(BorrowServerName);
            LoadSettings();
            //Hide properties of normal licenses.
            Id.Visible = false;
            Type.Visible = false;
            Location.Visible = false;
            BorrowType.Visible = false;
            Accessibility.Visible = false;
            LicenseQuantity.Visible = false;
            MaintenancePeriodEnd.Visible = false;
            LingerTime.Visible = false;
            ServerAddress.Visible = false;
            ServerName.Visible = false;
            TicketIdentification.Visible = false;
            ExpirationTime.Visible = false;
            UsagePeriod.Visible = false;
            UsagePeriodStart.Visible = false;
            UsagePeriodEnd.Visible = false;

            // Each instance adds its own exit handler writing the same ReturnBorrowedLicense_
            // keys, so with several instances the handler registered last determines the stored
            // values.
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => SaveSettings();
        }

        /// <summary>
        /// Destructor of the class <see cref="BorrowedLicenseVisisbilityViewModel"/>.
        /// </summary>
        ~BorrowedLicenseVisisbilityViewModel()
        {
            // SaveSettings catches and logs every exception, so this finalizer cannot throw.
            SaveSettings();
        }

        #endregion Creation

        #region Properties

        /// <summary>
        /// The ViewModel for default visibility property borrow server address of borrowed licenses
        /// for a borrowed license or a returned borrowed license overview.
        /// </summary>
        public BoolPropertyViewModel BorrowServerAddress { get; }

        /// <summary>
        /// The ViewModel for default visibility property borrow server name of borrowed licenses
        /// for a borrowed license or a returned borrowed license overview.
        /// </summary>
        public BoolPropertyViewModel BorrowServerName { get; }

        #endregion Properties

        #region Utils

        /// <summary>
        /// Reads the eight ReturnBorrowedLicense_ keys into their switches in one try. A failure
        /// partway leaves the earlier columns loaded and the later ones unchanged.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                CmContainer.Value = Properties.Settings.Default.ReturnBorrowedLicense_CmContainer_Visible;
                CmContainerName.Value = Properties.Settings.Default.ReturnBorrowedLicense_CmContainerName_Visible;
                BorrowExpirationTime.Value = Properties.Settings.Default.ReturnBorrowedLicense_BorrowExpirationTime_Visible;
                BorrowSourceCmContainer.Value = Properties.Settings.Default.ReturnBorrowedLicense_BorrowSourceCmContainer_Visible;
                CmContainerType.Value = Properties.Settings.Default.ReturnBorrowedLicense_CmContainerType_Visible;
                BorrowServerAddress.Value = Properties.Settings.Default.ReturnBorrowedLicense_BorrowServerAddress_Visible;
                BorrowServerName.Value = Properties.Settings.Default.ReturnBorrowedLicense_BorrowServerName_Visible;
                ProductCode.Value = Properties.Settings.Default.ReturnBorrowedLicense_ProductCode_Visible;
            }
            catch (Exception exception)
            {
                // The failure is logged and swallowed, so the constructor and Reset continue with
                // whatever values were applied.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "LoadSettings");
            }
        }

        /// <summary>
        /// Writes back the same eight keys that LoadSettings reads; the key lists in both methods
        /// must stay paired.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.ReturnBorrowedLicense_CmContainer_Visible = CmContainer.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_CmContainerName_Visible = CmContainerName.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_BorrowExpirationTime_Visible = BorrowExpirationTime.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_BorrowSourceCmContainer_Visible = BorrowSourceCmContainer.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_CmContainerType_Visible = CmContainerType.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_BorrowServerAddress_Visible = BorrowServerAddress.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_BorrowServerName_Visible = BorrowServerName.Value;
                Properties.Settings.Default.ReturnBorrowedLicense_ProductCode_Visible = ProductCode.Value;

                // Reached only when all eight assignments above succeed.
                Properties.Settings.Default.Save();
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, "SaveSettings");
            }
        }

        /// <inheritdoc />
        protected override void Reset()
        {
            // Restores the defaults of this overview's columns only.
            Properties.Settings.Default.ResetToDefaults("ReturnBorrowedLicense_");
            // Reload so the switches show the defaults just restored in the store.
            LoadSettings();
        }
        #endregion Utils
    }
}
