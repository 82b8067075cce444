/*
 * Gives three int memory sizes for DS1006 hardware, the same set as the DS1005 variant, under the
 * public name IPmDS1006MemoryInfo.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1006MemoryInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1006MemoryInfo Interface")]
    public interface IPmDS1006MemoryInfoInternal
    {
        /// <summary>
        /// All three sizes are 32-bit ints, so no size can exceed 2147483647 in whatever unit the
        /// implementation uses.
        /// </summary>
        int L2CacheSize
        { get; }

        int GlobalRAMSize
        { get; }

        int FlashEPROMSize
        { get; }
    }
}
