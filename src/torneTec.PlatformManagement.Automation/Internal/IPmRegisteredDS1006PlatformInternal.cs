namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmRegisteredDS1006PlatformInternal Interface </summary>
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmRealTimeApplicationSupportingPlatform", 
			"IPmInventoryInformationSupportingPlatform",
			"IPmIOPlatformSupportingPlatform")]

		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredDS1006Platform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]

		[Description("IPmRegisteredDS1006PlatformInternal Interface")]
		public interface IPmRegisteredDS1006PlatformInternal
		{
			/// <summary>
			/// Returns the BoardDetails object
			/// </summary>
			PlatformManagement.Automation.IPmDS1006BoardDetails BoardDetails { [Description("Returns the BoardDetails object")] get; }

			/// <summary>
			/// Gets the current connection state to indicate whether the device is connected.
			/// </summary>
			PlatformManagement.Automation.ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }

			/// <summary>
			/// Gets or sets the connection type (BUS/Net).
			/// </summary>
			PlatformManagement.Automation.InterfaceConnectionType ConnectionType { [Description("Gets or sets the connection type (BUS/Net).")] get; }

			/// <summary>
			/// Returns the memory information object
			/// </summary>
			PlatformManagement.Automation.IPmDS1006MemoryInfo MemoryInfo { [Description("Returns the memory information object")] get; }

			/// <summary>
			/// To specify a net connection by IP address or alias name. Always returns the IP address.
			/// </summary>
			string NetClient { [Description("To specify a net connection by IP address or alias name. Always returns the IP address.")] get; }

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}
}
