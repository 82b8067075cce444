using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// EthernetProtocol enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("EthernetProtocol enumeration type.")]
    public enum EthernetProtocol
    {
        /// <summary>
        /// User datagram protocol (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/EthernetProtocol/udp:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_ETHERNET_PROTOCOL_UDP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        UDP = 0,

        /// <summary>
        /// Transmission control protocol (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/EthernetProtocol/tcp:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_ETHERNET_PROTOCOL_TCP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        TCP = 1,
    }
}
