using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmVEOSProcessingUnitInternal Interface.
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmVEOSProcessingUnitInternal Interface")]
	[ComVisible(true)]
	[Guid("33d30811-46be-4d1d-9594-bb416afdafcb")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmVEOSProcessingUnit
	{
		[MethodOrigin(typeof(IPmVEOSProcessingUnitInternal))]
		torneTec.PlatformManagement.Automation.IPmApplicationParts ApplicationParts
		{
			get;
		}

		///<summary>
		/// Gets the identification information object.
		///</summary>
		[MethodOrigin(typeof(IPmVEOSProcessingUnitInternal))]
		torneTec.PlatformManagement.Automation.IPmVEOSIdentificationInformation Identification
		{
			[Description("Gets the identification information object.")]
			get;
		}

		///<summary>
		/// Gets the supported property collection of the pu properties.
		///</summary>
		[MethodOrigin(typeof(IPmVEOSProcessingUnitInternal))]
		torneTec.PlatformManagement.Automation.IPmProperties Properties
		{
			[Description("Gets the supported property collection of the pu properties.")]
			get;
		}

		///<summary>
		/// Gets the current connection state to indicate whether the device is connected.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]
		ConnectionState ConnectionState
		{
			[Description("Gets the current connection state to indicate whether the device is connected.")]
			get;
		}

		///<summary>
		/// Gets the name of the platform, including type information, as shown in the navigator.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]
		string DisplayName
		{
			[Description("Gets the name of the platform, including type information, as shown in the navigator.")]
			get;
		}

		///<summary>
		/// Gets the type of the platform.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]
		PlatformType Type
		{
			[Description("Gets the type of the platform.")]
			get;
		}

		///<summary>
		/// Gets the name of the platform used in the Platform Manager.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseTypes.IPmSimpleBasePlatform))]
		string UniqueName
		{
			[Description("Gets the name of the platform used in the Platform Manager.")]
			get;
		}

	}

	///<summary>
	/// IPmVEOSProcessingUnitInternal Interface.
	///</summary>
	[InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmVEOSProcessingUnit", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[BaseInterfaces(new string[] { "IPmSimpleBasePlatform" })]
	[Description("IPmVEOSProcessingUnitInternal Interface")]
	[ComVisible(false)]
	public interface IPmVEOSProcessingUnitInternal
	{
		///<summary>
		/// Gets the identification information object.
		///</summary>
		torneTec.PlatformManagement.Automation.IPmVEOSIdentificationInformation Identification
		{
			[Description("Gets the identification information object.")]
			get;
		}

		torneTec.PlatformManagement.Automation.IPmApplicationParts ApplicationParts
		{
			get;
		}

		///<summary>
		/// Gets the supported property collection of the pu properties.
		///</summary>
		torneTec.PlatformManagement.Automation.IPmProperties Properties
		{
			[Description("Gets the supported property collection of the pu properties.")]
			get;
		}

	}
}
