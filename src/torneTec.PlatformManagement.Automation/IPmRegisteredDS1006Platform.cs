namespace torneTec.PlatformManagement.Automation {
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.BaseTypes;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [System.Runtime.InteropServices.GuidAttribute("ebf9a915-1738-4222-9a23-f79594a0d6c6")]
    [System.ComponentModel.DescriptionAttribute("IPmRegisteredDS1006PlatformInternal Interface")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmRegisteredDS1006Platform {
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        IPmDS1006BoardDetails BoardDetails {
            [System.ComponentModel.DescriptionAttribute("Returns the BoardDetails object")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        ConnectionState ConnectionState {
            [System.ComponentModel.DescriptionAttribute("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        InterfaceConnectionType ConnectionType {
            [System.ComponentModel.DescriptionAttribute("Gets or sets the connection type (BUS/Net).")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        IPmDS1006MemoryInfo MemoryInfo {
            [System.ComponentModel.DescriptionAttribute("Returns the memory information object")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        string NetClient {
            [System.ComponentModel.DescriptionAttribute("To specify a net connection by IP address or alias name. Always returns the IP ad" +
                "dress.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmRegisteredDS1006PlatformInternal))]
        IPmProperties Properties {
            [System.ComponentModel.DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();
        
        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);
        
        [MethodOriginAttribute(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms {
            [System.ComponentModel.DescriptionAttribute("Gets the connected I/O platforms.")]
            get;
        }
        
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
