/*
 * Represents one Ethernet switch with a read-write name and its owner. Unlike the adapter's owner,
 * this owner is typed as IPmIOPlatform, so this contract allows only an I/O platform here.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmEthernetSwitch", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface representing an ethernet switch.")]
    public interface IPmEthernetSwitchInternal
    {
        string Name
        { [System.ComponentModel.Description("Gets or sets the name of the ethernet switch.")] get; set; }

        IPmIOPlatform Owner
        { [System.ComponentModel.Description("Gets the IO platform the ethernet switch belongs to.")] get; }
    }
}
