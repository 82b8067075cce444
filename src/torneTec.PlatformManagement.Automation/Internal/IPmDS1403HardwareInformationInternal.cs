/*
 * Describes DS1403 hardware: product version and CPU type as strings, frequency as a double, and
 * two storage sizes. It names IPmMultiCoreHardwareInformationInternal as its base for core
 * information.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmMultiCoreHardwareInformationInternal"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1403HardwareInformation", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access the DS1403 hardware information.")]
    public interface IPmDS1403HardwareInformationInternal
    {
        string ProductVersion
        { [System.ComponentModel.Description("Gets the product version of the ds1403 hardware.")] get; }

        double Frequency
        { [System.ComponentModel.Description("Gets the frequency of the ds1403 hardware.")] get; }

        string CPU
        { [System.ComponentModel.Description("Gets the CPU type of the ds1403 hardware.")] get; }

        // Uses long rather than int, so sizes above 2147483647 fit. The older memory-info
        // interfaces hold their RAM sizes in int.
        long RAMSize64
        { [System.ComponentModel.Description("Gets the RAM size of the ds1403 hardware.")] get; }

        // Also a long, for the same range reason as the RAM size.
        long FlashDriveSize
        { [System.ComponentModel.Description("Gets the flash drive size of the ds1403 hardware.")] get; }
    }
}
