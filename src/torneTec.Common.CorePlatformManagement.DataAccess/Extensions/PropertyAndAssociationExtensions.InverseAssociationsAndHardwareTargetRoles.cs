namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using global::TorneTec.Hbc.Data;
    using global::torneTec.Common.CorePlatformManagement.DataAccess;

    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary>
        /// Returns the accessor under "ToReferencedPotentialsInverse" for a PotentialAssociation.
        /// The receiver is never read, so a null receiver does not throw here. Its static type
        /// alone selects this overload rather than the one taking ToReferencedPotentialsTargetRole
        /// further down, and both overloads look up the same key.
        /// </summary>
        public static IRelationAccessor ToReferencedPotentialsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.PotentialAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            // The key is a plain string looked up through access.DataAspect, so it must match the
            // relation name known to the data layer exactly. Renaming the method leaves the key
            // unchanged, while editing only the literal changes which relation comes back. access
            // is dereferenced with no check.
            return access.DataAspect.GetRelationAccessor("ToReferencedPotentialsInverse");
        }

        /// <summary>
        /// ConnectorPinAssociation shares the key "ToReferencedPinsInverse" with the overload on
        /// ToReferencedPinsTargetRole, so a receiver in either role reaches one relation accessor.
        /// </summary>
        public static IRelationAccessor ToReferencedPinsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorPinAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPinsInverse");
        }

        /// <summary>
        /// First of three overloads named ToHardwareFunctionalitiesInverse; the others take
        /// ConnectorPinAssociation and ToHardwareFunctionalitiesTargetRole, and all three use the
        /// same key. If a receiver's static type converts to two of these parameter types with
        /// neither more specific, the call is ambiguous and does not compile. A cast to the wanted
        /// role then picks the overload, though the key is the same either way.
        /// </summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareFunctionalityAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalitiesInverse");
        }

        /// <summary>
        /// ConnectorPinAssociation is also the receiver of ToReferencedPinsInverse above. For the
        /// same object, the method name, not the receiver, chooses which of the two relation
        /// accessors is returned.
        /// </summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ConnectorPinAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalitiesInverse");
        }

        /// <summary>
        /// Uses the same key as the overload on ToUpdateElementsTargetRole at the end of the class,
        /// so both receiver types lead to one relation.
        /// </summary>
        public static IRelationAccessor ToUpdateElementsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UpdateElementAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUpdateElementsInverse");
        }

        /// <summary>
        /// The RackAssociation and BoxAssociation overloads both look up
        /// "ToHardwareTopologyInverse", so a receiver of either type gets the same accessor.
        /// Changing one literal without the other would send the two types to different relations.
        /// </summary>
        public static IRelationAccessor ToHardwareTopologyInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RackAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareTopologyInverse");
        }

        public static IRelationAccessor ToHardwareTopologyInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.BoxAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareTopologyInverse");
        }

        /// <summary>
        /// ProcessingUnitAssociation is the receiver of three methods with distinct keys:
        /// ToProcessingUnitsInverse, ToConnectedProcessingUnitsInverse and ToConnectedNodesInverse.
        /// For one such object, the method called is the only thing that chooses among them.
        /// </summary>
        public static IRelationAccessor ToProcessingUnitsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProcessingUnitsInverse");
        }

        public static IRelationAccessor ToConnectedProcessingUnitsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedProcessingUnitsInverse");
        }

        /// <summary>
        /// Same key as the overload on ToConnectedNodesTargetRole further down, so an object typed
        /// in either role obtains one shared accessor.
        /// </summary>
        public static IRelationAccessor ToConnectedNodesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ProcessingUnitAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodesInverse");
        }

        /// <summary>
        /// RTApplicationPartInstanceAssociation serves two relations, this one and
        /// ToAssociatedRealTimeApplicationPartsInverse. The key text differs from the receiver
        /// type's name, so the key cannot be derived from the type name.
        /// </summary>
        public static IRelationAccessor ToRealTimeApplicationPartInstancesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRealTimeApplicationPartInstancesInverse");
        }

        /// <summary>
        /// The receiver type here differs from the part-instance type above by one word, and the
        /// two keys differ the same way. Passing the wrong role type fails at compile time rather
        /// than returning the other accessor.
        /// </summary>
        public static IRelationAccessor ToRealTimeApplicationInstancesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationInstanceAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToRealTimeApplicationInstancesInverse");
        }

        public static IRelationAccessor ToAssociatedRealTimeApplicationPartsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.RTApplicationPartInstanceAssociation dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAssociatedRealTimeApplicationPartsInverse");
        }

        /// <summary>
        /// First of the paired relations, where the forward method extends the InverseTargetRole
        /// type and the Inverse method extends the TargetRole type. Swapping the two receiver types
        /// would hand every caller the opposite direction with no compile error at the call sites,
        /// since each method keeps its name.
        /// </summary>
        public static IRelationAccessor ToDownlinkProvider(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToDownlinkProviderInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProvider");
        }

        public static IRelationAccessor ToDownlinkProviderInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToDownlinkProviderTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderInverse");
        }

        public static IRelationAccessor ToDownlinkProviderPorts(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToDownlinkProviderPortsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderPorts");
        }

        public static IRelationAccessor ToDownlinkProviderPortsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToDownlinkProviderPortsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToDownlinkProviderPortsInverse");
        }

        /// <summary>
        /// A value typed only as ToBoardIOModuleTargetRole can call ToBoardIOModuleInverse but not
        /// ToBoardIOModule, unless its type also converts to ToBoardIOModuleInverseTargetRole.
        /// </summary>
        public static IRelationAccessor ToBoardIOModule(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToBoardIOModuleInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToBoardIOModule");
        }

        public static IRelationAccessor ToBoardIOModuleInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToBoardIOModuleTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToBoardIOModuleInverse");
        }

        /// <summary>
        /// Same pairing for ToSubsidiary: the inverse target role yields the forward key, and the
        /// target role yields the "Inverse" key below.
        /// </summary>
        public static IRelationAccessor ToSubsidiary(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToSubsidiaryInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiary");
        }

        public static IRelationAccessor ToSubsidiaryInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToSubsidiaryTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToSubsidiaryInverse");
        }

        /// <summary>
        /// ToAttachedBoards and ToAttachedSlots below are distinct relations with distinct role
        /// types. The receiver's static type decides which of the two names is even available.
        /// </summary>
        public static IRelationAccessor ToAttachedBoards(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedBoardsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedBoards");
        }

        public static IRelationAccessor ToAttachedBoardsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedBoardsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedBoardsInverse");
        }

        /// <summary>
        /// Forward key "ToAttachedSlots" is reached from ToAttachedSlotsInverseTargetRole; its
        /// inverse is next.
        /// </summary>
        public static IRelationAccessor ToAttachedSlots(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedSlotsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedSlots");
        }

        public static IRelationAccessor ToAttachedSlotsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedSlotsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedSlotsInverse");
        }

        /// <summary>
        /// ToProvidedSlots differs from ToAttachedSlots above by its key and role types. An object
        /// may hold both roles and reach both relations.
        /// </summary>
        public static IRelationAccessor ToProvidedSlots(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToProvidedSlotsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedSlots");
        }

        public static IRelationAccessor ToProvidedSlotsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToProvidedSlotsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedSlotsInverse");
        }

        /// <summary>
        /// ToProvidedHardwarePorts follows the same forward and inverse pairing, keyed by the
        /// method names.
        /// </summary>
        public static IRelationAccessor ToProvidedHardwarePorts(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToProvidedHardwarePortsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedHardwarePorts");
        }

        public static IRelationAccessor ToProvidedHardwarePortsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToProvidedHardwarePortsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedHardwarePortsInverse");
        }

        /// <summary>
        /// ToInsertedCard and ToInsertedDevice further down use separate keys and role types, so an
        /// object typed only for one cannot reach the other's accessor.
        /// </summary>
        public static IRelationAccessor ToInsertedCard(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToInsertedCardInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedCard");
        }

        public static IRelationAccessor ToInsertedCardInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToInsertedCardTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedCardInverse");
        }

        /// <summary>
        /// Pair for ToReferencedConnectors. It is a different key from ToConnectors below, even
        /// though both names refer to connectors.
        /// </summary>
        public static IRelationAccessor ToReferencedConnectors(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedConnectorsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedConnectors");
        }

        public static IRelationAccessor ToReferencedConnectorsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedConnectorsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedConnectorsInverse");
        }

        /// <summary>
        /// Forward key "ToInsertedDevice" from ToInsertedDeviceInverseTargetRole; the Inverse
        /// method follows.
        /// </summary>
        public static IRelationAccessor ToInsertedDevice(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToInsertedDeviceInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedDevice");
        }

        public static IRelationAccessor ToInsertedDeviceInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToInsertedDeviceTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToInsertedDeviceInverse");
        }

        /// <summary>
        /// ToConnectors pair; its role types are distinct from those of ToReferencedConnectors.
        /// </summary>
        public static IRelationAccessor ToConnectors(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToConnectorsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectors");
        }

        public static IRelationAccessor ToConnectorsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToConnectorsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectorsInverse");
        }

        /// <summary>
        /// Pair for ToContainedPins. It is unrelated by key to ToReferencedPins, which also names
        /// pins.
        /// </summary>
        public static IRelationAccessor ToContainedPins(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToContainedPinsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToContainedPins");
        }

        public static IRelationAccessor ToContainedPinsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToContainedPinsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToContainedPinsInverse");
        }

        /// <summary>
        /// Forward ToConnectedNodes is reached from ToConnectedNodesInverseTargetRole. Its inverse
        /// key has a second overload on ProcessingUnitAssociation near the top.
        /// </summary>
        public static IRelationAccessor ToConnectedNodes(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToConnectedNodesInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodes");
        }

        public static IRelationAccessor ToConnectedNodesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToConnectedNodesTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToConnectedNodesInverse");
        }

        /// <summary>
        /// ToEthernetAdapter and ToEthernetSwitch below are separate relations with their own role
        /// pairs.
        /// </summary>
        public static IRelationAccessor ToEthernetAdapter(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToEthernetAdapterInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetAdapter");
        }

        public static IRelationAccessor ToEthernetAdapterInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToEthernetAdapterTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetAdapterInverse");
        }

        /// <summary>
        /// Forward key "ToEthernetSwitch" from ToEthernetSwitchInverseTargetRole; the inverse is on
        /// ToEthernetSwitchTargetRole.
        /// </summary>
        public static IRelationAccessor ToEthernetSwitch(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToEthernetSwitchInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetSwitch");
        }

        public static IRelationAccessor ToEthernetSwitchInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToEthernetSwitchTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToEthernetSwitchInverse");
        }

        /// <summary>
        /// ToIOChannelSets (plural) is a different key from ToReferencedIOChannelSet (singular) and
        /// ToProvidedIOChannelSets below. The literals must be kept distinct exactly as written.
        /// </summary>
        public static IRelationAccessor ToIOChannelSets(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToIOChannelSetsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSets");
        }

        public static IRelationAccessor ToIOChannelSetsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToIOChannelSetsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSetsInverse");
        }

        /// <summary>
        /// This pair breaks the X and XInverse naming. ToProvidedIOChannelSets is reached from
        /// ToIOChannelSetProvidersTargetRole, and ToIOChannelSetProviders from
        /// ToProvidedIOChannelSetsTargetRole, so each method's receiver is the target role of the
        /// other method's relation. Neither key ends in "Inverse", so looking for an Inverse name
        /// will not find this relation's opposite.
        /// </summary>
        public static IRelationAccessor ToProvidedIOChannelSets(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToIOChannelSetProvidersTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToProvidedIOChannelSets");
        }

        /// <summary>
        /// Counterpart of ToProvidedIOChannelSets. As elsewhere, the key equals the method name,
        /// not the receiver type's name.
        /// </summary>
        public static IRelationAccessor ToIOChannelSetProviders(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToProvidedIOChannelSetsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelSetProviders");
        }

        /// <summary>
        /// Singular relation, keyed "ToReferencedIOChannelSet", with its own inverse below.
        /// Confusing it with the plural ToIOChannelSets would return a different accessor.
        /// </summary>
        public static IRelationAccessor ToReferencedIOChannelSet(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedIOChannelSetInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedIOChannelSet");
        }

        public static IRelationAccessor ToReferencedIOChannelSetInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedIOChannelSetTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedIOChannelSetInverse");
        }

        /// <summary>
        /// ToIOChannels is keyed separately from the channel-set relations above.
        /// </summary>
        public static IRelationAccessor ToIOChannels(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToIOChannelsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannels");
        }

        public static IRelationAccessor ToIOChannelsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToIOChannelsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToIOChannelsInverse");
        }

        /// <summary>
        /// ToAttachedPotentials and ToReferencedPotentials below are distinct keys over different
        /// role types.
        /// </summary>
        public static IRelationAccessor ToAttachedPotentials(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedPotentialsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentials");
        }

        public static IRelationAccessor ToAttachedPotentialsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToAttachedPotentialsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToAttachedPotentialsInverse");
        }

        /// <summary>
        /// Forward key "ToReferencedPotentials"; its inverse key is also reached from
        /// PotentialAssociation at the top of the class.
        /// </summary>
        public static IRelationAccessor ToReferencedPotentials(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedPotentialsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPotentials");
        }

        /// <summary>
        /// Second overload of ToReferencedPotentialsInverse. It must keep the same literal as the
        /// PotentialAssociation version, or the two receiver types would resolve to different
        /// relations.
        /// </summary>
        public static IRelationAccessor ToReferencedPotentialsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedPotentialsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPotentialsInverse");
        }

        /// <summary>
        /// Forward key "ToReferencedPins" from ToReferencedPinsInverseTargetRole.
        /// </summary>
        public static IRelationAccessor ToReferencedPins(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedPinsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPins");
        }

        /// <summary>
        /// Second overload of ToReferencedPinsInverse, sharing its key with the
        /// ConnectorPinAssociation version near the top.
        /// </summary>
        public static IRelationAccessor ToReferencedPinsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToReferencedPinsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToReferencedPinsInverse");
        }

        /// <summary>
        /// Forward key "ToHardwareFunctionalities"; its inverse has three overloads in this class.
        /// </summary>
        public static IRelationAccessor ToHardwareFunctionalities(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToHardwareFunctionalitiesInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalities");
        }

        /// <summary>
        /// Third overload of ToHardwareFunctionalitiesInverse. Same key as the
        /// HardwareFunctionalityAssociation and ConnectorPinAssociation versions.
        /// </summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToHardwareFunctionalitiesTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToHardwareFunctionalitiesInverse");
        }

        /// <summary>
        /// Forward key "ToUpdateElements", reached from ToUpdateElementsInverseTargetRole.
        /// </summary>
        public static IRelationAccessor ToUpdateElements(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToUpdateElementsInverseTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUpdateElements");
        }

        /// <summary>
        /// Second overload of ToUpdateElementsInverse, alongside the UpdateElementAssociation
        /// version. Both literals must stay identical for the two receiver types to reach the same
        /// relation.
        /// </summary>
        public static IRelationAccessor ToUpdateElementsInverse(this global::torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.ToUpdateElementsTargetRole dummy, global::TorneTec.Hbc.Data.Access access)
        {
            return access.DataAspect.GetRelationAccessor("ToUpdateElementsInverse");
        }
    }
}
