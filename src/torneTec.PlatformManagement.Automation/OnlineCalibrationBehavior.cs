/*
 * Lists ten options, numbered 0 to 9, for online calibration behavior and exposes them to COM.
 * Each value's attribute points to a resource key for its shown text.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// OnlineCalibrationBehavior type enumeration.
	///</summary>
	[Description("OnlineCalibrationBehavior type enumeration.")]
	[ComVisible(true)]
	public enum OnlineCalibrationBehavior
	{
		/// <summary>
		/// PromptUser is 0, so it is the value of an unset field of this type.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_PROMPT_USER", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		PromptUser = 0,

		/// <summary>
		/// Values 1 to 4 cover the four pairings of working-page and reference-page transfer: 1 is
		/// upload/download, 2 download/upload, 3 download/download and 4 upload/upload. The numbers
		/// are not a bit pattern, so the pairing cannot be worked out from the number.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_UPLOAD_WP_DOWNLOAD_RP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		UploadWorkingPageDownloadReferencePage = 1,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_DOWNLOAD_WP_UPLOAD_RP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		DownloadWorkingPageUploadReferencePage = 2,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_DOWNLOAD_WP_DOWNLOAD_RP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		DownloadWorkingPageDownloadReferencePage = 3,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_UPLOAD_WP_UPLOAD_RP", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		UploadWorkingPageUploadReferencePage = 4,

		/// <summary>
		/// UploadConnectedVariables is 5 and DownloadConnectedVariables is 9, so they are not
		/// adjacent; code that groups these options by numeric range must list the values
		/// explicitly.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_UPLOAD_CONNECTED_VARIABLES", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		UploadConnectedVariables = 5,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_IGNORE_DIFFERENCES", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		IgnoreDifferences = 6,

		/// <summary>
		/// Upload (7) and Download (8) name no page in their resource keys, unlike values 1 to 4,
		/// which name both pages.
		/// </summary>
		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_UPLOAD", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Upload = 7,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_DOWNLOAD", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		Download = 8,

		[LocalizableEnumDescription("IDS_ENUM_ONLINE_CALIBRATION_BEHAVIOR_DOWNLOAD_CONNECTED_VARIABLES", "torneTec.PlatformManagement.Automation.BaseTypes.Resources.EnumResources", "torneTec.InterfaceDefinitions.PlatformManagement.Automation19")]
		DownloadConnectedVariables = 9
	}
}
