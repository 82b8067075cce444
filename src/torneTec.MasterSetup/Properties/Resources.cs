// The program's texts (053 has no resx for them): each text is written from its name and use.
namespace torneTec.SetupGen.MasterSetup.Properties
{
    /// <summary>
    /// Holds the program's texts as static, read-only string properties. Each getter returns a
    /// fixed literal, so repeated reads give the same text and no text depends on culture or input.
    /// Texts containing {0} or {1} are composite format strings for string.Format. Calling
    /// string.Format with fewer arguments than the highest placeholder index needs throws
    /// FormatException. Texts without placeholders can be used as they are.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// The constructor is protected and every member is static, so callers read the texts
        /// through the type name. Only a derived class can create an instance, and that instance
        /// carries no state of its own.
        /// </summary>
        protected Resources()
        {
        }

        /// <summary>
        /// This text and the next have no placeholders. Passing either one through string.Format
        /// returns it unchanged, because it contains no braces.
        /// </summary>
        public static string A_torneTec_deinstallation_is_running => "A torneTec deinstallation is running";

        public static string A_torneTec_installation_is_running => "A torneTec installation is running";

        /// <summary>
        /// The argument follows the fixed prefix, a colon and a space. Formatting with "Starting"
        /// gives the prefix followed by ": Starting".
        /// </summary>
        public static string A_torneTec_setup_informs => "torneTec setup: {0}";

        public static string A_web_based_form_to_get_individual_assistance => "A web based form to get individual assistance";

        public static string Abort => "Abort";

        public static string Action => "Action";

        /// <summary>
        /// One argument fills {0} between "all" and "instances". For example, "tool" gives
        /// "Activate all tool instances to uninstall all."
        /// </summary>
        public static string Activate_all_product_instances_to_uninstall_all => "Activate all {0} instances to uninstall all.";

        public static string Agree_to_the_license_informations_to_proceed => "Agree to the license informations to proceed";

        public static string Are_you_sure_to_quit_the_setup => "Are you sure to quit the setup";

        public static string CbxEulaToolTip_Click_to_agree => "Click to agree";

        public static string CbxEulaToolTip_Click_to_not_agree => "Click to not agree";

        public static string Click_to_open_the_pdf_file => "Click to open the pdf file";

        public static string Click_to_open_within_your_favorite_browser => "Click to open within your favorite browser";

        public static string Click_to_print_the_eula => "Click to print the eula";

        public static string Click_to_print_the_informations => "Click to print the informations";

        public static string Click_to_proceed => "Click to proceed";

        public static string Click_to_save_the_eula => "Click to save the eula";

        public static string Click_to_save_the_informations => "Click to save the informations";

        public static string ConfigurationClickToConfigure => "Click to configure";

        public static string ConfigurationComment => "The settings below can be changed.";

        public static string ConfigurationCommentNotChangeable => "The settings below cannot be changed in this mode.";

        public static string ConfigurationGlobalInstallationPath => "Installation path";

        public static string ConfigurationGlobalSettingsTitle => "Global settings";

        /// <summary>
        /// The value lands after the colon. Formatting with the bool true gives "(De-)Installation
        /// finished event raised: True", because string.Format calls ToString on the argument.
        /// </summary>
        public static string De_Installation_finished_event_raised => "(De-)Installation finished event raised: {0}";

        public static string Delete_the_search_results => "Delete the search results";

        /// <summary>
        /// The argument leads the text. "Model" gives "Model dependencies", and the next property
        /// gives "Model description" in the same way.
        /// </summary>
        public static string DetailProductDependencyTitle => "{0} dependencies";

        public static string DetailProductDescriptionTitle => "{0} description";

        public static string Details_of_Global_Settings => "Details of Global Settings";

        /// <summary>
        /// The escaped \n puts the argument on its own line after the colon. Passing "C:\A" + "\n"
        /// + "C:\B" lists one folder per line below the heading.
        /// </summary>
        public static string DirAlreadyExistAndContainData => "The following folders already exist and contain data:\n{0}";

        public static string Disable_all_power_saving_states_during_installation => "Disable all power saving states during installation";

        public static string Disable_software_like_windows_defender__firewalls_or_anti_virus_software => "Disable software like windows defender  firewalls or anti virus software";

        public static string DiskSpaceDetailCommand_Execute_Folder_is_a_reparse_point_ => "DiskSpaceDetailCommand Execute Folder is a reparse point.";

        public static string DiskSpaceDetailCommand_Execute_No_write_access_to_this_folder_ => "DiskSpaceDetailCommand Execute No write access to this folder.";

        public static string DiskSpaceDetailCommand_Execute_Path_is_part_of_another_torneTec_installation_ => "DiskSpaceDetailCommand Execute Path is part of another torneTec installation.";

        public static string Downloads_of_patches_and_updates_for_torneTec_products => "Downloads of patches and updates for torneTec products";

        public static string Enter_a_text_be_searched => "Enter a text be searched";

        public static string Error => "Error";

        /// <summary>
        /// The argument follows the colon. An exception message "Access denied" gives "Error in
        /// startup: Access denied".
        /// </summary>
        public static string Error_in_Startup => "Error in startup: {0}";

        public static string EulaAgreementText => "I accept the terms of the license agreement.";

        public static string Fail_to_save_file => "Fail to save file";

        public static string Fast_access_to_support_informations_for_several_products => "Fast access to support informations for several products";

        /// <summary>
        /// Same pattern as the startup error: "a.pdf" gives "File not found: a.pdf".
        /// </summary>
        public static string File_not_found => "File not found: {0}";

        public static string File_not_found_See_log_file_for_details => "File not found See log file for details";

        public static string File_not_saved => "File not saved";

        /// <summary>
        /// The placeholder sits inside the sentence, so "a.rtf" gives "File a.rtf saved." Note the
        /// trailing period.
        /// </summary>
        public static string File_saved => "File {0} saved.";

        public static string File_successful_saved => "File successful saved";

        public static string FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_ => "FinishViewModel GetMessage To complete the setup  restart your computer.";

        public static string FinishViewModel_GetMessage_To_complete_the_setup__restart_your_computer_as_admin => "FinishViewModel GetMessage To complete the setup  restart your computer as admin";

        public static string Finishing_torneTec_Master_Setup => "Finishing torneTec Master Setup";

        /// <summary>
        /// An upper-case prefix and a colon precede the value. Formatting with 0 gives
        /// "MASTERSETUP_GLOBALRETURN: 0".
        /// </summary>
        public static string GlobalReturn => "MASTERSETUP_GLOBALRETURN: {0}";

        public static string Go_to_the_next_tooltip => "Go to the next tooltip";

        public static string Go_to_the_previous_tooltip => "Go to the previous tooltip";

        public static string Hit_close_button => "Hit close button";

        /// <summary>
        /// One argument after the colon, the same layout as the file-not-found text.
        /// </summary>
        public static string Icon_Path_not_found => "Icon path not found: {0}";

        public static string Ignoring_TargetDirectory_all_Setups_have_unchangeable_target_directories_ => "Ignoring TargetDirectory all Setups have unchangeable target directories.";

        public static string Informations_that_may_help_you_to_solve_problems_yourself => "Informations that may help you to solve problems yourself";

        public static string InstallNewsButtonSubtitle => "Read what is new in this release";

        /// <summary>
        /// The install and uninstall news titles hold identical format text but are separate
        /// properties, so editing one leaves the other unchanged.
        /// </summary>
        public static string InstallNewsButtonTitle => "News about the {0}";

        /// <summary>
        /// Unlike the texts around it, this value is an absolute https address rather than a
        /// sentence. It has no placeholders.
        /// </summary>
        public static string InstallNewsUrl => "https://www.tornetec.de";

        public static string Installation => "Installation";

        /// <summary>
        /// The argument leads all four result texts. With Resources.Installation they read
        /// "Installation failed.", "Installation partially successful.", "Installation: state
        /// undefined." and "Installation successful."
        /// </summary>
        public static string Installation_failed => "{0} failed.";

        /// <summary>
        /// The argument ends the text, as in the modification, repair and uninstallation titles
        /// further down. "X" gives "Installation of X".
        /// </summary>
        public static string Installation_of_Release => "Installation of {0}";

        public static string Installation_partial_successful => "{0} partially successful.";

        public static string Installation_state_undefined => "{0}: state undefined.";

        public static string Installation_successful => "{0} successful.";

        public static string Knowledge_Base => "Knowledge Base";

        public static string Look_for_further_informations => "Look for further informations";

        public static string MainWindow_SetNavigationMode_torneTec_Setup => "torneTec Setup";

        public static string Main_installation_path => "Main installation path";

        public static string Make_sure_that_the_installation_is_not_blocked_by_system_protection_software => "Make sure that the installation is not blocked by system protection software";

        public static string Master_Setup_is_allready_running => "The master setup is already running.";

        public static string Modification => "Modification";

        public static string Modification_of_Release => "Modification of {0}";

        public static string ModifyButtonSubtitleNotAvailable => "Modify button subtitle not available";

        public static string Navigate_to_UI_element => "Navigate to UI element: {0}";

        public static string New_Features_MATLAB_and_operating_system_compatibility => "New Features MATLAB and operating system compatibility";

        public static string NextButtonCommand_validate_Path_already_exist => "NextButtonCommand validate Path already exist";

        public static string No_additional_configurations_required => "No additional configurations required";

        public static string No_configuration_within_maintenance_mode_allowed => "No configuration within maintenance mode allowed";

        public static string No_configuration_within_uninstall_mode_allowed => "No configuration within uninstall mode allowed";

        public static string No_installation_within_maintenance_mode_allowed => "No installation within maintenance mode allowed";

        public static string No_installation_within_uninstall_mode_allowed => "No installation within uninstall mode allowed";

        /// <summary>
        /// The argument sits mid-sentence, as in the two texts that follow. "product" gives "No
        /// product to modify installed."
        /// </summary>
        public static string No_product_to_modify_installed => "No {0} to modify installed.";

        public static string No_product_to_repeair_installed => "No {0} to repair installed.";

        public static string No_product_to_uninstall_installed => "No {0} to uninstall installed.";

        public static string No_repair_within_uninstall_mode_allowed => "No repair within uninstall mode allowed";

        public static string Not_enough_disk_space_to_proceed => "Not enough disk space to proceed";

        public static string OnStartup_Errors => "Errors at startup, see the log files in:";

        public static string OnStartup_Errors_ln => "Errors at startup. See the log files for details.";

        public static string Path_has_been_set_to_default_value => "Path has been set to default value";

        public static string Prerelease_Disclaimer => "Prerelease Disclaimer";

        public static string Press_ENTER_to_continue => "Press ENTER to continue...";

        public static string Print_command => "Print command";

        public static string Product_Support_Centers => "Product Support Centers";

        /// <summary>
        /// The verb is the argument. "install" gives "Select the product sets to install".
        /// </summary>
        public static string ProductsTitle => "Select the product sets to {0}";

        public static string ProductsViewModel_ProductsViewModel_Loads_a_preselection_file => "ProductsViewModel ProductsViewModel Loads a preselection file";

        public static string ProductsViewModel_ProductsViewModel_load => "ProductsViewModel ProductsViewModel load";

        public static string Quit_setup => "Quit setup";

        public static string Rebooting => "Rebooting";

        public static string Rebooting_operating_system => "Rebooting operating system";

        public static string Removing_torneTec_Setup => "Removing torneTec Setup";

        public static string Repair_of_Release => "Repair of {0}";

        public static string Repair_operation => "Repair operation";

        public static string Revert_to_start_configuration => "Revert to start configuration";

        /// <summary>
        /// The minimum pixel size is part of the literal, not a placeholder. {0} only names what is
        /// being set up, so changing the size means editing this text.
        /// </summary>
        public static string Screen_resolution_to_small => "The screen resolution is too small: the setup of the {0} needs at least 1024 x 768 pixels.";

        /// <summary>
        /// The escaped quotes wrap the term. "abc" gives: No search results found for the term
        /// "abc".
        /// </summary>
        public static string SearchBoxStepCommand_Execute_No_search_results_found_at_term___0___ => "No search results found for the term \"{0}\".";

        public static string SearchBoxStepCommand_Execute_Search_result => "Search result";

        /// <summary>
        /// "products" gives "Search products...", with the three dots kept from the literal.
        /// </summary>
        public static string SearchBox_SearchProductPhrase => "Search {0}...";

        public static string See_log_files_for_details => "See log files for details";

        public static string Setup_User_Documentation => "Setup User Documentation";

        /// <summary>
        /// This text takes two arguments: {0} is the installed newer version and {1} is the version
        /// whose setup to use. For example, "5.2" and "5.2" fill both parentheses and sentence.
        /// Passing only one argument throws FormatException.
        /// </summary>
        public static string ShowNewerVersionBlockMessage_ => "A newer version ({0}) of this release is installed. Use the setup of version {1} to change the installation.";

        public static string Shutting_down => "Shutting down";

        /// <summary>
        /// A stack trace usually spans several lines, and all of them follow the colon unchanged.
        /// </summary>
        public static string Stack_trace => "Stack trace: {0}";

        public static string Starting => "Starting";

        public static string SummaryRepairComment_Indiv => "SummaryRepairComment Indiv";

        public static string Summary_Header_ActiveInstallations => "Summary Header ActiveInstallations";

        public static string Summary_OnNavigatedTo_Referenced_Releases => "Summary OnNavigatedTo Referenced Releases";

        public static string Summary_Please_review_the_changes_ => "Summary Please review the changes.";

        /// <summary>
        /// The argument ends the sentence. "products" gives "The repair includes all installed
        /// products."
        /// </summary>
        public static string Summary_RepairComment_Include => "The repair includes all installed {0}.";

        public static string Support_Request => "Support Request";

        public static string The_installation_process_must_not_be_interrupted_by_your_host_PC_activating_a_power_saving_state => "The installation process must not be interrupted by your host PC activating a power saving state";

        public static string The_setup_will_shutdown_after_the_next_installation_step_was_finished => "The setup will shutdown after the next installation step was finished";

        public static string The_system_will_reboot_after_closing_the_setup => "The system will reboot after closing the setup";

        public static string TitleProducts => "Title products";

        /// <summary>
        /// The four recovery texts that start here each end in {0}. The uninstall text asks to
        /// uninstall all, the installation text asks to install, and the modification and repair
        /// texts ask to repair all.
        /// </summary>
        public static string To_complete_a_aborded_deinstallation_start_the_setup_again_and_select_deinstall_all => "To complete an aborted uninstallation, start the setup again and uninstall all {0}.";

        public static string To_complete_a_aborded_installation_start_the_setup_again => "To complete an aborted installation, start the setup again and install the {0}.";

        public static string To_complete_a_aborded_modification_start_the_setup_again_and_select_repair_all => "To complete an aborted modification, start the setup again and repair all {0}.";

        public static string To_complete_a_aborded_repair_start_the_setup_again_and_select_repair_all => "To complete an aborted repair, start the setup again and repair all {0}.";

        public static string To_complete_installation_execute_a_repair => "To complete installation execute a repair";

        public static string To_get_you_under_way_quickly_we_regularly_hold_training_seminars => "To get you under way quickly we regularly hold training seminars";

        public static string Training => "Training";

        /// <summary>
        /// Same text as the install news title, kept separately so the two can diverge.
        /// </summary>
        public static string UninstallNewsButtonTitle => "News about the {0}";

        /// <summary>
        /// Ends in {0} like the other operation titles. "X" gives "Uninstallation of X".
        /// </summary>
        public static string Uninstall_Release => "Uninstallation of {0}";

        public static string Uninstallation => "Uninstallation";

        public static string Updates_Patches => "Updates Patches";

        public static string User_has_decided_to_quit_the_setup => "User has decided to quit the setup";

        public static string Version_Compatibility_Information => "Version Compatibility Information";

        public static string Welcome_Setup_is_in_undefined_state => "The setup of {0} is in an undefined state.";

        public static string Welcome_Setup_was_aborted_by_user_ => "Welcome Setup was aborted by user.";

        public static string You_are_about_to_abort_a_running_installation => "You are about to abort a running installation";

        public static string You_are_about_to_abort_a_running_modification_of_your_installation => "You are about to abort a running modification of your installation";

        public static string You_are_about_to_abort_the_deinstallation_of_your_setup => "You are about to abort the deinstallation of your setup";

        public static string You_are_about_to_abort_the_repair_of_your_installation => "You are about to abort the repair of your installation";

        public static string _Are_you_shure_to_print => "Are you sure to print?";

        public static string info_tornetec_de => "info@tornetec.de";

        public static string support_tornetec_de => "support@tornetec.de";

        public static string torneTec_Master_Setup => "torneTec Master Setup";

        public static string torneTec_Setup_aborts => "TorneTec Setup aborts";

        public static string torneTec_setup_is_running => "TorneTec setup is running";

        /// <summary>
        /// One argument names what is removed. "X" gives "To remove X, use the uninstall mode."
        /// </summary>
        public static string use_uninstall_mode => "To remove {0}, use the uninstall mode.";

        /// <summary>
        /// This text takes two arguments: {0} is the action and {1} is the item. "install" and
        /// "product" give "To install, select at least one product to proceed." Omitting the second
        /// argument makes string.Format throw FormatException.
        /// </summary>
        public static string x_at_least_one_product_set_to_proceed => "To {0}, select at least one {1} to proceed.";
    }
}
