using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmXILAPIMAPortRegisterInfoInternal Interface.
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmXILAPIMAPortRegisterInfoInternal Interface")]
	[ComVisible(true)]
	[Guid("e6a93785-c0e7-42eb-acd6-326959e408bb")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmXILAPIMAPortRegisterInfo
	{
		///<summary>
		/// Returns the available XIL model access port implementations.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortRegisterInfoInternal))]
		torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementations AvailableMAPortImplementations
		{
			[Description("Returns the available XIL model access port implementations.")]
			get;
		}

		///<summary>
		/// Property to specify the XIL model access port implementation that is used for assignment.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortRegisterInfoInternal))]
		torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementation MAPortImplementation
		{
			[Description("Property to specify the XIL model access port implementation that is used for assignment.")]
			get;
			set;
		}

		///<summary>
		/// Returns the type of the platform.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoBase))]
		PlatformType Type
		{
			[Description("Returns the type of the platform.")]
			get;
		}

	}
}
