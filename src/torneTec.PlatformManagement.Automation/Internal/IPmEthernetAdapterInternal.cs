/*
 * Represents one Ethernet adapter: a fixed ID and MAC address, a renamable name, a property
 * collection and an owner.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmEthernetAdapter", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface for accessing an Ethernet adapter.")]
    public interface IPmEthernetAdapterInternal
    {
        string ID
        { [System.ComponentModel.Description("Returns the ID.")] get; }

        string Name
        { [System.ComponentModel.Description("Gets or sets the name.")] get; set; }

        string MACAddress
        { [System.ComponentModel.Description("Gets the MAC address.")] get; }

        /// <summary>
        /// Typed as object so it can hold either a processing unit or an I/O platform. Callers must
        /// test its type before using it.
        /// </summary>
        object Owner
        { [System.ComponentModel.Description("Gets the owner processing unit if it's an onboard ethernet adapter. Otherwise gets the owner IO platform.")] get; }

        IPmProperties Properties
        { [System.ComponentModel.Description("Gets the property collection of the Ethernet adapter.")] get; }
    }
}
