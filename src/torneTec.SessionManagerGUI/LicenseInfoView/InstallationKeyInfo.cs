/*
 * Builds a flat, shared list of installation-key entries for display, with one entry for each key
 * read from the key file behind a KeyDiskViewModel. Add first drops that node's earlier entries
 * through Remove. It then parses the file with InstallationKeyFileAccessor and appends each parsed
 * KeyFileItem both to the static Table and to the node's own KeyInfo list, so Remove can find
 * exactly what Add put in. Entry properties read through to the node and the key item, and CDName
 * asks ReleasesAccessor on every read.
 */
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.UserMessages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class InstallationKeyInfo
    {
        private KeyDiskViewModel kdvm;
        private KeyFileItem kfi;
        /// <summary>
        /// Shared by all callers; Clear empties only this list and leaves each node's KeyInfo list
        /// as it is.
        /// </summary>
        private static ObservableCollection<InstallationKeyInfo> table = new ObservableCollection<InstallationKeyInfo>();

        public static ObservableCollection<InstallationKeyInfo> Table { get { return InstallationKeyInfo.table; } }

        public static void Clear()
        {
            table.Clear();
        }

        internal static void Remove(KeyDiskViewModel kdvm)
        {
            foreach (InstallationKeyInfo kfi in kdvm.KeyInfo)
            {
                Table.Remove(kfi);
            }
            kdvm.KeyInfo.Clear();
        }

        internal static void Add(KeyDiskViewModel kdvm)
        {
            // Removing first makes re-adding the same node replace its entries instead of
            // duplicating them.
            InstallationKeyInfo.Remove(kdvm);
            System.IO.FileInfo fi = kdvm.Item.LocalFullPath;
            InstallationKeyFileAccessor ifa = new InstallationKeyFileAccessor();
            // On a parse failure only a log line is written, and the node keeps the empty KeyInfo
            // that Remove left behind.
            if (!ifa.TryLoad(fi.FullName))
            {
                MessageHandler.Instance.WriteToLog("Failed parsing keyfile: " + fi.FullName, true);
            }
            else
            {
                foreach (KeyFileItem kfi in ifa.KeyFileItems)
                {
                    InstallationKeyInfo iki = new InstallationKeyInfo(kdvm, kfi);
                    InstallationKeyInfo.Table.Add(iki);
                    kdvm.KeyInfo.Add(iki);
                }
            }

        }

        private InstallationKeyInfo(KeyDiskViewModel kdvm, KeyFileItem item)
        {
            this.kdvm = kdvm;
            this.kfi = item;
        }


        public string Filename { get { return kdvm.Path; } }

        public string KeyName { get { return kfi.KeyName; } }

        public string Product { get { return "TBD AlexM"; } }

        public string Version { get { return kfi.Version; } }

        public string CDBuildNo { get { return kfi.CdBuildNumber.ToString(); } }

        public string CDVersion { get { return kfi.CdVersion; } }

        public string CDName { get { return DetermineInstallationSetName(); } }

        private string DetermineInstallationSetName()
        {
            // The build number is passed as its string form, and the lookup result is returned
            // unchanged.
            string result = FileAccessor.ReleasesAccessor.Instance.GetReleaseByCDBuildNumberAndVersion(kfi.CdBuildNumber.ToString(), kfi.CdVersion);
            return result;
        }
    }
}
