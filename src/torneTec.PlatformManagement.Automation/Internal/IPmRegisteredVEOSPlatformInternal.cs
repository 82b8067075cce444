namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> Interface to access a registered VEOS platform. </summary>
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredVEOSPlatform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmAdvancedControllableRealTimeApplicationSupportingPlatform")]

		[Description("Interface to access a registered VEOS platform.")]
		public interface IPmRegisteredVEOSPlatformInternal
		{
			/// <summary>
			/// Gets the Substitute collection.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformsCollection ProcessingUnits { [Description("Gets the Substitute collection.")] get; }

			/// <summary>
			/// Typed as IPmVEOSApplications rather than IPmRealTimeApplications, so callers get a
			/// VEOS-specific collection. No Description attribute is declared.
			/// </summary>
			PlatformManagement.Automation.IPmVEOSApplications RealTimeApplications { get; }

			/// <summary>
			/// Loads an application from its full path. It is declared here because the base
			/// interfaces do not include IPmRealTimeApplicationSupportingPlatform.
			/// </summary>
			void LoadRealtimeApplication(string ApplicationFullPath);

			/// <summary>
			/// Gets the simulation time options object.
			/// </summary>
			PlatformManagement.Automation.IPmVEOSSimulationTimeOptions SimulationTimeOptions { [Description("Gets the simulation time options object.")] get; }

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}
}
