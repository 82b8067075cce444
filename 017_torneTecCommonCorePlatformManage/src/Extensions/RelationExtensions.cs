namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  using TorneTec.Hbc.Data;
  using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
  using System.CodeDom.Compiler;

  /// <summary>
  /// Contains static methods that extend the existing methods with new behavior,
  /// where the new methods have the same name as existing methods, but the declaration type
  /// of the first parameter specifies the existing method that is extended: <c>IRoleInterface.GetRolePropertyValue</c> 
  /// and <c>IRoleInterface.SetRolePropertyValue</c>. <para />
  /// NOTE: For C# compilers, the use of this class requires a reference to the System.Core assembly. <para />
  /// Mono: The System.Core assembly can be found on the following path: "/mono/lib/mono/2.0/System.Core.dll".
  /// <para />
  /// <br />
  /// 
  /// WARNING: This file is generated. Changes to this file can lead to unexpected behavior
  /// and will be lost if the code is regenerated.
  /// </summary>
  /// 
  [GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
  public static class RelationExtensions 
  {
    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToRack</c>.
    /// </summary>
    public static IRelationAccessor ToRack(this Relation dummy, Access access)
    {
      return Relation.ToRack(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUnit</c>.
    /// </summary>
    public static IRelationAccessor ToUnit(this Relation dummy, Access access)
    {
      return Relation.ToUnit(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUplink</c>.
    /// </summary>
    public static IRelationAccessor ToUplink(this Relation dummy, Access access)
    {
      return Relation.ToUplink(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnit</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnit(this Relation dummy, Access access)
    {
      return Relation.ToProcessingUnit(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access)
    {
      return Relation.ToDownlinkProvider(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return Relation.ToDownlinkProvider(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return Relation.ToDownlinkProvider(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access)
    {
      return Relation.ToDownlinkProviderInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return Relation.ToDownlinkProviderInverse(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return Relation.ToDownlinkProviderInverse(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderPorts</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderPorts(this Relation dummy, Access access)
    {
      return Relation.ToDownlinkProviderPorts(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderPortsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderPortsInverse(this Relation dummy, Access access)
    {
      return Relation.ToDownlinkProviderPortsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModule</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModule(this Relation dummy, Access access)
    {
      return Relation.ToBoardIOModule(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModule</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModule(this Relation dummy, Access access, int slot)
    {
      return Relation.ToBoardIOModule(access, slot);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModuleInverse</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModuleInverse(this Relation dummy, Access access)
    {
      return Relation.ToBoardIOModuleInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModuleInverse</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModuleInverse(this Relation dummy, Access access, int slot)
    {
      return Relation.ToBoardIOModuleInverse(access, slot);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSubsidiary</c>.
    /// </summary>
    public static IRelationAccessor ToSubsidiary(this Relation dummy, Access access)
    {
      return Relation.ToSubsidiary(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSubsidiaryInverse</c>.
    /// </summary>
    public static IRelationAccessor ToSubsidiaryInverse(this Relation dummy, Access access)
    {
      return Relation.ToSubsidiaryInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedBoards</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedBoards(this Relation dummy, Access access)
    {
      return Relation.ToAttachedBoards(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedBoardsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedBoardsInverse(this Relation dummy, Access access)
    {
      return Relation.ToAttachedBoardsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedSlots</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedSlots(this Relation dummy, Access access)
    {
      return Relation.ToAttachedSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedSlotsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedSlotsInverse(this Relation dummy, Access access)
    {
      return Relation.ToAttachedSlotsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedSlots</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedSlots(this Relation dummy, Access access)
    {
      return Relation.ToProvidedSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedSlotsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedSlotsInverse(this Relation dummy, Access access)
    {
      return Relation.ToProvidedSlotsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedHardwarePorts</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedHardwarePorts(this Relation dummy, Access access)
    {
      return Relation.ToProvidedHardwarePorts(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedHardwarePortsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedHardwarePortsInverse(this Relation dummy, Access access)
    {
      return Relation.ToProvidedHardwarePortsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedCard</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedCard(this Relation dummy, Access access)
    {
      return Relation.ToInsertedCard(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedCardInverse</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedCardInverse(this Relation dummy, Access access)
    {
      return Relation.ToInsertedCardInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSlots</c>.
    /// </summary>
    public static IRelationAccessor ToSlots(this Relation dummy, Access access)
    {
      return Relation.ToSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedConnectors(this Relation dummy, Access access)
    {
      return Relation.ToReferencedConnectors(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedConnectorsInverse(this Relation dummy, Access access)
    {
      return Relation.ToReferencedConnectorsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedDevice</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedDevice(this Relation dummy, Access access)
    {
      return Relation.ToInsertedDevice(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedDeviceInverse</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedDeviceInverse(this Relation dummy, Access access)
    {
      return Relation.ToInsertedDeviceInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToConnectors(this Relation dummy, Access access)
    {
      return Relation.ToConnectors(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToConnectors(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToConnectors(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectorsInverse(this Relation dummy, Access access)
    {
      return Relation.ToConnectorsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectorsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToConnectorsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToContainedPins</c>.
    /// </summary>
    public static IRelationAccessor ToContainedPins(this Relation dummy, Access access)
    {
      return Relation.ToContainedPins(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToContainedPinsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToContainedPinsInverse(this Relation dummy, Access access)
    {
      return Relation.ToContainedPinsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedBoard</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedBoard(this Relation dummy, Access access)
    {
      return Relation.ToConnectedBoard(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::UnconnectedElements</c>.
    /// </summary>
    public static IRelationAccessor UnconnectedElements(this Relation dummy, Access access)
    {
      return Relation.UnconnectedElements(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::HardwareSystems</c>.
    /// </summary>
    public static IRelationAccessor HardwareSystems(this Relation dummy, Access access)
    {
      return Relation.HardwareSystems(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::HardwareSystems2</c>.
    /// </summary>
    public static IRelationAccessor HardwareSystems2(this Relation dummy, Access access)
    {
      return Relation.HardwareSystems2(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ResolvedHardwareSystems</c>.
    /// </summary>
    public static IRelationAccessor ResolvedHardwareSystems(this Relation dummy, Access access)
    {
      return Relation.ResolvedHardwareSystems(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ProcessingUnits(this Relation dummy, Access access)
    {
      return Relation.ProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::Units</c>.
    /// </summary>
    public static IRelationAccessor Units(this Relation dummy, Access access)
    {
      return Relation.Units(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::IOBoards</c>.
    /// </summary>
    public static IRelationAccessor IOBoards(this Relation dummy, Access access)
    {
      return Relation.IOBoards(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::IOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor IOChannelSets(this Relation dummy, Access access)
    {
      return Relation.IOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodes</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodes(this Relation dummy, Access access)
    {
      return Relation.ToConnectedNodes(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodesInverse(this Relation dummy, Access access)
    {
      return Relation.ToConnectedNodesInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodes2</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodes2(this Relation dummy, Access access)
    {
      return Relation.ToConnectedNodes2(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToEthernetAdapter</c>.
    /// </summary>
    public static IRelationAccessor ToEthernetAdapter(this Relation dummy, Access access)
    {
      return Relation.ToEthernetAdapter(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToEthernetSwitch</c>.
    /// </summary>
    public static IRelationAccessor ToEthernetSwitch(this Relation dummy, Access access)
    {
      return Relation.ToEthernetSwitch(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSets(this Relation dummy, Access access)
    {
      return Relation.ToIOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSets(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToIOChannelSets(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetsInverse(this Relation dummy, Access access)
    {
      return Relation.ToIOChannelSetsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToIOChannelSetsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedIOChannelSets(this Relation dummy, Access access)
    {
      return Relation.ToProvidedIOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetProviders</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetProviders(this Relation dummy, Access access)
    {
      return Relation.ToIOChannelSetProviders(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannelSet</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannelSet(this Relation dummy, Access access)
    {
      return Relation.ToReferencedIOChannelSet(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannelSetInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannelSetInverse(this Relation dummy, Access access)
    {
      return Relation.ToReferencedIOChannelSetInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannels(this Relation dummy, Access access)
    {
      return Relation.ToReferencedIOChannels(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannels(this Relation dummy, Access access)
    {
      return Relation.ToIOChannels(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannels(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToIOChannels(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelsInverse(this Relation dummy, Access access)
    {
      return Relation.ToIOChannelsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return Relation.ToIOChannelsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedPotentials(this Relation dummy, Access access)
    {
      return Relation.ToAttachedPotentials(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedPotentialsInverse(this Relation dummy, Access access)
    {
      return Relation.ToAttachedPotentialsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentials(this Relation dummy, Access access)
    {
      return Relation.ToReferencedPotentials(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentials(this Relation dummy, Access access, int potentialRole)
    {
      return Relation.ToReferencedPotentials(access, potentialRole);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentialsInverse(this Relation dummy, Access access)
    {
      return Relation.ToReferencedPotentialsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentialsInverse(this Relation dummy, Access access, int potentialRole)
    {
      return Relation.ToReferencedPotentialsInverse(access, potentialRole);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPins</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPins(this Relation dummy, Access access)
    {
      return Relation.ToReferencedPins(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPinsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPinsInverse(this Relation dummy, Access access)
    {
      return Relation.ToReferencedPinsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access)
    {
      return Relation.ToHardwareFunctionalities(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return Relation.ToHardwareFunctionalities(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return Relation.ToHardwareFunctionalities(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access)
    {
      return Relation.ToHardwareFunctionalitiesInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return Relation.ToHardwareFunctionalitiesInverse(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return Relation.ToHardwareFunctionalitiesInverse(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToTransceiver</c>.
    /// </summary>
    public static IRelationAccessor ToTransceiver(this Relation dummy, Access access)
    {
      return Relation.ToTransceiver(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToTransceiver</c>.
    /// </summary>
    public static IRelationAccessor ToTransceiver(this Relation dummy, Access access, string name)
    {
      return Relation.ToTransceiver(access, name);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElements</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElements(this Relation dummy, Access access)
    {
      return Relation.ToUpdateElements(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElements</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElements(this Relation dummy, Access access, string UpdateElementType)
    {
      return Relation.ToUpdateElements(access, UpdateElementType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElementsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElementsInverse(this Relation dummy, Access access)
    {
      return Relation.ToUpdateElementsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElementsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElementsInverse(this Relation dummy, Access access, string UpdateElementType)
    {
      return Relation.ToUpdateElementsInverse(access, UpdateElementType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::Platforms</c>.
    /// </summary>
    public static IRelationAccessor Platforms(this Relation dummy, Access access)
    {
      return Relation.Platforms(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareTopology</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareTopology(this Relation dummy, Access access)
    {
      return Relation.ToHardwareTopology(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareTopologyInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareTopologyInverse(this Relation dummy, Access access)
    {
      return Relation.ToHardwareTopologyInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnits(this Relation dummy, Access access)
    {
      return Relation.ToProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnits(this Relation dummy, Access access, bool Unprovided)
    {
      return Relation.ToProcessingUnits(access, Unprovided);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnitsInverse(this Relation dummy, Access access)
    {
      return Relation.ToProcessingUnitsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnitsInverse(this Relation dummy, Access access, bool Unprovided)
    {
      return Relation.ToProcessingUnitsInverse(access, Unprovided);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedProcessingUnits(this Relation dummy, Access access)
    {
      return Relation.ToConnectedProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedProcessingUnitsInverse(this Relation dummy, Access access)
    {
      return Relation.ToConnectedProcessingUnitsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToRealTimeApplicationPartInstances</c>.
    /// </summary>
    public static IRelationAccessor ToRealTimeApplicationPartInstances(this Relation dummy, Access access)
    {
      return Relation.ToRealTimeApplicationPartInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToRealTimeApplicationInstances</c>.
    /// </summary>
    public static IRelationAccessor ToRealTimeApplicationInstances(this Relation dummy, Access access)
    {
      return Relation.ToRealTimeApplicationInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::RealTimeApplicationInstances</c>.
    /// </summary>
    public static IRelationAccessor RealTimeApplicationInstances(this Relation dummy, Access access)
    {
      return Relation.RealTimeApplicationInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAssociatedRealTimeApplicationParts</c>.
    /// </summary>
    public static IRelationAccessor ToAssociatedRealTimeApplicationParts(this Relation dummy, Access access)
    {
      return Relation.ToAssociatedRealTimeApplicationParts(access);
    }
  }
}
