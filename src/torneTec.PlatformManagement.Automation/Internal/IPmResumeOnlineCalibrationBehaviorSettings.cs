namespace torneTec.PlatformManagement.Automation.Internal
{
		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmResumeOnlineCalibrationSettings Interface </summary>
		[ComVisible(false)]
		[Description("IPmResumeOnlineCalibrationSettings Interface")]
		public interface IPmResumeOnlineCalibrationBehaviorSettings
		{
			/// <summary>
			/// Gets or sets the platform's behavior when resuming online calibration after reestablishing the interface connection.
			/// </summary>
			[Description("Gets or sets the platform's behavior when resuming online calibration after reestablishing the interface connection.")]
			PlatformManagement.Automation.OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior { get; set; }

			/// <summary>
			/// Checks whether the specified resuming behavior is supported by the platform.
			/// </summary>
			[Description("Checks whether the specified resuming behavior is supported by the platform.")]
			bool SupportsResumeOnlineCalibrationBehavior(PlatformManagement.Automation.OnlineCalibrationBehavior Behavior);

			/// <summary>
			/// Gets or sets the platform's behavior when the interface connection is lost/reestablished.
			/// </summary>
			[Description("Gets or sets the platform's behavior when the interface connection is lost/reestablished.")]
			PlatformManagement.Automation.AutomaticReconnectBehavior AutomaticReconnectBehavior {  get; set;  }
		}
}
