/*
 * Declares, inside PropertyAndAssociationExtensions.Implementation, fifty-one sealed, stateless
 * classes that each implement IHideObjectMethods. Each class exposes a getter named Property, and
 * every class except DeviceStub also exposes a getter named Association. Every getter body is just
 * return null, so reading one at runtime never gives an object. What these members carry is their
 * compile-time type: a RoleInterface type whose name is the class name plus Property or
 * Association. No class has fields or a declared constructor, so any two instances behave alike
 * and nothing needs to be called in any order before a getter is read.
 */
#pragma warning disable 108 // for 'new' keyword usage in generated code
#pragma warning disable 114 // for '<attribute>.Value' hides object.Value, suppressed, because warning was raised for all non generated classes
#pragma warning disable 649 // for fields that haven't been assigned, suppressed, because otherwise hundreds of warnings are raised for hasAttribute-things and unused associations
#pragma warning disable 1591 // do not warn on missing comments
    namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    public static partial class PropertyAndAssociationExtensions
    {
        public static partial class Implementation
        {


            /// <summary>
            /// Unit sets the shape every class below repeats. Sealed means no subclass can add
            /// state or replace the getters. With no fields, an instance is only a carrier for two
            /// typed members, and the compiler-supplied parameterless constructor is enough to
            /// create one.
            /// </summary>
            public sealed class Unit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary>
                /// The getter allocates nothing and reads no state, so the result is the same for
                /// every instance: new Unit().Property == null is true. A caller can rely on the
                /// declared UnitProperty type but must not dereference the returned value.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnitProperty Property { get { return null; } }

                /// <summary>
                /// Association mirrors Property with the same null result but a different declared
                /// type. Naming one getter or the other is the only way to choose between the
                /// UnitAssociation and UnitProperty surfaces.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnitAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOUnit copies Unit's pattern with IOUnit-prefixed role types. The two classes share
            /// nothing beyond object and IHideObjectMethods, so neither can be used where the other
            /// is expected.
            /// </summary>
            public sealed class IOUnit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary>
                /// As with every getter in this file, the declared type is IOUnit plus the word
                /// Property; the null result carries no information of its own.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOUnitPlain differs from IOUnit only in the role-interface types its two getters
            /// declare; behaviour at runtime is identical.
            /// </summary>
            public sealed class IOUnitPlain : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitPlainProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitPlainAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOUnitVariant is not derived from IOUnit or IOUnitPlain. Each class here inherits
            /// only from object, so a shared name prefix implies no shared members.
            /// </summary>
            public sealed class IOUnitVariant : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary>
                /// Reading Property on an IOUnitVariant yields null exactly as it does on IOUnit;
                /// nothing in these getters links results across classes.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitVariantProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitVariantAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Slot keeps the pairing rule the file follows for every class: SlotProperty for
            /// Property and SlotAssociation for Association. When adding a class, both getter types
            /// should follow that same prefix.
            /// </summary>
            public sealed class Slot : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotAssociation Association { get { return null; } }

            }

            /// <summary>
            /// NetworkPort follows the same two-getter layout; swapping the order of Property and
            /// Association here would change nothing, since neither getter depends on the other.
            /// </summary>
            public sealed class NetworkPort : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetworkPortProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetworkPortAssociation Association { get { return null; } }

            }

            /// <summary>
            /// SlotPin is a separate type from both Slot and Pin. Its getters return
            /// SlotPin-prefixed role types, not a combination of the other two.
            /// </summary>
            public sealed class SlotPin : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotPinProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotPinAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ConnectorUser, ConnectorProvider and Connector are three unrelated sealed classes.
            /// Sharing the word Connector gives them no common base or interface other than
            /// IHideObjectMethods.
            /// </summary>
            public sealed class ConnectorUser : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorUserProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorUserAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ConnectorProvider's getters return ConnectorProviderProperty and
            /// ConnectorProviderAssociation; ConnectorProviderIOModule further below has its own,
            /// distinct pair.
            /// </summary>
            public sealed class ConnectorProvider : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Connector's two getters behave like all others: both return null regardless of how
            /// the instance was obtained.
            /// </summary>
            public sealed class Connector : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Pin and ConnectorPin are distinct types; a Pin instance cannot be passed where a
            /// ConnectorPin is expected, even though neither holds any data.
            /// </summary>
            public sealed class Pin : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PinProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PinAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ConnectorPin completes the pin-related classes, each with role types named after its
            /// own class.
            /// </summary>
            public sealed class ConnectorPin : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorPinProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorPinAssociation Association { get { return null; } }

            }

            /// <summary>
            /// HardwareProduct follows the identical pattern; only the two declared return types
            /// distinguish it from its neighbours.
            /// </summary>
            public sealed class HardwareProduct : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareProductProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareProductAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ProcessingUnit's getters, like every other getter, are expression-free bodies
            /// returning null; no lazy creation or caching happens on first access.
            /// </summary>
            public sealed class ProcessingUnit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation Association { get { return null; } }

            }

            /// <summary>
            /// The getter types append Property or Association to the full class name even though
            /// that name already ends in Properties. The result is CpuInfoPropertiesProperty and
            /// CpuInfoPropertiesAssociation.
            /// </summary>
            public sealed class CpuInfoProperties : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CpuInfoPropertiesAssociation Association { get { return null; } }

            }

            /// <summary>
            /// RtpcBase is sealed despite its name, and Rtpc below does not derive from it; the two
            /// are independent classes with separate role types.
            /// </summary>
            public sealed class RtpcBase : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Rtpc's getters return RtpcProperty and RtpcAssociation, not the RtpcBase types, so
            /// code written against one pair does not accept the other.
            /// </summary>
            public sealed class Rtpc : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ProcessorBoardVariant adds no members beyond the two null-returning getters shared
            /// by every class in this list.
            /// </summary>
            public sealed class ProcessorBoardVariant : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardVariantProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardVariantAssociation Association { get { return null; } }

            }

            /// <summary>
            /// EmbeddedPc follows the same layout; any instance of it is indistinguishable from any
            /// other instance, since there is no state to compare.
            /// </summary>
            public sealed class EmbeddedPc : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedPcProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedPcAssociation Association { get { return null; } }

            }

            /// <summary>
            /// EthernetAdapterSet and EthernetAdapter are unrelated types here; nothing in the set
            /// class refers to the single-adapter class.
            /// </summary>
            public sealed class EthernetAdapterSet : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterSetProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterSetAssociation Association { get { return null; } }

            }

            /// <summary>
            /// EthernetAdapter's Property getter returns null typed as EthernetAdapterProperty.
            /// </summary>
            public sealed class EthernetAdapter : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterAssociation Association { get { return null; } }

            }

            /// <summary>
            /// BoardIOModule is distinct from IOModule further below; each carries its own
            /// BoardIOModule- or IOModule-prefixed role types.
            /// </summary>
            public sealed class BoardIOModule : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoardIOModuleAssociation Association { get { return null; } }

            }

            /// <summary>
            /// EthernetSwitchSet mirrors EthernetAdapterSet's arrangement with switch-prefixed role
            /// types, and likewise holds no reference to EthernetSwitch.
            /// </summary>
            public sealed class EthernetSwitchSet : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchSetProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchSetAssociation Association { get { return null; } }

            }

            public sealed class EthernetSwitch : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Harddrive follows the same layout; note the single lowercase d in its name, which
            /// its role types repeat as HarddriveProperty and HarddriveAssociation.
            /// </summary>
            public sealed class Harddrive : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HarddriveProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HarddriveAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ThirdPartySolution and SolutionBoard further below share a word in their names but
            /// no type relationship.
            /// </summary>
            public sealed class ThirdPartySolution : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ThirdPartySolutionProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ThirdPartySolutionAssociation Association { get { return null; } }

            }

            /// <summary>
            /// InterBoardConnection's getters, like all here, can be read any number of times with
            /// the same null result.
            /// </summary>
            public sealed class InterBoardConnection : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.InterBoardConnectionAssociation Association { get { return null; } }

            }

            /// <summary>
            /// MultiGigabitOptoTransceiver carries the longest prefix among the classes here, and
            /// its role types repeat it in full.
            /// </summary>
            public sealed class MultiGigabitOptoTransceiver : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.MultiGigabitOptoTransceiverAssociation Association { get { return null; } }

            }

            /// <summary>
            /// Netc follows the same layout; its role types are NetcProperty and NetcAssociation.
            /// </summary>
            public sealed class Netc : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetcProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.NetcAssociation Association { get { return null; } }

            }

            /// <summary>
            /// AngleUnit and AngleUnitSet are separate sealed types; AngleUnitSet is declared after
            /// AngleUnit, unlike the Ethernet set classes, which precede their single counterparts,
            /// and declaration order has no effect on behaviour.
            /// </summary>
            public sealed class AngleUnit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AngleUnitProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AngleUnitAssociation Association { get { return null; } }

            }

            public sealed class AngleUnitSet : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AngleUnitSetProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.AngleUnitSetAssociation Association { get { return null; } }

            }

            /// <summary>
            /// DownlinkProvider and DownlinkUser form a name pair like ConnectorProvider and
            /// ConnectorUser, yet share nothing beyond IHideObjectMethods.
            /// </summary>
            public sealed class DownlinkProvider : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkProviderProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkProviderAssociation Association { get { return null; } }

            }

            public sealed class DownlinkUser : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkUserProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkUserAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IocnetRouter and IocnetExtensionBoard are two independent classes, each with role
            /// types named after itself.
            /// </summary>
            public sealed class IocnetRouter : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetRouterProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetRouterAssociation Association { get { return null; } }

            }

            public sealed class IocnetExtensionBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetExtensionBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetExtensionBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// FailureSegmentSwitchUnit follows the identical layout of a sealed class with two
            /// null-returning typed getters.
            /// </summary>
            public sealed class FailureSegmentSwitchUnit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FailureSegmentSwitchUnitProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.FailureSegmentSwitchUnitAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOBoard begins a run of board-related classes. None of the later ones, such as
            /// BackplaneIOBoard or SlotIOBoard, derives from it, because every class here is
            /// sealed.
            /// </summary>
            public sealed class IOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOBoardVariant pairs IOBoardVariantProperty with IOBoardVariantAssociation, separate
            /// from IOBoard's pair.
            /// </summary>
            public sealed class IOBoardVariant : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardVariantProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardVariantAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOModuleProvider's getters return IOModuleProvider-prefixed role types; it is not
            /// related to IOModule by any declared base.
            /// </summary>
            public sealed class IOModuleProvider : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleProviderProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleProviderAssociation Association { get { return null; } }

            }

            public sealed class SolutionBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SolutionBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SolutionBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// IOModule's Property and Association getters both return null; only their declared
            /// types differ from BoardIOModule's.
            /// </summary>
            public sealed class IOModule : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleAssociation Association { get { return null; } }

            }

            /// <summary>
            /// ConnectorProviderIOModule joins two names but is its own type; its getters return
            /// the ConnectorProviderIOModule pair, not ConnectorProvider's or IOModule's.
            /// </summary>
            public sealed class ConnectorProviderIOModule : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleAssociation Association { get { return null; } }

            }

            /// <summary>
            /// BackplaneIOBoard, BackplaneConnectorProviderIOBoard and
            /// BackplaneIOModuleProviderIOBoard are three separate classes; a longer name does not
            /// imply inheritance from a shorter one.
            /// </summary>
            public sealed class BackplaneIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneIOBoardAssociation Association { get { return null; } }

            }

            public sealed class BackplaneConnectorProviderIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneConnectorProviderIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneConnectorProviderIOBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// LinkIOBoard and LinkIOModuleProviderIOBoard follow the same rule: each has its own
            /// pair of role types and no link to the other.
            /// </summary>
            public sealed class LinkIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.LinkIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.LinkIOBoardAssociation Association { get { return null; } }

            }

            public sealed class LinkIOModuleProviderIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.LinkIOModuleProviderIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.LinkIOModuleProviderIOBoardAssociation Association { get { return null; } }

            }

            public sealed class BackplaneIOModuleProviderIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneIOModuleProviderIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneIOModuleProviderIOBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// PluginIOBoard follows the same layout, with getters typed PluginIOBoardProperty and
            /// PluginIOBoardAssociation.
            /// </summary>
            public sealed class PluginIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PluginIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PluginIOBoardAssociation Association { get { return null; } }

            }

            /// <summary>
            /// SlotIOBoard and SlotIOAdaptor close the list of two-getter classes; both follow the
            /// same null-returning pattern.
            /// </summary>
            public sealed class SlotIOBoard : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotIOBoardProperty Property { get { return null; } }

                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotIOBoardAssociation Association { get { return null; } }

            }

            public sealed class SlotIOAdaptor : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotIOAdaptorProperty Property { get { return null; } }

                /// <summary>
                /// SlotIOAdaptor's Association getter, like every Association getter above, returns
                /// null typed as its class-prefixed association role type.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotIOAdaptorAssociation Association { get { return null; } }

            }

            public sealed partial class DeviceStub : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary>
                /// DeviceStub differs from the other fifty classes: it is declared partial and, in
                /// the code shown, declares only Property with no Association getter. Its Property
                /// still returns null typed as DeviceStubProperty.
                /// </summary>
                public new torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DeviceStubProperty Property { get { return null; } }

            }

        }
    }
}
