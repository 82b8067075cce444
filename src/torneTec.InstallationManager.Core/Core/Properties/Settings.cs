/*
 * Stores per-user display state for two grids: one boolean visibility flag per column, all
 * starting true, plus sort and group-sort direction and name strings for two view models, all
 * starting with empty text. Every property is a typed wrapper around the base class's indexer,
 * keyed by a string that must equal the property's own name. The one shared instance behind
 * Default is the only one the code creates. A value read before anything is stored comes from its
 * DefaultSettingValue text, converted to the property's type.
 */
namespace torneTec.InstallationManager.Core.Properties {

    /// <summary>
    /// The user settings of the module: column visibility (all shown at first) and the saved
    /// grouping and sorting of the grids (none at first).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Created during type initialization; Synchronized switches this same object to locked
        /// access and returns it, so the cast holds and concurrent reads and writes through Default
        /// go one at a time.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Callers read and write settings through this instance; changes stay in memory until the
        /// base class's Save is called.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// UserScopedSetting makes the value writable and kept per user; the text True is parsed to
        /// the bool true on first read when the user has no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_DecryptedArchivesCount_Visible {
            get {
                // The first indexer read of any key loads every setting of the class from the
                // settings provider; the unboxing cast holds because the provider returns values
                // of the declared type bool.
                return ((bool)(this["EncryptedParts_DecryptedArchivesCount_Visible"]));
            }
            set {
                // Writing raises SettingChanging, which a handler can cancel, and then
                // PropertyChanged with this key, which is how data bindings to this setting learn
                // of the change.
                this["EncryptedParts_DecryptedArchivesCount_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_DecryptedArchivesOutOfDate_Visible {
            get {
                return ((bool)(this["EncryptedParts_DecryptedArchivesOutOfDate_Visible"]));
            }
            set {
                this["EncryptedParts_DecryptedArchivesOutOfDate_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_DecryptionProgress_Visible {
            get {
                return ((bool)(this["EncryptedParts_DecryptionProgress_Visible"]));
            }
            set {
                this["EncryptedParts_DecryptionProgress_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_DecryptionResult_Visible {
            get {
                return ((bool)(this["EncryptedParts_DecryptionResult_Visible"]));
            }
            set {
                this["EncryptedParts_DecryptionResult_Visible"] = value;
            }
        }

        /// <summary>
        /// Each key is also the name under which the value is stored, so renaming the property and
        /// its key string together leaves users' stored values unfound, and they fall back to True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_DecryptionStateLongInfo_Visible {
            get {
                return ((bool)(this["EncryptedParts_DecryptionStateLongInfo_Visible"]));
            }
            set {
                this["EncryptedParts_DecryptionStateLongInfo_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_EncryptedArchivesCount_Visible {
            get {
                return ((bool)(this["EncryptedParts_EncryptedArchivesCount_Visible"]));
            }
            set {
                this["EncryptedParts_EncryptedArchivesCount_Visible"] = value;
            }
        }

        /// <summary>
        /// The Path, Release, State, Type and Version suffixes appear again under the
        /// InstallationOverview_ prefix; the two groups are separate keys and change independently.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_Path_Visible {
            get {
                return ((bool)(this["EncryptedParts_Path_Visible"]));
            }
            set {
                this["EncryptedParts_Path_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_Release_Visible {
            get {
                return ((bool)(this["EncryptedParts_Release_Visible"]));
            }
            set {
                this["EncryptedParts_Release_Visible"] = value;
            }
        }

        /// <summary>
        /// Toggling any flag leaves the others untouched: each is its own key, read and written one
        /// at a time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_State_Visible {
            get {
                return ((bool)(this["EncryptedParts_State_Visible"]));
            }
            set {
                this["EncryptedParts_State_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_Type_Visible {
            get {
                return ((bool)(this["EncryptedParts_Type_Visible"]));
            }
            set {
                this["EncryptedParts_Type_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EncryptedParts_Version_Visible {
            get {
                return ((bool)(this["EncryptedParts_Version_Visible"]));
            }
            set {
                this["EncryptedParts_Version_Visible"] = value;
            }
        }

        /// <summary>
        /// The installation overview's five column flags start here; like the flags above, each
        /// defaults to true, so a new user sees every column.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstallationOverview_Path_Visible {
            get {
                return ((bool)(this["InstallationOverview_Path_Visible"]));
            }
            set {
                this["InstallationOverview_Path_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstallationOverview_Release_Visible {
            get {
                return ((bool)(this["InstallationOverview_Release_Visible"]));
            }
            set {
                this["InstallationOverview_Release_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstallationOverview_State_Visible {
            get {
                return ((bool)(this["InstallationOverview_State_Visible"]));
            }
            set {
                this["InstallationOverview_State_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstallationOverview_Type_Visible {
            get {
                return ((bool)(this["InstallationOverview_Type_Visible"]));
            }
            set {
                this["InstallationOverview_Type_Visible"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstallationOverview_Version_Visible {
            get {
                return ((bool)(this["InstallationOverview_Version_Visible"]));
            }
            set {
                this["InstallationOverview_Version_Visible"] = value;
            }
        }

        /// <summary>
        /// The four EncryptedInstallationsViewModel keys hold the stored sort and group-sort of one
        /// view as text; the getter's cast is to string, so the stored text is handed back as is
        /// for the caller to interpret.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EncryptedInstallationsViewModel_GroupSortDirection {
            get {
                return ((string)(this["EncryptedInstallationsViewModel_GroupSortDirection"]));
            }
            set {
                this["EncryptedInstallationsViewModel_GroupSortDirection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EncryptedInstallationsViewModel_GroupSortName {
            get {
                return ((string)(this["EncryptedInstallationsViewModel_GroupSortName"]));
            }
            set {
                this["EncryptedInstallationsViewModel_GroupSortName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EncryptedInstallationsViewModel_SortDirection {
            get {
                return ((string)(this["EncryptedInstallationsViewModel_SortDirection"]));
            }
            set {
                this["EncryptedInstallationsViewModel_SortDirection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EncryptedInstallationsViewModel_SortName {
            get {
                return ((string)(this["EncryptedInstallationsViewModel_SortName"]));
            }
            set {
                this["EncryptedInstallationsViewModel_SortName"] = value;
            }
        }

        /// <summary>
        /// The same four keys repeat for the InstallationsViewModel prefix; the two views keep
        /// their sorting apart because only the prefix differs.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstallationsViewModel_GroupSortDirection {
            get {
                return ((string)(this["InstallationsViewModel_GroupSortDirection"]));
            }
            set {
                this["InstallationsViewModel_GroupSortDirection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstallationsViewModel_GroupSortName {
            get {
                return ((string)(this["InstallationsViewModel_GroupSortName"]));
            }
            set {
                this["InstallationsViewModel_GroupSortName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstallationsViewModel_SortDirection {
            get {
                return ((string)(this["InstallationsViewModel_SortDirection"]));
            }
            set {
                this["InstallationsViewModel_SortDirection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstallationsViewModel_SortName {
            get {
                return ((string)(this["InstallationsViewModel_SortName"]));
            }
            set {
                // Like every setter here, this changes only the in-memory value; the indexer write
                // throws SettingsPropertyNotFoundException if the key string no longer matches a
                // declared setting.
                this["InstallationsViewModel_SortName"] = value;
            }
        }
    }
}
