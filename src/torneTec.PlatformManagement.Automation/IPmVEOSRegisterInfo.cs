using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmVEOSRegisterInfoInternal interface.
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmVEOSRegisterInfoInternal interface.")]
	[ComVisible(true)]
	[Guid("8fbeb6c6-6019-43e7-9b11-e783f3e02c0e")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmVEOSRegisterInfo
	{
		///<summary>
		/// Returns the type of the platform.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoBase))]
		PlatformType Type
		{
			[Description("Returns the type of the platform.")]
			get;
		}

		///<summary>
		/// Gets the custom platform, processing unit or processor board name.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRegisterInfoName))]
		string Name
		{
			[Description("Gets the custom platform, processing unit or processor board name.")]
			get;
			[Description("Sets the custom platform, processing unit or processor board name.")]
			set;
		}

		///<summary>
		/// Gets the custom platform, processing unit or processor board netclient.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoNetClient))]
		string NetClient
		{
			get;
			set;
		}

	}
}
