/*
 * Describes an I/O unit: the members of IPmUnitInternal, named as its base, plus the connected I/O
 * platforms collection. It declares that getter itself rather than listing
 * IPmIOPlatformSupportingPlatform as a base.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmUnitInternal"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmIOUnit", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access a IO unit.")]
    public interface IPmIOUnitInternal
    {
        IPmIOPlatforms IOPlatforms
        { [System.ComponentModel.Description("Gets the connected I/O platforms.")] get; }
    }
}
