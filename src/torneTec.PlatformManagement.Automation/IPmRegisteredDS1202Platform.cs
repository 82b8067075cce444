namespace torneTec.PlatformManagement.Automation {
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [System.Runtime.InteropServices.GuidAttribute("91af6518-99b7-4bda-8ea6-d101ca9c90c6")]
    [System.ComponentModel.DescriptionAttribute("Interface to access a DS1202 platform.")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmRegisteredDS1202Platform {
        [MethodOriginAttribute(typeof(IPmRegisteredDS1202PlatformInternal))]
        void LoadRealtimeApplication(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1202PlatformInternal))]
        IPmPlatformsCollection ProcessingUnits {
            [System.ComponentModel.DescriptionAttribute("Gets the substitute collection.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1202PlatformInternal))]
        IPmProperties Properties {
            [System.ComponentModel.DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1202PlatformInternal))]
        IPmRealTimeApplications RealTimeApplications {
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
