namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmSCALEXIOProcessingUnitInternal Interface </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmSCALEXIOProcessingUnit",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmSimpleBasePlatform",
			"IPmIOPlatformSupportingPlatform",
			"IPmRackNameOwningHardwareElement",
			"IPmEditableBoardNameOwningHardwareElement")]

		[Description("IPmSCALEXIOProcessingUnitInternal Interface")]
		public interface IPmSCALEXIOProcessingUnitInternal
		{
			/// <summary>
			/// Gets the hardware information object.
			/// </summary>
			PlatformManagement.Automation.IPmSCALEXIOHardwareInformation BoardHardware { [Description("Gets the hardware information object.")] get; }

			/// <summary>
			/// Gets the identification information object.
			/// </summary>
			PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation Identification { [Description("Gets the identification information object.")] get; }

			/// <summary>
			/// Gets the software information object.
			/// </summary>
			PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation Software { [Description("Gets the software information object.")] get; }

			/// <summary>
			/// Exposes the application parts as a collection, next to the hardware, identification
			/// and software information objects. It is the only member here without a Description
			/// attribute.
			/// </summary>
			PlatformManagement.Automation.IPmApplicationParts ApplicationParts { get; }

			/// <summary>
			/// Gets the supported property collection of the pu properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the pu properties.")] get; }

			/// <summary>
			/// Gets the ethernet adapter collection of the ethernet adapters.
			/// </summary>
			PlatformManagement.Automation.IPmEthernetAdapters EthernetAdapters { [Description("Gets the ethernet adapter collection of the ethernet adapters.")] get; }

			/// <summary>
			/// Returns a collection including the ethernet switches of processing unit's IO platforms.
			/// </summary>
			PlatformManagement.Automation.IPmEthernetSwitches EthernetSwitches { [Description("Returns a collection including the ethernet switches of processing unit's IO platforms.")] get; }
		}
}
