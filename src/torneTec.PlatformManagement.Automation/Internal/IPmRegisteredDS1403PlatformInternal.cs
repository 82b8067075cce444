namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmRegisteredDS1403PlatformInternal Interface (RCP Device) </summary>
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredDS1403Platform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmAdvancedControllableRealTimeApplicationSupportingPlatform",
			"IPmIOPlatformSupportingPlatform")]

		[Description("IPmRegisteredDS1403PlatformInternal Interface (RCP Device)")]
		public interface IPmRegisteredDS1403PlatformInternal
		{
			/// <summary>
			/// Gets the Substitute collection.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformsCollection ProcessingUnits { [Description("Gets the Substitute collection.")] get; }

			/// <summary>
			/// Gets the currently loaded real-time application collection.
			/// </summary>
			PlatformManagement.Automation.IPmRealTimeApplications RealTimeApplications { [Description("Gets the currently loaded real-time application collection.")] get; }

			/// <summary>
			/// Loads an application from its full path. The base interfaces do not include
			/// IPmRealTimeApplicationSupportingPlatform, so the method is declared on this
			/// interface itself.
			/// </summary>
			void LoadRealtimeApplication(string ApplicationFullPath);

			/// <summary>
			/// Gets the units of the platform.
			/// </summary>
			PlatformManagement.Automation.IPmUnits IOUnits { [Description("Gets the units of the platform.")] get; }

			/// <summary>
			/// Initializes the hardware configuration from a file path given in HtfxFilePath. No
			/// Description attribute is declared for it.
			/// </summary>
			void InitializeHardwareConfiguration(string HtfxFilePath);

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}
}
