/*
 * Describes a DS230x I/O board with a writable port address and two per-channel lookups. The
 * attribute names three bases: the base I/O platform, PHS bus support and real-time application
 * support.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS230xIOPlatform", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmBaseIOPlatform",
        "IPmPHSSupportingIOPlatform",
        "IPmRealTimeApplicationSupportingPlatform"
    })]
    [System.ComponentModel.Description("IPmDS230xIOPlatform Interface")]
    public interface IPmDS230xIOPlatformInternal
    {
        int PortAddress
        { [System.ComponentModel.Description("Gets and sets the port address of the I/O board.")] get; set; }

        // Both channel methods take the channel as an int and return a string. This contract sets
        // no valid channel range and no result for an unknown channel.
        [System.ComponentModel.Description("Returns a description of the specified channel.")]
        string ModuleDescription(int Channel);

        [System.ComponentModel.Description("Returns the real-time application loaded on the specified channel.")]
        string GetRealTimeApplication(int Channel);
    }
}
