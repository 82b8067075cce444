/*
 * Hands out typed data accessors for the properties and role checks of several hardware record
 * groups. Each extension method binds on a marker receiver whose static type names a property
 * group or a role, does not read that receiver, and asks the DataAspect of the supplied Access for
 * an IDataAccessor<T> keyed by a fixed property string. The receiver type only decides which
 * overload the compiler picks, so one key such as Name can be reached from several groups with the
 * same call shape. Role checks all go through the shared key IsOfRole with the role name as a
 * second argument. Nothing is cached or shared between calls: every method forwards straight to
 * GetDataAccessor, so the order of calls does not matter.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions {
    using System;
    using System.Collections.Generic;
    using TorneTec.Hbc.Data;
    using Access = TorneTec.Hbc.Data.Access;
    
    public static partial class PropertyAndAssociationExtensions {
        /// <summary>
        /// Picked when the receiver is statically a ProcessingUnitProperty. The receiver is never
        /// dereferenced, so a null receiver still reaches the lookup and the result depends only on
        /// access. Returns the bool accessor under the key IsConnected.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsConnected(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitProperty dummy, Access access) {
            // The key string and the type argument together decide what the data aspect hands
            // back; callers never pass the key themselves, so editing either one here changes what
            // every caller of IsConnected reads.
            return access.DataAspect.GetDataAccessor<bool>("IsConnected");
        }
        
        /// <summary>
        /// Shares the ProcessingUnitProperty receiver with IsConnected, so at a call site only the
        /// method name tells the two bool flags apart.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsFlashMemorySupported(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsFlashMemorySupported");
        }
        
        /// <summary>
        /// The receiver here is the ProcessingUnit marker nested under this class's Implementation,
        /// not a RoleInterface type, so this IsOfRole resolves apart from the property accessors
        /// and from the other IsOfRole overloads further down.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ProcessingUnit dummy, Access access) {
            // Unlike the plain property lookups, this passes the role name as a second argument,
            // so every role check shares the key IsOfRole and differs only by the name passed,
            // here ProcessingUnit.
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ProcessingUnit");
        }
        
        /// <summary>
        /// Starts the CpuInfoPropertiesProperty group: each overload from Cpu through L3Cache binds
        /// on that receiver type and forwards one fixed key.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Cpu(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Cpu");
        }
        
        /// <summary>
        /// Ram and Flash use ulong, so values above uint.MaxValue can be represented; callers get
        /// ulong by type inference from the returned accessor.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<ulong> Ram(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<ulong>("Ram");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<ulong> Flash(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<ulong>("Flash");
        }
        
        /// <summary>
        /// CpuFrequency is the only double in the group, and no scaling happens here, so callers
        /// see the value exactly as the data aspect holds it.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<double> CpuFrequency(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<double>("CpuFrequency");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> BiosVersion(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("BiosVersion");
        }
        
        /// <summary>
        /// NumberOfCores and ApplicationCores below are both uint, so neither accessor can yield a
        /// negative count.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> NumberOfCores(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<uint>("NumberOfCores");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> ApplicationCores(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<uint>("ApplicationCores");
        }
        
        /// <summary>
        /// L1Cache, L2Cache and L3Cache use int, unlike the ulong Ram and Flash, so combining a
        /// cache size with those values needs an explicit cast because C# has no implicit int to
        /// ulong conversion.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> L1Cache(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("L1Cache");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> L2Cache(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("L2Cache");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> L3Cache(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("L3Cache");
        }
        
        /// <summary>
        /// Role check for the CpuInfoProperties marker, passing that role name under the shared
        /// IsOfRole key.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CpuInfoProperties dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "CpuInfoProperties");
        }
        
        /// <summary>
        /// Starts the RtpcBaseProperty group: eight keys, six read as string, WavetableCount as int
        /// and ActiveFirmware as uint.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> MemberOfRack(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("MemberOfRack");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> SystemName(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("SystemName");
        }
        
        /// <summary>
        /// The key Name is also forwarded for HarddriveProperty, ThirdPartySolutionProperty,
        /// InterBoardConnectionProperty, MultiGigabitOptoTransceiverProperty and NetcProperty; each
        /// passes the identical string, so the receiver type picks the method but not a different
        /// key.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> FirmwareVersion(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("FirmwareVersion");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Vendor(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Vendor");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> ModelType(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("ModelType");
        }
        
        /// <summary>
        /// WavetableCount is read as int, so unlike the uint counts in the CPU group its accessor
        /// type allows negative values.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> WavetableCount(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("WavetableCount");
        }
        
        /// <summary>
        /// ActiveFirmware is a uint accessor while FirmwareVersion above is a string one; they are
        /// separate keys read with different types.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> ActiveFirmware(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<uint>("ActiveFirmware");
        }
        
        /// <summary>
        /// RtpcBase and Rtpc below each get their own role check with their own role name, so a
        /// caller tests each role through its own marker type.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.RtpcBase dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "RtpcBase");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Rtpc dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Rtpc");
        }
        
        /// <summary>
        /// ProcessorBoardVariant, EmbeddedPc and EthernetAdapterSet are given only a role check
        /// here, with no property accessors beside them.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ProcessorBoardVariant dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ProcessorBoardVariant");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EmbeddedPc dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EmbeddedPc");
        }
        
        /// <summary>
        /// Role check for the EthernetAdapterSet marker, distinct from the EthernetAdapter check
        /// further down, which passes a different role name.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetAdapterSet dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EthernetAdapterSet");
        }
        
        /// <summary>
        /// Starts the EthernetAdapterProperty group. IOAddress, ChannelType and Model recur with
        /// the same keys and types for EthernetSwitchProperty, so code reading those three fields
        /// looks the same for adapters and switches.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> IOAddress(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("IOAddress");
        }
        
        /// <summary>
        /// ChannelType comes back as a plain int; no mapping to named values is done here.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> ChannelType(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("ChannelType");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Model(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Model");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> MacAddress(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("MacAddress");
        }
        
        /// <summary>
        /// SupportedFeatures is the only accessor whose value is a collection; the accessor is
        /// typed on the IList&lt;int&gt; interface, so the concrete list type is left to the data
        /// aspect.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<global::System.Collections.Generic.IList<int>> SupportedFeatures(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<global::System.Collections.Generic.IList<int>>("SupportedFeatures");
        }
        
        /// <summary>
        /// Role check for a single EthernetAdapter, as opposed to the EthernetAdapterSet check
        /// above.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetAdapter dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EthernetAdapter");
        }
        
        /// <summary>
        /// Slot is uint for BoardIOModuleProperty but int for InterBoardConnectionProperty, though
        /// both forward the key Slot, so the two accessors are different generic types and cannot
        /// stand in for each other.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> Slot(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<uint>("Slot");
        }
        
        /// <summary>
        /// EthernetInterface is read as a string, so it carries the interface as text, not as a
        /// link to an EthernetAdapter record.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> EthernetInterface(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("EthernetInterface");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> ProductVersion(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("ProductVersion");
        }
        
        /// <summary>
        /// SerialNumber and DSNumber are strings, as are TargetSerialNumber and TargetDSNumber on
        /// InterBoardConnectionProperty, so those values can be compared as strings without
        /// conversion.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> SerialNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("SerialNumber");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> DSNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("DSNumber");
        }
        
        /// <summary>
        /// Role check for the BoardIOModule marker under the shared IsOfRole key.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BoardIOModule dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "BoardIOModule");
        }
        
        /// <summary>
        /// EthernetSwitchSet and EthernetSwitch, like the adapter pair, get separate role checks
        /// for the set and the single device.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetSwitchSet dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EthernetSwitchSet");
        }
        
        /// <summary>
        /// Same key and string type as the adapter's IOAddress; only the EthernetSwitchProperty
        /// receiver selects this overload.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> IOAddress(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("IOAddress");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> ChannelType(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("ChannelType");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Model(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Model");
        }
        
        /// <summary>
        /// SwitchConfig is read as a byte, so its value lies between 0 and 255; nothing here gives
        /// meaning to individual values or bits.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<byte> SwitchConfig(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<byte>("SwitchConfig");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetSwitch dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "EthernetSwitch");
        }
        
        /// <summary>
        /// Starts the HarddriveProperty group: a string Name, a ulong size and a string
        /// SerialNumber.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HarddriveProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        /// <summary>
        /// HarddriveMemorySize is ulong like Ram and Flash, so those sizes can be combined without
        /// a cast.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<ulong> HarddriveMemorySize(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HarddriveProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<ulong>("HarddriveMemorySize");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> SerialNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HarddriveProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("SerialNumber");
        }
        
        /// <summary>
        /// Role check for the Harddrive marker.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Harddrive dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Harddrive");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ThirdPartySolutionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        /// <summary>
        /// Id is uint, so the accessor never yields a negative identifier.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<uint> Id(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ThirdPartySolutionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<uint>("Id");
        }
        
        /// <summary>
        /// Role check for the ThirdPartySolution marker.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ThirdPartySolution dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ThirdPartySolution");
        }
        
        /// <summary>
        /// Starts the InterBoardConnectionProperty group: Name and Type as strings, Slot and
        /// TargetSlot as int, and the target's DS and serial numbers as strings.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        /// <summary>
        /// Type is read as a string here, unlike ChannelType on the Ethernet groups, which is an
        /// int.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Type(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Type");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> Slot(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("Slot");
        }
        
        /// <summary>
        /// Slot and TargetSlot share the int type, so a connection's two ends compare directly.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> TargetSlot(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("TargetSlot");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> TargetDSNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("TargetDSNumber");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> TargetSerialNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("TargetSerialNumber");
        }
        
        /// <summary>
        /// Role check for the InterBoardConnection marker.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.InterBoardConnection dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "InterBoardConnection");
        }
        
        /// <summary>
        /// Starts the MultiGigabitOptoTransceiverProperty group: Name, Vendor and VendorPartNumber
        /// as strings, Index and PortCount as int.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        /// <summary>
        /// Index and PortCount below are int, so their accessor types allow negative values.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> Index(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("Index");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Vendor(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Vendor");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> VendorPartNumber(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("VendorPartNumber");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<int> PortCount(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<int>("PortCount");
        }
        
        /// <summary>
        /// Role check for the MultiGigabitOptoTransceiver marker.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<bool> IsOfRole(this global::torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.MultiGigabitOptoTransceiver dummy, Access access) {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "MultiGigabitOptoTransceiver");
        }
        
        /// <summary>
        /// The NetcProperty group has no role check among these methods, only Name and two version
        /// strings.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> Name(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetcProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }
        
        /// <summary>
        /// FpgaCoreVersion and FpgaVersion below are separate keys, so the two version strings are
        /// read independently.
        /// </summary>
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> FpgaCoreVersion(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetcProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("FpgaCoreVersion");
        }
        
        public static global::TorneTec.Hbc.Data.IDataAccessor<string> FpgaVersion(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetcProperty dummy, Access access) {
            return access.DataAspect.GetDataAccessor<string>("FpgaVersion");
        }
    }
}
