namespace torneTec.PlatformManagement.Automation {
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [System.Runtime.InteropServices.GuidAttribute("ee74cd84-d967-40a1-ae81-6d9831cdfc37")]
    [System.ComponentModel.DescriptionAttribute("IPmRegisteredDS1403PlatformInternal Interface (RCP Device)")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmRegisteredDS1403Platform {
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        void InitializeHardwareConfiguration(string HtfxFilePath);
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        void LoadRealtimeApplication(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        IPmUnits IOUnits {
            [System.ComponentModel.DescriptionAttribute("Gets the units of the platform.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        IPmPlatformsCollection ProcessingUnits {
            [System.ComponentModel.DescriptionAttribute("Gets the Substitute collection.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        IPmProperties Properties {
            [System.ComponentModel.DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1403PlatformInternal))]
        IPmRealTimeApplications RealTimeApplications {
            [System.ComponentModel.DescriptionAttribute("Gets the currently loaded real-time application collection.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmAdvancedControllableRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior);
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms {
            [System.ComponentModel.DescriptionAttribute("Gets the connected I/O platforms.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform2))]
        string DisplayName {
            [System.ComponentModel.DescriptionAttribute("Gets the name of the platform, including type information, as shown in the naviga" +
                "tor.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform2))]
        bool IsAssignable {
            [System.ComponentModel.DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform2))]
        PlatformType Type {
            [System.ComponentModel.DescriptionAttribute("Gets the type of the platform.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmSimpleBasePlatform2))]
        string UniqueName {
            [System.ComponentModel.DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }
}
