namespace torneTec.SetupGen.MasterSetup.DialogConfiguration.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("torneTec.SetupGen.MasterSetup.DialogConfiguration.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DialogConnector_SaveDataToCore_Failed_to_start_installations__See_log_files_for_details_ {
            get {
                return ResourceManager.GetString("DialogConnector_SaveDataToCore_Failed_to_start_installations__See_log_files_for_details_", resourceCulture);
            }
        }

        internal static string InstallationPathComment {
            get {
                return ResourceManager.GetString("InstallationPathComment", resourceCulture);
            }
        }

        internal static string IsValidGlobalInstallPath_CheckValid_Path_too_long {
            get {
                return ResourceManager.GetString("IsValidGlobalInstallPath_CheckValid_Path_too_long", resourceCulture);
            }
        }

        internal static string IsValidGlobalInstallPath_CheckValid_Pathx86_too_long {
            get {
                return ResourceManager.GetString("IsValidGlobalInstallPath_CheckValid_Pathx86_too_long", resourceCulture);
            }
        }

        internal static string IsValidPath_IsValid_DVDInfo_xml_not_found_ {
            get {
                return ResourceManager.GetString("IsValidPath_IsValid_DVDInfo_xml_not_found_", resourceCulture);
            }
        }

        internal static string IsValidPath_IsValid_Installation_path_cannot_be_changed_in_Maintenance_mode {
            get {
                return ResourceManager.GetString("IsValidPath_IsValid_Installation_path_cannot_be_changed_in_Maintenance_mode", resourceCulture);
            }
        }

        internal static string IsValidPath_IsValid_No_valid_path_assigned {
            get {
                return ResourceManager.GetString("IsValidPath_IsValid_No_valid_path_assigned", resourceCulture);
            }
        }

        internal static string IsValidPath_IsValid_Undefined_error_validating_path___0_ {
            get {
                return ResourceManager.GetString("IsValidPath_IsValid_Undefined_error_validating_path___0_", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Eula {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Eula", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Finish {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Finish", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Information {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Information", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Install {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Install", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Modify {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Modify", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Path {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Path", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Repair {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Repair", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Summary {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Summary", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Uninstall {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Uninstall", resourceCulture);
            }
        }

        internal static string NavigationConfiguration_Welcome {
            get {
                return ResourceManager.GetString("NavigationConfiguration_Welcome", resourceCulture);
            }
        }

        internal static string ReferencedReleasesComment {
            get {
                return ResourceManager.GetString("ReferencedReleasesComment", resourceCulture);
            }
        }

        internal static string Title_Setup {
            get {
                return ResourceManager.GetString("Title_Setup", resourceCulture);
            }
        }

        internal static string headline_space_on_drive {
            get {
                return ResourceManager.GetString("headline_space_on_drive", resourceCulture);
            }
        }

        internal static string summary_headline_dependent_installation {
            get {
                return ResourceManager.GetString("summary_headline_dependent_installation", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_the_reference_decreased {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_the_reference_decreased", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_the_reference_increased {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_the_reference_increased", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_to_ignore {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_to_ignore", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_to_install {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_to_install", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_to_remove {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_to_remove", resourceCulture);
            }
        }

        internal static string summary_headline_product_sets_to_repair {
            get {
                return ResourceManager.GetString("summary_headline_product_sets_to_repair", resourceCulture);
            }
        }

        internal static string summary_space_on_drive {
            get {
                return ResourceManager.GetString("summary_space_on_drive", resourceCulture);
            }
        }

        internal static string A_file_with_this_name_exists_ {
            get {
                return ResourceManager.GetString("A_file_with_this_name_exists_", resourceCulture);
            }
        }

        internal static string DriveNotReady {
            get {
                return ResourceManager.GetString("DriveNotReady", resourceCulture);
            }
        }

        internal static string Installation_ONLY_on_LocalDrive_alowed {
            get {
                return ResourceManager.GetString("Installation_ONLY_on_LocalDrive_alowed", resourceCulture);
            }
        }

        internal static string Installation_on_CDROM_not_allowed {
            get {
                return ResourceManager.GetString("Installation_on_CDROM_not_allowed", resourceCulture);
            }
        }

        internal static string Installation_on_NETWORK_not_allowed {
            get {
                return ResourceManager.GetString("Installation_on_NETWORK_not_allowed", resourceCulture);
            }
        }

        internal static string Invalid_destination_folder_for_installation {
            get {
                return ResourceManager.GetString("Invalid_destination_folder_for_installation", resourceCulture);
            }
        }

        internal static string MountedDrivesNotAllowed {
            get {
                return ResourceManager.GetString("MountedDrivesNotAllowed", resourceCulture);
            }
        }

        internal static string The_global_installation_path_has_to_be_a_valid_windows_path {
            get {
                return ResourceManager.GetString("The_global_installation_path_has_to_be_a_valid_windows_path", resourceCulture);
            }
        }

        internal static string The_path_contains_a_colon_that_is_not_part_of_a_volume_identifier {
            get {
                return ResourceManager.GetString("The_path_contains_a_colon_that_is_not_part_of_a_volume_identifier", resourceCulture);
            }
        }

        internal static string The_path_contains_invalid_characters {
            get {
                return ResourceManager.GetString("The_path_contains_invalid_characters", resourceCulture);
            }
        }

        internal static string The_path_contains_invalid_words {
            get {
                return ResourceManager.GetString("The_path_contains_invalid_words", resourceCulture);
            }
        }

        internal static string The_path_is_a_zero_length_string {
            get {
                return ResourceManager.GetString("The_path_is_a_zero_length_string", resourceCulture);
            }
        }

        internal static string The_specified_path_exceed_the_system_defined_maximum_length {
            get {
                return ResourceManager.GetString("The_specified_path_exceed_the_system_defined_maximum_length", resourceCulture);
            }
        }

        internal static string The_specified_root_does_not_exist {
            get {
                return ResourceManager.GetString("The_specified_root_does_not_exist", resourceCulture);
            }
        }

        internal static string You_does_not_have_the_required_permissions_to_access_the_path {
            get {
                return ResourceManager.GetString("You_does_not_have_the_required_permissions_to_access_the_path", resourceCulture);
            }
        }
    }
}
