/*
 * Identifies one DS1403 unit through an int identifier plus board name, DS number and two network
 * addresses. All are read-only, and every member except the identifier is a string.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1403IdentificationInformation", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1403IdentificationInformation interface (RCP/HIL device).")]
    public interface IPmDS1403IdentificationInformationInternal
    {
        int Identifier
        { [System.ComponentModel.Description("Gets the serial number of the ds1403 hardware.")] get; }

        string BoardName
        { [System.ComponentModel.Description("Gets the board name of the ds1403 hardware.")] get; }

        string DSNumber
        { [System.ComponentModel.Description("Gets the DS number of the ds1403 hardware.")] get; }

        /// <summary>
        /// Returned as a plain string, so this contract fixes no address format and parsing is left
        /// to the caller.
        /// </summary>
        string IPAddress
        { [System.ComponentModel.Description("Gets the IP address of the ds1403 hardware.")] get; }

        /// <summary>
        /// Also a plain string, with no separator or case fixed by this contract.
        /// </summary>
        string MACAddress
        { [System.ComponentModel.Description("Gets the MAC address of the ds1403 hardware.")] get; }
    }
}
