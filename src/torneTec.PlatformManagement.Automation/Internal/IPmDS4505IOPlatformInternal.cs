/*
 * Describes a DS4505 I/O board: the base I/O platform and PHS bus support named as bases, plus one
 * per-channel description method. Unlike the DS230x board, it has no port address or real-time
 * application members.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS4505IOPlatform", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmBaseIOPlatform",
        "IPmPHSSupportingIOPlatform"
    })]
    [System.ComponentModel.Description("IPmDS4505IOPlatform Interface")]
    public interface IPmDS4505IOPlatformInternal
    {
        [System.ComponentModel.Description("Returns a description of the specified channel.")]
        string ModuleDescription(int Channel);
    }
}
