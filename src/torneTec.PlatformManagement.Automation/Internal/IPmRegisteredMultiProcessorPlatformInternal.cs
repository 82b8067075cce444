namespace torneTec.PlatformManagement.Automation.Internal
{
		using System;
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmRegisteredMultiProcessorPlatformInternal Interface </summary>
		[BaseInterfaces(
			"IPmSimpleBasePlatform2", 
			"IPmFlashRealTimeApplicationSupportingPlatform",
			"IPmRealTimeApplicationSupportingPlatform")]
	
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmRegisteredMultiProcessorPlatform",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]

		[Description("IPmRegisteredMultiProcessorPlatformInternal Interface")]
		public interface IPmRegisteredMultiProcessorPlatformInternal
		{
			/// <summary>
			/// Gets the current connection state to indicate whether the device is connected.
			/// </summary>
			PlatformManagement.Automation.ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }

			/// <summary>
			/// Gets the processor name by index.
			/// </summary>
			[Description("Gets the processor name by index.")]
			string GetProcessorName(object Index);

			/// <summary>
			/// Sets the processor name by index.
			/// </summary>
			[Description("Sets the processor name by index.")]
			void SetProcessorName(object Index, string ProcessorName);

			/// <summary>
			/// Gets the processor board type.
			/// </summary>
			int MultiprocessorType { [Description("Gets the processor board type.")] get; }

			/// <summary>
			/// Gets the platforms of the multiprocessor system.
			/// </summary>
			PlatformManagement.Automation.IPmPlatformsCollection Platforms { [Description("Gets the platforms of the multiprocessor system.")] get; }

			/// <summary>
			/// Checks if the MP topology is valid.
			/// </summary>
			[Description("Checks if the MP topology is valid.")]
			bool IsTopologyValid();

			/// <summary>
			/// Gets the supported property collection of the platform properties.
			/// </summary>
			PlatformManagement.Automation.IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }

		}

}
