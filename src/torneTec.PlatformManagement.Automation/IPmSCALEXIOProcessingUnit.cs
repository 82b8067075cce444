using torneTec.PlatformManagement.Automation.BaseInterfaces;
using torneTec.Common.Types.Automation;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.InterfaceDefinition.Attributes;

namespace torneTec.PlatformManagement.Automation {

[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[Description("IPmSCALEXIOProcessingUnitInternal Interface")]
[Guid("9506eedd-7405-4ffe-bd6c-46e521c4c4f9")]
[ComVisible(true)]
public interface IPmSCALEXIOProcessingUnit
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmApplicationParts ApplicationParts { get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmSCALEXIOHardwareInformation BoardHardware { [Description("Gets the hardware information object.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmEthernetAdapters EthernetAdapters { [Description("Gets the ethernet adapter collection of the ethernet adapters.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmEthernetSwitches EthernetSwitches { [Description("Returns a collection including the ethernet switches of processing unit's IO platforms.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmSCALEXIOIdentificationInformation Identification { [Description("Gets the identification information object.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmProperties Properties { [Description("Gets the supported property collection of the pu properties.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIOProcessingUnitInternal))]    IPmSCALEXIOSoftwareInformation Software { [Description("Gets the software information object.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmEditableBoardNameOwningHardwareElement))]    void SetBoardName(string Name);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmEditableBoardNameOwningHardwareElement))]    string BoardName { [Description("Gets the board name.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmIOPlatformSupportingPlatform))]    IPmIOPlatforms IOPlatforms { [Description("Gets the connected I/O platforms.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]    void SetRackName(string Name);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]    string RackName { [Description("Gets the name of the rack the hardware element belongs to.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]    ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]    string DisplayName { [Description("Gets the name of the platform, including type information, as shown in the navigator.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]    PlatformType Type { [Description("Gets the type of the platform.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]    string UniqueName { [Description("Gets the name of the platform used in the Platform Manager.")] get; }
}
}
