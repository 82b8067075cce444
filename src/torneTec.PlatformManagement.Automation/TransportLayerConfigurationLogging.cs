using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Transport layer configuration logging enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("Transport layer configuration logging enumeration.")]
    public enum TransportLayerConfigurationLogging
    {
        /// <summary>
        /// <para>Off</para>
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_TRANSPORT_LAYER_CONFIGURATION_LOGGING_OFF", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Off = 0,

        /// <summary>
        /// <para>All</para>
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_TRANSPORT_LAYER_CONFIGURATION_LOGGING_ALL", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        All = 1

#pragma warning restore 1591 // missing XML comment
    }
}
