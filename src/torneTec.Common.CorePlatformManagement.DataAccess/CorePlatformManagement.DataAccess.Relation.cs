namespace torneTec.Common.CorePlatformManagement.DataAccess {
    using TorneTec.Hbc.Data;
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    ///Provides information to retrieve the associations with other elements in a ProcessingUnit instance.
    ///
    ///In a big data context relations are a feasible way to ask for overview information. To obtain detailed
    ///information for a collection of elements the bulk DataGet API should be used.
    ///</summary>
    [GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
    public static class Relation {
        
        /// <summary>
        ///Gets a relation accessor for the "To Rack" relation.
        ///</summary>
        public static IRelationAccessor ToRack(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToRack");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Unit" relation.
        ///</summary>
        public static IRelationAccessor ToUnit(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUnit");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Uplink" relation.
        ///</summary>
        public static IRelationAccessor ToUplink(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUplink");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Processing Unit" relation.
        ///</summary>
        public static IRelationAccessor ToProcessingUnit(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProcessingUnit");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider" relation.
        ///</summary>
        public static IRelationAccessor ToDownlinkProvider(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProvider");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToDownlinkProviderInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProviderInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider" relation, allowing a filtering on the hardwareFunctionalityType.
        ///</summary>
        public static IRelationAccessor ToDownlinkProvider(Access access, int hardwareFunctionalityType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProvider", hardwareFunctionalityType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider Inverse" relation, allowing a filtering on the hardwareFunctionalityType.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToDownlinkProviderInverse(Access access, int hardwareFunctionalityType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProviderInverse", hardwareFunctionalityType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider" relation, allowing a filtering on the hardwareFunctionalityType
        ///and electricalInterfaceType.
        ///</summary>
        public static IRelationAccessor ToDownlinkProvider(Access access, int hardwareFunctionalityType, int electricalInterfaceType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProvider", hardwareFunctionalityType, electricalInterfaceType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider Inverse" relation, allowing a filtering on the hardwareFunctionalityType
        ///and electricalInterfaceType.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToDownlinkProviderInverse(Access access, int hardwareFunctionalityType, int electricalInterfaceType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProviderInverse", hardwareFunctionalityType, electricalInterfaceType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider Ports" relation.
        ///</summary>
        public static IRelationAccessor ToDownlinkProviderPorts(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProviderPorts");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Downlink Provider Ports Inverse" relation.This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToDownlinkProviderPortsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToDownlinkProviderPortsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Board IO Module" relation.
        ///</summary>
        public static IRelationAccessor ToBoardIOModule(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToBoardIOModule");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Board IO Module Inverse" relation.This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToBoardIOModuleInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToBoardIOModuleInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Board IO Module" relation, allowing a filtering on the slot.
        ///</summary>
        public static IRelationAccessor ToBoardIOModule(Access access, int slot) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToBoardIOModule", slot);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Board IO Module Inverse" relation, allowing a filtering on the slot.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToBoardIOModuleInverse(Access access, int slot) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToBoardIOModuleInverse", slot);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Subsidiary" relation.
        ///</summary>
        public static IRelationAccessor ToSubsidiary(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToSubsidiary");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Subsidiary Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToSubsidiaryInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToSubsidiaryInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Boards" relation.
        ///</summary>
        public static IRelationAccessor ToAttachedBoards(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedBoards");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Boards Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToAttachedBoardsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedBoardsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Slots" relation.
        ///</summary>
        public static IRelationAccessor ToAttachedSlots(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedSlots");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Slots Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToAttachedSlotsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedSlotsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Provided Slots" relation.
        ///</summary>
        public static IRelationAccessor ToProvidedSlots(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProvidedSlots");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Provided Slots Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToProvidedSlotsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProvidedSlotsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Provided Hardware Ports" relation.
        ///</summary>
        public static IRelationAccessor ToProvidedHardwarePorts(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProvidedHardwarePorts");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Provided Hardware Ports Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToProvidedHardwarePortsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProvidedHardwarePortsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Inserted Card" relation.
        ///</summary>
        public static IRelationAccessor ToInsertedCard(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToInsertedCard");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Inserted Card Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToInsertedCardInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToInsertedCardInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Slots" relation.
        ///</summary>
        public static IRelationAccessor ToSlots(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToSlots");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Connectors" relation.
        ///</summary>
        public static IRelationAccessor ToReferencedConnectors(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedConnectors");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Connectors Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToReferencedConnectorsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedConnectorsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Inserted Device" relation.
        ///</summary>
        public static IRelationAccessor ToInsertedDevice(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToInsertedDevice");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Inserted Device Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToInsertedDeviceInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToInsertedDeviceInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connectors" relation.
        ///</summary>
        public static IRelationAccessor ToConnectors(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectors");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connectors Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToConnectorsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectorsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connectors" relation, allowing a filtering on the showObsolete.
        ///</summary>
        public static IRelationAccessor ToConnectors(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectors", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connectors Inverse" relation, allowing a filtering on the showObsolete.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToConnectorsInverse(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectorsInverse", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Contained Pins" relation.
        ///</summary>
        public static IRelationAccessor ToContainedPins(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToContainedPins");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Contained Pins Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToContainedPinsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToContainedPinsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Board" relation.
        ///</summary>
        public static IRelationAccessor ToConnectedBoard(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedBoard");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "UnconnectedElements" relation.
        ///</summary>
        public static IRelationAccessor UnconnectedElements(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("UnconnectedElements");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "HardwareSystems" relation.
        ///</summary>
        public static IRelationAccessor HardwareSystems(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("HardwareSystems");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "HardwareSystems2" relation.
        ///</summary>
        public static IRelationAccessor HardwareSystems2(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("HardwareSystems2");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "ResolvedHardwareSystems" relation.
        ///</summary>
        public static IRelationAccessor ResolvedHardwareSystems(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ResolvedHardwareSystems");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "ProcessingUnits" relation.
        ///</summary>
        public static IRelationAccessor ProcessingUnits(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ProcessingUnits");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "Units" relation.
        ///</summary>
        public static IRelationAccessor Units(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("Units");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "IOBoards" relation.
        ///</summary>
        public static IRelationAccessor IOBoards(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("IOBoards");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "IOChannelSets" relation.
        ///</summary>
        public static IRelationAccessor IOChannelSets(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("IOChannelSets");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Nodes" relation.
        ///</summary>
        public static IRelationAccessor ToConnectedNodes(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedNodes");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Nodes Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToConnectedNodesInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedNodesInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Nodes2" relation.
        ///</summary>
        public static IRelationAccessor ToConnectedNodes2(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedNodes2");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Ethernet Adapter" relation.
        ///</summary>
        public static IRelationAccessor ToEthernetAdapter(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToEthernetAdapter");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Ethernet Adapter Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToEthernetAdapterInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToEthernetAdapterInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Ethernet Switch" relation.
        ///</summary>
        public static IRelationAccessor ToEthernetSwitch(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToEthernetSwitch");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Ethernet Switch Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToEthernetSwitchInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToEthernetSwitchInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channel Sets" relation.
        ///</summary>
        public static IRelationAccessor ToIOChannelSets(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelSets");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channel Sets Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToIOChannelSetsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelSetsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channel Sets" relation, allowing a filtering on the showObsolete.
        ///</summary>
        public static IRelationAccessor ToIOChannelSets(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelSets", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channel Sets Inverse" relation, allowing a filtering on the showObsolete.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToIOChannelSetsInverse(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelSetsInverse", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Provided IO Channel Sets" relation.
        ///</summary>
        public static IRelationAccessor ToProvidedIOChannelSets(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProvidedIOChannelSets");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channel Set Providers" relation.
        ///</summary>
        public static IRelationAccessor ToIOChannelSetProviders(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelSetProviders");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced IO Channel Set" relation.
        ///</summary>
        public static IRelationAccessor ToReferencedIOChannelSet(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedIOChannelSet");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced IO Channel Set Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToReferencedIOChannelSetInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedIOChannelSetInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced IO Channels" relation.
        ///</summary>
        public static IRelationAccessor ToReferencedIOChannels(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedIOChannels");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channels" relation.
        ///</summary>
        public static IRelationAccessor ToIOChannels(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannels");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channels Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToIOChannelsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channels" relation, allowing a filtering on the showObsolete.
        ///</summary>
        public static IRelationAccessor ToIOChannels(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannels", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To IO Channels Inverse" relation, allowing a filtering on the showObsolete.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToIOChannelsInverse(Access access, bool showObsolete) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToIOChannelsInverse", showObsolete);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Potentials" relation.
        ///</summary>
        public static IRelationAccessor ToAttachedPotentials(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedPotentials");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Attached Potentials Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToAttachedPotentialsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAttachedPotentialsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Potentials" relation.
        ///</summary>
        public static IRelationAccessor ToReferencedPotentials(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPotentials");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Potentials Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToReferencedPotentialsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPotentialsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Potentials" relation, allowing a filtering on the potentialRole.
        ///
        ///    Potential role:
        ///        0: No relation exists (Error)
        ///        1: OutgoingAttachedPotential
        ///        2: IncomingAttachedPotential
        ///        3: ReferencedPotential
        ///</summary>
        public static IRelationAccessor ToReferencedPotentials(Access access, int potentialRole) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPotentials", potentialRole);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Potentials Inverse" relation, allowing a filtering on the potentialRole.
        ///
        ///    Potential role:
        ///        0: No relation exists (Error)
        ///        1: OutgoingAttachedPotential
        ///        2: IncomingAttachedPotential
        ///        3: ReferencedPotential
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToReferencedPotentialsInverse(Access access, int potentialRole) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPotentialsInverse", potentialRole);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Pins" relation.
        ///</summary>
        public static IRelationAccessor ToReferencedPins(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPins");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Referenced Pins Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToReferencedPinsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToReferencedPinsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities" relation.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalities(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalities");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities Inverse" relation. This relation has an instance 
        ///internal.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalitiesInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities" relation, allowing a filtering on the hardwareFunctionalityType.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalities(Access access, int hardwareFunctionalityType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalities", hardwareFunctionalityType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities Inverse" relation, allowing a filtering on
        ///the hardwareFunctionalityType.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(Access access, int hardwareFunctionalityType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalitiesInverse", hardwareFunctionalityType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities" relation, allowing a filtering on the hardwareFunctionalityType
        ///and electricalInterfaceType.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalities(Access access, int hardwareFunctionalityType, int electricalInterfaceType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalities", hardwareFunctionalityType, electricalInterfaceType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Functionalities Inverse" relation, allowing a filtering on the
        ///hardwareFunctionalityType and electricalInterfaceType.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToHardwareFunctionalitiesInverse(Access access, int hardwareFunctionalityType, int electricalInterfaceType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareFunctionalitiesInverse", hardwareFunctionalityType, electricalInterfaceType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Transceiver" relation.
        ///</summary>
        public static IRelationAccessor ToTransceiver(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToTransceiver");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Transceiver" relation, allowing a filtering on the name.
        ///</summary>
        public static IRelationAccessor ToTransceiver(Access access, string name) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToTransceiver", name);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Update Elements" relation.
        ///</summary>
        public static IRelationAccessor ToUpdateElements(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUpdateElements");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Update Elements Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToUpdateElementsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUpdateElementsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Update Elements" relation, allowing a filtering on the UpdateElementType.
        ///</summary>
        public static IRelationAccessor ToUpdateElements(Access access, string UpdateElementType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUpdateElements", UpdateElementType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Update Elements Inverse" relation, allowing a filtering on the UpdateElementType.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToUpdateElementsInverse(Access access, string UpdateElementType) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToUpdateElementsInverse", UpdateElementType);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "Platforms" relation.
        ///</summary>
        public static IRelationAccessor Platforms(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("Platforms");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Topology" relation.
        ///</summary>
        public static IRelationAccessor ToHardwareTopology(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareTopology");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Hardware Topology Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToHardwareTopologyInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToHardwareTopologyInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Processing Units" relation.
        ///</summary>
        public static IRelationAccessor ToProcessingUnits(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProcessingUnits");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Processing Units Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToProcessingUnitsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProcessingUnitsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Processing Units" relation, allowing a filtering on the Unprovided.
        ///</summary>
        public static IRelationAccessor ToProcessingUnits(Access access, bool Unprovided) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProcessingUnits", Unprovided);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Processing Units Inverse" relation, allowing a filtering on the Unprovided.
        ///This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToProcessingUnitsInverse(Access access, bool Unprovided) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToProcessingUnitsInverse", Unprovided);
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Processing Units" relation.
        ///</summary>
        public static IRelationAccessor ToConnectedProcessingUnits(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedProcessingUnits");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Connected Processing Units Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToConnectedProcessingUnitsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToConnectedProcessingUnitsInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Real Time Application Part Instances" relation.
        ///</summary>
        public static IRelationAccessor ToRealTimeApplicationPartInstances(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToRealTimeApplicationPartInstances");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Real Time Application Part Instances Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToRealTimeApplicationPartInstancesInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToRealTimeApplicationPartInstancesInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Real Time Application Instances" relation.
        ///</summary>
        public static IRelationAccessor ToRealTimeApplicationInstances(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToRealTimeApplicationInstances");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Real Time Application Instances Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToRealTimeApplicationInstancesInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToRealTimeApplicationInstancesInverse");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "RealTimeApplicationInstances" relation.
        ///</summary>
        public static IRelationAccessor RealTimeApplicationInstances(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("RealTimeApplicationInstances");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Associated Real Time Application Parts" relation.
        ///</summary>
        public static IRelationAccessor ToAssociatedRealTimeApplicationParts(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAssociatedRealTimeApplicationParts");
        }
        
        /// <summary>
        ///Gets a relation accessor for the "To Associated Real Time Application Parts Inverse" relation. This relation has an instance internal.
        ///</summary>
        public static IRelationAccessor ToAssociatedRealTimeApplicationPartsInverse(Access access) {
            return ((IAccessorAccess)(access.DataAspect)).GetRelationAccessor("ToAssociatedRealTimeApplicationPartsInverse");
        }
    }
}
