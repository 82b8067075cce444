namespace torneTec.Common.Help.HelpAbsLayerHelper.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("torneTecHelpDesk.exe")]
        public string NameOfChmViewerExe {
            get {
                return ((string)(this["NameOfChmViewerExe"]));
            }
            set {
                this["NameOfChmViewerExe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HtmlViewer.exe")]
        public string NameOfHtmlViewerExe {
            get {
                return ((string)(this["NameOfHtmlViewerExe"]));
            }
            set {
                this["NameOfHtmlViewerExe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HelpAbsLayerViewers")]
        public string NameOfViewersDirectory {
            get {
                return ((string)(this["NameOfViewersDirectory"]));
            }
            set {
                this["NameOfViewersDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HelpAbsLayerReceiver.exe")]
        public string NameOfReceiverExe {
            get {
                return ((string)(this["NameOfReceiverExe"]));
            }
            set {
                this["NameOfReceiverExe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HelpAbsLayerHandler.exe")]
        public string NameOfHanderExe {
            get {
                return ((string)(this["NameOfHanderExe"]));
            }
            set {
                this["NameOfHanderExe"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HelpAbsLayerViewers.exe")]
        public string NameOfViewersExe {
            get {
                return ((string)(this["NameOfViewersExe"]));
            }
            set {
                this["NameOfViewersExe"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\\\torneTec\\\\HelpDesk\\\\LocationMap")]
        public string RegistryKeyHelpDeskLocationMap {
            get {
                return ((string)(this["RegistryKeyHelpDeskLocationMap"]));
            }
            set {
                this["RegistryKeyHelpDeskLocationMap"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("torneTec GR HelpAccess")]
        public string EventLogSourceName {
            get {
                return ((string)(this["EventLogSourceName"]));
            }
            set {
                this["EventLogSourceName"] = value;
            }
        }
    }
}
