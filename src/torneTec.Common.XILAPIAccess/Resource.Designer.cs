namespace torneTec.Common.XILAPIAccess
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("torneTec.Common.XILAPIAccess.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ApiConfigurationInfo_Model_access_port_configuration_empty_string {
            get {
                return ResourceManager.GetString("ApiConfigurationInfo_Model_access_port_configuration_empty_string", resourceCulture);
            }
        }

        internal static string Calibration_Read_Variable_Not_Found {
            get {
                return ResourceManager.GetString("Calibration_Read_Variable_Not_Found", resourceCulture);
            }
        }
        
        internal static string Calibration_Write_The_variable_is_not_a_matrix {
            get {
                return ResourceManager.GetString("Calibration_Write_The_variable_is_not_a_matrix", resourceCulture);
            }
        }

        internal static string Calibration_Write_The_variable_is_not_a_vector {
            get {
                return ResourceManager.GetString("Calibration_Write_The_variable_is_not_a_vector", resourceCulture);
            }
        }
        
        internal static string Calibration_Write_Variable_Not_Found {
            get {
                return ResourceManager.GetString("Calibration_Write_Variable_Not_Found", resourceCulture);
            }
        }

        internal static string ConfigurationReader_InitApiInfo_File_Format {
            get {
                return ResourceManager.GetString("ConfigurationReader_InitApiInfo_File_Format", resourceCulture);
            }
        }

        internal static string DS_XIL_API_MAPort_Config {
            get {
                return ResourceManager.GetString("DS_XIL_API_MAPort_Config", resourceCulture);
            }
        }

        internal static string DS_XIL_API_MAPort_Config_xsd {
            get {
                return ResourceManager.GetString("DS_XIL_API_MAPort_Config_xsd", resourceCulture);
            }
        }

        internal static string IMFReader_CreateMAPortInfo_IMF_file_is_incomplete__Check_that_the_attributes_VendorName__ProductName__ProductVersion_and_XilVersion_exists_ {
            get {
                return ResourceManager.GetString("IMFReader_CreateMAPortInfo_IMF_file_is_incomplete__Check_that_the_attributes_VendorName__ProductName__ProductVersion_and_XilVersion_exists_", resourceCulture);
            }
        }

        internal static string MAPortFactory_CreateApiInstance_Create_model_access_port_failed {
            get {
                return ResourceManager.GetString("MAPortFactory_CreateApiInstance_Create_model_access_port_failed", resourceCulture);
            }
        }

        internal static string MAPortFactory_CreateApiInstance_Create_model_access_port_failed_error {
            get {
                return ResourceManager.GetString("MAPortFactory_CreateApiInstance_Create_model_access_port_failed_error", resourceCulture);
            }
        }

        internal static string MAPortFactory_CreateApiInstance_Not_Supported {
            get {
                return ResourceManager.GetString("MAPortFactory_CreateApiInstance_Not_Supported", resourceCulture);
            }
        }

        internal static string MAPortFactory_CreateApiInstance_XIL_API_version__not_supported {
            get {
                return ResourceManager.GetString("MAPortFactory_CreateApiInstance_XIL_API_version__not_supported", resourceCulture);
            }
        }

        internal static string Measurement_CreateSignalInfo_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_CreateSignalInfo_RasterNotFound", resourceCulture);
            }
        }

        internal static string Measurement_CreateSignalInfo_Variable_Not_Found {
            get {
                return ResourceManager.GetString("Measurement_CreateSignalInfo_Variable_Not_Found", resourceCulture);
            }
        }

        internal static string Measurement_GetCaptureState_Get_capture_state_failed {
            get {
                return ResourceManager.GetString("Measurement_GetCaptureState_Get_capture_state_failed", resourceCulture);
            }
        }

        internal static string Measurement_GetData_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_GetData_RasterNotFound", resourceCulture);
            }
        }

        internal static string Measurement_GetSignalPosition_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_GetSignalPosition_RasterNotFound", resourceCulture);
            }
        }

        internal static string Measurement_GetTaskSize_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_GetTaskSize_RasterNotFound", resourceCulture);
            }
        }


        internal static string Measurement_InitialMeasurement_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_InitialMeasurement_RasterNotFound", resourceCulture);
            }
        }
        
        internal static string Measurement_RestartMeasurement_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_RestartMeasurement_RasterNotFound", resourceCulture);
            }
        }

        internal static string Measurement_StartMeasurement_No_capture_started {
            get {
                return ResourceManager.GetString("Measurement_StartMeasurement_No_capture_started", resourceCulture);
            }
        }

        internal static string Measurement_StartMeasurement_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_StartMeasurement_RasterNotFound", resourceCulture);
            }
        }

        internal static string Measurement_StopMeasurement_RasterNotFound {
            get {
                return ResourceManager.GetString("Measurement_StopMeasurement_RasterNotFound", resourceCulture);
            }
        }
                
        internal static string Message_Handler_Name_XIL_API_Access {
            get {
                return ResourceManager.GetString("Message_Handler_Name_XIL_API_Access", resourceCulture);
            }
        }

        internal static string ReloadConfiguration_Reload_configuration_is_only_possible_if_a_configuration_is_currently_active_ {
            get {
                return ResourceManager.GetString("ReloadConfiguration_Reload_configuration_is_only_possible_if_a_configuration_is_currently_active_", resourceCulture);
            }
        }

        internal static string SignalInfo_UniqueVariableName_Measure_sub_elements_not_supported_ {
            get {
                return ResourceManager.GetString("SignalInfo_UniqueVariableName_Measure_sub_elements_not_supported_", resourceCulture);
            }
        }

        internal static string SignalInfo_UniqueVariableName_SubElementMatrixFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_ {
            get {
                return ResourceManager.GetString("SignalInfo_UniqueVariableName_SubElementMatrixFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_", resourceCulture);
            }
        }

        internal static string SignalInfo_UniqueVariableName_SubElementVectorFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_ {
            get {
                return ResourceManager.GetString("SignalInfo_UniqueVariableName_SubElementVectorFormat_is_null_or_empty__Generate_unique_variable_name_not_possible_", resourceCulture);
            }
        }

        internal static string Task__0__not_found_ {
            get {
                return ResourceManager.GetString("Task__0__not_found_", resourceCulture);
            }
        }

        internal static string TestbenchInfoReader_CreateTestbenchInfo_IMF_file_is_incomplete__Check_that_the_elements_AssemblyName__AssemblyPath_and_TestbenchClassName_are_available_ {
            get {
                return ResourceManager.GetString("TestbenchInfoReader_CreateTestbenchInfo_IMF_file_is_incomplete__Check_that_the_elements_AssemblyName__AssemblyPath_and_TestbenchClassName_are_available_", resourceCulture);
            }
        }

        internal static string TriggerStateInfo_Time_stamp_only_allowed_on_trigger_state_start_or_stop_occured_ {
            get {
                return ResourceManager.GetString("TriggerStateInfo_Time_stamp_only_allowed_on_trigger_state_start_or_stop_occured_", resourceCulture);
            }
        }

        internal static string VariableHelper_CalculateMeasurementVariableSize_Calculate_variable_size_for_variable__0__failed_ {
            get {
                return ResourceManager.GetString("VariableHelper_CalculateMeasurementVariableSize_Calculate_variable_size_for_variable__0__failed_", resourceCulture);
            }
        }

        internal static string XIL_API_File_Extension_Dialog_Format_Default {
            get {
                return ResourceManager.GetString("XIL_API_File_Extension_Dialog_Format_Default", resourceCulture);
            }
        }
        
        internal static string XILAPIAccess_Configure_Attach_Failed {
            get {
                return ResourceManager.GetString("XILAPIAccess_Configure_Attach_Failed", resourceCulture);
            }
        }
        
        internal static string XILAPIAccess_Configure_Configure_Failed {
            get {
                return ResourceManager.GetString("XILAPIAccess_Configure_Configure_Failed", resourceCulture);
            }
        }

        internal static string XilApiAccess_Initialize_Initialization_of_XIL_API_access_not_possible__A_model_access_port_exists_already_ {
            get {
                return ResourceManager.GetString("XilApiAccess_Initialize_Initialization_of_XIL_API_access_not_possible__A_model_access_port_exists_already_", resourceCulture);
            }
        }

        internal static string XILAPIAccess_ReloadConfiguration_File_Not_Exsits {
            get {
                return ResourceManager.GetString("XILAPIAccess_ReloadConfiguration_File_Not_Exsits", resourceCulture);
            }
        }

        internal static string XILAPIAccess_RestorePreviousConfiguration_Restore_Failed {
            get {
                return ResourceManager.GetString("XILAPIAccess_RestorePreviousConfiguration_Restore_Failed", resourceCulture);
            }
        }

        internal static string XILAPIAccess_VariableDescriptionInfos_Variable_information_not_available_in_state_disconnected {
            get {
                return ResourceManager.GetString("XILAPIAccess_VariableDescriptionInfos_Variable_information_not_available_in_state_disconnected", resourceCulture);
            }
        }

        internal static string XILAPIInfoProvider_AddAPIInfoIfSupported_IMF_file__0__not_found_ {
            get {
                return ResourceManager.GetString("XILAPIInfoProvider_AddAPIInfoIfSupported_IMF_file__0__not_found_", resourceCulture);
            }
        }
        internal static string XILAPIInfoProvider_GetInstance_XIL_API_info_provider_not_initialized_ {
            get {
                return ResourceManager.GetString("XILAPIInfoProvider_GetInstance_XIL_API_info_provider_not_initialized_", resourceCulture);
            }
        }
    }
}
