using System;
using TorneTec.Hbc.Data;
using System.Collections.Generic;
namespace torneTec.Common.CorePlatformManagement.DataAccess
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("AccessInterfaceCodeGenerator", "18.2.1")]
	public static class DataAccessor
	{
		public static IDataAccessor<T> IsDeleted<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsDeleted");
		}
		public static IDataAccessor<T> Name<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Name");
		}
		public static IDataAccessor<T> PackageName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PackageName");
		}
		public static IDataAccessor<T> PackageSerialNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PackageSerialNumber");
		}
		public static IDataAccessor<T> ContextName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ContextName");
		}
		public static IDataAccessor<T> DSNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DSNumber");
		}
		public static IDataAccessor<T> MemberOfRack<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MemberOfRack");
		}
		public static IDataAccessor<T> ProductName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ProductName");
		}
		public static IDataAccessor<T> NumberOfProvidedSlots<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfProvidedSlots");
		}
		public static IDataAccessor<T> BackplaneProductVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BackplaneProductVersion");
		}
		public static IDataAccessor<T> BackplaneFpgaVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BackplaneFpgaVersion");
		}
		public static IDataAccessor<T> BackplaneSerialNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BackplaneSerialNumber");
		}
		public static IDataAccessor<T> CompliantFirmware<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CompliantFirmware");
		}
		public static IDataAccessor<T> Number<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Number");
		}
		public static IDataAccessor<T> Slot<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Slot");
		}
		public static IDataAccessor<T> NumberOfRequiredSlots<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfRequiredSlots");
		}
		public static IDataAccessor<T> NumberOfProvidedConnectors<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfProvidedConnectors");
		}
		public static IDataAccessor<T> InternalWiring<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "InternalWiring");
		}
		public static IDataAccessor<T> TopologyType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TopologyType");
		}
		public static IDataAccessor<T> ProductVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ProductVersion");
		}
		public static IDataAccessor<T> SerialNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SerialNumber");
		}
		public static IDataAccessor<T> MacAddress<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MacAddress");
		}
		public static IDataAccessor<T> SubnetMask<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SubnetMask");
		}
		public static IDataAccessor<T> IPAddress<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IPAddress");
		}
		public static IDataAccessor<T> IPMode<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IPMode");
		}
		public static IDataAccessor<T> IsConnected<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsConnected");
		}
		public static IDataAccessor<T> IsFlashMemorySupported<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsFlashMemorySupported");
		}
		public static IDataAccessor<T> Cpu<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Cpu");
		}
		public static IDataAccessor<T> Ram<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Ram");
		}
		public static IDataAccessor<T> Flash<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Flash");
		}
		public static IDataAccessor<T> CpuFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CpuFrequency");
		}
		public static IDataAccessor<T> BiosVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BiosVersion");
		}
		public static IDataAccessor<T> NumberOfCores<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfCores");
		}
		public static IDataAccessor<T> ApplicationCores<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ApplicationCores");
		}
		public static IDataAccessor<T> L1Cache<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "L1Cache");
		}
		public static IDataAccessor<T> L2Cache<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "L2Cache");
		}
		public static IDataAccessor<T> L3Cache<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "L3Cache");
		}
		public static IDataAccessor<T> SystemName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SystemName");
		}
		public static IDataAccessor<T> FirmwareVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FirmwareVersion");
		}
		public static IDataAccessor<T> Vendor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Vendor");
		}
		public static IDataAccessor<T> ModelType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ModelType");
		}
		public static IDataAccessor<T> WavetableCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WavetableCount");
		}
		public static IDataAccessor<T> ActiveFirmware<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ActiveFirmware");
		}
		public static IDataAccessor<T> IOAddress<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IOAddress");
		}
		public static IDataAccessor<T> ChannelType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChannelType");
		}
		public static IDataAccessor<T> Model<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Model");
		}
		public static IDataAccessor<T> SupportedFeatures<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SupportedFeatures");
		}
		public static IDataAccessor<T> EthernetInterface<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "EthernetInterface");
		}
		public static IDataAccessor<T> SwitchConfig<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SwitchConfig");
		}
		public static IDataAccessor<T> HarddriveMemorySize<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HarddriveMemorySize");
		}
		public static IDataAccessor<T> Id<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Id");
		}
		public static IDataAccessor<T> Type<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Type");
		}
		public static IDataAccessor<T> TargetSlot<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TargetSlot");
		}
		public static IDataAccessor<T> TargetDSNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TargetDSNumber");
		}
		public static IDataAccessor<T> TargetSerialNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TargetSerialNumber");
		}
		public static IDataAccessor<T> Index<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Index");
		}
		public static IDataAccessor<T> VendorPartNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VendorPartNumber");
		}
		public static IDataAccessor<T> PortCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PortCount");
		}
		public static IDataAccessor<T> FpgaCoreVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaCoreVersion");
		}
		public static IDataAccessor<T> FpgaVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaVersion");
		}
		public static IDataAccessor<T> FpgaLastUpdate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaLastUpdate");
		}
		public static IDataAccessor<T> Resolution<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Resolution");
		}
		public static IDataAccessor<T> CylinderMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CylinderMax");
		}
		public static IDataAccessor<T> Speed360<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Speed360");
		}
		public static IDataAccessor<T> Speed720<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Speed720");
		}
		public static IDataAccessor<T> ApuVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ApuVersion");
		}
		public static IDataAccessor<T> ApuResolution<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ApuResolution");
		}
		public static IDataAccessor<T> ApuSpeed<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ApuSpeed");
		}
		public static IDataAccessor<T> HardwareFunctionalityType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HardwareFunctionalityType");
		}
		public static IDataAccessor<T> SegmentId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SegmentId");
		}
		public static IDataAccessor<T> ElectricalInterfaceType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ElectricalInterfaceType");
		}
		public static IDataAccessor<T> BoardType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BoardType");
		}
		public static IDataAccessor<T> Configuration<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Configuration");
		}
		public static IDataAccessor<T> BoardName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BoardName");
		}
		public static IDataAccessor<T> FirmwareLastUpdate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FirmwareLastUpdate");
		}
		public static IDataAccessor<T> NumberOfOptoAdapters<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfOptoAdapters");
		}
		public static IDataAccessor<T> NumberOfExtensionOptoAdapters<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfExtensionOptoAdapters");
		}
		public static IDataAccessor<T> ConsistencyCheckDisabled<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ConsistencyCheckDisabled");
		}
		public static IDataAccessor<T> FirmwareSize<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FirmwareSize");
		}
		public static IDataAccessor<T> FpgaSize<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaSize");
		}
		public static IDataAccessor<T> ActiveFpga<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ActiveFpga");
		}
		public static IDataAccessor<T> Panel<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Panel");
		}
		public static IDataAccessor<T> MpConnections<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MpConnections");
		}
		public static IDataAccessor<T> PhsBusAddress<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PhsBusAddress");
		}
		public static IDataAccessor<T> Version<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Version");
		}
		public static IDataAccessor<T> NumberOfDioCl1Channels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfDioCl1Channels");
		}
		public static IDataAccessor<T> NumberOfDioCl2Channels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfDioCl2Channels");
		}
		public static IDataAccessor<T> NumberOfAdcCl1Channels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfAdcCl1Channels");
		}
		public static IDataAccessor<T> NumberOfAdcCl2Channels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfAdcCl2Channels");
		}
		public static IDataAccessor<T> NumberOfDacCl1Channels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfDacCl1Channels");
		}
		public static IDataAccessor<T> NumberOfUartChannels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfUartChannels");
		}
		public static IDataAccessor<T> NumberOfResolverChannels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfResolverChannels");
		}
		public static IDataAccessor<T> AdjustmentDate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "AdjustmentDate");
		}
		public static IDataAccessor<T> FpgaName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaName");
		}
		public static IDataAccessor<T> FpgaDevice<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaDevice");
		}
		public static IDataAccessor<T> FpgaLogicCells<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaLogicCells");
		}
		public static IDataAccessor<T> FpgaBlockRam<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaBlockRam");
		}
		public static IDataAccessor<T> FpgaDspSlices<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaDspSlices");
		}
		public static IDataAccessor<T> NumberOfCanChannels<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NumberOfCanChannels");
		}
		public static IDataAccessor<T> SystemType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SystemType");
		}
		public static IDataAccessor<T> FiuChannelType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FiuChannelType");
		}
		public static IDataAccessor<T> MaxCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaxCount");
		}
		public static IDataAccessor<T> Functionality<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Functionality");
		}
		public static IDataAccessor<T> VoltageRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VoltageRange");
		}
		public static IDataAccessor<T> CurrentRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CurrentRange");
		}
		public static IDataAccessor<T> ControlRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ControlRange");
		}
		public static IDataAccessor<T> IsPSEnabled<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsPSEnabled");
		}
		public static IDataAccessor<T> PSVoltageRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PSVoltageRange");
		}
		public static IDataAccessor<T> PSCurrentRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PSCurrentRange");
		}
		public static IDataAccessor<T> PSModelType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PSModelType");
		}
		public static IDataAccessor<T> InternalLoadDescription<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "InternalLoadDescription");
		}
		public static IDataAccessor<T> IsLoadRejectionEnabled<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsLoadRejectionEnabled");
		}
		public static IDataAccessor<T> FpgaType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaType");
		}
		public static IDataAccessor<T> PllIC<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PllIC");
		}
		public static IDataAccessor<T> PiggybackType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PiggybackType");
		}
		public static IDataAccessor<T> LoopbackMask<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LoopbackMask");
		}
		public static IDataAccessor<T> FruAvailable<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FruAvailable");
		}
		public static IDataAccessor<T> GetConnectorNameFunctor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "GetConnectorNameFunctor");
		}
		public static IDataAccessor<T> PotentialRoles<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PotentialRoles");
		}
		public static IDataAccessor<T> SignalPins<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalPins");
		}
		public static IDataAccessor<T> IsShared<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsShared");
		}
		public static IDataAccessor<T> IOResourceId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IOResourceId");
		}
		public static IDataAccessor<T> BitWidth<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BitWidth");
		}
		public static IDataAccessor<T> Value<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Value");
		}
		public static IDataAccessor<T> SampleTime<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SampleTime");
		}
		public static IDataAccessor<T> CoeffEntriesPerDigFilter<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CoeffEntriesPerDigFilter");
		}
		public static IDataAccessor<T> MeasurementMode<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MeasurementMode");
		}
		public static IDataAccessor<T> ValuePrecise<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ValuePrecise");
		}
		public static IDataAccessor<T> SampleRate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SampleRate");
		}
		public static IDataAccessor<T> MustVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MustVoltage");
		}
		public static IDataAccessor<T> DefaultMustVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultMustVoltage");
		}
		public static IDataAccessor<T> ProportionalFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ProportionalFactor");
		}
		public static IDataAccessor<T> DefaultProportionalFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultProportionalFactor");
		}
		public static IDataAccessor<T> IntegralFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IntegralFactor");
		}
		public static IDataAccessor<T> DefaultIntegralFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultIntegralFactor");
		}
		public static IDataAccessor<T> OutputVoltageOffset<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "OutputVoltageOffset");
		}
		public static IDataAccessor<T> DefaultOutputVoltageOffset<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultOutputVoltageOffset");
		}
		public static IDataAccessor<T> OutputVoltagMinimumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "OutputVoltagMinimumSaturation");
		}
		public static IDataAccessor<T> DefaultOutputVoltagMinimumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultOutputVoltagMinimumSaturation");
		}
		public static IDataAccessor<T> OutputVoltagMaximumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "OutputVoltagMaximumSaturation");
		}
		public static IDataAccessor<T> DefaultOutputVoltagMaximumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultOutputVoltagMaximumSaturation");
		}
		public static IDataAccessor<T> IntegratorMinimumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IntegratorMinimumSaturation");
		}
		public static IDataAccessor<T> DefaultIntegratorMinimumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultIntegratorMinimumSaturation");
		}
		public static IDataAccessor<T> IntegratorMaximumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IntegratorMaximumSaturation");
		}
		public static IDataAccessor<T> DefaultIntegratorMaximumSaturation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultIntegratorMaximumSaturation");
		}
		public static IDataAccessor<T> GalvanicIsolation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "GalvanicIsolation");
		}
		public static IDataAccessor<T> MinimumUpdatePeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumUpdatePeriod");
		}
		public static IDataAccessor<T> VoltagePolarity<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VoltagePolarity");
		}
		public static IDataAccessor<T> MaximumUpdateRate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumUpdateRate");
		}
		public static IDataAccessor<T> SettlingTime<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SettlingTime");
		}
		public static IDataAccessor<T> MaximumTimeVector<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumTimeVector");
		}
		public static IDataAccessor<T> MinimumTimeVector<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumTimeVector");
		}
		public static IDataAccessor<T> TimeMemorySize<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeMemorySize");
		}
		public static IDataAccessor<T> DataMemorySize<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DataMemorySize");
		}
		public static IDataAccessor<T> Interface<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Interface");
		}
		public static IDataAccessor<T> MaximumVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumVoltage");
		}
		public static IDataAccessor<T> AdcMaximumVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "AdcMaximumVoltage");
		}
		public static IDataAccessor<T> ProtectionVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ProtectionVoltage");
		}
		public static IDataAccessor<T> EventGenerationSupported<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "EventGenerationSupported");
		}
		public static IDataAccessor<T> CamPulseCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CamPulseCount");
		}
		public static IDataAccessor<T> CamTolerance<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CamTolerance");
		}
		public static IDataAccessor<T> PhaseShiftMeas<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PhaseShiftMeas");
		}
		public static IDataAccessor<T> SlewRateLimit<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SlewRateLimit");
		}
		public static IDataAccessor<T> CamErrorThreshold<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CamErrorThreshold");
		}
		public static IDataAccessor<T> MaxPhaseShiftForSync<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaxPhaseShiftForSync");
		}
		public static IDataAccessor<T> MinPhaseShiftForSync<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinPhaseShiftForSync");
		}
		public static IDataAccessor<T> PhaseOffset<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PhaseOffset");
		}
		public static IDataAccessor<T> DefaultPhaseOffset<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultPhaseOffset");
		}
		public static IDataAccessor<T> PhaseShift<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PhaseShift");
		}
		public static IDataAccessor<T> DefaultPhaseShift<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultPhaseShift");
		}
		public static IDataAccessor<T> TimeDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeDelay");
		}
		public static IDataAccessor<T> DefaultTimeDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTimeDelay");
		}
		public static IDataAccessor<T> TimeForward<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeForward");
		}
		public static IDataAccessor<T> DefaultTimeForward<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTimeForward");
		}
		public static IDataAccessor<T> TimeReverse<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeReverse");
		}
		public static IDataAccessor<T> DefaultTimeReverse<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTimeReverse");
		}
		public static IDataAccessor<T> TimeInactive<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeInactive");
		}
		public static IDataAccessor<T> DefaultTimeInactive<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTimeInactive");
		}
		public static IDataAccessor<T> WavetableLength<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WavetableLength");
		}
		public static IDataAccessor<T> WavetableCountMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WavetableCountMax");
		}
		public static IDataAccessor<T> WavetableFileExtension<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WavetableFileExtension");
		}
		public static IDataAccessor<T> ConnectedSetupInstancesMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ConnectedSetupInstancesMax");
		}
		public static IDataAccessor<T> ConnectedCamInInstancesMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ConnectedCamInInstancesMax");
		}
		public static IDataAccessor<T> SpeedResult<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SpeedResult");
		}
		public static IDataAccessor<T> PulseDurationFwd<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseDurationFwd");
		}
		public static IDataAccessor<T> PulseDurationRev<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseDurationRev");
		}
		public static IDataAccessor<T> PulseDuration<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseDuration");
		}
		public static IDataAccessor<T> PeriodAngle<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PeriodAngle");
		}
		public static IDataAccessor<T> DigitalOutputMode<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DigitalOutputMode");
		}
		public static IDataAccessor<T> IsTristateEnabled<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsTristateEnabled");
		}
		public static IDataAccessor<T> Deadtime<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Deadtime");
		}
		public static IDataAccessor<T> HighSideVoltageReference<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HighSideVoltageReference");
		}
		public static IDataAccessor<T> LowSideVolltageReference<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LowSideVolltageReference");
		}
		public static IDataAccessor<T> MaximumOutputFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumOutputFrequency");
		}
		public static IDataAccessor<T> SignalOutputDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalOutputDelay");
		}
		public static IDataAccessor<T> MaximumEdgeCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumEdgeCount");
		}
		public static IDataAccessor<T> PulseLength<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseLength");
		}
		public static IDataAccessor<T> MaximumCurrent<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumCurrent");
		}
		public static IDataAccessor<T> EnhancementModes<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "EnhancementModes");
		}
		public static IDataAccessor<T> ParallelEnhancementFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ParallelEnhancementFactor");
		}
		public static IDataAccessor<T> OutputRegisterWordWidth<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "OutputRegisterWordWidth");
		}
		public static IDataAccessor<T> MaximumSpecificEncoderSpeed<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumSpecificEncoderSpeed");
		}
		public static IDataAccessor<T> FailureClasses<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FailureClasses");
		}
		public static IDataAccessor<T> PinNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PinNumber");
		}
		public static IDataAccessor<T> HysteresisCurrent<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HysteresisCurrent");
		}
		public static IDataAccessor<T> DefaultHysteresisCurrent<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultHysteresisCurrent");
		}
		public static IDataAccessor<T> HysteresisVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HysteresisVoltage");
		}
		public static IDataAccessor<T> DefaultHysteresisVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultHysteresisVoltage");
		}
		public static IDataAccessor<T> PulseCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseCount");
		}
		public static IDataAccessor<T> DefaultPulseCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultPulseCount");
		}
		public static IDataAccessor<T> WindowCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WindowCount");
		}
		public static IDataAccessor<T> WindowRange<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WindowRange");
		}
		public static IDataAccessor<T> PulseDurationLimit<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseDurationLimit");
		}
		public static IDataAccessor<T> PeakADuration<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PeakADuration");
		}
		public static IDataAccessor<T> PeakBDuration<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PeakBDuration");
		}
		public static IDataAccessor<T> InputGainMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "InputGainMax");
		}
		public static IDataAccessor<T> FilterFilesMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FilterFilesMax");
		}
		public static IDataAccessor<T> Frequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Frequency");
		}
		public static IDataAccessor<T> DefaultFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultFrequency");
		}
		public static IDataAccessor<T> SignalNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalNumber");
		}
		public static IDataAccessor<T> DampingFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DampingFactor");
		}
		public static IDataAccessor<T> DefaultDampingFactor<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultDampingFactor");
		}
		public static IDataAccessor<T> StartAngle<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "StartAngle");
		}
		public static IDataAccessor<T> MeasurementPoint<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MeasurementPoint");
		}
		public static IDataAccessor<T> Range<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Range");
		}
		public static IDataAccessor<T> AdcResolution<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "AdcResolution");
		}
		public static IDataAccessor<T> AdcResolution24<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "AdcResolution24");
		}
		public static IDataAccessor<T> MaximumEdgeNumber<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumEdgeNumber");
		}
		public static IDataAccessor<T> PulseDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PulseDelay");
		}
		public static IDataAccessor<T> DefaultPulseDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultPulseDelay");
		}
		public static IDataAccessor<T> DefaultPulseLength<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultPulseLength");
		}
		public static IDataAccessor<T> HighTicksSync<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HighTicksSync");
		}
		public static IDataAccessor<T> DefaultHighTicksSync<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultHighTicksSync");
		}
		public static IDataAccessor<T> HighTicksZeroNibble<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HighTicksZeroNibble");
		}
		public static IDataAccessor<T> DefaultHighTicksZeroNibble<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultHighTicksZeroNibble");
		}
		public static IDataAccessor<T> LowTicks<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LowTicks");
		}
		public static IDataAccessor<T> DefaultLowTicks<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultLowTicks");
		}
		public static IDataAccessor<T> Nibble<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Nibble");
		}
		public static IDataAccessor<T> DefaultNibble<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultNibble");
		}
		public static IDataAccessor<T> NibblesPerMessage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "NibblesPerMessage");
		}
		public static IDataAccessor<T> DefaultNibblesPerMessage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultNibblesPerMessage");
		}
		public static IDataAccessor<T> TickPeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TickPeriod");
		}
		public static IDataAccessor<T> DefaultTickPeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTickPeriod");
		}
		public static IDataAccessor<T> TickPeriodNominal<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TickPeriodNominal");
		}
		public static IDataAccessor<T> TickPeriodTolerance<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TickPeriodTolerance");
		}
		public static IDataAccessor<T> DefaultTickPeriodTolerance<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTickPeriodTolerance");
		}
		public static IDataAccessor<T> PauseValue<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PauseValue");
		}
		public static IDataAccessor<T> MaximumMessageCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumMessageCount");
		}
		public static IDataAccessor<T> TimeoutMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeoutMax");
		}
		public static IDataAccessor<T> Hysteresis<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Hysteresis");
		}
		public static IDataAccessor<T> Threshold<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Threshold");
		}
		public static IDataAccessor<T> SignalVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalVoltage");
		}
		public static IDataAccessor<T> MaximumInputFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumInputFrequency");
		}
		public static IDataAccessor<T> SignalInputDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalInputDelay");
		}
		public static IDataAccessor<T> IC<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IC");
		}
		public static IDataAccessor<T> TypeInfo<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TypeInfo");
		}
		public static IDataAccessor<T> MaximumBaudrate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumBaudrate");
		}
		public static IDataAccessor<T> MaximumBaudrateDataphase<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumBaudrateDataphase");
		}
		public static IDataAccessor<T> IsIsoSupported<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsIsoSupported");
		}
		public static IDataAccessor<T> IsNonIsoSupported<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsNonIsoSupported");
		}
		public static IDataAccessor<T> HasWakeUpSleepSupport<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HasWakeUpSleepSupport");
		}
		public static IDataAccessor<T> HasPartialNetworkingSupport<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HasPartialNetworkingSupport");
		}
		public static IDataAccessor<T> HasBusErrorSupport<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HasBusErrorSupport");
		}
		public static IDataAccessor<T> HasFeedTroughOption<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HasFeedTroughOption");
		}
		public static IDataAccessor<T> TriggerLevel<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TriggerLevel");
		}
		public static IDataAccessor<T> TimeStampMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeStampMax");
		}
		public static IDataAccessor<T> MaximumRepeats<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumRepeats");
		}
		public static IDataAccessor<T> MinimumUpdatePeriodSwitch<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumUpdatePeriodSwitch");
		}
		public static IDataAccessor<T> MinimumUpdatePeriodVoltage<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumUpdatePeriodVoltage");
		}
		public static IDataAccessor<T> MinimumUpdatePeriodCurrent<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumUpdatePeriodCurrent");
		}
		public static IDataAccessor<T> MaximumUpdatePeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumUpdatePeriod");
		}
		public static IDataAccessor<T> UserSpeed<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "UserSpeed");
		}
		public static IDataAccessor<T> UserPulseWidth<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "UserPulseWidth");
		}
		public static IDataAccessor<T> LoadDescription<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LoadDescription");
		}
		public static IDataAccessor<T> TripValue<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TripValue");
		}
		public static IDataAccessor<T> Bandwidth<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Bandwidth");
		}
		public static IDataAccessor<T> Order<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Order");
		}
		public static IDataAccessor<T> FilterType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FilterType");
		}
		public static IDataAccessor<T> CoeffEntriesType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CoeffEntriesType");
		}
		public static IDataAccessor<T> FrequencyMaxD2PWM<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FrequencyMaxD2PWM");
		}
		public static IDataAccessor<T> MinimumFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumFrequency");
		}
		public static IDataAccessor<T> MeasurementDelayTime<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MeasurementDelayTime");
		}
		public static IDataAccessor<T> TimeOutCompletionMinimum<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeOutCompletionMinimum");
		}
		public static IDataAccessor<T> DigitalPulseFilter<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DigitalPulseFilter");
		}
		public static IDataAccessor<T> MinimumSampleTime<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MinimumSampleTime");
		}
		public static IDataAccessor<T> ChipType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChipType");
		}
		public static IDataAccessor<T> LogicCells<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LogicCells");
		}
		public static IDataAccessor<T> SystemLogicCells<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SystemLogicCells");
		}
		public static IDataAccessor<T> BlockRam<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BlockRam");
		}
		public static IDataAccessor<T> UltraRam<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "UltraRam");
		}
		public static IDataAccessor<T> ExternalRam<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ExternalRam");
		}
		public static IDataAccessor<T> DspSlices<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DspSlices");
		}
		public static IDataAccessor<T> FpgaUserVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FpgaUserVersion");
		}
		public static IDataAccessor<T> ModuleCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ModuleCount");
		}
		public static IDataAccessor<T> MaximumEventCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumEventCount");
		}
		public static IDataAccessor<T> SingleApplicationProcessRequired<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SingleApplicationProcessRequired");
		}
		public static IDataAccessor<T> SequenceTriggerModes<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SequenceTriggerModes");
		}
		public static IDataAccessor<T> SampleTriggerModes<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SampleTriggerModes");
		}
		public static IDataAccessor<T> CaptureMask<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "CaptureMask");
		}
		public static IDataAccessor<T> TimeSource<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeSource");
		}
		public static IDataAccessor<T> SamplePeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SamplePeriod");
		}
		public static IDataAccessor<T> Timeout<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Timeout");
		}
		public static IDataAccessor<T> TriggerShift<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TriggerShift");
		}
		public static IDataAccessor<T> SequenceDuration<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SequenceDuration");
		}
		public static IDataAccessor<T> MaximumSequenceCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumSequenceCount");
		}
		public static IDataAccessor<T> MaximumSequenceLength<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MaximumSequenceLength");
		}
		public static IDataAccessor<T> TriggerAnglePositionLength<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TriggerAnglePositionLength");
		}
		public static IDataAccessor<T> SupportedInterfaces<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SupportedInterfaces");
		}
		public static IDataAccessor<T> SignalTermination<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SignalTermination");
		}
		public static IDataAccessor<T> SupportedOptions<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SupportedOptions");
		}
		public static IDataAccessor<T> PowerWakeupVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PowerWakeupVersion");
		}
		public static IDataAccessor<T> HasPowerWakeupSupport<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HasPowerWakeupSupport");
		}
		public static IDataAccessor<T> TerminationVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TerminationVersion");
		}
		public static IDataAccessor<T> SelectableTermination<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SelectableTermination");
		}
		public static IDataAccessor<T> TerminationValue<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TerminationValue");
		}
		public static IDataAccessor<T> SelectableTerminationAB<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SelectableTerminationAB");
		}
		public static IDataAccessor<T> ParallelTermAB<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ParallelTermAB");
		}
		public static IDataAccessor<T> SelectableTerminationCD<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SelectableTerminationCD");
		}
		public static IDataAccessor<T> ParallelTermCD<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ParallelTermCD");
		}
		public static IDataAccessor<T> TermOvercurrent<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TermOvercurrent");
		}
		public static IDataAccessor<T> HardwareFunctionType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HardwareFunctionType");
		}
		public static IDataAccessor<T> Medium<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Medium");
		}
		public static IDataAccessor<T> TriggerTypes<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TriggerTypes");
		}
		public static IDataAccessor<T> EventDownsampling<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "EventDownsampling");
		}
		public static IDataAccessor<T> DefaultEventDownsampling<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultEventDownsampling");
		}
		public static IDataAccessor<T> EventDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "EventDelay");
		}
		public static IDataAccessor<T> DefaultEventDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultEventDelay");
		}
		public static IDataAccessor<T> Deadband<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Deadband");
		}
		public static IDataAccessor<T> DefaultDeadband<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultDeadband");
		}
		public static IDataAccessor<T> SlaveApuCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SlaveApuCount");
		}
		public static IDataAccessor<T> SlaveApuResolution<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SlaveApuResolution");
		}
		public static IDataAccessor<T> SlaveApuVersion<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SlaveApuVersion");
		}
		public static IDataAccessor<T> SlaveApuSpeed<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SlaveApuSpeed");
		}
		public static IDataAccessor<T> DefaultTimeout<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DefaultTimeout");
		}
		public static IDataAccessor<T> ClockFrequency<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockFrequency");
		}
		public static IDataAccessor<T> ClockFrequencyDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockFrequencyDefault");
		}
		public static IDataAccessor<T> BitCountMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BitCountMax");
		}
		public static IDataAccessor<T> ChipSelectChannelsMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChipSelectChannelsMax");
		}
		public static IDataAccessor<T> SpiCycles<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SpiCycles");
		}
		public static IDataAccessor<T> WordCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "WordCount");
		}
		public static IDataAccessor<T> BitCountPerWord<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BitCountPerWord");
		}
		public static IDataAccessor<T> BaudRate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BaudRate");
		}
		public static IDataAccessor<T> TimeAfterTransfer<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeAfterTransfer");
		}
		public static IDataAccessor<T> TimeBeforeTransfer<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeBeforeTransfer");
		}
		public static IDataAccessor<T> TimeChipSelectInactive<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeChipSelectInactive");
		}
		public static IDataAccessor<T> TimeBetweenWords<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeBetweenWords");
		}
		public static IDataAccessor<T> ClockFrequency2<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockFrequency2");
		}
		public static IDataAccessor<T> ClockFrequency2Default<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockFrequency2Default");
		}
		public static IDataAccessor<T> ClockPause<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockPause");
		}
		public static IDataAccessor<T> ClockPauseDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ClockPauseDefault");
		}
		public static IDataAccessor<T> VoltageLower<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VoltageLower");
		}
		public static IDataAccessor<T> VoltageUpper<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VoltageUpper");
		}
		public static IDataAccessor<T> PolarityConfigurable<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PolarityConfigurable");
		}
		public static IDataAccessor<T> DisplayName<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DisplayName");
		}
		public static IDataAccessor<T> ConnectionType<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ConnectionType");
		}
		public static IDataAccessor<T> Features<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Features");
		}
		public static IDataAccessor<T> IOModuleSlot<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IOModuleSlot");
		}
		public static IDataAccessor<T> IOModulePort<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IOModulePort");
		}
		public static IDataAccessor<T> PowerEnabled<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "PowerEnabled");
		}
		public static IDataAccessor<T> Duplex<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Duplex");
		}
		public static IDataAccessor<T> MasterSlaveMode<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MasterSlaveMode");
		}
		public static IDataAccessor<T> Autonegotiation<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Autonegotiation");
		}
		public static IDataAccessor<T> Linkspeed<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Linkspeed");
		}
		public static IDataAccessor<T> DatasetCountMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DatasetCountMax");
		}
		public static IDataAccessor<T> DatasetLengthMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DatasetLengthMax");
		}
		public static IDataAccessor<T> DatasetNameSizeMax<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DatasetNameSizeMax");
		}
		public static IDataAccessor<T> SystemRebootDelay<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SystemRebootDelay");
		}
		public static IDataAccessor<T> SystemRebootLimit<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SystemRebootLimit");
		}
		public static IDataAccessor<T> ChallengePeriod<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChallengePeriod");
		}
		public static IDataAccessor<T> ChallengePeriodDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChallengePeriodDefault");
		}
		public static IDataAccessor<T> TimeoutLimit<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeoutLimit");
		}
		public static IDataAccessor<T> TimeoutLimitDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TimeoutLimitDefault");
		}
		public static IDataAccessor<T> FailureCountLimit<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FailureCountLimit");
		}
		public static IDataAccessor<T> FailureCountLimitDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "FailureCountLimitDefault");
		}
		public static IDataAccessor<T> ChallengeResponsePairsCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChallengeResponsePairsCount");
		}
		public static IDataAccessor<T> ChallengeResponsePairsCountDefault<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "ChallengeResponsePairsCountDefault");
		}
		public static IDataAccessor<T> Count<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Count");
		}
		public static IDataAccessor<T> TypeId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "TypeId");
		}
		public static IDataAccessor<T> HwCompatibilityId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "HwCompatibilityId");
		}
		public static IDataAccessor<T> SwCompatibilityId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "SwCompatibilityId");
		}
		public static IDataAccessor<T> Active<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Active");
		}
		public static IDataAccessor<T> Valid<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Valid");
		}
		public static IDataAccessor<T> Timestamp<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Timestamp");
		}
		public static IDataAccessor<T> Checksum<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Checksum");
		}
		public static IDataAccessor<T> UpdateCounter<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "UpdateCounter");
		}
		public static IDataAccessor<T> VersionHistory<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "VersionHistory");
		}
		public static IDataAccessor<T> Address<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Address");
		}
		public static IDataAccessor<T> Size<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Size");
		}
		public static IDataAccessor<T> Location<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Location");
		}
		public static IDataAccessor<T> Architecture<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Architecture");
		}
		public static IDataAccessor<T> IsApplicable<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "IsApplicable");
		}
		public static IDataAccessor<T> RuntimeId<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "RuntimeId");
		}
		public static IDataAccessor<T> MemberCount<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "MemberCount");
		}
		public static IDataAccessor<T> Path<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Path");
		}
		public static IDataAccessor<T> BuildDate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "BuildDate");
		}
		public static IDataAccessor<T> LoadDate<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "LoadDate");
		}
		public static IDataAccessor<T> State<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "State");
		}
		public static IDataAccessor<T> Participants<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Participants");
		}
		public static IDataAccessor<T> DeviceSerial<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "DeviceSerial");
		}
		public static IDataAccessor<T> Core<T>(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<T>((IAccessorAccess)access.DataAspect, "Core");
		}
		public static IDataAccessor<IEnumerable<string>> Roles(Access access)
		{
			return IAccessorAccessExtensions.GetDataAccessor<IEnumerable<string>>((IAccessorAccess)access.DataAspect, "Roles");
		}
		public static IDataAccessor<bool> IsOfRole(Access access, string roleName)
		{
			return IAccessorAccessExtensions.GetDataAccessor<bool>((IAccessorAccess)access.DataAspect, "IsOfRole", roleName);
		}
	}
}
