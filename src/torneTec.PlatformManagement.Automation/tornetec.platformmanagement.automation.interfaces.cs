using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using CmnDSGlobalTypes;
using System.Runtime.InteropServices;
using DNET = System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Automation.Internal;

namespace torneTec.PlatformManagement.Automation
{
    [ComVisible(true)]
    [Guid("6d329c63-1628-4998-a4e5-44ee28d05b91")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmRegisteredMABXPlatformInternal Interface")]
    public interface IPmRegisteredMABXPlatform
    {
        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        ConnectionState ConnectionState
        {
            [DescriptionAttribute("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        InterfaceConnectionType ConnectionType
        {
            [DescriptionAttribute("Gets or sets the connection type (BUS/Net).")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        IPmMABXBoardDetails BoardDetails
        {
            [DescriptionAttribute("Returns the BoardDetails object")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        IPmMABXMemoryInfo MemoryInfo
        {
            [DescriptionAttribute("Returns the memory information object")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        string NetClient
        {
            [DescriptionAttribute("To specify a net connection by IP address or alias name. Always returns the IP address.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMABXPlatformInternal))]
        IPmProperties Properties
        {
            [DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();

        [MethodOriginAttribute(typeof(IPmHotPlugPlatform))]
        PlugState PlugState
        {
            [DescriptionAttribute("Returns the platform's plug state.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms
        {
            [DescriptionAttribute("Gets the connected I/O platforms.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmInventoryInformationSupportingPlatform))]
        IPmInventoryInformation InventoryInformation
        {
            [DescriptionAttribute("Gets the inventory information as an XML-formatted string. This might be only the DLL version if no more details are available.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void StopRTP();

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        IPmRealTimeApplication RealTimeApplication
        {
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string DisplayName
        {
            [DescriptionAttribute("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        bool IsAssignable
        {
            [DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        PlatformType Type
        {
            [DescriptionAttribute("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string UniqueName
        {
            [DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        [DescriptionAttribute("Clears the real-time application from the flash memory.")]
        void ClearFlashApplicationMemory();

        [MethodOriginAttribute(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        [DescriptionAttribute("Clears the flight recorder from the flash memory.")]
        void ClearFlightRecorderMemory();

        [MethodOriginAttribute(typeof(IPmSimpleFlightRecorderSupportingPlatform))]
        [DescriptionAttribute("Clears the nonvolatile data from the flash memory.")]
        void ClearNonvolatileData();
    }

    [ComVisible(true)]
    [Guid("dc562984-e75d-4df8-89d5-69ede390179a")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmRegisteredMultiProcessorPlatformInternal Interface")]
    public interface IPmRegisteredMultiProcessorPlatform
    {
        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        ConnectionState ConnectionState
        {
            [DescriptionAttribute("Gets the current connection state to indicate whether the device is connected.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        int MultiprocessorType
        {
            [DescriptionAttribute("Gets the processor board type.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        IPmPlatformsCollection Platforms
        {
            [DescriptionAttribute("Gets the platforms of the multiprocessor system.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        IPmProperties Properties
        {
            [DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        [DescriptionAttribute("Gets the processor name by index.")]
        string GetProcessorName(object Index);

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        [DescriptionAttribute("Checks if the MP topology is valid.")]
        bool IsTopologyValid();

        [MethodOriginAttribute(typeof(IPmRegisteredMultiProcessorPlatformInternal))]
        [DescriptionAttribute("Sets the processor name by index.")]
        void SetProcessorName(object Index, string ProcessorName);

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        void StopRTP();

        [MethodOriginAttribute(typeof(IPmRealTimeApplicationSupportingPlatform))]
        IPmRealTimeApplication RealTimeApplication
        {
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string DisplayName
        {
            [DescriptionAttribute("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        bool IsAssignable
        {
            [DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        PlatformType Type
        {
            [DescriptionAttribute("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string UniqueName
        {
            [DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("005edaec-882e-4543-b2a4-bbe1a5e2246b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmRegisteredSCALEXIOPlatformInternal Interface (RCP Device)")]
    public interface IPmRegisteredSCALEXIOPlatform
    {
        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        IPmUnits IOUnits
        {
            [DescriptionAttribute("Gets the units of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        IPmPlatformsCollection ProcessingUnits
        {
            [DescriptionAttribute("Gets the Substitute collection.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        IPmProperties Properties
        {
            [DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        IPmRealTimeApplications RealTimeApplications
        {
            [DescriptionAttribute("Gets the currently loaded real-time application collection.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        void InitializeHardwareConfiguration(string HtfxFilePath);

        [MethodOriginAttribute(typeof(IPmRegisteredSCALEXIOPlatformInternal))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmAdvancedControllableRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior);

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmFlashRealTimeApplicationSupportingPlatform))]
        void ClearCompleteFlash();

        [MethodOriginAttribute(typeof(IPmIOPlatformSupportingPlatform))]
        IPmIOPlatforms IOPlatforms
        {
            [DescriptionAttribute("Gets the connected I/O platforms.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string DisplayName
        {
            [DescriptionAttribute("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        bool IsAssignable
        {
            [DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        PlatformType Type
        {
            [DescriptionAttribute("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string UniqueName
        {
            [DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("f1b23a8e-7bc8-46d6-8e11-0c5167b941ac")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("Interface to access a registered VEOS platform.")]
    public interface IPmRegisteredVEOSPlatform
    {
        [MethodOriginAttribute(typeof(IPmRegisteredVEOSPlatformInternal))]
        IPmPlatformsCollection ProcessingUnits
        {
            [DescriptionAttribute("Gets the Substitute collection.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredVEOSPlatformInternal))]
        IPmProperties Properties
        {
            [DescriptionAttribute("Gets the supported property collection of the platform properties.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredVEOSPlatformInternal))]
        IPmVEOSApplications RealTimeApplications
        {
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredVEOSPlatformInternal))]
        IPmVEOSSimulationTimeOptions SimulationTimeOptions
        {
            [DescriptionAttribute("Gets the simulation time options object.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmRegisteredVEOSPlatformInternal))]
        void LoadRealtimeApplication(string ApplicationFullPath);

        [MethodOriginAttribute(typeof(IPmAdvancedControllableRealTimeApplicationSupportingPlatform))]
        void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior);

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string DisplayName
        {
            [DescriptionAttribute("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        bool IsAssignable
        {
            [DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        PlatformType Type
        {
            [DescriptionAttribute("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string UniqueName
        {
            [DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("86480050-c6c1-44aa-80b0-e9fac9328ff5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmRegisteredXILAPIMAPortPlatformInternal Interface")]
    public interface IPmRegisteredXILAPIMAPortPlatform
    {
        [MethodOriginAttribute(typeof(IPmRegisteredXILAPIMAPortPlatformInternal))]
        IPmXILAPIMAPort MAPort
        {
            [DescriptionAttribute("Returns the access to model access port.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string DisplayName
        {
            [DescriptionAttribute("Gets the name of the platform, including type information, as shown in the navigator.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        bool IsAssignable
        {
            [DescriptionAttribute("Gets a value indicating whether the platform is assignable.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        PlatformType Type
        {
            [DescriptionAttribute("Gets the type of the platform.")]
            get;
        }

        [MethodOriginAttribute(typeof(BaseTypes.IPmSimpleBasePlatform2))]
        string UniqueName
        {
            [DescriptionAttribute("Gets the name of the platform used in the Platform Manager.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("ccf983a1-ff9b-4bdb-8b22-5d12cb31da70")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmSCALEXIOHardwareInformation interface (RCP/HIL device).")]
    public interface IPmSCALEXIOHardwareInformation
    {
        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        string CPU
        {
            [DescriptionAttribute("Gets the CPU type of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        long FlashDriveSize
        {
            [DescriptionAttribute("Gets the flash drive size of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        double Frequency
        {
            [DescriptionAttribute("Gets the frequency of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        string ProductVersion
        {
            [DescriptionAttribute("Gets the product version of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        int RAMSize
        {
            [DescriptionAttribute("Gets the RAM size of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOHardwareInformationInternal))]
        long RAMSize64
        {
            [DescriptionAttribute("Gets the RAM size of the SCALEXIO hardware.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("9debbe37-0077-42e8-b6a6-7f548b44d205")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmSCALEXIOIdentificationInformation interface (RCP/HIL device).")]
    public interface IPmSCALEXIOIdentificationInformation
    {
        [MethodOriginAttribute(typeof(IPmSCALEXIOIdentificationInformationInternal))]
        string BoardName
        {
            [DescriptionAttribute("Gets the board name of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOIdentificationInformationInternal))]
        string BoardType
        {
            [DescriptionAttribute("Gets the board type of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOIdentificationInformationInternal))]
        string IPAddress
        {
            [DescriptionAttribute("Gets the IP address of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOIdentificationInformationInternal))]
        int Identifier
        {
            [DescriptionAttribute("Gets the serial number of the SCALEXIO hardware.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOIdentificationInformationInternal))]
        string MACAddress
        {
            [DescriptionAttribute("Gets the MAC address of the SCALEXIO hardware.")]
            get;
        }
    }

    [ComVisible(true)]
    [Guid("98a1fb50-07b3-4aa7-9036-9989135de89c")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [DescriptionAttribute("IPmSCALEXIOPlatformConnectionSettings interface (RCP/HIL device).")]
    public interface IPmSCALEXIOPlatformConnectionSettings
    {
        [MethodOriginAttribute(typeof(IPmSCALEXIOPlatformConnectionSettingsInternal))]
        string AliasName
        {
            [DescriptionAttribute("Gets or sets the alias name as the filter criteria for a scan.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOPlatformConnectionSettingsInternal))]
        string BoardName
        {
            [DescriptionAttribute("Gets or sets the board name as the filter criterion for a scan.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOPlatformConnectionSettingsInternal))]
        string IPAddress
        {
            [DescriptionAttribute("Gets or sets the IP address as the filter criterion for a scan.")]
            get;
        }

        [MethodOriginAttribute(typeof(IPmSCALEXIOPlatformConnectionSettingsInternal))]
        int Identifier
        {
            [DescriptionAttribute("Gets or sets the serial number as the filter criterion for a scan.")]
            get;
        }
    }
}
