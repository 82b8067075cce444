/*
 * Keeps one static, shared observable table of runtime license rows. Each row pairs a key disk
 * view model with one license item read from that disk's local license file. Add first drops the
 * disk's earlier rows from both the table and the disk's own RuntimeInfo list, then loads the file
 * and appends one row per item to both, so Remove has to clear both. After each successful load,
 * AutoSelect recomputes IsSelected across the whole table. The remaining properties expose the
 * item's fields for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.UserMessages;
using System.IO;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class RuntimeLicenseInfo
    {
        /// <summary>
        /// Shared by all disks. Clear empties only this table and leaves each disk's RuntimeInfo
        /// list as it is.
        /// </summary>
        private static ObservableCollection<RuntimeLicenseInfo> table = new ObservableCollection<RuntimeLicenseInfo>();
        private KeyDiskViewModel kdvm;
        private RuntimeLicenseItem rli;

        public static ObservableCollection<RuntimeLicenseInfo> Table
        {
            get
            {
                return table;
            }
        }

        public static void Clear()
        {
            table.Clear();
        }

        /// <summary>
        /// Private, so rows are created only by Add, which keeps the table and the disk's
        /// RuntimeInfo list in step.
        /// </summary>
        private RuntimeLicenseInfo(KeyDiskViewModel kdvm, RuntimeLicenseItem item)
        {
            this.kdvm = kdvm;
            this.rli = item;
        }

        internal RuntimeLicenseItem Item
        {
            get
            {
                return this.rli;
            }
        }

        /// <summary>
        /// Removes this disk's rows by reference, then empties its list, so rows from other disks
        /// stay in the table; selection is not recomputed here.
        /// </summary>
        internal static void Remove(KeyDiskViewModel kdvm)
        {
            foreach (var rli in kdvm.RuntimeInfo)
                table.Remove(rli);
            kdvm.RuntimeInfo.Clear();
        }

        internal static void Add(KeyDiskViewModel kdvm)
        {
            // Calling Remove first means that reloading the same disk replaces its rows instead of
            // duplicating them.
            Remove(kdvm);

            FileInfo lfp = kdvm.Item.LocalFullPath;
            RuntimeLicenseFileAccessor rlfa = new RuntimeLicenseFileAccessor();
            if (!rlfa.TryLoad(lfp.FullName))
            {
                MessageHandler.Instance.WriteToLog(String.Format("Failed loading runtime license file: {0}", lfp.FullName),
                    true);
                // By this point the disk's old rows are already gone and AutoSelect is skipped, so
                // the remaining rows keep their current selection flags.
                return; // Just ignore, rather than error drama
            }
            foreach (var rli in rlfa.RuntimeLicenseItems)
            {
                RuntimeLicenseInfo rlif = new RuntimeLicenseInfo(kdvm, rli);
                Table.Add(rlif);
                kdvm.RuntimeInfo.Add(rlif);
            }

            // The whole table is re-ranked, because rows from other disks can fall into the same
            // group.
            AutoSelect();
        }

        /// <summary>
        /// Clears every flag, then builds a four-level map keyed by license name, version, dongle
        /// number and type, whose leaf holds the current best row for that group. The first
        /// eligible row in table order starts as the winner. A later row replaces it only if the
        /// current winner is not permanent and the newcomer is permanent, has a later expiration
        /// date, or has a date where the current winner has none.
        /// </summary>
        private static void AutoSelect()
        {
            //License Name --> Version --> Dongle SN --> type --> Runtime info       <--- Literally
            // Example
            // torneTec FMI 2.0 Control Para License --> 4.99.1500 --> Dongle #8820318 --> Concurrent --> RTLibBase License
            // torneTec FMI 2.0 Control Para License --> 4.99.1500 --> Dongle #8820318 --> Concurrent --> FMI20-Export License
            var licenseNameMap = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, RuntimeLicenseInfo>>>>();
            foreach (var rli in Table)
            {
                rli.IsSelected = false;
                // Expired or inactive rows keep IsSelected false and never enter the map.
                if (rli.IsExpired || (!rli.rli.IsActive))
                    continue;
                if (!licenseNameMap.ContainsKey(rli.LicenseName))
                    licenseNameMap[rli.LicenseName] = new Dictionary<string, Dictionary<string, Dictionary<string, RuntimeLicenseInfo>>>();
                Dictionary<string, Dictionary<string, Dictionary<string, RuntimeLicenseInfo>>> versionNameMap
                    = licenseNameMap[rli.LicenseName];

                if (!versionNameMap.ContainsKey(rli.Version))
                    versionNameMap[rli.Version] = new Dictionary<string, Dictionary<string, RuntimeLicenseInfo>>();
                var dongleNameMap = versionNameMap[rli.Version];

                if (!dongleNameMap.ContainsKey(rli.DongleNumber))
                    dongleNameMap[rli.DongleNumber] = new Dictionary<string, RuntimeLicenseInfo>();
                var licenseTypeMap = dongleNameMap[rli.DongleNumber];

                if (!licenseTypeMap.ContainsKey(rli.Type))
                    licenseTypeMap[rli.Type] = rli;
                var currentInfo = licenseTypeMap[rli.Type];
                // This is true only when this row has just been stored as the group's first entry.
                if (currentInfo == rli)
                {
                    rli.IsSelected = true;
                    continue;   // skip the rest, better code this way
                }
                // A permanent winner is never replaced, so between two permanent rows the earlier
                // one in the table stays selected.
                if (currentInfo.IsPermanent)    // we want to keep lowering them unless they are permanent
                    continue;
                if (rli.IsPermanent)
                {
                    SetNewItemAsCurrent(rli, licenseTypeMap, currentInfo);
                    continue;
                }
                DateTime? currentExpiration = currentInfo.ExpirationDateAsDateTime;
                DateTime? newInfoExpiration = rli.ExpirationDateAsDateTime;
                // If the newcomer has no date, or neither row has one, the current winner is kept.
                if (currentExpiration != null && newInfoExpiration != null)
                {   // The higher is better
                    // Because the comparison is strict, equal dates keep the current winner. For
                    // example, a row expiring later than the winner takes over, while a row with
                    // the same date does not.
                    if (currentExpiration.GetValueOrDefault() < newInfoExpiration.GetValueOrDefault())
                        SetNewItemAsCurrent(rli, licenseTypeMap, currentInfo);
                }
                else if (currentExpiration == null && newInfoExpiration != null)
                {
                    SetNewItemAsCurrent(rli, licenseTypeMap, currentInfo);
                }
            }
        }

        /// <summary>
        /// Moves the flag from the old winner to the new one and updates the leaf, so later rows
        /// are compared against the new winner.
        /// </summary>
        private static void SetNewItemAsCurrent(RuntimeLicenseInfo newInfo, Dictionary<string, RuntimeLicenseInfo> licenseTypeMap, RuntimeLicenseInfo current)
        {
            current.IsSelected = false;
            newInfo.IsSelected = true;
            licenseTypeMap[newInfo.Type] = newInfo;
        }

        /// <summary>
        /// Returns the disk's Path, not a name taken from the license item.
        /// </summary>
        public string Filename
        {
            get
            {
                return this.kdvm.Path;
            }
        }

        public string Version
        {
            get
            {
                return this.rli.TrimmedVersion;
            }
        }

        public string LicenseName
        {
            get
            {
                return this.rli.Name;
            }
        }

        public string Type
        {
            get
            {
                return this.rli.TypeAsString;
            }
        }

        public string DongleNumber
        {
            get
            {
                return this.rli.DongleNumber;
            }
        }

        /// <summary>
        /// Permanent items show the word permanent instead of their stored date text.
        /// </summary>
        public string ExpirationDate
        {
            get
            {
                if (this.Item.IsPermanent)
                    return "permanent";
                return this.rli.ExpirationDate;
            }
        }

        public DateTime? ExpirationDateAsDateTime
        {
            get
            {
                return this.rli.ExpirationDateAsDateTime;
            }
        }

        public string Product
        {
            get
            {
                return "TBD JohnD";
            }
        }

        public string Remarks
        {
            get;
            set;
        }

        /// <remarks>Keep all elements in the map from null to the ordered license, there should be exactly one of each. We use IsSelected for every single one, so I thought this would be clearer than having all kinds of null maps</remarks>
        public bool IsSelected { get; set; }

        public bool IsExpired
        {
            get
            {
                return Item.IsExpired;
            }
        }

        /// <summary>
        /// AutoSelect uses this to rank rows: a permanent row beats any dated one.
        /// </summary>
        public bool IsPermanent
        {
            get
            {
                return Item.IsPermanent;
            }
        }
    }
}
