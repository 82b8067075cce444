/*
 * Gives three int memory sizes for DS1005 hardware: L2 cache, global RAM and flash EPROM.
 * ComVisible(false) keeps this internal form out of COM, and the attribute carries the public name
 * IPmDS1005MemoryInfo.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1005MemoryInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1005MemoryInfo Interface")]
    public interface IPmDS1005MemoryInfoInternal
    {
        int L2CacheSize
        { get; }

        int GlobalRAMSize
        { get; }

        int FlashEPROMSize
        { get; }
    }
}
