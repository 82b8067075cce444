/*
 * Groups the members a platform exposes for real-time applications: loading one by full path,
 * stopping, and reading the current one.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmRealTimeApplicationSupportingPlatform Interface </summary>
		[ComVisible(false)]
		[Description("IPmRealTimeApplicationSupportingPlatform Interface")]
		public interface IPmRealTimeApplicationSupportingPlatform
		{
			void LoadRealtimeApplication(string ApplicationFullPath);

			void StopRTP();

			/// <summary>
			/// Only a getter is declared, so callers cannot assign the application through this
			/// interface.
			/// </summary>
			PlatformManagement.Automation.IPmRealTimeApplication RealTimeApplication { get; }

		}
}
