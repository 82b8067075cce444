namespace torneTec.PlatformManagement.Automation.Internal
{
		using System;

		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmRealTimeApplicationBase Interface </summary>
		[ComVisible(false)]
		[Description("IPmRealTimeApplicationBase Interface")]
		public interface IPmRealTimeApplicationBase
		{
			/// <summary>
			/// This is the full path of the loaded application. Name holds the short form, so do
			/// not compare the two as equal.
			/// </summary>
			string FullPath { get; }


			/// <summary>
			/// This is the application name, kept separate from FullPath.
			/// </summary>
			string Name { get; }

			/// <summary>
			/// This is the build timestamp of the application as a DateTime. It is not the time the
			/// application was loaded.
			/// </summary>
			DateTime BuildDateTime { get; }

			/// <summary>
			/// Gets the supported property collection of the realtimeapplication properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the realtimeapplication properties.")] get; }
		}
}
