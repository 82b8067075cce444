/*
 * Three access kinds for a platform page, exposed to COM as 0, 1 and 2.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// Enumeration of platform page access kinds
	///</summary>
	[Description("Enumeration of platform page access kinds")]
	[ComVisible(true)]
	public enum PageAccessType
	{
		[LocalizableEnumDescription("IDS_ENUM_PAGE_ACCESS_TYPE_READ_ONLY", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReadOnly = 0,

		[LocalizableEnumDescription("IDS_ENUM_PAGE_ACCESS_TYPE_WRITE_ONLY", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		WriteOnly = 1,

		/// <summary>
		/// These are plain values, not flags. ReadOnly | WriteOnly gives 0 | 1 = 1, which is
		/// WriteOnly and not ReadWrite, so ReadWrite must be compared with == directly.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PAGE_ACCESS_TYPE_READ_WRITE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReadWrite = 2
	}
}
