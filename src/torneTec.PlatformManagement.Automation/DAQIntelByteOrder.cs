using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// DAQIntelByteOrder enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("DAQIntelByteOrder enumeration type.")]
    public enum DAQIntelByteOrder
    {
        /// <summary>forward byte order (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQIntelByteOrder/DAQIntelByteOrder_FORWARD:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_INTEL_BYTE_ORDER_FORWARD",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Forward = 0,

        /// <summary>sequentially (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQIntelByteOrder/DAQIntelByteOrder_SEQUENTIAL:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_INTEL_BYTE_ORDER_SEQUENTIAL",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Sequential = 1,
    }
}
