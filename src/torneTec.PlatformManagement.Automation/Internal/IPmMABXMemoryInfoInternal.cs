/*
 * Gives three int memory sizes for MABX hardware. Unlike the DS1005 and DS1006 variants, it
 * reports local RAM instead of an L2 cache size.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmMABXMemoryInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmMABXMemoryInfo Interface")]
    public interface IPmMABXMemoryInfoInternal
    {
        int GlobalRAMSize
        { get; }

        int LocalRAMSize
        { get; }

        int FlashEPROMSize
        { get; }
    }
}
