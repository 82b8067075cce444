/*
 * Each method here hands back a typed data accessor for one named value, so callers reach board,
 * module and unit data through a typed extension method and never spell the key out themselves.
 * Every method's body reads only the Access argument: it goes through access.DataAspect and calls
 * GetDataAccessor<T> with fixed string literals. Property methods pass one key, which matches the
 * method name. IsOfRole methods pass the key "IsOfRole" plus a second literal that matches the
 * receiver's role type name. The receiver's static type only decides which overload the compiler
 * binds to, and the body reads nothing from it.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
    using TorneTec.Hbc.Data;
    using System;

    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// The access argument is dereferenced at once, so a null Access, or an Access whose
        /// DataAspect is null, throws NullReferenceException. Nothing is cached here, so each call
        /// asks the data aspect again.
        /// </summary>
        public static IDataAccessor<string> FpgaLastUpdate(this NetcProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaLastUpdate");
        }

        /// <summary>
        /// This is the two-argument form shared by every IsOfRole overload. The first argument is
        /// always "IsOfRole", and the second names the role, here "Netc". A new role type added to
        /// this class needs its own overload with a matching second literal. Copying an existing
        /// overload without editing that literal would query the wrong role.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.Netc dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Netc");
        }

        /// <summary>
        /// The uint type means this accessor cannot carry negative values. The generic argument
        /// here and the one in the AngleUnitSetProperty overload are written separately, so a type
        /// change must be made in both places.
        /// </summary>
        public static IDataAccessor<uint> Resolution(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("Resolution");
        }

        public static IDataAccessor<uint> CylinderMax(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("CylinderMax");
        }

        /// <summary>
        /// The value is a pair of doubles reached through Item1 and Item2. Speed720 below uses the
        /// same tuple shape under a different key, so code that handles one can handle the other.
        /// </summary>
        public static IDataAccessor<Tuple<double, double>> Speed360(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Speed360");
        }

        public static IDataAccessor<Tuple<double, double>> Speed720(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Speed720");
        }

        public static IDataAccessor<string> ApuVersion(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ApuVersion");
        }

        /// <summary>
        /// ApuResolution is a separate key from Resolution, and its type is double rather than
        /// uint. The two are not interchangeable even though they sit on the same property type.
        /// </summary>
        public static IDataAccessor<double> ApuResolution(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<double>("ApuResolution");
        }

        public static IDataAccessor<double> ApuSpeed(this AngleUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<double>("ApuSpeed");
        }

        /// <summary>
        /// The role name passed here is "AngleUnit", while the AngleUnitSet overload further down
        /// passes "AngleUnitSet". Overload resolution picks between them by receiver type.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.AngleUnit dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "AngleUnit");
        }

        /// <summary>
        /// These AngleUnitSetProperty overloads repeat the AngleUnitProperty ones with identical
        /// keys and types. For the same Access, both overloads make exactly the same
        /// GetDataAccessor call. Changing a key in only one group would make the two property types
        /// read different data.
        /// </summary>
        public static IDataAccessor<uint> Resolution(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("Resolution");
        }

        public static IDataAccessor<uint> CylinderMax(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("CylinderMax");
        }

        public static IDataAccessor<Tuple<double, double>> Speed360(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Speed360");
        }

        public static IDataAccessor<Tuple<double, double>> Speed720(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<Tuple<double, double>>("Speed720");
        }

        public static IDataAccessor<string> ApuVersion(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ApuVersion");
        }

        public static IDataAccessor<double> ApuResolution(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<double>("ApuResolution");
        }

        public static IDataAccessor<double> ApuSpeed(this AngleUnitSetProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<double>("ApuSpeed");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.AngleUnitSet dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "AngleUnitSet");
        }

        /// <summary>
        /// DownlinkProvider and DownlinkUser get only role checks in this class, with no property
        /// accessors beside them.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.DownlinkProvider dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DownlinkProvider");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.DownlinkUser dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "DownlinkUser");
        }

        /// <summary>
        /// The "Name" key is also used by the IocnetExtensionBoardProperty, IOBoardProperty and
        /// IOModuleProperty overloads. They all issue the same call, and only the receiver type
        /// tells them apart at compile time.
        /// </summary>
        public static IDataAccessor<string> Name(this IocnetRouterProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<string> FpgaVersion(this IocnetRouterProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaVersion");
        }

        public static IDataAccessor<string> FpgaLastUpdate(this IocnetRouterProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaLastUpdate");
        }

        /// <summary>
        /// IOAddress is exposed as a string. Any parsing into a numeric address is left to the
        /// caller.
        /// </summary>
        public static IDataAccessor<string> IOAddress(this IocnetRouterProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("IOAddress");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IocnetRouter dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IocnetRouter");
        }

        public static IDataAccessor<string> Name(this IocnetExtensionBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IocnetExtensionBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IocnetExtensionBoard");
        }

        /// <summary>
        /// The FailureSegmentSwitchUnitProperty values HardwareFunctionalityType, SegmentId and
        /// ElectricalInterfaceType are typed int. Their accessors can therefore carry negative
        /// numbers, unlike the uint counts elsewhere in this class.
        /// </summary>
        public static IDataAccessor<int> HardwareFunctionalityType(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("HardwareFunctionalityType");
        }

        public static IDataAccessor<int> SegmentId(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("SegmentId");
        }

        public static IDataAccessor<int> ElectricalInterfaceType(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("ElectricalInterfaceType");
        }

        /// <summary>
        /// BoardType, SerialNumber, ProductVersion and Configuration are all plain strings. No
        /// format or validation is applied here.
        /// </summary>
        public static IDataAccessor<string> BoardType(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BoardType");
        }

        public static IDataAccessor<string> SerialNumber(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("SerialNumber");
        }

        public static IDataAccessor<string> ProductVersion(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ProductVersion");
        }

        public static IDataAccessor<string> Configuration(this FailureSegmentSwitchUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Configuration");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.FailureSegmentSwitchUnit dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "FailureSegmentSwitchUnit");
        }

        /// <summary>
        /// This "Name" key is the same one used by the router and module overloads. BoardName,
        /// defined next, is a distinct key and reaches different data.
        /// </summary>
        public static IDataAccessor<string> Name(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<string> BoardName(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BoardName");
        }

        /// <summary>
        /// The firmware and FPGA version and last-update values are all strings. This includes
        /// FpgaCoreVersion, which uses its own key separate from FpgaVersion.
        /// </summary>
        public static IDataAccessor<string> FirmwareVersion(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FirmwareVersion");
        }

        public static IDataAccessor<string> FirmwareLastUpdate(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FirmwareLastUpdate");
        }

        public static IDataAccessor<string> FpgaVersion(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaVersion");
        }

        public static IDataAccessor<string> FpgaLastUpdate(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaLastUpdate");
        }

        public static IDataAccessor<string> FpgaCoreVersion(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaCoreVersion");
        }

        /// <summary>
        /// WavetableCount is a uint, so a count below zero cannot be represented through this
        /// accessor.
        /// </summary>
        public static IDataAccessor<uint> WavetableCount(this IOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("WavetableCount");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOBoard");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IOBoardVariant dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOBoardVariant");
        }

        /// <summary>
        /// Both opto adapter counts are uint and use separate keys. Nothing here sums them or
        /// relates one to the other.
        /// </summary>
        public static IDataAccessor<uint> NumberOfOptoAdapters(this IOModuleProviderProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("NumberOfOptoAdapters");
        }

        public static IDataAccessor<uint> NumberOfExtensionOptoAdapters(this IOModuleProviderProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("NumberOfExtensionOptoAdapters");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IOModuleProvider dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOModuleProvider");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.SolutionBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SolutionBoard");
        }

        public static IDataAccessor<string> Name(this IOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.IOModule dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOModule");
        }

        /// <summary>
        /// FpgaVersion and FpgaLastUpdate reuse the keys of the IOBoardProperty and
        /// IocnetRouterProperty overloads. Here they are bound to
        /// ConnectorProviderIOModuleProperty.
        /// </summary>
        public static IDataAccessor<string> FpgaVersion(this ConnectorProviderIOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaVersion");
        }

        public static IDataAccessor<string> FpgaLastUpdate(this ConnectorProviderIOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("FpgaLastUpdate");
        }

        /// <summary>
        /// Slot is typed int here and in the PluginIOBoardProperty overload, and both pass the same
        /// "Slot" key. The two must keep the same generic type to make the same call.
        /// </summary>
        public static IDataAccessor<int> Slot(this ConnectorProviderIOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Slot");
        }

        public static IDataAccessor<int> NumberOfRequiredSlots(this ConnectorProviderIOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("NumberOfRequiredSlots");
        }

        /// <summary>
        /// bool? lets the accessor carry null as a third state, distinct from true and false.
        /// Callers must handle that case rather than treat the value as a plain bool.
        /// </summary>
        public static IDataAccessor<bool?> ConsistencyCheckDisabled(this ConnectorProviderIOModuleProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool?>("ConsistencyCheckDisabled");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.ConnectorProviderIOModule dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ConnectorProviderIOModule");
        }

        /// <summary>
        /// The backplane, link and plugin board variants each have their own role literal. That
        /// literal matches the receiver type name, here "BackplaneIOBoard".
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.BackplaneIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "BackplaneIOBoard");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.BackplaneConnectorProviderIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "BackplaneConnectorProviderIOBoard");
        }

        /// <summary>
        /// ContextName and MemberOfRack are the only LinkIOBoardProperty accessors here, and both
        /// are strings.
        /// </summary>
        public static IDataAccessor<string> ContextName(this LinkIOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ContextName");
        }

        public static IDataAccessor<string> MemberOfRack(this LinkIOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("MemberOfRack");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.LinkIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "LinkIOBoard");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.LinkIOModuleProviderIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "LinkIOModuleProviderIOBoard");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.BackplaneIOModuleProviderIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "BackplaneIOModuleProviderIOBoard");
        }

        /// <summary>
        /// PluginIOBoardProperty exposes only Slot, with the same key and type as the
        /// ConnectorProviderIOModuleProperty overload.
        /// </summary>
        public static IDataAccessor<int> Slot(this PluginIOBoardProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Slot");
        }

        public static IDataAccessor<bool> IsOfRole(this Implementation.PluginIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "PluginIOBoard");
        }

        /// <summary>
        /// SlotIOBoard gets only a role check, with the role literal "SlotIOBoard".
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.SlotIOBoard dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SlotIOBoard");
        }
    }
}
