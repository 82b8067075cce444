/*
 * Two service kinds, exposed to COM as the integers 0 and 1; each member's attribute ties it to a
 * resource key for its shown text.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// Service Type Enumeration
	///</summary>
	[Description("Service Type Enumeration")]
	[ComVisible(true)]
	public enum MeasurementServiceType
	{
		/// <summary>
		/// CLIB_SERVICE is 0, so it is the value an unset field of this type holds.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_CLIB_SERVICE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		CLIB_SERVICE = 0,

		[LocalizableEnumDescription("IDS_ENUM_DS_DAQ_SERVICE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		DS_DAQ_SERVICE = 1
	}
}
