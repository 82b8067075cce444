/*
 * Holds DS1403 software information as a single read-only firmware version string. The three
 * attributes sit in one bracket list but act the same as separate ones.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false), torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1403SoftwareInformation", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch), System.ComponentModel.Description("IPmDS1403SoftwareInformationInternal interface (RCP/HIL device).")]
    public interface IPmDS1403SoftwareInformationInternal
    {
        string FirmwareVersion
        { [System.ComponentModel.Description("Gets the version of the firmware.")] get; }
    }
}
