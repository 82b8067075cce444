using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Renews the installed runtime licences: a valid, unexpired licence of a new licence file (or of the keystore's
    /// runtime licence files) replaces each installed licence of the same name and dongle number whose line differs.
    /// </summary>
    internal static class RuntimeLicensePromoter
    {
        internal static bool RenewLicensesByFile(string filePath, ObservableCollection<RuntimeLicenseViewModel> table)
        {
            return RenewLicensesByFileImpl(null, filePath, table);
        }

        /// <summary>
        /// With selected licence IDs, only the licences of those dongle numbers are renewed.
        /// </summary>
        internal static bool RenewLicensesByFileImpl(List<string> selectedLicenseIDs, string filePath, ObservableCollection<RuntimeLicenseViewModel> table)
        {
            RuntimeLicenseFileAccessor accessor = new RuntimeLicenseFileAccessor();
            if (!accessor.TryLoad(filePath))
            {
                // An unreadable file changes no licence in the table.
                MessageHandler.Instance.WriteToLog("Renewing licenses failed: cannot read '" + filePath + "'.", true);
                return false;
            }

            // Invalid or expired licences of the file never replace an installed one.
            foreach (RuntimeLicenseItem item in accessor.RuntimeLicenseItems.Where(item => item.Valid && !item.IsExpired))
            {
                // The selection match uses exact string equality, unlike the case-insensitive
                // dongle comparison in IsRenewedBy.
                if (selectedLicenseIDs != null && !selectedLicenseIDs.Contains(item.DongleNumber))
                {
                    continue;
                }
                // Iterates a copy of the table, so changes to the collection during the loop
                // cannot break the enumeration.
                foreach (RuntimeLicenseViewModel installed in table.ToList().Where(installed => IsRenewedBy(installed.License, item)))
                {
                    installed.UpdateContent(item);
                    MessageHandler.Instance.WriteToLog("License renewed: " + item.Name + " " + item.DongleNumber + " from '" + filePath + "'.");
                }
            }

            // Runs once per file, also when nothing was renewed.
            RuntimeLicenseViewModel.TriggerUIUpdates();
            return true;
        }

        internal static bool RenewLicensesByKeyStore(ObservableCollection<RuntimeLicenseViewModel> table)
        {
            bool success = true;
            foreach (KeyStoreItem item in KeyStore.Instance.Items.Where(item => item.Kind == FileKind.RuntimeFile))
            {
                // The non-short-circuit &= tries every keystore file even after one fails; the
                // result is false if any fails, and true when there are none.
                success &= RenewLicensesByFileImpl(null, item.LocalFullPath.FullName, table);
            }
            return success;
        }

        private static bool IsRenewedBy(RuntimeLicenseItem installed, RuntimeLicenseItem item)
        {
            return string.Equals(installed.Name, item.Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(installed.DongleNumber, item.DongleNumber, StringComparison.OrdinalIgnoreCase)
                && installed.LicenseFileLine != item.LicenseFileLine;
        }
    }
}
