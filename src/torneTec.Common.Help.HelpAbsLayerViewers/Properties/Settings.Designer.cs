namespace torneTec.Common.Help.HelpAbsLayerViewers.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DS_HAL_TRACELOGFILEPATH_VIEWERS")]
        public string EnvironmentVariableLog {
            get {
                return ((string)(this["EnvironmentVariableLog"]));
            }
            set {
                this["EnvironmentVariableLog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DS_HAL_ENABLE_PROCCESS_ATTACH_VIEWERS")]
        public string EnvironmentVariableProcessAttach {
            get {
                return ((string)(this["EnvironmentVariableProcessAttach"]));
            }
            set {
                this["EnvironmentVariableProcessAttach"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{B819D8C4-981A-47E2-8289-0A0737940C78}-")]
        public string ViewerReceiveReadyEvent {
            get {
                return ((string)(this["ViewerReceiveReadyEvent"]));
            }
            set {
                this["ViewerReceiveReadyEvent"] = value;
            }
        }
    }
}
