using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmXILAPIMAPortImplementationInternal interface (XIL API device).
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmXILAPIMAPortImplementationInternal interface (XIL API device).")]
	[ComVisible(true)]
	[Guid("36286f81-384a-4ed9-afe4-6aea00a532d9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmXILAPIMAPortImplementation
	{
		///<summary>
		/// Returns the product name of the XIL API model access port implementation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationInternal))]
		string ProductName
		{
			[Description("Returns the product name of the XIL API model access port implementation.")]
			get;
		}

		///<summary>
		/// Returns the product version of the XIL API model access port implementation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationInternal))]
		string ProductVersion
		{
			[Description("Returns the product version of the XIL API model access port implementation.")]
			get;
		}

		///<summary>
		/// Returns the vendor name of the XIL API model access port implementation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationInternal))]
		string VendorName
		{
			[Description("Returns the vendor name of the XIL API model access port implementation.")]
			get;
		}

		///<summary>
		/// Returns the XIL API version of the XIL API model access port implementation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationInternal))]
		string Version
		{
			[Description("Returns the XIL API version of the XIL API model access port implementation.")]
			get;
		}

	}
}
