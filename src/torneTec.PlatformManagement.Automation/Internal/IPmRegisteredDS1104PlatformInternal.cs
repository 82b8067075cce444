namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmRegisteredDS1104PlatformInternal Interface </summary>
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmRealTimeApplicationSupportingPlatform", 
			"IPmInventoryInformationSupportingPlatform")]
	
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredDS1104Platform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]

		[Description("IPmRegisteredDS1104PlatformInternal Interface")]
		public interface IPmRegisteredDS1104PlatformInternal
		{
			/// <summary>
			/// Returns the BoardDetails object
			/// </summary>
			PlatformManagement.Automation.IPmDS1104BoardDetails BoardDetails { [Description("Returns the BoardDetails object")] get; }

			/// <summary>
			/// Gets the current connection state to indicate whether the device is connected.
			/// </summary>
			PlatformManagement.Automation.ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }

			/// <summary>
			/// Returns the memory information object
			/// </summary>
			PlatformManagement.Automation.IPmDS1104MemoryInfo MemoryInfo { [Description("Returns the memory information object")] get; }

			/// <summary>
			/// Gets the supported property collection of the pu properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the pu properties.")] get; }

		}
}
