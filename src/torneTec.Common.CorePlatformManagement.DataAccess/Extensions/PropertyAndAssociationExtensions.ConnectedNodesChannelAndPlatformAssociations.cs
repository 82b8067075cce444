#pragma warning disable

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using TorneTec.Hbc.Data;

    /// <summary>
    /// Collects all extension methods for the association roles
    /// </summary>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// The receiver named dummy only selects this overload. An extension call is a static call,
        /// so passing a null EmbeddedIOModuleAssociation reference does not throw here. The access
        /// argument is different: access.DataAspect is read before the lookup, so a null access
        /// throws NullReferenceException.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            // The literal is the only thing that links this method to a relation. Renaming the
            // method leaves the lookup unchanged, while editing the string changes the relation
            // fetched for every call site that binds to this overload.
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// For the same access, this returns what the EmbeddedIOModuleAssociation overload returns,
        /// because the string is identical and the receiver is ignored. The separate overload
        /// exists so that a PhsIoRouterAssociation value can call ToConnectedNodes2 by name.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhsIoRouterAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// PhsIoBoardAssociation also has a ToHardwareFunctionalities overload further down. The
        /// two methods pass different literals, so choosing between them chooses the relation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhsIoBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ExtensionBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// The fourteen role-specific ToConnectedNodes2 overloads from here to
        /// UnconnectedElementsEntityAssociation all pass the same literal, and so does the
        /// PlatformAssociation overload near the end. Changing only one of them would make a single
        /// method name reach different relations depending on the caller's static type.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PiggybackIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// Suppose an argument's static type converts to more than one of these receiver types and
        /// no conversion is better. Then C# overload resolution reports the call as ambiguous.
        /// Casting the receiver to one role type resolves this, and because the literal is shared,
        /// the choice does not change the result.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleProviderAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelSetAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// ProcessorBoardVariantAssociation appears in this class only here.
        /// ProcessorBoardAssociation, a separate receiver type, gets ToHardwareFunctionalities
        /// further down, and neither type reaches the other's relation through these methods.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardVariantAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// This receiver type also gets the plain ToConnectedNodes2 lookup. Nothing here inspects
        /// the receiver or the returned accessor, so no extra filtering happens for this type.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnconnectedElementsEntityAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        /// <summary>
        /// ProcessingUnitAssociation gets six accessors here: ToEthernetAdapter, ToEthernetSwitch,
        /// ToIOChannelSets, ToProvidedIOChannelSets, ToAttachedPotentials and
        /// ToAssociatedRealTimeApplicationParts. Each passes a distinct literal, so the method name
        /// picked at the call site is the only thing that selects the relation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToEthernetAdapter(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetAdapter");
        }

        /// <summary>
        /// This is the same shape as ToEthernetAdapter with a different literal. A call needs only
        /// a non-null access, and the result is handed back without a null check or any other
        /// check.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToEthernetSwitch(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetSwitch");
        }

        /// <summary>
        /// ToIOChannelSets and ToProvidedIOChannelSets are defined for the same four receiver
        /// types: ProcessingUnitAssociation, IOBoardAssociation, EmbeddedIOModuleAssociation and
        /// PiggybackIOModuleAssociation. The word Provided is the only difference between their
        /// literals, so swapping the two calls compiles and fetches the other relation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PiggybackIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSets");
        }

        /// <summary>
        /// The literal here contains Provided, unlike the ToIOChannelSets overloads above. Keep the
        /// two sets in step when a receiver type is added, because the four receivers currently
        /// match one to one.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToProvidedIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToProvidedIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToProvidedIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedIOChannelSets");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToProvidedIOChannelSets(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PiggybackIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedIOChannelSets");
        }

        /// <summary>
        /// This uses the singular literal ToReferencedIOChannelSet, which is a different string
        /// from the plural ToIOChannelSets. It is defined only for IOModuleChannelAssociation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToReferencedIOChannelSet(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOModuleChannelAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedIOChannelSet");
        }

        /// <summary>
        /// ConnectorProviderIOModuleAssociation has both ToReferencedIOChannels and ToIOChannels.
        /// They pass different literals, so the two calls are not interchangeable even though both
        /// names end in IOChannels.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToReferencedIOChannels(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedIOChannels");
        }

        /// <summary>
        /// IOChannelSetAssociation and ConnectorProviderIOModuleAssociation share this literal.
        /// With the same access, both overloads return the same lookup result.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannels(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelSetAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannels");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToIOChannels(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannels");
        }

        /// <summary>
        /// ToAttachedPotentials is defined for five receiver types: BackplaneIOBoardAssociation,
        /// ConnectorProviderIOModuleAssociation, EmbeddedIOModuleAssociation,
        /// PiggybackIOModuleAssociation and ProcessingUnitAssociation. All five pass one shared
        /// literal.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BackplaneIOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorProviderIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PiggybackIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        /// <summary>
        /// ToReferencedPotentials is a separate literal from ToAttachedPotentials, and in this
        /// class it exists only for CommonIOChannelAssociation. A channel role therefore cannot
        /// reach the attached-potentials relation through these methods.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToReferencedPotentials(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPotentials");
        }

        /// <summary>
        /// The pin relations are split by receiver. PotentialAssociation gets ToReferencedPins and
        /// SlotPinAssociation gets ToAttachedPins, and each name passes its own literal.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToReferencedPins(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPins");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToAttachedPins(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SlotPinAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPins");
        }

        /// <summary>
        /// ToHardwareFunctionalities has fifteen overloads from here to RtpcBaseAssociation, and
        /// every one of them passes the same literal. To support a new role type, add an overload
        /// with this exact string; a different spelling would fetch a different relation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOChannelSetAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitVariantAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.CommonIOChannelAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetAdapterAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EthernetSwitchAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.SwitchPortAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        /// <summary>
        /// PotentialAssociation also has ToReferencedPins above. Both methods use the same access
        /// and differ only in the literal they pass.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IocnetRouterAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.EmbeddedIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PiggybackIOModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PhsIoBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ExtensionBoardIoModuleAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        /// <summary>
        /// This receiver is ProcessorBoardAssociation, a separate type from
        /// ProcessorBoardVariantAssociation. The variant type gets ToConnectedNodes2 in this class
        /// and has no ToHardwareFunctionalities overload.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessorBoardAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareFunctionalities(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RtpcBaseAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        /// <summary>
        /// BusIOChannelAssociation is the only receiver type with ToTransceiver here. A call on
        /// another role type will not compile unless that type converts to BusIOChannelAssociation.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToTransceiver(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BusIOChannelAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToTransceiver");
        }

        /// <summary>
        /// HardwareProductAssociation and IOUnitVariantAssociation share this literal, so both
        /// return the same lookup for one access.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToUpdateElements(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareProductAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUpdateElements");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToUpdateElements(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.IOUnitVariantAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUpdateElements");
        }

        /// <summary>
        /// PlatformAssociation gets eight accessors from here on, more than any other receiver type
        /// in this class. Each is still a single lookup by literal and makes no call to the others.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToHardwareTopology(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareTopology");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToProcessingUnits(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnits");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedProcessingUnits(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedProcessingUnits");
        }

        /// <summary>
        /// ToConnectedNodes and the next method, ToConnectedNodes2, differ only by the trailing 2
        /// and pass different literals. PlatformAssociation is the one receiver type here that has
        /// both.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        /// <summary>
        /// This passes the same literal as the fourteen role-specific ToConnectedNodes2 overloads
        /// above. For one access, a platform and, for example, an IOBoardAssociation therefore get
        /// the same lookup result.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToConnectedNodes2(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes2");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToSubsidiary(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        /// <summary>
        /// ToRealTimeApplicationPartInstances is shared by PlatformAssociation and
        /// RTApplicationInstanceAssociation. ToRealTimeApplicationInstances, below, lacks the word
        /// Part and passes a different literal.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRealTimeApplicationPartInstances(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRealTimeApplicationPartInstances");
        }

        public static TorneTec.Hbc.Data.IRelationAccessor ToRealTimeApplicationPartInstances(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRealTimeApplicationPartInstances");
        }

        /// <summary>
        /// This is defined only for PlatformAssociation. An RTApplicationInstanceAssociation
        /// receiver reaches just the Part variant above.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToRealTimeApplicationInstances(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PlatformAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRealTimeApplicationInstances");
        }

        /// <summary>
        /// The literal is ToAssociatedRealTimeApplicationParts, which differs from the
        /// ToRealTimeApplicationPartInstances literals above. Match the exact method name when
        /// calling from a processing unit.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToAssociatedRealTimeApplicationParts(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAssociatedRealTimeApplicationParts");
        }

        /// <summary>
        /// Like every method here, this returns whatever GetRelationAccessor yields without any
        /// check. Whatever the data aspect does for a name it does not know reaches the caller
        /// unchanged.
        /// </summary>
        public static TorneTec.Hbc.Data.IRelationAccessor ToDownlinkProviderInverse(this torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.DownlinkProviderAssociation dummy, TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderInverse");
        }
	}
}
