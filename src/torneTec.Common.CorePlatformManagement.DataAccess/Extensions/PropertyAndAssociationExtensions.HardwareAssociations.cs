/*
 * Maps hardware association types to named relation accessors, so a caller can ask an association
 * for a relation through a typed method instead of passing the relation name as a string. Each
 * method ignores its receiver and returns whatever access.DataAspect.GetRelationAccessor gives
 * back for one fixed name. The receiver's compile-time type only decides which overload the
 * compiler binds. Overloads that share a method name pass the same literal, so for one Access they
 * all ask for the same relation, whatever the association type. No state is kept here and no call
 * order is needed, and every call goes to GetRelationAccessor again.
 */
namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using TorneTec.Hbc.Data;


    /// <summary>
    /// Extension methods for reflective property and association access.
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// The dummy parameter is never read, so calling this on a null EmbeddedIOBoardAssociation
        /// reference does not throw. Only access must be non-null, because reading
        /// access.DataAspect dereferences it, and so does the call on DataAspect. The literal
        /// "ToSubsidiary" is repeated in every overload of this name, so a different relation name
        /// would mean editing each overload separately.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.EmbeddedIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// Gives the same result as the EmbeddedIOBoardAssociation overload for the same access,
        /// because the receiver type only picks the overload and never reaches GetRelationAccessor.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.EmbeddedIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// For example, router.ToSubsidiary(access) ends in
        /// access.DataAspect.GetRelationAccessor("ToSubsidiary"), the same call the other
        /// ToSubsidiary overloads make.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.PhsIoRouterAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.PhsIoBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.ExtensionBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// The HardwareTopologyAssociation overload also has a ToAttachedPorts counterpart further
        /// down, and each of the two sends its own method name as the relation string.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.HardwareTopologyAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// rack.ToSubsidiary(access) and box.ToSubsidiary(access) on the next overload both pass
        /// "ToSubsidiary", so both return the same accessor for one Access.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.RackAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.BoxAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.UnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// IOBoardAssociation appears under ToSubsidiary, ToAttachedPorts and ToConnectedNodes, and
        /// the method name alone chooses which of those three strings is looked up.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.IOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.PiggybackIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.IOModuleProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.IOChannelSetAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.ConnectorProviderIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// RtpcAssociation and RtpcBaseAssociation are separate overloads here, but both forward
        /// the identical name, so the choice between them has no effect on the result.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.RtpcAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.RtpcBaseAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiary(this RoleInterface.NetcAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// This is the last ToSubsidiary overload, and ProcessorBoardVariantAssociation gets the
        /// same lookup string as every receiver type above it.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this RoleInterface.ProcessorBoardVariantAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// ToAttachedBoards exists only for UnitAssociation, so calling it on any other association
        /// type fails at compile time rather than at lookup.
        /// </summary>
        public static IRelationAccessor ToAttachedBoards(this RoleInterface.UnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedBoards");
        }

        /// <summary>
        /// IOUnitAssociation has several methods with distinct names, and each name becomes a
        /// distinct string: here "ToAttachedSlots", below "ToProvidedSlots" and "ToAttachedPorts".
        /// </summary>
        public static IRelationAccessor ToAttachedSlots(this RoleInterface.IOUnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedSlots");
        }

        /// <summary>
        /// Same receiver type as the previous method; only the literal passed to
        /// GetRelationAccessor differs.
        /// </summary>
        public static IRelationAccessor ToProvidedSlots(this RoleInterface.IOUnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedSlots");
        }

        /// <summary>
        /// DownlinkProviderAssociation also has a ToAttachedPorts overload; this method asks for
        /// "ToProvidedHardwarePorts" instead.
        /// </summary>
        public static IRelationAccessor ToProvidedHardwarePorts(this RoleInterface.DownlinkProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedHardwarePorts");
        }

        /// <summary>
        /// SlotAssociation also gets ToContainedPins and ToAttachedPorts overloads, each looking up
        /// its own name.
        /// </summary>
        public static IRelationAccessor ToInsertedCard(this RoleInterface.SlotAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedCard");
        }

        /// <summary>
        /// ToSlots is declared for two unrelated receiver types, this one and
        /// LinkIOModuleProviderIOBoardAssociation below, and both pass "ToSlots".
        /// </summary>
        public static IRelationAccessor ToSlots(this RoleInterface.ConnectorUserAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSlots");
        }

        public static IRelationAccessor ToSlots(this RoleInterface.LinkIOModuleProviderIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSlots");
        }

        /// <summary>
        /// Shares the ConnectorUserAssociation receiver with ToSlots, but requests
        /// "ToReferencedConnectors", so the two return accessors for different names.
        /// </summary>
        public static IRelationAccessor ToReferencedConnectors(this RoleInterface.ConnectorUserAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedConnectors");
        }

        /// <summary>
        /// Whatever GetRelationAccessor does with the name, this method returns its result
        /// unchanged and does no check of its own.
        /// </summary>
        public static IRelationAccessor ToInsertedDevice(this RoleInterface.NetworkPortAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedDevice");
        }

        /// <summary>
        /// ConnectorProviderAssociation exposes only this relation in this file.
        /// </summary>
        public static IRelationAccessor ToConnectors(this RoleInterface.ConnectorProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectors");
        }

        /// <summary>
        /// ToContainedPins is defined for ConnectorAssociation and, next, SlotAssociation, and both
        /// forward "ToContainedPins".
        /// </summary>
        public static IRelationAccessor ToContainedPins(this RoleInterface.ConnectorAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToContainedPins");
        }

        public static IRelationAccessor ToContainedPins(this RoleInterface.SlotAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToContainedPins");
        }

        /// <summary>
        /// InterBoardConnectionAssociation has only this one method here.
        /// </summary>
        public static IRelationAccessor ToConnectedBoard(this RoleInterface.InterBoardConnectionAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedBoard");
        }

        /// <summary>
        /// ToAttachedPorts has the most overloads in this file, and every one passes
        /// "ToAttachedPorts", so adding a receiver type only means copying this pattern with the
        /// new type as the this parameter.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.HardwareTopologyAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.RackAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.BoxAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.UnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// For IOUnitAssociation, this and the two slot methods above are the only relations
        /// exposed, and each call is a separate lookup.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.IOUnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.ConnectorAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.SlotAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.SlotIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.PluginIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.IOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.EmbeddedIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// PiggybackIOModuleAssociation also has ToSubsidiary and ToConnectedNodes overloads; the
        /// name chosen by the caller decides the string.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.PiggybackIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.IOModuleProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.IOChannelSetAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.ConnectorProviderIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// EthernetSwitchAssociation appears only here, so ToAttachedPorts is its sole accessor in
        /// this file.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.EthernetSwitchAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.RtpcAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.RtpcBaseAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.ProcessorBoardVariantAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// ProcessorBoardAssociation has no ToSubsidiary overload, unlike
        /// ProcessorBoardVariantAssociation above, so processorBoard.ToSubsidiary(access) does not
        /// compile.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.ProcessorBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// The overload is picked by the receiver's compile-time type, so a
        /// DownlinkProviderAssociation variable binds here even when it is null.
        /// </summary>
        public static IRelationAccessor ToAttachedPorts(this RoleInterface.DownlinkProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        public static IRelationAccessor ToAttachedPorts(this RoleInterface.EmbeddedIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPorts");
        }

        /// <summary>
        /// HardwareProductAssociation appears only under ToConnectedNodes, and every overload of
        /// that name passes the same "ToConnectedNodes" literal.
        /// </summary>
        public static IRelationAccessor ToConnectedNodes(this RoleInterface.HardwareProductAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.UnitAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.IOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.EmbeddedIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.PiggybackIOModuleAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.IOModuleProviderAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.IOChannelSetAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        /// <summary>
        /// NetcAssociation has ToSubsidiary and ToConnectedNodes but no ToAttachedPorts overload,
        /// so only those two names can be requested through a NetcAssociation.
        /// </summary>
        public static IRelationAccessor ToConnectedNodes(this RoleInterface.NetcAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.RtpcAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.ProcessorBoardVariantAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.ProcessorBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodes(this RoleInterface.EmbeddedIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        /// <summary>
        /// "ToConnectedNodes2" is a different string from "ToConnectedNodes". For example,
        /// pb.ToConnectedNodes(access) asks for "ToConnectedNodes", while
        /// pb.ToConnectedNodes2(access) asks for "ToConnectedNodes2", so the two calls can yield
        /// different accessors.
        /// </summary>
        public static IRelationAccessor ToConnectedNodes2(this RoleInterface.ProcessorBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// Only ProcessorBoardAssociation and EmbeddedIOBoardAssociation get this second name. Both
        /// also have the plain ToConnectedNodes overload, so callers must pick the method whose
        /// name matches the relation they want.
        /// </summary>
        public static IRelationAccessor ToConnectedNodes2(this RoleInterface.EmbeddedIOBoardAssociation dummy, Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }
    }
}
