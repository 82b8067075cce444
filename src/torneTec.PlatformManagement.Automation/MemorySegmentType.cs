/*
 * Classifies the content of a memory segment with eight values numbered 0 to 7, without gaps, and
 * exposes them to COM. Each member's attribute names a resource key formed from
 * IDS_ENUM_MEMORY_SEGMENT_TYPES_ and the member name, in the shared EnumResources set.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// Enumeration describing possible memory segment content types
	///</summary>
	[Description("Enumeration describing possible memory segment content types")]
	[ComVisible(true)]
	public enum MemorySegmentType
	{
		/// <summary>
		/// DATA is 0, so default(MemorySegmentType) reads as DATA rather than as some unknown kind.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_DATA", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		DATA = 0,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_CODE", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		CODE = 1,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_OFFLINE_DATA", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		OFFLINE_DATA = 2,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_VARIABLES", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		VARIABLES = 3,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_CALIBRATION_VARIABLES", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		CALIBRATION_VARIABLES = 4,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_SERAM", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		SERAM = 5,

		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_EXCLUDE_FROM_FLASH", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		EXCLUDE_FROM_FLASH = 6,

		/// <summary>
		/// RESERVED closes the range at 7. C# still accepts a cast from an int outside 0 to 7, such
		/// as 8, but that value matches no member, so a switch over this type reaches its default
		/// branch for it.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_MEMORY_SEGMENT_TYPES_RESERVED", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		RESERVED = 7
	}
}
