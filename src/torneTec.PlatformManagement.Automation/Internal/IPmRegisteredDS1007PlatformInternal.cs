/*
 * Declares, through its attributes, the IPmRegisteredDS1007Platform dispatch interface, which is
 * itself hidden from COM. Its base interfaces add the simple-platform, advanced real-time
 * application, flash and IO members to the processing units, applications, processor names and
 * properties declared here.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> Interface to access a registered DS1007 Platform. </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredDS1007Platform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmAdvancedControllableRealTimeApplicationSupportingPlatform",
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmIOPlatformSupportingPlatform")]

		[Description("Interface to access a registered DS1007 Platform.")]
		public interface IPmRegisteredDS1007PlatformInternal
		{
			/// <summary>
			/// Gets the Substitute collection.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformsCollection ProcessingUnits { [Description("Gets the Substitute collection.")] get; }

			/// <summary>
			/// Unlike ProcessingUnits and Properties, this getter has no Description attribute.
			/// </summary>
			PlatformManagement.Automation.IPmRealTimeApplications RealTimeApplications { get; }

			void LoadRealtimeApplication(string ApplicationFullPath);

			/// <summary>
			/// The result has the same type that ApplyProcessorNames accepts, so a get-then-apply
			/// round trip type-checks.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformProcessorNames GetProcessorNames();

			/// <summary>
			/// Takes a collection of the type GetProcessorNames returns and reports the outcome as
			/// a bool.
			/// </summary>
			bool ApplyProcessorNames (PlatformManagement.Automation.IPmPlatformProcessorNames ProcessorNamesCollection);

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}
}
