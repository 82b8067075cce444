/*
 * A two-value run state exposed to COM. Automation clients receive the explicit numbers, so
 * renumbering the members changes what they see.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// MeasurementState State Enumeration
	///</summary>
	[Description("MeasurementState State Enumeration")]
	[ComVisible(true)]
	public enum MeasurementState
	{
		/// <summary>
		/// Stopped is 0, so it is the default of any new MeasurementState field.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_MEASUREMENT_STATE_STOPPED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Stopped = 0,

		[LocalizableEnumDescription("IDS_ENUM_MEASUREMENT_STATE_RUNNING", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Running = 1
	}
}
