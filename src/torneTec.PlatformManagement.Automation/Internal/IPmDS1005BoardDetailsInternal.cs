/*
 * Describes DS1005 board details as a processor temperature getter. The attribute also names
 * IPmBoardDetailsBase as a base, so the shared board members come with it.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmBoardDetailsBase"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1005BoardDetails", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.ComponentModel.Description("IPmDS1005BoardDetailsInternal Interface")]
    public interface IPmDS1005BoardDetailsInternal
    {
        // Returned as a double; this contract fixes no unit or valid range for the value.
        double ProcessorTemperature
        { [System.ComponentModel.Description("Returns the processor temperature.")] get; }
    }
}
