/*
 * Gives access to a DS1403 processing unit, the widest of the processing-unit contracts here.
 * Besides hardware, identification, software, application-part and property objects, it exposes
 * host interface details, Ethernet adapters and Ethernet switches. The attribute names three
 * bases; it adds IPmEditableBoardNameOwningHardwareElement to the simple-platform and I/O-platform
 * bases that the DS1007 and DS1202 units also list. Every member is a getter, so the unit hands
 * out child objects and collections rather than taking input.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmSimpleBasePlatform",
        "IPmIOPlatformSupportingPlatform",
        "IPmEditableBoardNameOwningHardwareElement"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1403ProcessingUnit", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1403ProcessingUnitInternal Interface")]
    public interface IPmDS1403ProcessingUnitInternal
    {
        IPmDS1403HardwareInformation BoardHardware
        { [System.ComponentModel.Description("Gets the hardware information object.")] get; }

        IPmDS1403IdentificationInformation Identification
        { [System.ComponentModel.Description("Gets the identification information object.")] get; }

        IPmDS1403SoftwareInformation Software
        { [System.ComponentModel.Description("Gets the software information object.")] get; }

        IPmHostInterfaceInformation HostInterface
        { [System.ComponentModel.Description("Gets the software information object.")] get; }

        IPmApplicationParts ApplicationParts
        { get; }

        IPmProperties Properties
        { [System.ComponentModel.Description("Gets the supported property collection of the pu properties.")] get; }

        IPmEthernetAdapters EthernetAdapters
        { [System.ComponentModel.Description("Gets the ethernet adapter collection of the ethernet adapters.")] get; }

        IPmEthernetSwitches EthernetSwitches
        { [System.ComponentModel.Description("Returns a collection including the ethernet switches of processing unit's IO platforms.")] get; }
    }
}
