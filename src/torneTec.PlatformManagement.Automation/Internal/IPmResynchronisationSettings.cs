namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmResynchronisationSettings Interface </summary>
		[ComVisible(false)]
		[Description("IPmResynchronisationSettings Interface")]
		public interface IPmResynchronisationSettings
		{
			/// <summary>
			/// Gets or sets the platform's local resynchonization when global resynchonization is enabled.
			/// </summary>
			[Description("Gets or sets the platform's local resynchonization when global resynchonization is enabled.")]
			bool EnableResynchronizePlatform { get; set; } 

			/// <summary>
			/// Enables / disables the platform / device.
			/// </summary>
			[Description("Enables / disables the platform / device.")]
			bool EnablePlatform { get; set; } 
		}
}
