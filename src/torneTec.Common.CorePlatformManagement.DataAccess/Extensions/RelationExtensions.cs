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
      return DataAccess.Relation.ToRack(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUnit</c>.
    /// </summary>
    public static IRelationAccessor ToUnit(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToUnit(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUplink</c>.
    /// </summary>
    public static IRelationAccessor ToUplink(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToUplink(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnit</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnit(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProcessingUnit(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToDownlinkProvider(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return DataAccess.Relation.ToDownlinkProvider(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProvider</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProvider(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return DataAccess.Relation.ToDownlinkProvider(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToDownlinkProviderInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return DataAccess.Relation.ToDownlinkProviderInverse(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderInverse(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return DataAccess.Relation.ToDownlinkProviderInverse(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderPorts</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderPorts(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToDownlinkProviderPorts(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToDownlinkProviderPortsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToDownlinkProviderPortsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToDownlinkProviderPortsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModule</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModule(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToBoardIOModule(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModule</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModule(this Relation dummy, Access access, int slot)
    {
      return DataAccess.Relation.ToBoardIOModule(access, slot);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModuleInverse</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModuleInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToBoardIOModuleInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToBoardIOModuleInverse</c>.
    /// </summary>
    public static IRelationAccessor ToBoardIOModuleInverse(this Relation dummy, Access access, int slot)
    {
      return DataAccess.Relation.ToBoardIOModuleInverse(access, slot);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSubsidiary</c>.
    /// </summary>
    public static IRelationAccessor ToSubsidiary(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToSubsidiary(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSubsidiaryInverse</c>.
    /// </summary>
    public static IRelationAccessor ToSubsidiaryInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToSubsidiaryInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedBoards</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedBoards(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedBoards(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedBoardsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedBoardsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedBoardsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedSlots</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedSlots(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedSlotsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedSlotsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedSlotsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedSlots</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedSlots(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProvidedSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedSlotsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedSlotsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProvidedSlotsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedHardwarePorts</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedHardwarePorts(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProvidedHardwarePorts(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedHardwarePortsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedHardwarePortsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProvidedHardwarePortsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedCard</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedCard(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToInsertedCard(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedCardInverse</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedCardInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToInsertedCardInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToSlots</c>.
    /// </summary>
    public static IRelationAccessor ToSlots(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToSlots(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedConnectors(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedConnectors(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedConnectorsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedConnectorsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedDevice</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedDevice(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToInsertedDevice(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToInsertedDeviceInverse</c>.
    /// </summary>
    public static IRelationAccessor ToInsertedDeviceInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToInsertedDeviceInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToConnectors(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectors(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectors</c>.
    /// </summary>
    public static IRelationAccessor ToConnectors(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToConnectors(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectorsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectorsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectorsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectorsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToConnectorsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToContainedPins</c>.
    /// </summary>
    public static IRelationAccessor ToContainedPins(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToContainedPins(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToContainedPinsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToContainedPinsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToContainedPinsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedBoard</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedBoard(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedBoard(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::UnconnectedElements</c>.
    /// </summary>
    public static IRelationAccessor UnconnectedElements(this Relation dummy, Access access)
    {
      return DataAccess.Relation.UnconnectedElements(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::HardwareSystems</c>.
    /// </summary>
    public static IRelationAccessor HardwareSystems(this Relation dummy, Access access)
    {
      return DataAccess.Relation.HardwareSystems(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::HardwareSystems2</c>.
    /// </summary>
    public static IRelationAccessor HardwareSystems2(this Relation dummy, Access access)
    {
      return DataAccess.Relation.HardwareSystems2(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ResolvedHardwareSystems</c>.
    /// </summary>
    public static IRelationAccessor ResolvedHardwareSystems(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ResolvedHardwareSystems(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ProcessingUnits(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::Units</c>.
    /// </summary>
    public static IRelationAccessor Units(this Relation dummy, Access access)
    {
      return DataAccess.Relation.Units(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::IOBoards</c>.
    /// </summary>
    public static IRelationAccessor IOBoards(this Relation dummy, Access access)
    {
      return DataAccess.Relation.IOBoards(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::IOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor IOChannelSets(this Relation dummy, Access access)
    {
      return DataAccess.Relation.IOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodes</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodes(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedNodes(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodesInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedNodesInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedNodes2</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedNodes2(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedNodes2(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToEthernetAdapter</c>.
    /// </summary>
    public static IRelationAccessor ToEthernetAdapter(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToEthernetAdapter(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToEthernetSwitch</c>.
    /// </summary>
    public static IRelationAccessor ToEthernetSwitch(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToEthernetSwitch(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSets(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToIOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSets(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToIOChannelSets(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToIOChannelSetsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToIOChannelSetsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProvidedIOChannelSets</c>.
    /// </summary>
    public static IRelationAccessor ToProvidedIOChannelSets(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProvidedIOChannelSets(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelSetProviders</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelSetProviders(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToIOChannelSetProviders(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannelSet</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannelSet(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedIOChannelSet(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannelSetInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannelSetInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedIOChannelSetInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedIOChannels(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedIOChannels(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannels(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToIOChannels(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannels</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannels(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToIOChannels(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToIOChannelsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToIOChannelsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToIOChannelsInverse(this Relation dummy, Access access, bool showObsolete)
    {
      return DataAccess.Relation.ToIOChannelsInverse(access, showObsolete);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedPotentials(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedPotentials(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAttachedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToAttachedPotentialsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAttachedPotentialsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentials(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedPotentials(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentials</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentials(this Relation dummy, Access access, int potentialRole)
    {
      return DataAccess.Relation.ToReferencedPotentials(access, potentialRole);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentialsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedPotentialsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPotentialsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPotentialsInverse(this Relation dummy, Access access, int potentialRole)
    {
      return DataAccess.Relation.ToReferencedPotentialsInverse(access, potentialRole);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPins</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPins(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedPins(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToReferencedPinsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToReferencedPinsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToReferencedPinsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToHardwareFunctionalities(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return DataAccess.Relation.ToHardwareFunctionalities(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalities</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalities(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return DataAccess.Relation.ToHardwareFunctionalities(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToHardwareFunctionalitiesInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access, int hardwareFunctionalityType)
    {
      return DataAccess.Relation.ToHardwareFunctionalitiesInverse(access, hardwareFunctionalityType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareFunctionalitiesInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareFunctionalitiesInverse(this Relation dummy, Access access, int hardwareFunctionalityType, int electricalInterfaceType)
    {
      return DataAccess.Relation.ToHardwareFunctionalitiesInverse(access, hardwareFunctionalityType, electricalInterfaceType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToTransceiver</c>.
    /// </summary>
    public static IRelationAccessor ToTransceiver(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToTransceiver(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToTransceiver</c>.
    /// </summary>
    public static IRelationAccessor ToTransceiver(this Relation dummy, Access access, string name)
    {
      return DataAccess.Relation.ToTransceiver(access, name);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElements</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElements(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToUpdateElements(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElements</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElements(this Relation dummy, Access access, string UpdateElementType)
    {
      return DataAccess.Relation.ToUpdateElements(access, UpdateElementType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElementsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElementsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToUpdateElementsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToUpdateElementsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToUpdateElementsInverse(this Relation dummy, Access access, string UpdateElementType)
    {
      return DataAccess.Relation.ToUpdateElementsInverse(access, UpdateElementType);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::Platforms</c>.
    /// </summary>
    public static IRelationAccessor Platforms(this Relation dummy, Access access)
    {
      return DataAccess.Relation.Platforms(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareTopology</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareTopology(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToHardwareTopology(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToHardwareTopologyInverse</c>.
    /// </summary>
    public static IRelationAccessor ToHardwareTopologyInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToHardwareTopologyInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnits(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnits(this Relation dummy, Access access, bool Unprovided)
    {
      return DataAccess.Relation.ToProcessingUnits(access, Unprovided);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnitsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToProcessingUnitsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToProcessingUnitsInverse(this Relation dummy, Access access, bool Unprovided)
    {
      return DataAccess.Relation.ToProcessingUnitsInverse(access, Unprovided);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedProcessingUnits</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedProcessingUnits(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedProcessingUnits(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToConnectedProcessingUnitsInverse</c>.
    /// </summary>
    public static IRelationAccessor ToConnectedProcessingUnitsInverse(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToConnectedProcessingUnitsInverse(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToRealTimeApplicationPartInstances</c>.
    /// </summary>
    public static IRelationAccessor ToRealTimeApplicationPartInstances(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToRealTimeApplicationPartInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToRealTimeApplicationInstances</c>.
    /// </summary>
    public static IRelationAccessor ToRealTimeApplicationInstances(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToRealTimeApplicationInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::RealTimeApplicationInstances</c>.
    /// </summary>
    public static IRelationAccessor RealTimeApplicationInstances(this Relation dummy, Access access)
    {
      return DataAccess.Relation.RealTimeApplicationInstances(access);
    }

    /// <summary>
    /// Extension of role association
    /// <c>Relation::ToAssociatedRealTimeApplicationParts</c>.
    /// </summary>
    public static IRelationAccessor ToAssociatedRealTimeApplicationParts(this Relation dummy, Access access)
    {
      return DataAccess.Relation.ToAssociatedRealTimeApplicationParts(access);
    }
  }
}
