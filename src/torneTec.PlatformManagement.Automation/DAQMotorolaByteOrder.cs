using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// DAQMotorolaByteOrder enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("DAQMotorolaByteOrder enumeration")]
    public enum DAQMotorolaByteOrder
    {
        /// <summary>MSB (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQMotorolaByteOrder/DAQMotorolaByteOrder_FORWARD_MSB:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_MOTOROLA_BYTE_ORDER_FORWARD_MSB",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        ForwardMSB = 0,

        /// <summary>LSB (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQMotorolaByteOrder/DAQMotorolaByteOrder_FORWARD_LSB:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_MOTOROLA_BYTE_ORDER_FORWARD_LSB",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        ForwardLSB = 1,

        /// <summary>backward (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQMotorolaByteOrder/DAQMotorolaByteOrder_BACKWARD:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_MOTOROLA_BYTE_ORDER_BACKWARD",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Backward = 2,

        /// <summary>sequentially (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/DAQMotorolaByteOrder/DAQMotorolaByteOrder_SEQUENTIAL:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_MOTOROLA_BYTE_ORDER_SEQUENTIAL",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Sequential = 3,
    }
}
