/*
 * Gives two int memory sizes for DS1104 hardware, flash EPROM and global RAM. Unlike the DS1005
 * and DS1006 variants, it has no L2 cache size.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1104MemoryInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1104MemoryInfo Interface")]
    public interface IPmDS1104MemoryInfoInternal
    {
        int FlashEPROMSize
        { get; }

        int GlobalRAMSize
        { get; }
    }
}
