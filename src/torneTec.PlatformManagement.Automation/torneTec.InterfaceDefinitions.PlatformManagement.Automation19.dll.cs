namespace torneTec.PlatformManagement.Automation {
	using System;
	using System.Runtime.InteropServices;
	
	
	/// <summary>
	///IPmHostInterfaceInformationInternal interface.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("8d82dc53-cd58-446b-b197-a32aefdacd21")]
	[System.ComponentModel.Description(@"IPmHostInterfaceInformationInternal interface.")]
	public interface IPmHostInterfaceInformation {
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmHostInterfaceInformationInternal))]
		string IPAddress {
            [System.ComponentModel.Description(@"Gets the IP address of the hardware board's host interface.")]
			get ;
		}

		/// <summary>
		/// Gets the IP mode of the hardware board's host interface.
		/// </summary>
		/// <returns>Reference to IP mode</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmHostInterfaceInformationInternal))]
		string IPMode {
            [System.ComponentModel.Description(@"Gets the IP mode of the hardware board's host interface.")]
			get ;
		}

		/// <summary>
		/// Gets the MAC address of the hardware board's host interface.
		/// </summary>
		/// <returns>Reference to MAC address</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmHostInterfaceInformationInternal))]
		string MACAddress {
            [System.ComponentModel.Description(@"Gets the MAC address of the hardware board's host interface.")]
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmHostInterfaceInformationInternal))]
		string SubnetMask {
            [System.ComponentModel.Description(@"Gets the MAC address of the hardware board's host interface.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOModule interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("beeb6492-ba99-4a96-8ade-a46e8be27538")]
	[System.ComponentModel.Description(@"IPmIOModule interface")]
	public interface IPmIOModule {
		
		/// <summary>
		/// Gets the supported property collection of the I/O module.
		/// </summary>
		/// <returns>Reference to properties of the I/O module.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModuleInternal))]
		IPmProperties Properties {
            [System.ComponentModel.Description(@"Gets the supported property collection of the I/O module.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOModuleInternal interface
	///</summary>
	[ComVisibleAttribute(false)]
	[Common.Types.InterfaceGenerator.InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmIOModule", ComInterfaceType.InterfaceIsIDispatch)]
	[System.ComponentModel.Description(@"IPmIOModule interface")]
	public interface IPmIOModuleInternal {
		
		/// <summary>
		/// Gets the supported property collection of the I/O module.
		/// </summary>
		/// <returns>Reference to properties of the I/O module.</returns>
		IPmProperties Properties {
            [System.ComponentModel.Description(@"Gets the supported property collection of the I/O module.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOModuleOwningPlatform interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("97754f9a-7432-42fe-b831-1f56114f9860")]
	[System.ComponentModel.Description(@"IPmIOModuleOwningPlatform interface")]
	public interface IPmIOModuleOwningPlatform {
		
		/// <summary>
		/// Gets the connected I/O modules.
		/// </summary>
		/// <returns>Reference to I/O modules.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModuleOwningPlatformInternal))]
		IPmIOModules IOModules {
            [System.ComponentModel.Description(@"Gets the connected I/O modules.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOModuleOwningPlatformInternal interface
	///</summary>
	[ComVisibleAttribute(false)]
	[Common.Types.InterfaceGenerator.InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmIOModuleOwningPlatform", ComInterfaceType.InterfaceIsIDispatch)]
	[System.ComponentModel.Description(@"IPmIOModuleOwningPlatform interface")]
	public interface IPmIOModuleOwningPlatformInternal {
		
		/// <summary>
		/// Gets the connected I/O modules.
		/// </summary>
		/// <returns>Reference to I/O modules.</returns>
		IPmIOModules IOModules {
            [System.ComponentModel.Description(@"Gets the connected I/O modules.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOModules Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("d28fa360-bee7-4cb0-b8fe-c9b434a806c1")]
	[System.ComponentModel.Description(@"IPmIOModules Interface")]
	public interface IPmIOModules {
		
		/// <summary>
		/// Returns the number of I/O modules in the collection.
		/// </summary>
		/// <returns>Number of I/O modules.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModulesInternal))]
		int Count {
            [System.ComponentModel.Description(@"Returns the number of I/O modules in the collection.")]
			get ;
		}
		
		/// <summary>
		/// Returns an enumerator for the IO modules.
		/// </summary>
		/// <returns>Enumerator of the I/O modules.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModulesInternal))]
		[System.ComponentModel.Description(@"Returns an enumerator for the IO modules.")]
		System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Returns the item specified by index. The index can be an integer or a string value.
		/// </summary>
		/// <param name="Index">Index of the I/O module.</param>
		/// <returns>Item (I/O Module) at the specified index.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModulesInternal))]
		[System.ComponentModel.Description(@"Returns the item specified by index. The index can be an integer or a string value.")]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Item(object Index);
		
		/// <summary>
		/// Checks whether an I/O module with the specified name is in the collection.
		/// </summary>
		/// <param name="IOModuleName">I/O module name.</param>
		/// <returns>True, if I/O module is in the collection.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOModulesInternal))]
		[System.ComponentModel.Description(@"Checks whether an I/O module with the specified name is in the collection.")]
		bool Contains(string IOModuleName);
	}
	
	/// <summary>
	///IPmIOModulesInternal Interface
	///</summary>
	[ComVisibleAttribute(false)]
	[Common.Types.InterfaceGenerator.InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmIOModules", ComInterfaceType.InterfaceIsIDispatch)]
	[System.ComponentModel.Description(@"IPmIOModules Interface")]
	public interface IPmIOModulesInternal {
		
		/// <summary>
		/// Returns the number of I/O modules in the collection.
		/// </summary>
		/// <returns>Number of I/O modules.</returns>
		int Count {
            [System.ComponentModel.Description(@"Returns the number of I/O modules in the collection.")]
			get ;
		}
		
		/// <summary>
		/// Returns an enumerator for the IO modules.
		/// </summary>
		/// <returns>Enumerator of the I/O modules.</returns>
		[System.ComponentModel.Description(@"Returns an enumerator for the IO modules.")]
		System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Returns the item specified by index. The index can be an integer or a string value.
		/// </summary>
		/// <param name="Index">Index of the I/O module.</param>
		/// <returns>Item (I/O Module) at the specified index.</returns>
		[System.ComponentModel.Description(@"Returns the item specified by index. The index can be an integer or a string value.")]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Item(object Index);
		
		/// <summary>
		/// Checks whether an I/O module with the specified name is in the collection.
		/// </summary>
		/// <param name="IOModuleName">I/O module name.</param>
		/// <returns>True, if I/O module is in the collection.</returns>
		[System.ComponentModel.Description(@"Checks whether an I/O module with the specified name is in the collection.")]
		bool Contains(string IOModuleName);
	}
	
	/// <summary>
	///IPmIOPlatformInternal
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("9309b6cb-fc46-458f-9e48-8dc01835a392")]
	[System.ComponentModel.Description(@"IPmIOPlatformInternal")]
	public interface IPmIOPlatform {
		
		/// <summary>
		/// Gets the name of the I/O platform used as a unique identifier.
		/// </summary>
		/// <returns>Name of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string Name {
            [System.ComponentModel.Description(@"Gets the name of the I/O platform used as a unique identifier.")]
			get ;
		}
		
		/// <summary>
		/// Gets the name of the I/O platform, including type information, as shown in the navigator.
		/// </summary>
		/// <returns>Name of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string DisplayName {
            [System.ComponentModel.Description(@"Gets the name of the I/O platform, including type information, as shown in the navigator.")]
			get ;
		}
		
		/// <summary>
		/// Gets the type of the I/O platform.
		/// </summary>
		/// <returns>Type of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		IOPlatformType Type {
            [System.ComponentModel.Description(@"Gets the type of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the serial number of the I/O platform.
		/// </summary>
		/// <returns>Serial number of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		int SerialNumber {
            [System.ComponentModel.Description(@"Gets the serial number of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the revision of the I/O platform.
		/// </summary>
		/// <returns>Revision of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string BoardRevision {
            [System.ComponentModel.Description(@"Gets the revision of the I/O platform.")]
			get ;
		}

		/// <summary>
		/// Gets a description of the I/O platform.
		/// </summary>
		/// <returns>Description of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string Description {
            [System.ComponentModel.Description(@"Gets a description of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the supported property collection of the I/O platform.
		/// </summary>
		/// <returns>Reference to IPmProperties with the supported properties</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		IPmProperties Properties {
            [System.ComponentModel.Description(@"Gets the supported property collection of the I/O platform.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmIOPlatforms Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("29bf84fa-0bc8-41a2-a66e-dae22e9f5148")]
	[System.ComponentModel.Description(@"IPmIOPlatforms Interface")]
	public interface IPmIOPlatforms {
		
		/// <summary>
		/// Returns the number of I/O platforms in the collection.
		/// </summary>
		/// <returns>Number of I/O platforms.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOPlatformsInternal))]
		int Count {
            [System.ComponentModel.Description(@"Returns the number of I/O platforms in the collection.")]
			get ;
		}
		
		/// <summary>
		/// Returns an enumerator for the IO platforms.
		/// </summary>
		/// <returns>Enumerator of the I/O platforms.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOPlatformsInternal))]
		[System.ComponentModel.Description(@"Returns an enumerator for the IO platforms.")]
		System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Returns the item specified by index. The index can be an integer or a string value.
		/// </summary>
		/// <returns>Item (the I/O Platform) at the specified index.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOPlatformsInternal))]
		[System.ComponentModel.Description(@"Returns the item specified by index. The index can be an integer or a string value.")]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Item(object Index);
		
		/// <summary>
		/// Checks whether an I/O platform with the specified name is in the collection.
		/// </summary>
		/// <returns>True, if I/O platform is in the collection.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmIOPlatformsInternal))]
		[System.ComponentModel.Description(@"Checks whether an I/O platform with the specified name is in the collection.")]
		bool Contains(string IOPlatformName);
	}
	
	/// <summary>
	///IPmIOPlatformsInternal Interface
	///</summary>
	[ComVisibleAttribute(false)]
	[Common.Types.InterfaceGenerator.InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation", "IPmIOPlatforms", ComInterfaceType.InterfaceIsIDispatch)]
	[System.ComponentModel.Description(@"IPmIOPlatforms Interface")]
	public interface IPmIOPlatformsInternal {
		
		/// <summary>
		/// Returns the number of I/O platforms in the collection.
		/// </summary>
		/// <returns>Number of I/O platforms.</returns>
		int Count {
            [System.ComponentModel.Description(@"Returns the number of I/O platforms in the collection.")]
			get ;
		}
		
		/// <summary>
		/// Returns an enumerator for the IO platforms.
		/// </summary>
		/// <returns>Enumerator of the I/O platforms.</returns>
		[System.ComponentModel.Description(@"Returns an enumerator for the IO platforms.")]
		System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Returns the item specified by index. The index can be an integer or a string value.
		/// </summary>
		/// <returns>Item (the I/O Platform) at the specified index.</returns>
		[System.ComponentModel.Description(@"Returns the item specified by index. The index can be an integer or a string value.")]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Item(object Index);
		
		/// <summary>
		/// Checks whether an I/O platform with the specified name is in the collection.
		/// </summary>
		/// <returns>True, if I/O platform is in the collection.</returns>
		[System.ComponentModel.Description(@"Checks whether an I/O platform with the specified name is in the collection.")]
		bool Contains(string IOPlatformName);
	}
	
	/// <summary>
	///Interface to access a IO unit.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("ab4cfd19-e14e-4321-a866-a7737a9cec3f")]
	[System.ComponentModel.Description(@"Interface to access a IO unit.")]
	public interface IPmIOUnit {
		
		/// <summary>
		/// Gets the connected I/O platforms.
		/// </summary>
		/// <returns>Reference to I/O platforms</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmIOUnitInternal))]
		IPmIOPlatforms IOPlatforms {
            [System.ComponentModel.Description(@"Gets the connected I/O platforms.")]
			get ;
		}
		
		/// <summary>
		/// Sets the unit name
		/// </summary>
		/// <param name="Name">Name to set.</param>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]
		void SetName(string Name);

		/// <summary>
		/// Gets the name of the unit.
		/// </summary>
		/// <returns>Name of the unit</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]
		string Name {
            [System.ComponentModel.Description(@"Gets the name of the unit.")]
			get ;
		}
		
		/// <summary>
		/// Gets the type of the unit.
		/// </summary>
		/// <returns>The type of the unit.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]
		string Type {
            [System.ComponentModel.Description(@"Gets the type of the unit.")]
			get ;
		}
		
		/// <summary>
		/// Gets the supported property collection of the platform properties.
		/// </summary>
		/// <returns>Property collection.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]
		IPmProperties Properties {
            [System.ComponentModel.Description(@"Gets the supported property collection of the platform properties.")]
			get ;
		}
		
		/// <summary>
		/// Sets the name of the rack the hardware element belongs to.
		/// </summary>
		/// <param name="Name">Name to set</param>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]
		void SetRackName(string Name);
		
		/// <summary>
		/// Gets the name of the rack the hardware element belongs to.
		/// </summary>
		/// <returns>Name of the rack</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]
		string RackName {
            [System.ComponentModel.Description(@"Gets the name of the rack the hardware element belongs to.")]
			get ;
		}
	}
	
	/// <summary>
	///IPmInventoryInformationInternal Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("db3c4707-c851-4e31-b630-322e721b7d07")]
	[System.ComponentModel.Description(@"IPmInventoryInformationInternal Interface")]
	public interface IPmInventoryInformation {
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmInventoryInformationInternal))]
		string ModuleVersion {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmInventoryInformationInternal))]
		string XMLInventoryInformation {
			get ;
		}
	}
	
	/// <summary>
	///IPmMABXBoardDetailsInternal Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("b9cf23fd-a946-45a2-bfb6-36d13f84477c")]
	[System.ComponentModel.Description(@"IPmMABXBoardDetailsInternal Interface")]
	public interface IPmMABXBoardDetails {
		
		
		/// <summary>
		/// Gets the battery voltage of the MicroAutoBox hardware.
		/// </summary>
		/// <returns>Reference to the battery voltage.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXBoardDetailsInternal))]
		double BatteryVoltage {
            [System.ComponentModel.Description(@"Gets the battery voltage of the MicroAutoBox hardware.")]
			get ;
		}
		
		/// <summary>
		/// Gets the board temperature of the MicroAutoBox hardware.
		/// </summary>
		/// <returns>Reference to the board temperature.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXBoardDetailsInternal))]
		double BoardTemperature {
            [System.ComponentModel.Description(@"Gets the board temperature of the MicroAutoBox hardware.")]
			get ;
		}
		
		/// <summary>
		/// Gets the processor temperature of the MicroAutoBox hardware.
		/// </summary>
		/// <returns>Reference to the processor temperature.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXBoardDetailsInternal))]
		double ProcessorTemperature {
            [System.ComponentModel.Description(@"Gets the processor temperature of the MicroAutoBox hardware.")]
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		int PortAddress {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		string ProcessorType {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		ProcessorState ProcessorState {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		double ProcessorFrequency {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		int SerialNumber {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		string BoardVersion {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBoardDetailsBase))]
		double BusFrequency {
			get ;
		}
	}
	
	/// <summary>
	///IPmMABXMemoryInfo Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("87a11ad9-b020-4b90-ae74-42cbe710a42e")]
	[System.ComponentModel.Description(@"IPmMABXMemoryInfo Interface")]
	public interface IPmMABXMemoryInfo {
		
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXMemoryInfoInternal))]
		int FlashEPROMSize {
			get ;
		}
		
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXMemoryInfoInternal))]
		int GlobalRAMSize {
			get ;
		}
	
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmMABXMemoryInfoInternal))]
		int LocalRAMSize {
			get ;
		}
	}
	
	/// <summary>
	///IPmMABXPlatformInternal Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("98677268-046d-4148-9a8d-a229d4b75dc8")]
	[System.ComponentModel.Description(@"IPmMABXPlatformInternal Interface")]
	public interface IPmMABXRegisterInfo {
		
		/// <summary>
		/// Returns the type of the platform.
		/// </summary>
		/// <returns>The type of the platform.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoBase))]
		PlatformType Type {
            [System.ComponentModel.Description(@"Returns the type of the platform.")]
			get ;
		}
		
		
		/// <summary>
		/// <para>Returns the network client.</para>
		/// <para>Only for MicroAutoBox II, Modular Products, Simulator, notebook or AutomationDesk.</para>
		/// </summary>
		/// <returns>Network client.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoNetClient))]
		string NetClient {
			get ;
			set ;
		}
	}
	
	/// <summary>
	///IPmMultiprocessorRegisterInfo Interface (RCP/HIL Device).
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("3a09d215-1402-49e2-a04b-b20007fdf541")]
	[System.ComponentModel.Description(@"IPmMultiprocessorRegisterInfo Interface (RCP/HIL Device).")]
	public interface IPmMultiprocessorRegisterInfo {
		/// <summary>
		/// Adds a platform or a platform with a custom name.
		/// </summary>
		/// <param name="PlatformType">Platform type.</param>
		/// <returns>Reference to the added register info object.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPMRegisterInfoMember))]
		object Add(PlatformType PlatformType);
		
		/// <summary>
		/// Adds a platform with a custom platform, processing unit or processor board name.
		/// </summary>
		/// <param name="PlatformType">Platform type.</param>
		/// <param name="ProcessorName">Custom name.</param>
		/// <returns>Reference to the added register info object.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPMRegisterInfoMember))]
		object AddWithCustomName(PlatformType PlatformType, string ProcessorName);
		

		/// <summary>
		/// Returns a collection of all available RCP/HIL Devices.
		/// </summary>
		/// <returns>Reference to the RCP/HIL Device collection</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPMRegisterInfoMember))]
		object RegisterInfos {
			get ;
		}

		/// <summary>
		/// Returns the type of the platform.
		/// </summary>
		/// <returns>The type of the platform.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoBase))]
		PlatformType Type {
            [System.ComponentModel.Description(@"Returns the type of the platform.")]
			get ;
		}
		
		/// <summary>
		/// gets and sets the connection type
		/// </summary>
		/// <returns>Connection type for this platform.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoConnection))]
		InterfaceConnectionType ConnectionType {
			get ;
			set ;
		}
		
		/// <summary>
		/// Gets or sets the custom processor, unit or board name.
		/// </summary>
		/// <returns>The custom name.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRegisterInfoName))]
		string Name {
            [System.ComponentModel.Description(@"Gets the custom platform, processing unit or processor board name.")]
			get ;
            [System.ComponentModel.Description(@"Sets the custom platform, processing unit or processor board name.")]
			set ;
		}
		
		/// <summary>
		/// <para>Returns the network client.</para>
		/// <para>Only for MicroAutoBox II, Modular Products, Simulator, notebook or AutomationDesk.</para>
		/// </summary>
		/// <returns>Network client.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoNetClient))]
		string NetClient {
			get ;
			set ;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to specify the topology check.
		/// </summary>
		/// <returns>true if the topology check has to be done, otherwise false.</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.IPmRegisterInfoTopologyCheck))]
		bool TopologyCheck {
            [System.ComponentModel.Description(@"Gets or sets a value indicating whether to specify the topology check.")]
			get ;
			set ;
		}
	}
	
	/// <summary>
	///IPmPHSIOPlatform Interface
	///</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DispatchInterfaceGenerator.exe", "3.0.0.17")]
	[ComVisibleAttribute(true)]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	[GuidAttribute("3bed5ff9-39c3-47ef-8aae-8d9403a71575")]
	[System.ComponentModel.Description(@"IPmPHSIOPlatform Interface")]
	public interface IPmPHSIOPlatform {
		
		/// <summary>
		/// Gets the name of the I/O platform used as a unique identifier.
		/// </summary>
		/// <returns>Name of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string Name {
            [System.ComponentModel.Description(@"Gets the name of the I/O platform used as a unique identifier.")]
			get ;
		}
		
		/// <summary>
		/// Gets the name of the I/O platform, including type information, as shown in the navigator.
		/// </summary>
		/// <returns>Name of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string DisplayName {
            [System.ComponentModel.Description(@"Gets the name of the I/O platform, including type information, as shown in the navigator.")]
			get ;
		}
		
		/// <summary>
		/// Gets the type of the I/O platform.
		/// </summary>
		/// <returns>Type of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		IOPlatformType Type {
            [System.ComponentModel.Description(@"Gets the type of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the serial number of the I/O platform.
		/// </summary>
		/// <returns>Serial number of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		int SerialNumber {
            [System.ComponentModel.Description(@"Gets the serial number of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the revision of the I/O platform.
		/// </summary>
		/// <returns>Revision of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string BoardRevision {
            [System.ComponentModel.Description(@"Gets the revision of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets a description of the I/O platform.
		/// </summary>
		/// <returns>Description of the I/O platform</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		string Description {
            [System.ComponentModel.Description(@"Gets a description of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the supported property collection of the I/O platform.
		/// </summary>
		/// <returns>Reference to IPmProperties with the supported properties</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBaseIOPlatform))]
		IPmProperties Properties {
            [System.ComponentModel.Description(@"Gets the supported property collection of the I/O platform.")]
			get ;
		}
		
		/// <summary>
		/// Gets the PHS-bus address of the I/O board.
		/// </summary>
		/// <returns>PHS address of the I/O board</returns>
		[Common.Types.InterfaceGenerator.MethodOriginAttribute(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPHSSupportingIOPlatform))]
		string PHSBusAddress {
            [System.ComponentModel.Description(@"Gets the PHS-bus address of the I/O board.")]
			get ;
		}
	}
}
