/*
 * Gives access to a DS1007 processing unit by grouping read-only getters for separate hardware,
 * identification, software, application-part and property objects. The attribute names
 * IPmSimpleBasePlatform and IPmIOPlatformSupportingPlatform as bases, and the second of these
 * supplies the collection of connected I/O platforms. Callers go from this unit object down to
 * each child object rather than reading hardware values on the unit itself.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmSimpleBasePlatform",
        "IPmIOPlatformSupportingPlatform"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1007ProcessingUnit", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access the DS1007 computation node.")]
    public interface IPmDS1007ProcessingUnitInternal
    {
        IPmDS1007HardwareInformation BoardHardware
        { [System.ComponentModel.Description("Gets the hardware information object.")] get; }

        IPmDS1007IdentificationInformation Identification
        { [System.ComponentModel.Description("Gets the identification information object.")] get; }

        IPmDS1007SoftwareInformation Software
        { [System.ComponentModel.Description("Gets the software information object.")] get; }

        IPmApplicationParts ApplicationParts
        { get; }

        IPmProperties Properties
        { [System.ComponentModel.Description("Gets the supported property collection of the pu properties.")] get; }
    }
}
