namespace torneTec.Common.Help.HelpInstallerHandler.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("{09D5397D-521B-4EA7-8313-FA57260F8EDD}")]
        public string HelpInstallerHandlerApplicationGuid {
            get {
                return ((string)(this["HelpInstallerHandlerApplicationGuid"]));
            }
            set {
                this["HelpInstallerHandlerApplicationGuid"] = value;
            }
        }
    }
}
