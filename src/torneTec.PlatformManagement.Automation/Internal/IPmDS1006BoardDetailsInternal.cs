/*
 * Describes DS1006 board details as a processor temperature getter. The attribute names two bases,
 * IPmBoardDetailsBase and IPmMultiCoreHardwareInformationInternal, so unlike the DS1005 details it
 * also carries the multicore members.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmBoardDetailsBase",
        "IPmMultiCoreHardwareInformationInternal"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1006BoardDetails", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.ComponentModel.Description("IPmDS1006BoardDetailsInternal Interface")]
    public interface IPmDS1006BoardDetailsInternal
    {
        double ProcessorTemperature
        { [System.ComponentModel.Description("Returns the processor temperature.")] get; }
    }
}
