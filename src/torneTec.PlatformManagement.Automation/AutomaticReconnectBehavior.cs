using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// AutomaticReconnectBehavior enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("AutomaticReconnectBehavior Type Enumeration")]
    public enum AutomaticReconnectBehavior
    {
        /// <summary>
        /// The real-time application continues to run and the connection to it is resumed (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AutomaticReconnectBehavior/resume:1.0).
        /// For fault tolerant systems (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AutomaticReconnectBehavior/resume:1.0) only.
        /// </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_AUTOMATIC_RECONNECT_BEHAVIOR_RESUME_MEASUREMENT_AND_CALIBRATION",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        ResumeMeasurementAndCalibration = (0x1 << 0),

        /// <summary>The measurement continues (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AutomaticReconnectBehavior/continueMeasurement:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_AUTOMATIC_RECONNECT_BEHAVIOR_RESUME_MEASUREMENT",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        ResumeMeasurement = (0x1 << 1),

        /// <summary>Disconnect and transfer the connection to the ControlDesk catalog or to the user (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/AutomaticReconnectBehavior/disconnect:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_AUTOMATIC_RECONNECT_BEHAVIOR_DISCONNECT_DEVICE",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        DisconnectDevice = (0x1 << 2),
    }
}
