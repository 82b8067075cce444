using System.Runtime.InteropServices; 
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Protocol communication logging enumeration.
    /// </summary>
    [ComVisible(true)]
    [Description("Protocol communication logging enumeration.")]
    public enum ProtocolCommunicationLogging
    {
        /// <summary>
        /// <para>Off</para>
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROTOCOL_COMMUNICATION_LOGGING_OFF", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        Off = 0,

        /// <summary>
        /// <para>All</para>
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROTOCOL_COMMUNICATION_LOGGING_ALL", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        All = 1,

        /// <summary>
        /// <para>Exclude DAQ data</para>
        /// </summary>
        [LocalizableEnumDescription("IDS_ENUM_PROTOCOL_COMMUNICATION_LOGGING_EXCLUDE_DAQ_DATA", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
        ExcludeDAQData = 2

#pragma warning restore 1591 // missing XML comment
    }
}
