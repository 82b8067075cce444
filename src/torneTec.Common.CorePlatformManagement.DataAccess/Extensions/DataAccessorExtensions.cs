using TorneTec.Hbc.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
	#region DataAccessorExtensions

	/// <summary>
	/// This class contains extension methods to call adapter methods in the context of platform management data access.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("AccessInterfaceCodeGenerator", "18.2.1")]
	public static class DataAccessorExtensions 
	{
		/// <summary>
		/// Allows to access PackageName adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PackageName adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PackageName adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PackageName<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PackageName<T>(access);
		}

		/// <summary>
		/// Allows to access PackageSerialNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PackageSerialNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PackageSerialNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PackageSerialNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PackageSerialNumber<T>(access);
		}

		/// <summary>
		/// Allows to access ContextName adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ContextName adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ContextName adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ContextName<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ContextName<T>(access);
		}

		/// <summary>
		/// Allows to access MemberOfRack adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MemberOfRack adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MemberOfRack adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MemberOfRack<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MemberOfRack<T>(access);
		}

		/// <summary>
		/// Allows to access BackplaneProductVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BackplaneProductVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BackplaneProductVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BackplaneProductVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BackplaneProductVersion<T>(access);
		}

		/// <summary>
		/// Allows to access BackplaneFpgaVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BackplaneFpgaVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BackplaneFpgaVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BackplaneFpgaVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BackplaneFpgaVersion<T>(access);
		}

		/// <summary>
		/// Allows to access BackplaneSerialNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BackplaneSerialNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BackplaneSerialNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BackplaneSerialNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BackplaneSerialNumber<T>(access);
		}

		/// <summary>
		/// Allows to access CompliantFirmware adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CompliantFirmware adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CompliantFirmware adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CompliantFirmware<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CompliantFirmware<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfProvidedConnectors adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfProvidedConnectors adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfProvidedConnectors adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfProvidedConnectors<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfProvidedConnectors<T>(access);
		}

		/// <summary>
		/// Allows to access InternalWiring adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing InternalWiring adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for InternalWiring adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> InternalWiring<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.InternalWiring<T>(access);
		}

		/// <summary>
		/// Allows to access MacAddress adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MacAddress adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MacAddress adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MacAddress<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MacAddress<T>(access);
		}

		/// <summary>
		/// Allows to access SubnetMask adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SubnetMask adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SubnetMask adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SubnetMask<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SubnetMask<T>(access);
		}

		/// <summary>
		/// Allows to access IPAddress adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IPAddress adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IPAddress adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IPAddress<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IPAddress<T>(access);
		}

		/// <summary>
		/// Allows to access IPMode adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IPMode adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IPMode adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IPMode<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IPMode<T>(access);
		}

		/// <summary>
		/// Allows to access IsConnected adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsConnected adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsConnected adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsConnected<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsConnected<T>(access);
		}

		/// <summary>
		/// Allows to access IsFlashMemorySupported adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsFlashMemorySupported adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsFlashMemorySupported adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsFlashMemorySupported<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsFlashMemorySupported<T>(access);
		}

		/// <summary>
		/// Allows to access ApplicationCores adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ApplicationCores adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ApplicationCores adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ApplicationCores<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ApplicationCores<T>(access);
		}

		/// <summary>
		/// Allows to access ActiveFirmware adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ActiveFirmware adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ActiveFirmware adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ActiveFirmware<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ActiveFirmware<T>(access);
		}

		/// <summary>
		/// Allows to access Model adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Model adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Model adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Model<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Model<T>(access);
		}

		/// <summary>
		/// Allows to access EthernetInterface adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing EthernetInterface adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for EthernetInterface adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> EthernetInterface<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.EthernetInterface<T>(access);
		}

		/// <summary>
		/// Allows to access SwitchConfig adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SwitchConfig adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SwitchConfig adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SwitchConfig<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SwitchConfig<T>(access);
		}

		/// <summary>
		/// Allows to access HarddriveMemorySize adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HarddriveMemorySize adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HarddriveMemorySize adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HarddriveMemorySize<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HarddriveMemorySize<T>(access);
		}

		/// <summary>
		/// Allows to access Type adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Type adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Type adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Type<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Type<T>(access);
		}

		/// <summary>
		/// Allows to access TargetSlot adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TargetSlot adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TargetSlot adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TargetSlot<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TargetSlot<T>(access);
		}

		/// <summary>
		/// Allows to access TargetDSNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TargetDSNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TargetDSNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TargetDSNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TargetDSNumber<T>(access);
		}

		/// <summary>
		/// Allows to access TargetSerialNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TargetSerialNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TargetSerialNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TargetSerialNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TargetSerialNumber<T>(access);
		}

		/// <summary>
		/// Allows to access Index adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Index adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Index adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Index<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Index<T>(access);
		}

		/// <summary>
		/// Allows to access VendorPartNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing VendorPartNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for VendorPartNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> VendorPartNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.VendorPartNumber<T>(access);
		}

		/// <summary>
		/// Allows to access PortCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PortCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PortCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PortCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PortCount<T>(access);
		}

		/// <summary>
		/// Allows to access ApuVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ApuVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ApuVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ApuVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ApuVersion<T>(access);
		}

		/// <summary>
		/// Allows to access ApuResolution adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ApuResolution adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ApuResolution adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ApuResolution<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ApuResolution<T>(access);
		}

		/// <summary>
		/// Allows to access ApuSpeed adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ApuSpeed adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ApuSpeed adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ApuSpeed<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ApuSpeed<T>(access);
		}

		/// <summary>
		/// Allows to access HardwareFunctionalityType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HardwareFunctionalityType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HardwareFunctionalityType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HardwareFunctionalityType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HardwareFunctionalityType<T>(access);
		}

		/// <summary>
		/// Allows to access SegmentId adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SegmentId adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SegmentId adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SegmentId<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SegmentId<T>(access);
		}

		/// <summary>
		/// Allows to access ElectricalInterfaceType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ElectricalInterfaceType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ElectricalInterfaceType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ElectricalInterfaceType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ElectricalInterfaceType<T>(access);
		}

		/// <summary>
		/// Allows to access BoardType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BoardType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BoardType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BoardType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BoardType<T>(access);
		}

		/// <summary>
		/// Allows to access Configuration adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Configuration adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Configuration adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Configuration<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Configuration<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfOptoAdapters adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfOptoAdapters adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfOptoAdapters adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfOptoAdapters<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfOptoAdapters<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfExtensionOptoAdapters adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfExtensionOptoAdapters adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfExtensionOptoAdapters adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfExtensionOptoAdapters<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfExtensionOptoAdapters<T>(access);
		}

		/// <summary>
		/// Allows to access ConsistencyCheckDisabled adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ConsistencyCheckDisabled adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ConsistencyCheckDisabled adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ConsistencyCheckDisabled<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ConsistencyCheckDisabled<T>(access);
		}

		/// <summary>
		/// Allows to access FirmwareSize adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FirmwareSize adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FirmwareSize adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FirmwareSize<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FirmwareSize<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaSize adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaSize adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaSize adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaSize<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaSize<T>(access);
		}

		/// <summary>
		/// Allows to access ActiveFpga adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ActiveFpga adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ActiveFpga adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ActiveFpga<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ActiveFpga<T>(access);
		}

		/// <summary>
		/// Allows to access Panel adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Panel adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Panel adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Panel<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Panel<T>(access);
		}

		/// <summary>
		/// Allows to access MpConnections adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MpConnections adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MpConnections adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MpConnections<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MpConnections<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfDioCl1Channels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfDioCl1Channels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfDioCl1Channels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfDioCl1Channels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfDioCl1Channels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfDioCl2Channels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfDioCl2Channels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfDioCl2Channels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfDioCl2Channels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfDioCl2Channels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfAdcCl1Channels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfAdcCl1Channels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfAdcCl1Channels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfAdcCl1Channels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfAdcCl1Channels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfAdcCl2Channels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfAdcCl2Channels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfAdcCl2Channels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfAdcCl2Channels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfAdcCl2Channels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfDacCl1Channels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfDacCl1Channels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfDacCl1Channels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfDacCl1Channels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfDacCl1Channels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfUartChannels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfUartChannels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfUartChannels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfUartChannels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfUartChannels<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfResolverChannels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfResolverChannels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfResolverChannels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfResolverChannels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfResolverChannels<T>(access);
		}

		/// <summary>
		/// Allows to access AdjustmentDate adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing AdjustmentDate adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for AdjustmentDate adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> AdjustmentDate<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.AdjustmentDate<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaName adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaName adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaName adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaName<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaName<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaDevice adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaDevice adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaDevice adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaDevice<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaDevice<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaLogicCells adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaLogicCells adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaLogicCells adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaLogicCells<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaLogicCells<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaBlockRam adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaBlockRam adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaBlockRam adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaBlockRam<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaBlockRam<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaDspSlices adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaDspSlices adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaDspSlices adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaDspSlices<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaDspSlices<T>(access);
		}

		/// <summary>
		/// Allows to access NumberOfCanChannels adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NumberOfCanChannels adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NumberOfCanChannels adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NumberOfCanChannels<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NumberOfCanChannels<T>(access);
		}

		/// <summary>
		/// Allows to access SystemType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SystemType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SystemType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SystemType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SystemType<T>(access);
		}

		/// <summary>
		/// Allows to access FiuChannelType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FiuChannelType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FiuChannelType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FiuChannelType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FiuChannelType<T>(access);
		}

		/// <summary>
		/// Allows to access MaxCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaxCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaxCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaxCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaxCount<T>(access);
		}

		/// <summary>
		/// Allows to access Functionality adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Functionality adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Functionality adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Functionality<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Functionality<T>(access);
		}

		/// <summary>
		/// Allows to access VoltageRange adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing VoltageRange adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for VoltageRange adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> VoltageRange<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.VoltageRange<T>(access);
		}

		/// <summary>
		/// Allows to access CurrentRange adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CurrentRange adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CurrentRange adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CurrentRange<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CurrentRange<T>(access);
		}

		/// <summary>
		/// Allows to access PSVoltageRange adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PSVoltageRange adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PSVoltageRange adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PSVoltageRange<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PSVoltageRange<T>(access);
		}

		/// <summary>
		/// Allows to access PSCurrentRange adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PSCurrentRange adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PSCurrentRange adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PSCurrentRange<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PSCurrentRange<T>(access);
		}

		/// <summary>
		/// Allows to access PSModelType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PSModelType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PSModelType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PSModelType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PSModelType<T>(access);
		}

		/// <summary>
		/// Allows to access InternalLoadDescription adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing InternalLoadDescription adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for InternalLoadDescription adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> InternalLoadDescription<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.InternalLoadDescription<T>(access);
		}

		/// <summary>
		/// Allows to access FruAvailable adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FruAvailable adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FruAvailable adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FruAvailable<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FruAvailable<T>(access);
		}

		/// <summary>
		/// Allows to access GetConnectorNameFunctor adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing GetConnectorNameFunctor adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for GetConnectorNameFunctor adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> GetConnectorNameFunctor<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.GetConnectorNameFunctor<T>(access);
		}

		/// <summary>
		/// Allows to access PotentialRoles adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PotentialRoles adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PotentialRoles adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PotentialRoles<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PotentialRoles<T>(access);
		}

		/// <summary>
		/// Allows to access SignalPins adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalPins adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalPins adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalPins<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalPins<T>(access);
		}

		/// <summary>
		/// Allows to access IsShared adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsShared adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsShared adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsShared<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsShared<T>(access);
		}

		/// <summary>
		/// Allows to access IOResourceId adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IOResourceId adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IOResourceId adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IOResourceId<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IOResourceId<T>(access);
		}

		/// <summary>
		/// Allows to access SampleRate adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SampleRate adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SampleRate adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SampleRate<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SampleRate<T>(access);
		}

		/// <summary>
		/// Allows to access GalvanicIsolation adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing GalvanicIsolation adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for GalvanicIsolation adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> GalvanicIsolation<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.GalvanicIsolation<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumUpdateRate adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumUpdateRate adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumUpdateRate adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumUpdateRate<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumUpdateRate<T>(access);
		}

		/// <summary>
		/// Allows to access SettlingTime adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SettlingTime adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SettlingTime adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SettlingTime<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SettlingTime<T>(access);
		}

		/// <summary>
		/// Allows to access MinimumTimeVector adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MinimumTimeVector adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MinimumTimeVector adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MinimumTimeVector<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MinimumTimeVector<T>(access);
		}

		/// <summary>
		/// Allows to access TimeMemorySize adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeMemorySize adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeMemorySize adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeMemorySize<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeMemorySize<T>(access);
		}

		/// <summary>
		/// Allows to access ProtectionVoltage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ProtectionVoltage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ProtectionVoltage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ProtectionVoltage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ProtectionVoltage<T>(access);
		}

		/// <summary>
		/// Allows to access CamPulseCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CamPulseCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CamPulseCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CamPulseCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CamPulseCount<T>(access);
		}

		/// <summary>
		/// Allows to access CamTolerance adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CamTolerance adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CamTolerance adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CamTolerance<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CamTolerance<T>(access);
		}

		/// <summary>
		/// Allows to access PhaseShiftMeas adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PhaseShiftMeas adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PhaseShiftMeas adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PhaseShiftMeas<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PhaseShiftMeas<T>(access);
		}

		/// <summary>
		/// Allows to access SlewRateLimit adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SlewRateLimit adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SlewRateLimit adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SlewRateLimit<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SlewRateLimit<T>(access);
		}

		/// <summary>
		/// Allows to access CamErrorThreshold adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CamErrorThreshold adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CamErrorThreshold adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CamErrorThreshold<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CamErrorThreshold<T>(access);
		}

		/// <summary>
		/// Allows to access MaxPhaseShiftForSync adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaxPhaseShiftForSync adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaxPhaseShiftForSync adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaxPhaseShiftForSync<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaxPhaseShiftForSync<T>(access);
		}

		/// <summary>
		/// Allows to access MinPhaseShiftForSync adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MinPhaseShiftForSync adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MinPhaseShiftForSync adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MinPhaseShiftForSync<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MinPhaseShiftForSync<T>(access);
		}

		/// <summary>
		/// Allows to access PhaseOffset adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PhaseOffset adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PhaseOffset adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PhaseOffset<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PhaseOffset<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultPhaseOffset adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultPhaseOffset adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultPhaseOffset adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultPhaseOffset<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultPhaseOffset<T>(access);
		}

		/// <summary>
		/// Allows to access PhaseShift adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PhaseShift adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PhaseShift adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PhaseShift<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PhaseShift<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultPhaseShift adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultPhaseShift adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultPhaseShift adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultPhaseShift<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultPhaseShift<T>(access);
		}

		/// <summary>
		/// Allows to access TimeDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeDelay<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTimeDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTimeDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTimeDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTimeDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTimeDelay<T>(access);
		}

		/// <summary>
		/// Allows to access TimeForward adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeForward adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeForward adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeForward<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeForward<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTimeForward adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTimeForward adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTimeForward adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTimeForward<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTimeForward<T>(access);
		}

		/// <summary>
		/// Allows to access TimeReverse adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeReverse adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeReverse adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeReverse<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeReverse<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTimeReverse adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTimeReverse adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTimeReverse adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTimeReverse<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTimeReverse<T>(access);
		}

		/// <summary>
		/// Allows to access TimeInactive adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeInactive adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeInactive adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeInactive<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeInactive<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTimeInactive adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTimeInactive adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTimeInactive adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTimeInactive<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTimeInactive<T>(access);
		}

		/// <summary>
		/// Allows to access WavetableLength adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WavetableLength adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WavetableLength adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WavetableLength<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WavetableLength<T>(access);
		}

		/// <summary>
		/// Allows to access WavetableCountMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WavetableCountMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WavetableCountMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WavetableCountMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WavetableCountMax<T>(access);
		}

		/// <summary>
		/// Allows to access WavetableFileExtension adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WavetableFileExtension adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WavetableFileExtension adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WavetableFileExtension<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WavetableFileExtension<T>(access);
		}

		/// <summary>
		/// Allows to access ConnectedSetupInstancesMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ConnectedSetupInstancesMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ConnectedSetupInstancesMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ConnectedSetupInstancesMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ConnectedSetupInstancesMax<T>(access);
		}

		/// <summary>
		/// Allows to access ConnectedCamInInstancesMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ConnectedCamInInstancesMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ConnectedCamInInstancesMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ConnectedCamInInstancesMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ConnectedCamInInstancesMax<T>(access);
		}

		/// <summary>
		/// Allows to access SpeedResult adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SpeedResult adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SpeedResult adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SpeedResult<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SpeedResult<T>(access);
		}

		/// <summary>
		/// Allows to access PulseDurationFwd adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PulseDurationFwd adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PulseDurationFwd adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PulseDurationFwd<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PulseDurationFwd<T>(access);
		}

		/// <summary>
		/// Allows to access PulseDurationRev adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PulseDurationRev adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PulseDurationRev adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PulseDurationRev<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PulseDurationRev<T>(access);
		}

		/// <summary>
		/// Allows to access PulseDuration adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PulseDuration adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PulseDuration adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PulseDuration<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PulseDuration<T>(access);
		}

		/// <summary>
		/// Allows to access PeriodAngle adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PeriodAngle adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PeriodAngle adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PeriodAngle<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PeriodAngle<T>(access);
		}

		/// <summary>
		/// Allows to access HighSideVoltageReference adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HighSideVoltageReference adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HighSideVoltageReference adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HighSideVoltageReference<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HighSideVoltageReference<T>(access);
		}

		/// <summary>
		/// Allows to access LowSideVolltageReference adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing LowSideVolltageReference adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for LowSideVolltageReference adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> LowSideVolltageReference<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.LowSideVolltageReference<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumOutputFrequency adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumOutputFrequency adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumOutputFrequency adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumOutputFrequency<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumOutputFrequency<T>(access);
		}

		/// <summary>
		/// Allows to access SignalOutputDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalOutputDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalOutputDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalOutputDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalOutputDelay<T>(access);
		}

		/// <summary>
		/// Allows to access EnhancementModes adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing EnhancementModes adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for EnhancementModes adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> EnhancementModes<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.EnhancementModes<T>(access);
		}

		/// <summary>
		/// Allows to access FailureClasses adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FailureClasses adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FailureClasses adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FailureClasses<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FailureClasses<T>(access);
		}

		/// <summary>
		/// Allows to access HysteresisCurrent adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HysteresisCurrent adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HysteresisCurrent adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HysteresisCurrent<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HysteresisCurrent<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultHysteresisCurrent adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultHysteresisCurrent adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultHysteresisCurrent adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultHysteresisCurrent<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultHysteresisCurrent<T>(access);
		}

		/// <summary>
		/// Allows to access HysteresisVoltage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HysteresisVoltage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HysteresisVoltage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HysteresisVoltage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HysteresisVoltage<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultHysteresisVoltage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultHysteresisVoltage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultHysteresisVoltage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultHysteresisVoltage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultHysteresisVoltage<T>(access);
		}

		/// <summary>
		/// Allows to access PulseCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PulseCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PulseCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PulseCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PulseCount<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultPulseCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultPulseCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultPulseCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultPulseCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultPulseCount<T>(access);
		}

		/// <summary>
		/// Allows to access WindowCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WindowCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WindowCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WindowCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WindowCount<T>(access);
		}

		/// <summary>
		/// Allows to access WindowRange adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WindowRange adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WindowRange adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WindowRange<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WindowRange<T>(access);
		}

		/// <summary>
		/// Allows to access PeakADuration adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PeakADuration adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PeakADuration adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PeakADuration<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PeakADuration<T>(access);
		}

		/// <summary>
		/// Allows to access PeakBDuration adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PeakBDuration adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PeakBDuration adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PeakBDuration<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PeakBDuration<T>(access);
		}

		/// <summary>
		/// Allows to access InputGainMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing InputGainMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for InputGainMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> InputGainMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.InputGainMax<T>(access);
		}

		/// <summary>
		/// Allows to access FilterFilesMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FilterFilesMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FilterFilesMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FilterFilesMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FilterFilesMax<T>(access);
		}

		/// <summary>
		/// Allows to access Frequency adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Frequency adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Frequency adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Frequency<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Frequency<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultFrequency adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultFrequency adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultFrequency adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultFrequency<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultFrequency<T>(access);
		}

		/// <summary>
		/// Allows to access SignalNumber adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalNumber adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalNumber adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalNumber<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalNumber<T>(access);
		}

		/// <summary>
		/// Allows to access DampingFactor adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DampingFactor adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DampingFactor adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DampingFactor<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DampingFactor<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultDampingFactor adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultDampingFactor adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultDampingFactor adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultDampingFactor<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultDampingFactor<T>(access);
		}

		/// <summary>
		/// Allows to access StartAngle adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing StartAngle adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for StartAngle adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> StartAngle<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.StartAngle<T>(access);
		}

		/// <summary>
		/// Allows to access MeasurementPoint adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MeasurementPoint adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MeasurementPoint adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MeasurementPoint<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MeasurementPoint<T>(access);
		}

		/// <summary>
		/// Allows to access Range adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Range adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Range adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Range<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Range<T>(access);
		}

		/// <summary>
		/// Allows to access AdcResolution adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing AdcResolution adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for AdcResolution adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> AdcResolution<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.AdcResolution<T>(access);
		}

		/// <summary>
		/// Allows to access AdcResolution24 adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing AdcResolution24 adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for AdcResolution24 adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> AdcResolution24<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.AdcResolution24<T>(access);
		}

		/// <summary>
		/// Allows to access PulseDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PulseDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PulseDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PulseDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PulseDelay<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultPulseDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultPulseDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultPulseDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultPulseDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultPulseDelay<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultPulseLength adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultPulseLength adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultPulseLength adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultPulseLength<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultPulseLength<T>(access);
		}

		/// <summary>
		/// Allows to access HighTicksSync adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HighTicksSync adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HighTicksSync adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HighTicksSync<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HighTicksSync<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultHighTicksSync adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultHighTicksSync adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultHighTicksSync adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultHighTicksSync<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultHighTicksSync<T>(access);
		}

		/// <summary>
		/// Allows to access HighTicksZeroNibble adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HighTicksZeroNibble adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HighTicksZeroNibble adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HighTicksZeroNibble<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HighTicksZeroNibble<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultHighTicksZeroNibble adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultHighTicksZeroNibble adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultHighTicksZeroNibble adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultHighTicksZeroNibble<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultHighTicksZeroNibble<T>(access);
		}

		/// <summary>
		/// Allows to access LowTicks adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing LowTicks adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for LowTicks adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> LowTicks<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.LowTicks<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultLowTicks adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultLowTicks adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultLowTicks adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultLowTicks<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultLowTicks<T>(access);
		}

		/// <summary>
		/// Allows to access Nibble adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Nibble adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Nibble adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Nibble<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Nibble<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultNibble adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultNibble adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultNibble adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultNibble<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultNibble<T>(access);
		}

		/// <summary>
		/// Allows to access NibblesPerMessage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing NibblesPerMessage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for NibblesPerMessage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> NibblesPerMessage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.NibblesPerMessage<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultNibblesPerMessage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultNibblesPerMessage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultNibblesPerMessage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultNibblesPerMessage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultNibblesPerMessage<T>(access);
		}

		/// <summary>
		/// Allows to access TickPeriod adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TickPeriod adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TickPeriod adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TickPeriod<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TickPeriod<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTickPeriod adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTickPeriod adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTickPeriod adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTickPeriod<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTickPeriod<T>(access);
		}

		/// <summary>
		/// Allows to access TickPeriodNominal adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TickPeriodNominal adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TickPeriodNominal adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TickPeriodNominal<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TickPeriodNominal<T>(access);
		}

		/// <summary>
		/// Allows to access TickPeriodTolerance adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TickPeriodTolerance adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TickPeriodTolerance adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TickPeriodTolerance<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TickPeriodTolerance<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTickPeriodTolerance adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTickPeriodTolerance adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTickPeriodTolerance adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTickPeriodTolerance<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTickPeriodTolerance<T>(access);
		}

		/// <summary>
		/// Allows to access PauseValue adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PauseValue adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PauseValue adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PauseValue<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PauseValue<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumMessageCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumMessageCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumMessageCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumMessageCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumMessageCount<T>(access);
		}

		/// <summary>
		/// Allows to access TimeoutMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeoutMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeoutMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeoutMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeoutMax<T>(access);
		}

		/// <summary>
		/// Allows to access Threshold adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Threshold adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Threshold adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Threshold<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Threshold<T>(access);
		}

		/// <summary>
		/// Allows to access SignalVoltage adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalVoltage adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalVoltage adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalVoltage<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalVoltage<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumInputFrequency adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumInputFrequency adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumInputFrequency adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumInputFrequency<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumInputFrequency<T>(access);
		}

		/// <summary>
		/// Allows to access SignalInputDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalInputDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalInputDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalInputDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalInputDelay<T>(access);
		}

		/// <summary>
		/// Allows to access IC adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IC adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IC adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IC<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IC<T>(access);
		}

		/// <summary>
		/// Allows to access TypeInfo adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TypeInfo adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TypeInfo adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TypeInfo<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TypeInfo<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumBaudrate adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumBaudrate adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumBaudrate adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumBaudrate<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumBaudrate<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumBaudrateDataphase adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumBaudrateDataphase adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumBaudrateDataphase adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumBaudrateDataphase<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumBaudrateDataphase<T>(access);
		}

		/// <summary>
		/// Allows to access IsIsoSupported adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsIsoSupported adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsIsoSupported adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsIsoSupported<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsIsoSupported<T>(access);
		}

		/// <summary>
		/// Allows to access IsNonIsoSupported adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsNonIsoSupported adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsNonIsoSupported adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsNonIsoSupported<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsNonIsoSupported<T>(access);
		}

		/// <summary>
		/// Allows to access HasWakeUpSleepSupport adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HasWakeUpSleepSupport adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HasWakeUpSleepSupport adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HasWakeUpSleepSupport<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HasWakeUpSleepSupport<T>(access);
		}

		/// <summary>
		/// Allows to access HasPartialNetworkingSupport adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HasPartialNetworkingSupport adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HasPartialNetworkingSupport adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HasPartialNetworkingSupport<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HasPartialNetworkingSupport<T>(access);
		}

		/// <summary>
		/// Allows to access HasBusErrorSupport adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HasBusErrorSupport adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HasBusErrorSupport adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HasBusErrorSupport<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HasBusErrorSupport<T>(access);
		}

		/// <summary>
		/// Allows to access HasFeedTroughOption adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HasFeedTroughOption adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HasFeedTroughOption adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HasFeedTroughOption<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HasFeedTroughOption<T>(access);
		}

		/// <summary>
		/// Allows to access TimeStampMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeStampMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeStampMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeStampMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeStampMax<T>(access);
		}

		/// <summary>
		/// Allows to access UserSpeed adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing UserSpeed adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for UserSpeed adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> UserSpeed<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.UserSpeed<T>(access);
		}

		/// <summary>
		/// Allows to access UserPulseWidth adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing UserPulseWidth adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for UserPulseWidth adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> UserPulseWidth<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.UserPulseWidth<T>(access);
		}

		/// <summary>
		/// Allows to access Bandwidth adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Bandwidth adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Bandwidth adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Bandwidth<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Bandwidth<T>(access);
		}

		/// <summary>
		/// Allows to access Order adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Order adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Order adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Order<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Order<T>(access);
		}

		/// <summary>
		/// Allows to access FilterType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FilterType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FilterType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FilterType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FilterType<T>(access);
		}

		/// <summary>
		/// Allows to access CoeffEntriesType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CoeffEntriesType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CoeffEntriesType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CoeffEntriesType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CoeffEntriesType<T>(access);
		}

		/// <summary>
		/// Allows to access DigitalPulseFilter adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DigitalPulseFilter adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DigitalPulseFilter adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DigitalPulseFilter<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DigitalPulseFilter<T>(access);
		}

		/// <summary>
		/// Allows to access MinimumSampleTime adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MinimumSampleTime adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MinimumSampleTime adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MinimumSampleTime<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MinimumSampleTime<T>(access);
		}

		/// <summary>
		/// Allows to access ChipType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChipType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChipType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChipType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChipType<T>(access);
		}

		/// <summary>
		/// Allows to access LogicCells adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing LogicCells adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for LogicCells adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> LogicCells<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.LogicCells<T>(access);
		}

		/// <summary>
		/// Allows to access SystemLogicCells adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SystemLogicCells adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SystemLogicCells adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SystemLogicCells<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SystemLogicCells<T>(access);
		}

		/// <summary>
		/// Allows to access BlockRam adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BlockRam adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BlockRam adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BlockRam<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BlockRam<T>(access);
		}

		/// <summary>
		/// Allows to access UltraRam adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing UltraRam adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for UltraRam adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> UltraRam<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.UltraRam<T>(access);
		}

		/// <summary>
		/// Allows to access ExternalRam adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ExternalRam adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ExternalRam adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ExternalRam<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ExternalRam<T>(access);
		}

		/// <summary>
		/// Allows to access DspSlices adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DspSlices adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DspSlices adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DspSlices<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DspSlices<T>(access);
		}

		/// <summary>
		/// Allows to access FpgaUserVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FpgaUserVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FpgaUserVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FpgaUserVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FpgaUserVersion<T>(access);
		}

		/// <summary>
		/// Allows to access ModuleCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ModuleCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ModuleCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ModuleCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ModuleCount<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumEventCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumEventCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumEventCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumEventCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumEventCount<T>(access);
		}

		/// <summary>
		/// Allows to access SingleApplicationProcessRequired adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SingleApplicationProcessRequired adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SingleApplicationProcessRequired adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SingleApplicationProcessRequired<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SingleApplicationProcessRequired<T>(access);
		}

		/// <summary>
		/// Allows to access SequenceTriggerModes adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SequenceTriggerModes adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SequenceTriggerModes adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SequenceTriggerModes<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SequenceTriggerModes<T>(access);
		}

		/// <summary>
		/// Allows to access SampleTriggerModes adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SampleTriggerModes adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SampleTriggerModes adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SampleTriggerModes<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SampleTriggerModes<T>(access);
		}

		/// <summary>
		/// Allows to access CaptureMask adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing CaptureMask adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for CaptureMask adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> CaptureMask<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.CaptureMask<T>(access);
		}

		/// <summary>
		/// Allows to access TimeSource adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeSource adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeSource adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeSource<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeSource<T>(access);
		}

		/// <summary>
		/// Allows to access SamplePeriod adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SamplePeriod adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SamplePeriod adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SamplePeriod<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SamplePeriod<T>(access);
		}

		/// <summary>
		/// Allows to access Timeout adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Timeout adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Timeout adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Timeout<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Timeout<T>(access);
		}

		/// <summary>
		/// Allows to access TriggerShift adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TriggerShift adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TriggerShift adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TriggerShift<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TriggerShift<T>(access);
		}

		/// <summary>
		/// Allows to access SequenceDuration adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SequenceDuration adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SequenceDuration adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SequenceDuration<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SequenceDuration<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumSequenceCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumSequenceCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumSequenceCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumSequenceCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumSequenceCount<T>(access);
		}

		/// <summary>
		/// Allows to access MaximumSequenceLength adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MaximumSequenceLength adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MaximumSequenceLength adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MaximumSequenceLength<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MaximumSequenceLength<T>(access);
		}

		/// <summary>
		/// Allows to access TriggerAnglePositionLength adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TriggerAnglePositionLength adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TriggerAnglePositionLength adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TriggerAnglePositionLength<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TriggerAnglePositionLength<T>(access);
		}

		/// <summary>
		/// Allows to access SupportedInterfaces adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SupportedInterfaces adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SupportedInterfaces adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SupportedInterfaces<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SupportedInterfaces<T>(access);
		}

		/// <summary>
		/// Allows to access SignalTermination adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SignalTermination adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SignalTermination adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SignalTermination<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SignalTermination<T>(access);
		}

		/// <summary>
		/// Allows to access SupportedOptions adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SupportedOptions adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SupportedOptions adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SupportedOptions<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SupportedOptions<T>(access);
		}

		/// <summary>
		/// Allows to access PowerWakeupVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PowerWakeupVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PowerWakeupVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PowerWakeupVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PowerWakeupVersion<T>(access);
		}

		/// <summary>
		/// Allows to access HasPowerWakeupSupport adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HasPowerWakeupSupport adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HasPowerWakeupSupport adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HasPowerWakeupSupport<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HasPowerWakeupSupport<T>(access);
		}

		/// <summary>
		/// Allows to access TerminationVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TerminationVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TerminationVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TerminationVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TerminationVersion<T>(access);
		}

		/// <summary>
		/// Allows to access SelectableTermination adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SelectableTermination adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SelectableTermination adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SelectableTermination<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SelectableTermination<T>(access);
		}

		/// <summary>
		/// Allows to access TerminationValue adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TerminationValue adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TerminationValue adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TerminationValue<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TerminationValue<T>(access);
		}

		/// <summary>
		/// Allows to access SelectableTerminationAB adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SelectableTerminationAB adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SelectableTerminationAB adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SelectableTerminationAB<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SelectableTerminationAB<T>(access);
		}

		/// <summary>
		/// Allows to access ParallelTermAB adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ParallelTermAB adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ParallelTermAB adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ParallelTermAB<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ParallelTermAB<T>(access);
		}

		/// <summary>
		/// Allows to access SelectableTerminationCD adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SelectableTerminationCD adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SelectableTerminationCD adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SelectableTerminationCD<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SelectableTerminationCD<T>(access);
		}

		/// <summary>
		/// Allows to access ParallelTermCD adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ParallelTermCD adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ParallelTermCD adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ParallelTermCD<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ParallelTermCD<T>(access);
		}

		/// <summary>
		/// Allows to access TermOvercurrent adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TermOvercurrent adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TermOvercurrent adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TermOvercurrent<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TermOvercurrent<T>(access);
		}

		/// <summary>
		/// Allows to access HardwareFunctionType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HardwareFunctionType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HardwareFunctionType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HardwareFunctionType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HardwareFunctionType<T>(access);
		}

		/// <summary>
		/// Allows to access Medium adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Medium adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Medium adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Medium<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Medium<T>(access);
		}

		/// <summary>
		/// Allows to access TriggerTypes adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TriggerTypes adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TriggerTypes adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TriggerTypes<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TriggerTypes<T>(access);
		}

		/// <summary>
		/// Allows to access EventDownsampling adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing EventDownsampling adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for EventDownsampling adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> EventDownsampling<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.EventDownsampling<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultEventDownsampling adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultEventDownsampling adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultEventDownsampling adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultEventDownsampling<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultEventDownsampling<T>(access);
		}

		/// <summary>
		/// Allows to access EventDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing EventDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for EventDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> EventDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.EventDelay<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultEventDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultEventDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultEventDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultEventDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultEventDelay<T>(access);
		}

		/// <summary>
		/// Allows to access Deadband adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Deadband adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Deadband adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Deadband<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Deadband<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultDeadband adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultDeadband adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultDeadband adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultDeadband<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultDeadband<T>(access);
		}

		/// <summary>
		/// Allows to access SlaveApuCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SlaveApuCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SlaveApuCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SlaveApuCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SlaveApuCount<T>(access);
		}

		/// <summary>
		/// Allows to access SlaveApuResolution adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SlaveApuResolution adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SlaveApuResolution adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SlaveApuResolution<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SlaveApuResolution<T>(access);
		}

		/// <summary>
		/// Allows to access SlaveApuVersion adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SlaveApuVersion adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SlaveApuVersion adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SlaveApuVersion<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SlaveApuVersion<T>(access);
		}

		/// <summary>
		/// Allows to access SlaveApuSpeed adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SlaveApuSpeed adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SlaveApuSpeed adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SlaveApuSpeed<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SlaveApuSpeed<T>(access);
		}

		/// <summary>
		/// Allows to access DefaultTimeout adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DefaultTimeout adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DefaultTimeout adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DefaultTimeout<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DefaultTimeout<T>(access);
		}

		/// <summary>
		/// Allows to access ClockFrequency adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockFrequency adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockFrequency adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockFrequency<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockFrequency<T>(access);
		}

		/// <summary>
		/// Allows to access ClockFrequencyDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockFrequencyDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockFrequencyDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockFrequencyDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockFrequencyDefault<T>(access);
		}

		/// <summary>
		/// Allows to access BitCountMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BitCountMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BitCountMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BitCountMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BitCountMax<T>(access);
		}

		/// <summary>
		/// Allows to access ChipSelectChannelsMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChipSelectChannelsMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChipSelectChannelsMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChipSelectChannelsMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChipSelectChannelsMax<T>(access);
		}

		/// <summary>
		/// Allows to access SpiCycles adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SpiCycles adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SpiCycles adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SpiCycles<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SpiCycles<T>(access);
		}

		/// <summary>
		/// Allows to access WordCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing WordCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for WordCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> WordCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.WordCount<T>(access);
		}

		/// <summary>
		/// Allows to access BitCountPerWord adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BitCountPerWord adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BitCountPerWord adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BitCountPerWord<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BitCountPerWord<T>(access);
		}

		/// <summary>
		/// Allows to access BaudRate adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing BaudRate adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for BaudRate adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> BaudRate<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.BaudRate<T>(access);
		}

		/// <summary>
		/// Allows to access TimeAfterTransfer adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeAfterTransfer adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeAfterTransfer adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeAfterTransfer<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeAfterTransfer<T>(access);
		}

		/// <summary>
		/// Allows to access TimeBeforeTransfer adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeBeforeTransfer adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeBeforeTransfer adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeBeforeTransfer<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeBeforeTransfer<T>(access);
		}

		/// <summary>
		/// Allows to access TimeChipSelectInactive adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeChipSelectInactive adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeChipSelectInactive adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeChipSelectInactive<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeChipSelectInactive<T>(access);
		}

		/// <summary>
		/// Allows to access TimeBetweenWords adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeBetweenWords adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeBetweenWords adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeBetweenWords<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeBetweenWords<T>(access);
		}

		/// <summary>
		/// Allows to access ClockFrequency2 adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockFrequency2 adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockFrequency2 adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockFrequency2<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockFrequency2<T>(access);
		}

		/// <summary>
		/// Allows to access ClockFrequency2Default adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockFrequency2Default adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockFrequency2Default adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockFrequency2Default<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockFrequency2Default<T>(access);
		}

		/// <summary>
		/// Allows to access ClockPause adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockPause adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockPause adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockPause<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockPause<T>(access);
		}

		/// <summary>
		/// Allows to access ClockPauseDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ClockPauseDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ClockPauseDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ClockPauseDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ClockPauseDefault<T>(access);
		}

		/// <summary>
		/// Allows to access VoltageLower adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing VoltageLower adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for VoltageLower adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> VoltageLower<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.VoltageLower<T>(access);
		}

		/// <summary>
		/// Allows to access VoltageUpper adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing VoltageUpper adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for VoltageUpper adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> VoltageUpper<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.VoltageUpper<T>(access);
		}

		/// <summary>
		/// Allows to access PolarityConfigurable adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PolarityConfigurable adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PolarityConfigurable adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PolarityConfigurable<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PolarityConfigurable<T>(access);
		}

		/// <summary>
		/// Allows to access ConnectionType adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ConnectionType adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ConnectionType adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ConnectionType<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ConnectionType<T>(access);
		}

		/// <summary>
		/// Allows to access Features adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Features adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Features adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Features<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Features<T>(access);
		}

		/// <summary>
		/// Allows to access IOModuleSlot adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IOModuleSlot adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IOModuleSlot adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IOModuleSlot<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IOModuleSlot<T>(access);
		}

		/// <summary>
		/// Allows to access IOModulePort adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IOModulePort adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IOModulePort adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IOModulePort<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IOModulePort<T>(access);
		}

		/// <summary>
		/// Allows to access PowerEnabled adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing PowerEnabled adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for PowerEnabled adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> PowerEnabled<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.PowerEnabled<T>(access);
		}

		/// <summary>
		/// Allows to access Duplex adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Duplex adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Duplex adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Duplex<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Duplex<T>(access);
		}

		/// <summary>
		/// Allows to access MasterSlaveMode adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MasterSlaveMode adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MasterSlaveMode adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MasterSlaveMode<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MasterSlaveMode<T>(access);
		}

		/// <summary>
		/// Allows to access Autonegotiation adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Autonegotiation adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Autonegotiation adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Autonegotiation<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Autonegotiation<T>(access);
		}

		/// <summary>
		/// Allows to access Linkspeed adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Linkspeed adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Linkspeed adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Linkspeed<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Linkspeed<T>(access);
		}

		/// <summary>
		/// Allows to access DatasetCountMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DatasetCountMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DatasetCountMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DatasetCountMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DatasetCountMax<T>(access);
		}

		/// <summary>
		/// Allows to access DatasetLengthMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DatasetLengthMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DatasetLengthMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DatasetLengthMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DatasetLengthMax<T>(access);
		}

		/// <summary>
		/// Allows to access DatasetNameSizeMax adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing DatasetNameSizeMax adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for DatasetNameSizeMax adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> DatasetNameSizeMax<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.DatasetNameSizeMax<T>(access);
		}

		/// <summary>
		/// Allows to access SystemRebootDelay adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SystemRebootDelay adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SystemRebootDelay adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SystemRebootDelay<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SystemRebootDelay<T>(access);
		}

		/// <summary>
		/// Allows to access SystemRebootLimit adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SystemRebootLimit adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SystemRebootLimit adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SystemRebootLimit<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SystemRebootLimit<T>(access);
		}

		/// <summary>
		/// Allows to access ChallengePeriod adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChallengePeriod adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChallengePeriod adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChallengePeriod<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChallengePeriod<T>(access);
		}

		/// <summary>
		/// Allows to access ChallengePeriodDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChallengePeriodDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChallengePeriodDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChallengePeriodDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChallengePeriodDefault<T>(access);
		}

		/// <summary>
		/// Allows to access TimeoutLimit adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeoutLimit adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeoutLimit adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeoutLimit<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeoutLimit<T>(access);
		}

		/// <summary>
		/// Allows to access TimeoutLimitDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing TimeoutLimitDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for TimeoutLimitDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> TimeoutLimitDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.TimeoutLimitDefault<T>(access);
		}

		/// <summary>
		/// Allows to access FailureCountLimit adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FailureCountLimit adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FailureCountLimit adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FailureCountLimit<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FailureCountLimit<T>(access);
		}

		/// <summary>
		/// Allows to access FailureCountLimitDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing FailureCountLimitDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for FailureCountLimitDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> FailureCountLimitDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.FailureCountLimitDefault<T>(access);
		}

		/// <summary>
		/// Allows to access ChallengeResponsePairsCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChallengeResponsePairsCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChallengeResponsePairsCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChallengeResponsePairsCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChallengeResponsePairsCount<T>(access);
		}

		/// <summary>
		/// Allows to access ChallengeResponsePairsCountDefault adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing ChallengeResponsePairsCountDefault adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for ChallengeResponsePairsCountDefault adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> ChallengeResponsePairsCountDefault<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.ChallengeResponsePairsCountDefault<T>(access);
		}

		/// <summary>
		/// Allows to access Count adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Count adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Count adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Count<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Count<T>(access);
		}

		/// <summary>
		/// Allows to access HwCompatibilityId adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing HwCompatibilityId adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for HwCompatibilityId adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> HwCompatibilityId<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.HwCompatibilityId<T>(access);
		}

		/// <summary>
		/// Allows to access SwCompatibilityId adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing SwCompatibilityId adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for SwCompatibilityId adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> SwCompatibilityId<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.SwCompatibilityId<T>(access);
		}

		/// <summary>
		/// Allows to access Active adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Active adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Active adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Active<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Active<T>(access);
		}

		/// <summary>
		/// Allows to access Valid adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Valid adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Valid adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Valid<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Valid<T>(access);
		}

		/// <summary>
		/// Allows to access Timestamp adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Timestamp adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Timestamp adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Timestamp<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Timestamp<T>(access);
		}

		/// <summary>
		/// Allows to access UpdateCounter adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing UpdateCounter adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for UpdateCounter adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> UpdateCounter<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.UpdateCounter<T>(access);
		}

		/// <summary>
		/// Allows to access VersionHistory adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing VersionHistory adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for VersionHistory adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> VersionHistory<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.VersionHistory<T>(access);
		}

		/// <summary>
		/// Allows to access Address adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Address adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Address adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Address<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Address<T>(access);
		}

		/// <summary>
		/// Allows to access Location adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Location adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Location adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Location<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Location<T>(access);
		}

		/// <summary>
		/// Allows to access Architecture adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Architecture adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Architecture adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Architecture<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Architecture<T>(access);
		}

		/// <summary>
		/// Allows to access IsApplicable adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsApplicable adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for IsApplicable adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> IsApplicable<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.IsApplicable<T>(access);
		}

		/// <summary>
		/// Allows to access MemberCount adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing MemberCount adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for MemberCount adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> MemberCount<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.MemberCount<T>(access);
		}

		/// <summary>
		/// Allows to access Participants adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Participants adapter. Offered by generated code.</param>
		/// <returns>Value of type "T" for Participants adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<T> Participants<T>(this DataAccessor dummy, Access access) 
		{
			return DataAccess.DataAccessor.Participants<T>(access);
		}

		/// <summary>
		/// Allows to access Roles adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing Roles adapter. Offered by generated code.</param>
		/// <returns>Value of strings enumerable which are the RoleInterface type names.</returns>
		public static IDataAccessor<IEnumerable<string>> Roles(this DataAccessor dummy, Access access)
		{
			return ((IAccessorAccess)access.DataAspect).GetDataAccessor<IEnumerable<string>>("Roles");;
		}

		/// <summary>
		/// Allows to access IsOfRole adapter from data accessor.
		/// </summary>
		/// <param name="dummy">Empty parameter to make extension method possible.</param>
		/// <param name="access">Instance for accessing IsOfRole adapter. Offered by generated code.</param>
		/// <param name="roleName">Type name of the corresponding RoleInterface</param>
		/// <returns>Value of type "bool" for IsOfRole adapter or exception if retrieval failed.</returns>
		public static IDataAccessor<bool> IsOfRole(this DataAccessor dummy, Access access, string roleName) 
		{
			return ((IAccessorAccess)access.DataAspect).GetDataAccessor<bool>("IsOfRole", roleName);
		}
	} // end class
	#endregion // DataAccessorExtensions
} // end namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
