using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmXILAPIMAPortImplementationsInternal interface (XIL API device).
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmXILAPIMAPortImplementationsInternal interface (XIL API device).")]
	[ComVisible(true)]
	[Guid("064e4b46-5676-4226-83d8-ed94fca45c05")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmXILAPIMAPortImplementations
	{
		///<summary>
		/// Returns an enumerator for the XIL model access port implementation collection.
		///</summary>
		[Description("Returns an enumerator for the XIL model access port implementation collection.")]
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationsInternal))]
		System.Collections.IEnumerator GetEnumerator();

		///<summary>
		/// Returns the XIL model access port implementation from the collection specified by the index.
		///</summary>
		///<param name="Index">
		/// 1-based index of the XIL API model access port implementation in the collection to return.
		///</param>
		[Description("Returns the XIL model access port implementation from the collection specified by the index.")]
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationsInternal))]
		torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementation Item(int Index);

		///<summary>
		/// Returns the number of XIL model access port implementations in the collection.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortImplementationsInternal))]
		int Count
		{
			[Description("Returns the number of XIL model access port implementations in the collection.")]
			get;
		}

	}
}
