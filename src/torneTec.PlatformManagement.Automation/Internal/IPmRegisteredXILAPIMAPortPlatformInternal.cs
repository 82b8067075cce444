namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmRegisteredXILAPIMAPortPlatformInternal Interface </summary>
		[BaseInterfaces(
			"IPmSimpleBasePlatform2")]
	
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredXILAPIMAPortPlatform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]

		[Description("IPmRegisteredXILAPIMAPortPlatformInternal Interface")]
		public interface IPmRegisteredXILAPIMAPortPlatformInternal
		{
			/// <summary>
			/// Returns the access to model access port.
			/// </summary>
			PlatformManagement.Automation.IPmXILAPIMAPort MAPort { [Description("Returns the access to model access port.")] get; }

		}
}
