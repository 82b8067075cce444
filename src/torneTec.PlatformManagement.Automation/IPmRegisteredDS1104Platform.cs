namespace torneTec.PlatformManagement.Automation {
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [System.Runtime.InteropServices.GuidAttribute("1e0cc50a-3469-4616-9429-b58856bebf8a")]
    [System.ComponentModel.DescriptionAttribute("IPmRegisteredDS1104PlatformInternal Interface")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmRegisteredDS1104Platform {
        [MethodOriginAttribute(typeof(IPmRegisteredDS1104PlatformInternal))]
        IPmDS1104BoardDetails BoardDetails {
            [System.ComponentModel.DescriptionAttribute("Returns the BoardDetails object")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1104PlatformInternal))]
        ConnectionState ConnectionState {
            [System.ComponentModel.DescriptionAttribute("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1104PlatformInternal))]
        IPmDS1104MemoryInfo MemoryInfo {
            [System.ComponentModel.DescriptionAttribute("Returns the memory information object")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1104PlatformInternal))]
        IPmProperties Properties {
            [System.ComponentModel.DescriptionAttribute("Gets the supported property collection of the pu properties.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmInventoryInformationSupportingPlatform))]
        IPmInventoryInformation InventoryInformation {
            [System.ComponentModel.DescriptionAttribute("Gets the inventory information as an XML-formatted string. This might be only the" +
                " DLL version if no more details are available.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplication(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void StopRTP();
        
        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        IPmRealTimeApplication RealTimeApplication {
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
