/*
 * Two-value calibration state of a platform, exposed to COM with fixed numbers that automation
 * clients receive.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// PlatformCalibrationState Type Enumeration
	///</summary>
	[Description("PlatformCalibrationState Type Enumeration")]
	[ComVisible(true)]
	public enum PlatformCalibrationState
	{
		/// <summary>
		/// Stopped is 0, the default of any field of this type. The numbers match
		/// PlatformProposedCalibrationState, so a cast between the two keeps the same name.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PLATFORM_CALIBRATION_STATE_STOPPED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Stopped = 0,

		[LocalizableEnumDescription("IDS_ENUM_PLATFORM_CALIBRATION_STATE_STARTED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Started = 1
	}
}
