/*
 * Names four page choices as the integers 0 to 3 and exposes them to COM, so automation clients
 * see these numbers; each member's attribute ties it to a resource key for its shown text.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// InitialPageType enumeration type.
	///</summary>
	[Description("InitialPageType enumeration type.")]
	[ComVisible(true)]
	public enum InitialPageType
	{
		/// <summary>
		/// ECUDefined is 0, so default(InitialPageType) and any unset field of this type hold it.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_INITIAL_PAGE_TYPES_ECU_DEFINED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ECUDefined = 0,

		/// <summary>
		/// WorkingPage is 1 and ReferencePage is 2 here, but PageType numbers them the other way
		/// round (ReferencePage 0, WorkingPage 1), so converting between the two must go by name,
		/// not by number.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_INITIAL_PAGE_TYPES_WORKING_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		WorkingPage = 1,

		[LocalizableEnumDescription("IDS_ENUM_INITIAL_PAGE_TYPES_REFERENCE_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReferencePage = 2,

		[LocalizableEnumDescription("IDS_ENUM_INITIAL_PAGE_TYPES_TOOL_DEFINED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ToolDefined = 3
	}
}
