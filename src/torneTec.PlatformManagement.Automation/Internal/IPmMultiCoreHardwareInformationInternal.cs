/*
 * Reports whether the hardware is multicore and how many cores are available. It is declared
 * internal, unlike the other interfaces here, so code outside this assembly cannot name it
 * directly.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("This interface is to access multi core hardware information.")]
    internal interface IPmMultiCoreHardwareInformationInternal
    {
        bool IsMultiCoreHardware
        { [System.ComponentModel.Description("Gets a value indicating whether the hardware is multicore.")] get; }

        int NumberOfAvailableCores
        { [System.ComponentModel.Description("Gets the number of available cores.")] get; }
    }
}
