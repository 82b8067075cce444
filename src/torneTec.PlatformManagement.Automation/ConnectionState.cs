/*
 * Declares the COM-visible connection state enumeration used by platform management automation.
 * Only Connected and Disconnected carry localized descriptions; the later members are either
 * aliases that reuse those values or new states with their own numbers.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Connection State enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("Connection State Enumeration")]
    public enum ConnectionState
    {
        /// <summary>
        /// Connection with a platform target (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/ConnectionState/connected:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CONNECTION_STATE_CONNECTED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Connected = 0,

        /// <summary>
        /// No connection with a platform target (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/ConnectionState/disconnected:1.0).
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CONNECTION_STATE_DISCONNECTED",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Disconnected = 1,
        /// <summary>
        /// CONNECTED and Plugged share value 0 with Connected, and Unplugged shares 1 with
        /// Disconnected, so they compare equal. Turning 0 back into a name may give any of these
        /// aliases.
        /// </summary>
        CONNECTED = Connected,
        Plugged = Connected,
        Unplugged = Disconnected,
        /// <summary>
        /// ERROR (2) and RESET (3) are distinct values and, unlike Connected and Disconnected, have
        /// no localized description attribute.
        /// </summary>
        ERROR = 2,
        RESET = 3,
    }
}
