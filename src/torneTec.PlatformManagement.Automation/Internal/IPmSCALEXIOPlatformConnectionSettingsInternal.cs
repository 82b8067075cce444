namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmSCALEXIOPlatformConnectionSettings Interface </summary>
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmSCALEXIOPlatformConnectionSettings",
			ComInterfaceType.InterfaceIsIDispatch)]
		[Description("IPmSCALEXIOPlatformConnectionSettings interface (RCP/HIL device).")]
		public interface IPmSCALEXIOPlatformConnectionSettingsInternal
		{
			/// <summary>
			/// Gets or sets the board name as the filter criterion for a scan.
			/// </summary>
			string BoardName{ [Description("Gets or sets the board name as the filter criterion for a scan.")] get; }

			/// <summary>
			/// Gets or sets the IP address as the filter criterion for a scan.
			/// </summary>
			string IPAddress{ [Description("Gets or sets the IP address as the filter criterion for a scan.")] get; }

			/// <summary>
			/// Gets or sets the alias name as the filter criteria for a scan.
			/// </summary>
			string AliasName{ [Description("Gets or sets the alias name as the filter criteria for a scan.")] get; }

			/// <summary>
			/// Gets or sets the serial number as the filter criterion for a scan.
			/// </summary>
			int Identifier{ [Description("Gets or sets the serial number as the filter criterion for a scan.")] get; }
		}
}
