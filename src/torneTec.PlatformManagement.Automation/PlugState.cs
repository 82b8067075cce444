/*
 * Defines the two COM-visible connection states of a platform, each also reachable under an
 * upper-case alias that shares its numeric value.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// PlugState enumeration
    /// </summary>
    [ComVisible(true)]
    [Description("PlugState enumeration")]
    public enum PlugState
    {
        /// <summary>
        /// Platform is disconnected
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLUG_STATE_UNPLUGGED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Unplugged = 0,

        /// <summary>
        /// Platform is connected
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PLUG_STATE_PLUGGED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Plugged = 1,
        /// <summary>
        /// Same value as Plugged (1), so both names compare equal, and turning 1 back into a name
        /// may yield either one.
        /// </summary>
        PLUGGED = Plugged,
        /// <summary>
        /// Same value as Unplugged (0), which is also what an uninitialized field of this type
        /// holds.
        /// </summary>
        NOT_PLUGGED = Unplugged,
    }
}
