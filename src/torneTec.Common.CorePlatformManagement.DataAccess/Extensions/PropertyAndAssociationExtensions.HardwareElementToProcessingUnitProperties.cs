/*
 * Gives shortcut methods over a hardware data model. The Role extensions each return a fixed role
 * object held in a static field. The property and role-check extensions turn a marker value plus
 * an Access into a typed data accessor. No method ever reads its receiver: the receiver's static
 * type only selects which overload runs, so callers may invoke these on a null or default marker.
 * Property lookups ask access.DataAspect for an accessor keyed by a literal property name. Role
 * checks send the fixed key "IsOfRole" together with the role's name. The methods keep no state of
 * their own and need no particular call order.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using global::System;
    using TorneTec.Hbc.Data;
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;


    /// <summary>
    ///     Class <c>PropertyAndAssociationExtensions</c> represents all roles that can be implemented in a context with their properties and associations.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {

        /// <summary>
        /// Ignores its receiver and returns whatever Termination_Element holds at call time, so
        /// repeated calls give the same object unless that field is reassigned. Every Role
        /// extension down to RTApplicationPartInstance follows this pattern, each tied to its own
        /// field.
        /// </summary>
        public static Implementation.Termination Termination(this Role dummy)
        {
            return Termination_Element;
        }

        /// <summary>
        /// Because the dummy receiver is never dereferenced, role.ParallelTermination() works even
        /// when role is null. C# allows an extension method to be called on a null reference.
        /// </summary>
        public static Implementation.ParallelTermination ParallelTermination(this Role dummy)
        {
            return ParallelTermination_Element;
        }

        public static Implementation.TriggerSource TriggerSource(this Role dummy)
        {
            return TriggerSource_Element;
        }

        public static Implementation.TriggerSink TriggerSink(this Role dummy)
        {
            return TriggerSink_Element;
        }

        public static Implementation.BlockCommutatedPwmOut BlockCommutatedPwmOut(this Role dummy)
        {
            return BlockCommutatedPwmOut_Element;
        }

        public static Implementation.McPwmOut McPwmOut(this Role dummy)
        {
            return McPwmOut_Element;
        }

        /// <summary>
        /// The return type is the specific Implementation type rather than Role, so callers reach
        /// that role's own members without a cast.
        /// </summary>
        public static Implementation.SlaveApu SlaveApu(this Role dummy)
        {
            return SlaveApu_Element;
        }

        public static Implementation.EncoderIn EncoderIn(this Role dummy)
        {
            return EncoderIn_Element;
        }

        public static Implementation.HallEncoderIn HallEncoderIn(this Role dummy)
        {
            return HallEncoderIn_Element;
        }

        public static Implementation.EndatMaster EndatMaster(this Role dummy)
        {
            return EndatMaster_Element;
        }

        public static Implementation.SpiMaster SpiMaster(this Role dummy)
        {
            return SpiMaster_Element;
        }

        public static Implementation.SsiMaster SsiMaster(this Role dummy)
        {
            return SsiMaster_Element;
        }

        public static Implementation.Polarity Polarity(this Role dummy)
        {
            return Polarity_Element;
        }

        public static Implementation.ResolverIn ResolverIn(this Role dummy)
        {
            return ResolverIn_Element;
        }

        public static Implementation.SwitchPort SwitchPort(this Role dummy)
        {
            return SwitchPort_Element;
        }

        public static Implementation.Phy Phy(this Role dummy)
        {
            return Phy_Element;
        }

        public static Implementation.NvData NvData(this Role dummy)
        {
            return NvData_Element;
        }

        public static Implementation.FusaSetup FusaSetup(this Role dummy)
        {
            return FusaSetup_Element;
        }

        public static Implementation.FusaCrmSetup FusaCrmSetup(this Role dummy)
        {
            return FusaCrmSetup_Element;
        }

        public static Implementation.IOResource IOResource(this Role dummy)
        {
            return IOResource_Element;
        }

        public static Implementation.UpdateElement UpdateElement(this Role dummy)
        {
            return UpdateElement_Element;
        }

        /// <summary>
        /// Two Platform() calls made through different Role values, or through null, return the
        /// same field value, because the receiver plays no part in the result.
        /// </summary>
        public static Implementation.Platform Platform(this Role dummy)
        {
            return Platform_Element;
        }

        public static Implementation.RTApplicationInstance RTApplicationInstance(this Role dummy)
        {
            return RTApplicationInstance_Element;
        }

        public static Implementation.RTApplicationPartInstance RTApplicationPartInstance(this Role dummy)
        {
            return RTApplicationPartInstance_Element;
        }
        /// <summary>
        /// Starts the property accessors. The lookup depends only on the key string and the type
        /// argument, here "IsDeleted" and bool. If access is null, reading access.DataAspect throws
        /// NullReferenceException before any lookup happens.
        /// </summary>
        public static IDataAccessor<bool> IsDeleted(this HardwareElementProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsDeleted");
        }


        /// <summary>
        /// Role checks differ from property lookups by passing a second string, the role name, so
        /// this sends the pair ("IsOfRole", "HardwareElement"). The overload, and so the role name
        /// sent, is chosen from the receiver's static type at compile time. Casting a marker to
        /// another Implementation type therefore changes which name is requested.
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareElement dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "HardwareElement");
        }

        /// <summary>
        /// The receiver type never reaches the lookup. This and every other Name overload below
        /// issue the identical call GetDataAccessor&lt;string&gt;("Name"), so they request
        /// accessors for the same key.
        /// </summary>
        public static IDataAccessor<string> Name(this UnconnectedElementsEntityProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.UnconnectedElementsEntity dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "UnconnectedElementsEntity");
        }

        public static IDataAccessor<string> Name(this HardwareTopologyProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareTopology dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "HardwareTopology");
        }

        public static IDataAccessor<string> Name(this RackProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Rack dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Rack");
        }

        public static IDataAccessor<string> Name(this BoxProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// The string literal, not the method name, is the lookup key. Renaming this method leaves
        /// the key "PackageName" unchanged, while editing the literal changes which data is
        /// addressed.
        /// </summary>
        public static IDataAccessor<string> PackageName(this BoxProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("PackageName");
        }

        public static IDataAccessor<string> PackageSerialNumber(this BoxProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("PackageSerialNumber");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Box dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Box");
        }

        public static IDataAccessor<string> Name(this UnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<string> ContextName(this UnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ContextName");
        }

        /// <summary>
        /// Sends the same key and type argument as HardwareProductProperty.DSNumber further down,
        /// so the two forms make equal requests.
        /// </summary>
        public static IDataAccessor<string> DSNumber(this UnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("DSNumber");
        }

        public static IDataAccessor<string> MemberOfRack(this UnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("MemberOfRack");
        }

        public static IDataAccessor<string> ProductName(this UnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ProductName");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Unit dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Unit");
        }

        /// <summary>
        /// Requested as int, so the returned accessor is IDataAccessor&lt;int&gt;. Any range check
        /// on the slot count lies outside this method.
        /// </summary>
        public static IDataAccessor<int> NumberOfProvidedSlots(this IOUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("NumberOfProvidedSlots");
        }

        public static IDataAccessor<string> BackplaneProductVersion(this IOUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BackplaneProductVersion");
        }

        public static IDataAccessor<string> BackplaneFpgaVersion(this IOUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BackplaneFpgaVersion");
        }

        public static IDataAccessor<string> BackplaneSerialNumber(this IOUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("BackplaneSerialNumber");
        }

        public static IDataAccessor<bool> CompliantFirmware(this IOUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("CompliantFirmware");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.IOUnit dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOUnit");
        }


        /// <summary>
        /// IOUnitPlain and IOUnitVariant each have their own IsOfRole overload with their own role
        /// name. A check made through either type sends only that type's name, never "IOUnit".
        /// </summary>
        public static IDataAccessor<bool> IsOfRole(this Implementation.IOUnitPlain dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOUnitPlain");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.IOUnitVariant dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "IOUnitVariant");
        }

        public static IDataAccessor<string> Name(this SlotProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Slot, network port and slot pin numbers all use the key "Number" with int, so each of
        /// these overloads makes the same request.
        /// </summary>
        public static IDataAccessor<int> Number(this SlotProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Number");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Slot dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Slot");
        }

        public static IDataAccessor<string> Name(this NetworkPortProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        public static IDataAccessor<int> Number(this NetworkPortProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Number");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.NetworkPort dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "NetworkPort");
        }

        public static IDataAccessor<int> Number(this SlotPinProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Number");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.SlotPin dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "SlotPin");
        }

        /// <summary>
        /// Although it shares its name with the Slot role type, this accessor asks for an int under
        /// the key "Slot", not for a Slot object.
        /// </summary>
        public static IDataAccessor<int> Slot(this ConnectorUserProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("Slot");
        }

        public static IDataAccessor<int> NumberOfRequiredSlots(this ConnectorUserProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("NumberOfRequiredSlots");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.ConnectorUser dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ConnectorUser");
        }

        public static IDataAccessor<int> NumberOfProvidedConnectors(this ConnectorProviderProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("NumberOfProvidedConnectors");
        }

        /// <summary>
        /// The wiring is requested as a plain string. These methods do no parsing or checking of
        /// its content.
        /// </summary>
        public static IDataAccessor<string> InternalWiring(this ConnectorProviderProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("InternalWiring");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.ConnectorProvider dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ConnectorProvider");
        }

        public static IDataAccessor<string> Name(this ConnectorProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Connector dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Connector");
        }

        public static IDataAccessor<string> Name(this PinProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }

        /// <summary>
        /// Requested as an int. Any meaning attached to particular values is outside these methods.
        /// </summary>
        public static IDataAccessor<int> TopologyType(this PinProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<int>("TopologyType");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.Pin dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "Pin");
        }

        public static IDataAccessor<string> Name(this ConnectorPinProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("Name");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.ConnectorPin dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "ConnectorPin");
        }

        public static IDataAccessor<string> ProductName(this HardwareProductProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ProductName");
        }

        public static IDataAccessor<string> ProductVersion(this HardwareProductProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ProductVersion");
        }

        public static IDataAccessor<string> DSNumber(this HardwareProductProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("DSNumber");
        }

        public static IDataAccessor<string> SerialNumber(this HardwareProductProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("SerialNumber");
        }

        /// <summary>
        /// Uses the same key and bool type as IOUnitProperty.CompliantFirmware, so both overloads
        /// produce identical requests.
        /// </summary>
        public static IDataAccessor<bool> CompliantFirmware(this HardwareProductProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("CompliantFirmware");
        }


        public static IDataAccessor<bool> IsOfRole(this Implementation.HardwareProduct dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<bool>("IsOfRole", "HardwareProduct");
        }

        /// <summary>
        /// Matches UnitProperty.ContextName in key and type. Which overload is picked depends only
        /// on the marker type the caller uses.
        /// </summary>
        public static IDataAccessor<string> ContextName(this ProcessingUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("ContextName");
        }

        /// <summary>
        /// Addresses are requested as strings. Nothing here validates, parses or normalizes the
        /// MAC, subnet mask or IP address text.
        /// </summary>
        public static IDataAccessor<string> MacAddress(this ProcessingUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("MacAddress");
        }

        public static IDataAccessor<string> SubnetMask(this ProcessingUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("SubnetMask");
        }

        public static IDataAccessor<string> IPAddress(this ProcessingUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<string>("IPAddress");
        }

        /// <summary>
        /// Unlike the other numeric accessors here, this one is typed uint. Because the type
        /// argument is fixed in this method, callers receive IDataAccessor&lt;uint&gt; and must use
        /// uint values with it.
        /// </summary>
        public static IDataAccessor<uint> IPMode(this ProcessingUnitProperty dummy, Access access)
        {
            return access.DataAspect.GetDataAccessor<uint>("IPMode");
        }
    } // class PropertyAndAssociationExtensions
} // namespace
