/*
 * Bit flags saying which of the reference page and working page are present, exposed to COM.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// PageConcept type enumeration.
	///</summary>
	[Description("PageConcept type enumeration.")]
	[Flags]
	[ComVisible(true)]
	public enum PageConcept
	{
		/// <summary>
		/// None is 0, so HasFlag(PageConcept.None) is true for every value and cannot test whether
		/// no page is present; compare with == None instead.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PAGE_CONCEPT_NONE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		None = 0,

		[LocalizableEnumDescription("IDS_ENUM_PAGE_CONCEPT_REFERENCE_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReferencePage = 1,

		[LocalizableEnumDescription("IDS_ENUM_PAGE_CONCEPT_WORKING_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		WorkingPage = 2,

		/// <summary>
		/// ReferencePage_WorkingPage is 3, the same as ReferencePage | WorkingPage (1 | 2), so both
		/// spellings give equal values and HasFlag(WorkingPage) is true for it.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_PAGE_CONCEPT_REFERENCE_PAGE_WORKING_PAGE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		ReferencePage_WorkingPage = 3
	}
}
