/*
 * Reports MABX board details as three read-only doubles for board temperature, battery voltage and
 * processor temperature, on top of IPmBoardDetailsBase named in the attribute. As with the other
 * board details here, this contract fixes no units, so the implementation decides what scale the
 * numbers use.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmMABXBoardDetails", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmBoardDetailsBase"
    })]
    [System.ComponentModel.Description("IPmMABXBoardDetailsInternal Interface")]
    public interface IPmMABXBoardDetailsInternal
    {
        double BoardTemperature
        { [System.ComponentModel.Description("Gets the board temperature of the MicroAutoBox hardware.")] get; }

        double BatteryVoltage
        { [System.ComponentModel.Description("Gets the battery voltage of the MicroAutoBox hardware.")] get; }

        double ProcessorTemperature
        { [System.ComponentModel.Description("Gets the processor temperature of the MicroAutoBox hardware.")] get; }
    }
}
