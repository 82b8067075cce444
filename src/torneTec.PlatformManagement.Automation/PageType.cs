/*
 * Two page types, exposed to COM.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// Enumeration of platform page types
	///</summary>
	[Description("Enumeration of platform page types")]
	[ComVisible(true)]
	public enum PageType
	{
		[LocalizableEnumDescription("IDS_ENUM_PAGE_TYPES_REFERENCE_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReferencePage = 0,

		/// <summary>
		/// ReferencePage is 0 and WorkingPage is 1 here, whereas PageConcept uses 1 and 2 and
		/// InitialPageType uses 2 and 1, so these values cannot be cast across those enums.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PAGE_TYPES_WORKING_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		WorkingPage = 1
	}
}
