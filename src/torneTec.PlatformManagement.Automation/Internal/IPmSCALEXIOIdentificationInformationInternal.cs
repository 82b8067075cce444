namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;
		using torneTec.PlatformManagement.Automation;

		/// <summary> IPmSCALEXIOIdentificationInformation Interface </summary>
		[ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmSCALEXIOIdentificationInformation",
			ComInterfaceType.InterfaceIsIDispatch)]
		[Description("IPmSCALEXIOIdentificationInformation interface (RCP/HIL device).")]
		public interface IPmSCALEXIOIdentificationInformationInternal
		{
			/// <summary>
			/// Gets the board type of the SCALEXIO hardware.
			/// </summary>
			string BoardType { [Description("Gets the board type of the SCALEXIO hardware.")] get; }

			/// <summary>
			/// Gets the serial number of the SCALEXIO hardware.
			/// </summary>
			int Identifier { [Description("Gets the serial number of the SCALEXIO hardware.")] get; }

			/// <summary>
			/// Gets the board name of the SCALEXIO hardware.
			/// </summary>
			string BoardName { [Description("Gets the board name of the SCALEXIO hardware.")] get; }

			/// <summary>
			/// Gets the IP address of the SCALEXIO hardware.
			/// </summary>
			string IPAddress { [Description("Gets the IP address of the SCALEXIO hardware.")] get; }

			/// <summary>
			/// Gets the MAC address of the SCALEXIO hardware.
			/// </summary>
			string MACAddress { [Description("Gets the MAC address of the SCALEXIO hardware.")] get; }
		}
}
