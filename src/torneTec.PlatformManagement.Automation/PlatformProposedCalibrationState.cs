/*
 * The same two states as PlatformCalibrationState, kept as a separate enum type and exposed to
 * COM.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// PlatformProposedCalibrationState Type Enumeration
	///</summary>
	[Description("PlatformProposedCalibrationState Type Enumeration")]
	[ComVisible(true)]
	public enum PlatformProposedCalibrationState
	{
		/// <summary>
		/// Stopped is 0 and Started is 1, matching PlatformCalibrationState, so a direct cast maps
		/// Stopped to Stopped and Started to Started. A member added to only one of the two types
		/// would break that match.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PLATFORM_PROPOSED_CALIBRATION_STATE_STOPPED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Stopped = 0,

		[LocalizableEnumDescription("IDS_ENUM_PLATFORM_PROPOSED_CALIBRATION_STATE_STARTED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Started = 1
	}
}
