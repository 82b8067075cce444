using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Capabilities enumeration type.
    /// </summary>
    [ComVisible(true)]
    [Description("Capabilities Type Enumeration")]
    [Flags]
    public enum Capabilities
    {
        /// <summary>None (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/Capabilities/none:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CAPABILITIES_NONE",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        None = (0),

        /// <summary>The measurement and calibration are possible (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/Capabilities/calibration:1.0).</summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CAPABILITIES_CALIBRATION",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Calibration = (0x1 << 0),

        /// <summary>The measurement is possible (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/Capabilities/measurement:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CAPABILITIES_MEASUREMENT",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        Measurement = (0x1 << 1),

        /// <summary>Both measurement and calibration are possible (IDL:IdentificationRegistry/InformationSetSML/IdentificationObjectTypes/Capabilities/measurementAndCalibration:1.0). </summary>
        [torneTec.Common.PropertyGrid.LocalizableEnumDescription("IDS_ENUM_CAPABILITIES_MEASUREMENT_AND_CALIBRATION",
            "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", Constants.AssemblyName)]
        MeasurementAndCalibration = (0x1 << 0) | (0x1 << 1),
    }
}
