/*
 * Gives access to a DS1202 processing unit through read-only getters for hardware, identification,
 * software, application-part and property objects. These have the same shape as the DS1007 unit
 * but are typed with DS1202 information interfaces. The attribute names IPmSimpleBasePlatform and
 * IPmIOPlatformSupportingPlatform as bases, so the connected I/O platforms are reachable from this
 * unit as well.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmSimpleBasePlatform",
        "IPmIOPlatformSupportingPlatform"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1202ProcessingUnit", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access the DS1202 processing unit.")]
    public interface IPmDS1202ProcessingUnitInternal
    {
        IPmDS1202HardwareInformation BoardHardware
        { [System.ComponentModel.Description("Gets the hardware information object.")] get; }

        IPmDS1202IdentificationInformation Identification
        { [System.ComponentModel.Description("Gets the identification information object.")] get; }

        IPmDS1202SoftwareInformation Software
        { [System.ComponentModel.Description("Gets the software information object.")] get; }

        IPmApplicationParts ApplicationParts
        { get; }

        IPmProperties Properties
        { [System.ComponentModel.Description("Gets the supported property collection of the pu properties.")] get; }
    }
}
