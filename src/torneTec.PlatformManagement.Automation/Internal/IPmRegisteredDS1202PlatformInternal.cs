/*
 * Declares, through its attributes, the IPmRegisteredDS1202Platform dispatch interface, which is
 * itself hidden from COM. It has the same base-interface list as the DS1007 interface, and the
 * same members except the two processor-name calls.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> Interface to access a DS1202 platform. </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredDS1202Platform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmAdvancedControllableRealTimeApplicationSupportingPlatform",
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmIOPlatformSupportingPlatform")]

		[Description("Interface to access a DS1202 platform.")]
		public interface IPmRegisteredDS1202PlatformInternal
		{
			/// <summary>
			/// Gets the substitute collection.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformsCollection ProcessingUnits { [Description("Gets the substitute collection.")] get; }

			/// <summary>
			/// Unlike ProcessingUnits and Properties, this getter has no Description attribute, so
			/// no description text is attached to it.
			/// </summary>
			PlatformManagement.Automation.IPmRealTimeApplications RealTimeApplications { get; }

			/// <summary>
			/// This method also has no Description attribute, and its only input is the
			/// application's full path.
			/// </summary>
			void LoadRealtimeApplication(string ApplicationFullPath);

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}
}
