using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
	///<summary>
	/// IPmXILAPIMAPortInternal Interface.
	///</summary>
	[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[Description("IPmXILAPIMAPortInternal Interface")]
	[ComVisible(true)]
	[Guid("c511c4cb-5e5b-453b-bccc-bc58a2f549c5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmXILAPIMAPort
	{
		///<summary>
		/// Disconnects the XIL API model access port from the simulation application.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		void Disconnect();

		///<summary>
		/// Returns the full path to the XIL API model access port configuration file currently specified.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		string ConfigurationFile
		{
			[Description("Returns the full path to the XIL API model access port configuration file currently configured.")]
			get;
		}

		///<summary>
		/// Property for getting the XIL API model access port implementation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementation Implementation
		{
			[Description("Property for getting the XIL API model access port implementation.")]
			get;
		}

		///<summary>
		/// Loads a configuration file to the XIL API model access port and configures it according to existing assignments and settings.
		///</summary>
		///<param name="ConfigurationPath">
		/// The full path to the XIL API model access port configuration file that is to be loaded.
		///</param>
		///<param name="ForceConfiguration">
		/// Specifies whether the XIL API model access port is to be forced to accept the configuration file although it isn't certain whether it is compatible.
		///</param>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		void LoadAndConfigure(string ConfigurationPath, bool ForceConfiguration);

		///<summary>
		/// Starts the simulation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		void StartSimulation();

		///<summary>
		/// Stops the simulation.
		///</summary>
		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		void StopSimulation();

		[MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmXILAPIMAPortInternal))]
		torneTec.PlatformManagement.Automation.XILAPIMAPortState State
		{
			get;
		}

	}
}
