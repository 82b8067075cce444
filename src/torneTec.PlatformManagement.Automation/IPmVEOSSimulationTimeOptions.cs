using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmVEOSSimulationTimeOptions interface.
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmVEOSSimulationTimeOptions interface.")]
	[ComVisible(true)]
	[Guid("e6f00cc8-7011-4e1b-a2bc-969a698adb62")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmVEOSSimulationTimeOptions
	{
		///<summary>
		/// Sets or gets the AccelerationFactor of the offline simulation application.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSSimulationTimeOptionsInternal))]
		string AccelerationFactor
		{
			[Description("Sets or gets the AccelerationFactor of the offline simulation application.")]
			get;
			set;
		}

		///<summary>
		/// Sets or gets the break-at time of the offline simulation application.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSSimulationTimeOptionsInternal))]
		string BreakAtTime
		{
			[Description("Sets or gets the break-at time of the offline simulation application.")]
			get;
			set;
		}

		///<summary>
		/// Sets or gets the step time of the offline simulation application.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSSimulationTimeOptionsInternal))]
		string SingleStepTime
		{
			[Description("Sets or gets the step time of the offline simulation application.")]
			get;
			set;
		}

		///<summary>
		/// Sets or gets the stop time of the offline simulation application.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSSimulationTimeOptionsInternal))]
		string StopTime
		{
			[Description("Sets or gets the stop time of the offline simulation application.")]
			get;
			set;
		}

	}
}
