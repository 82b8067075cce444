using TorneTec.Hbc.Data;
using torneTec.Common.CorePlatformManagement.DataAccess.SpecialGenerator;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
    /// <summary>
    /// Extension methods for the API generated specifically for the CorePlatformManagement.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
    public static class GeneratorExtensions
    {
        #region RealizationTopologyModel

        #region Importer

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_IOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_IOBoard(this Generator dummy,
                           Access access) => DataAccess.Generator.Importer_IOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_Router.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_Router(this Generator dummy,
                          Access access) => DataAccess.Generator.Importer_Router(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_NetworkCard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_NetworkCard(this Generator dummy,
                               Access access) => DataAccess.Generator.Importer_NetworkCard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_RealtimePc.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_RealtimePc(this Generator dummy,
                              Access access) => DataAccess.Generator.Importer_RealtimePc(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_ProcessorBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_ProcessorBoard(this Generator dummy,
                                  Access access) => DataAccess.Generator.Importer_ProcessorBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_Unit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_Unit(this Generator dummy,
                        Access access) => DataAccess.Generator.Importer_Unit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_IOModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_IOModule(this Generator dummy,
                            Access access) => DataAccess.Generator.Importer_IOModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_Potential.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_Potential(this Generator dummy,
                             Access access) => DataAccess.Generator.Importer_Potential(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_IOChannelSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_IOChannelSet(this Generator dummy,
                                Access access) => DataAccess.Generator.Importer_IOChannelSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Importer_IOChannel.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Importer_IOChannel(this Generator dummy,
                             Access access) => DataAccess.Generator.Importer_IOChannel(access);

        #endregion

        #region HardwareTopology

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareTopology.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          HardwareTopology(this Generator dummy,
                           Access access) => DataAccess.Generator.HardwareTopology(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Rack.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Rack(this Generator dummy,
               Access access) => DataAccess.Generator.Rack(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Box.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Box(this Generator dummy,
              Access access) => DataAccess.Generator.Box(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Unit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Unit(this Generator dummy,
               Access access) => DataAccess.Generator.Unit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOUnit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOUnit(this Generator dummy,
                 Access access) => DataAccess.Generator.IOUnit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOUnitSimple.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOUnitSimple(this Generator dummy,
                       Access access) => DataAccess.Generator.IOUnitSimple(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOUnitVariant.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOUnitVariant(this Generator dummy,
                        Access access) => DataAccess.Generator.IOUnitVariant(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Slot.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Slot(this Generator dummy,
               Access access) => DataAccess.Generator.Slot(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type NetworkPort.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          NetworkPort(this Generator dummy,
                      Access access) => DataAccess.Generator.NetworkPort(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SlotPin.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          SlotPin(this Generator dummy,
                  Access access) => DataAccess.Generator.SlotPin(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Connector.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Connector(this Generator dummy,
                    Access access) => DataAccess.Generator.Connector(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ConnectorPin.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ConnectorPin(this Generator dummy,
                       Access access) => DataAccess.Generator.ConnectorPin(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Rtpc.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Rtpc(this Generator dummy,
               Access access) => DataAccess.Generator.Rtpc(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ProcessorBoardVariant.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ProcessorBoardVariant(this Generator dummy,
                                Access access) => DataAccess.Generator.ProcessorBoardVariant(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EmbeddedPc.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          EmbeddedPc(this Generator dummy,
                     Access access) => DataAccess.Generator.EmbeddedPc(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EthernetAdapterSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          EthernetAdapterSet(this Generator dummy,
                             Access access) => DataAccess.Generator.EthernetAdapterSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EthernetAdapter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EthernetAdapter
          EthernetAdapter(this Generator dummy,
                          Access access) => DataAccess.Generator.EthernetAdapter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BoardIOModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static BoardIOModule
          BoardIOModule(this Generator dummy,
                        Access access) => DataAccess.Generator.BoardIOModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EthernetSwitchSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          EthernetSwitchSet(this Generator dummy,
                            Access access) => DataAccess.Generator.EthernetSwitchSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EthernetSwitch.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EthernetSwitch
          EthernetSwitch(this Generator dummy,
                         Access access) => DataAccess.Generator.EthernetSwitch(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Harddrive.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Harddrive(this Generator dummy,
                    Access access) => DataAccess.Generator.Harddrive(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ThirdPartySolution.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ThirdPartySolution(this Generator dummy,
                             Access access) => DataAccess.Generator.ThirdPartySolution(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type InterBoardConnection.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          InterBoardConnection(this Generator dummy,
                               Access access) => DataAccess.Generator.InterBoardConnection(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type MultiGigabitOptoTransceiver.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          MultiGigabitOptoTransceiver(this Generator dummy,
                                      Access access) => DataAccess.Generator.MultiGigabitOptoTransceiver(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Netc.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Netc
          Netc(this Generator dummy,
               Access access) => DataAccess.Generator.Netc(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AngleUnit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          AngleUnit(this Generator dummy,
                    Access access) => DataAccess.Generator.AngleUnit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AngleUnitSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          AngleUnitSet(this Generator dummy,
                       Access access) => DataAccess.Generator.AngleUnitSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IocnetRouter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IocnetRouter(this Generator dummy,
                       Access access) => DataAccess.Generator.IocnetRouter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IocnetExtensionBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IocnetExtensionBoard(this Generator dummy,
                               Access access) => DataAccess.Generator.IocnetExtensionBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type FailureSegmentSwitchUnit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          FailureSegmentSwitchUnit(this Generator dummy,
                                   Access access) => DataAccess.Generator.FailureSegmentSwitchUnit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ConnectorProviderIOModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ConnectorProviderIOModule(this Generator dummy,
                                    Access access) => DataAccess.Generator.ConnectorProviderIOModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BackplaneIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          BackplaneIOBoard(this Generator dummy,
                           Access access) => DataAccess.Generator.BackplaneIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BackplaneConnectorProviderIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          BackplaneConnectorProviderIOBoard(this Generator dummy,
                                            Access access) => DataAccess.Generator.BackplaneConnectorProviderIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type LinkIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          LinkIOBoard(this Generator dummy,
                      Access access) => DataAccess.Generator.LinkIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type LinkIOModuleProviderIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          LinkIOModuleProviderIOBoard(this Generator dummy,
                                      Access access) => DataAccess.Generator.LinkIOModuleProviderIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BackplaneIOModuleProviderIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          BackplaneIOModuleProviderIOBoard(this Generator dummy,
                                           Access access) => DataAccess.Generator.BackplaneIOModuleProviderIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PluginIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          PluginIOBoard(this Generator dummy,
                        Access access) => DataAccess.Generator.PluginIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SlotIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          SlotIOBoard(this Generator dummy,
                      Access access) => DataAccess.Generator.SlotIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SlotIOAdaptor.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          SlotIOAdaptor(this Generator dummy,
                        Access access) => DataAccess.Generator.SlotIOAdaptor(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DeviceStub.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          DeviceStub(this Generator dummy,
                     Access access) => DataAccess.Generator.DeviceStub(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ProcessorBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ProcessorBoard(this Generator dummy,
                         Access access) => DataAccess.Generator.ProcessorBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EmbeddedIOBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          EmbeddedIOBoard(this Generator dummy,
                          Access access) => DataAccess.Generator.EmbeddedIOBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EmbeddedIOModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          EmbeddedIOModule(this Generator dummy,
                           Access access) => DataAccess.Generator.EmbeddedIOModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PiggybackIOModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          PiggybackIOModule(this Generator dummy,
                            Access access) => DataAccess.Generator.PiggybackIOModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PhsIoRouter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          PhsIoRouter(this Generator dummy,
                      Access access) => DataAccess.Generator.PhsIoRouter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PhsIoBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          PhsIoBoard(this Generator dummy,
                     Access access) => DataAccess.Generator.PhsIoBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ExtensionBoard.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ExtensionBoard(this Generator dummy,
                         Access access) => DataAccess.Generator.ExtensionBoard(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ExtensionBoardIoModule.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          ExtensionBoardIoModule(this Generator dummy,
                                 Access access) => DataAccess.Generator.ExtensionBoardIoModule(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOChannelSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOChannelSet(this Generator dummy,
                       Access access) => DataAccess.Generator.IOChannelSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOModuleChannelSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOModuleChannelSet(this Generator dummy,
                             Access access) => DataAccess.Generator.IOModuleChannelSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOChannel.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOChannel(this Generator dummy,
                    Access access) => DataAccess.Generator.IOChannel(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BusIOChannel.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          BusIOChannel(this Generator dummy,
                       Access access) => DataAccess.Generator.BusIOChannel(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOModuleChannel.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          IOModuleChannel(this Generator dummy,
                          Access access) => DataAccess.Generator.IOModuleChannel(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Potential.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Potential(this Generator dummy,
                    Access access) => DataAccess.Generator.Potential(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Potential2.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Potential2(this Generator dummy,
                     Access access) => DataAccess.Generator.Potential2(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AnalogIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static AnalogIn
          AnalogIn(this Generator dummy,
                   Access access) => DataAccess.Generator.AnalogIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AnalogInOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static AnalogInOut
          AnalogInOut(this Generator dummy,
                      Access access) => DataAccess.Generator.AnalogInOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AnalogOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static AnalogOut
          AnalogOut(this Generator dummy,
                    Access access) => DataAccess.Generator.AnalogOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AnalogWaveformOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static AnalogWaveformOut
          AnalogWaveformOut(this Generator dummy,
                            Access access) => DataAccess.Generator.AnalogWaveformOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BatterySimulation.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static BatterySimulation
          BatterySimulation(this Generator dummy,
                            Access access) => DataAccess.Generator.BatterySimulation(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BoardProtection.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static BoardProtection
          BoardProtection(this Generator dummy,
                          Access access) => DataAccess.Generator.BoardProtection(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type CamIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static CamIn
          CamIn(this Generator dummy,
                Access access) => DataAccess.Generator.CamIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type CrankCam.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static CrankCam
          CrankCam(this Generator dummy,
                   Access access) => DataAccess.Generator.CrankCam(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type CrankIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static CrankIn
          CrankIn(this Generator dummy,
                  Access access) => DataAccess.Generator.CrankIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EngineAngularPulseOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EngineAngularPulseOut
          EngineAngularPulseOut(this Generator dummy,
                                Access access) => DataAccess.Generator.EngineAngularPulseOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DigitalOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static DigitalOut
          DigitalOut(this Generator dummy,
                     Access access) => DataAccess.Generator.DigitalOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DigitalWaveformOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static DigitalWaveformOut
          DigitalWaveformOut(this Generator dummy,
                             Access access) => DataAccess.Generator.DigitalWaveformOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DigitalWordIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static DigitalWordIn
          DigitalWordIn(this Generator dummy,
                        Access access) => DataAccess.Generator.DigitalWordIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DigitalWordOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static DigitalWordOut
          DigitalWordOut(this Generator dummy,
                         Access access) => DataAccess.Generator.DigitalWordOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type DigitalPulseIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static DigitalPulseIn
          DigitalPulseIn(this Generator dummy,
                         Access access) => DataAccess.Generator.DigitalPulseIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ElectricalRanges.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static ElectricalRanges
          ElectricalRanges(this Generator dummy,
                           Access access) => DataAccess.Generator.ElectricalRanges(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EncoderOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EncoderOut
          EncoderOut(this Generator dummy,
                     Access access) => DataAccess.Generator.EncoderOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Fru.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Fru
          Fru(this Generator dummy,
              Access access) => DataAccess.Generator.Fru(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type InjectionIgnitionIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static InjectionIgnitionIn
          InjectionIgnitionIn(this Generator dummy,
                              Access access) => DataAccess.Generator.InjectionIgnitionIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IgnitionOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static IgnitionOut
          IgnitionOut(this Generator dummy,
                      Access access) => DataAccess.Generator.IgnitionOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type InjectionOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static InjectionOut
          InjectionOut(this Generator dummy,
                       Access access) => DataAccess.Generator.InjectionOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type KnockIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static KnockIn
          KnockIn(this Generator dummy,
                  Access access) => DataAccess.Generator.KnockIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type KnockSignalOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static KnockSignalOut
          KnockSignalOut(this Generator dummy,
                         Access access) => DataAccess.Generator.KnockSignalOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type MeasurementPoint.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static MeasurementPoint
          MeasurementPoint(this Generator dummy,
                           Access access) => DataAccess.Generator.MeasurementPoint(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Noise.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Noise
          Noise(this Generator dummy,
                Access access) => DataAccess.Generator.Noise(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Potentiometer.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Potentiometer
          Potentiometer(this Generator dummy,
                        Access access) => DataAccess.Generator.Potentiometer(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PowerControl.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static PowerControl
          PowerControl(this Generator dummy,
                       Access access) => DataAccess.Generator.PowerControl(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PowerSwitchAnalogIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static PowerSwitchAnalogIn
          PowerSwitchAnalogIn(this Generator dummy,
                              Access access) => DataAccess.Generator.PowerSwitchAnalogIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type CustomPowerControl.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static CustomPowerControl
          CustomPowerControl(this Generator dummy,
                             Access access) => DataAccess.Generator.CustomPowerControl(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PulseIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static PulseIn
          PulseIn(this Generator dummy,
                  Access access) => DataAccess.Generator.PulseIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PulseOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static PulseOut
          PulseOut(this Generator dummy,
                   Access access) => DataAccess.Generator.PulseOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Rsim.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Rsim
          Rsim(this Generator dummy,
               Access access) => DataAccess.Generator.Rsim(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SentIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SentIn
          SentIn(this Generator dummy,
                 Access access) => DataAccess.Generator.SentIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SentOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SentOut
          SentOut(this Generator dummy,
                  Access access) => DataAccess.Generator.SentOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Threshold.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Threshold
          Threshold(this Generator dummy,
                    Access access) => DataAccess.Generator.Threshold(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Transceiver.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Transceiver
          Transceiver(this Generator dummy,
                      Access access) => DataAccess.Generator.Transceiver(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type TransceiverPiggyback.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TransceiverPiggyback
          TransceiverPiggyback(this Generator dummy,
                               Access access) => DataAccess.Generator.TransceiverPiggyback(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type TriggerInput.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TriggerInput
          TriggerInput(this Generator dummy,
                       Access access) => DataAccess.Generator.TriggerInput(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type TimeUnit.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TimeUnit
          TimeUnit(this Generator dummy,
                   Access access) => DataAccess.Generator.TimeUnit(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type WavetableOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static WavetableOut
          WavetableOut(this Generator dummy,
                       Access access) => DataAccess.Generator.WavetableOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type WheelspeedOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static WheelspeedOut
          WheelspeedOut(this Generator dummy,
                        Access access) => DataAccess.Generator.WheelspeedOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SupportedFunctionality.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SupportedFunctionality
          SupportedFunctionality(this Generator dummy,
                                 Access access) => DataAccess.Generator.SupportedFunctionality(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareLoad.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwareLoad
          HardwareLoad(this Generator dummy,
                       Access access) => DataAccess.Generator.HardwareLoad(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareFuse.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwareFuse
          HardwareFuse(this Generator dummy,
                       Access access) => DataAccess.Generator.HardwareFuse(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareAnalogFilter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwareAnalogFilter
          HardwareAnalogFilter(this Generator dummy,
                               Access access) => DataAccess.Generator.HardwareAnalogFilter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareDigitalFilter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwareDigitalFilter
          HardwareDigitalFilter(this Generator dummy,
                                Access access) => DataAccess.Generator.HardwareDigitalFilter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwarePwmIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwarePwmIn
          HardwarePwmIn(this Generator dummy,
                        Access access) => DataAccess.Generator.HardwarePwmIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwarePwmOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwarePwmOut
          HardwarePwmOut(this Generator dummy,
                         Access access) => DataAccess.Generator.HardwarePwmOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwarePwmSynchAnalogIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwarePwmSynchAnalogIn
          HardwarePwmSynchAnalogIn(this Generator dummy,
                                   Access access) => DataAccess.Generator.HardwarePwmSynchAnalogIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HardwareDigitalPulseFilter.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HardwareDigitalPulseFilter
          HardwareDigitalPulseFilter(this Generator dummy,
                                     Access access) => DataAccess.Generator.HardwareDigitalPulseFilter(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SignalCapture.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SignalCapture
          SignalCapture(this Generator dummy,
                        Access access) => DataAccess.Generator.SignalCapture(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type UserFpga.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static UserFpga
          UserFpga(this Generator dummy,
                   Access access) => DataAccess.Generator.UserFpga(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type MultiGigabitTransceiver.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static MultiGigabitTransceiver
          MultiGigabitTransceiver(this Generator dummy,
                                  Access access) => DataAccess.Generator.MultiGigabitTransceiver(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EventGeneration.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EventGeneration
          EventGeneration(this Generator dummy,
                          Access access) => DataAccess.Generator.EventGeneration(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BoardRequirement.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static BoardRequirement
          BoardRequirement(this Generator dummy,
                           Access access) => DataAccess.Generator.BoardRequirement(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type AnalogBurstIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static AnalogBurstIn
          AnalogBurstIn(this Generator dummy,
                        Access access) => DataAccess.Generator.AnalogBurstIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ElectricalInterfaceType.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static ElectricalInterfaceType
          ElectricalInterfaceType(this Generator dummy,
                                  Access access) => DataAccess.Generator.ElectricalInterfaceType(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type FeatureSet.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static FeatureSet
          FeatureSet(this Generator dummy,
                     Access access) => DataAccess.Generator.FeatureSet(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type PowerWakeup.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static PowerWakeup
          PowerWakeup(this Generator dummy,
                      Access access) => DataAccess.Generator.PowerWakeup(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Termination.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Termination
          Termination(this Generator dummy,
                      Access access) => DataAccess.Generator.Termination(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ParallelTermination.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static ParallelTermination
          ParallelTermination(this Generator dummy,
                              Access access) => DataAccess.Generator.ParallelTermination(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type TriggerSource.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TriggerSource
          TriggerSource(this Generator dummy,
                        Access access) => DataAccess.Generator.TriggerSource(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type TriggerSink.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TriggerSink
          TriggerSink(this Generator dummy,
                      Access access) => DataAccess.Generator.TriggerSink(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type BlockCommutatedPwmOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static BlockCommutatedPwmOut
          BlockCommutatedPwmOut(this Generator dummy,
                                Access access) => DataAccess.Generator.BlockCommutatedPwmOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type McPwmOut.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static McPwmOut
          McPwmOut(this Generator dummy,
                   Access access) => DataAccess.Generator.McPwmOut(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SlaveApu.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SlaveApu
          SlaveApu(this Generator dummy,
                   Access access) => DataAccess.Generator.SlaveApu(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EncoderIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EncoderIn
          EncoderIn(this Generator dummy,
                    Access access) => DataAccess.Generator.EncoderIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type HallEncoderIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static HallEncoderIn
          HallEncoderIn(this Generator dummy,
                        Access access) => DataAccess.Generator.HallEncoderIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type EndatMaster.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static EndatMaster
          EndatMaster(this Generator dummy,
                      Access access) => DataAccess.Generator.EndatMaster(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SpiMaster.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SpiMaster
          SpiMaster(this Generator dummy,
                    Access access) => DataAccess.Generator.SpiMaster(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SsiMaster.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SsiMaster
          SsiMaster(this Generator dummy,
                    Access access) => DataAccess.Generator.SsiMaster(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Polarity.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Polarity
          Polarity(this Generator dummy,
                   Access access) => DataAccess.Generator.Polarity(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type ResolverIn.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static ResolverIn
          ResolverIn(this Generator dummy,
                     Access access) => DataAccess.Generator.ResolverIn(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type SwitchPort.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static SwitchPort
          SwitchPort(this Generator dummy,
                     Access access) => DataAccess.Generator.SwitchPort(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type Phy.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static Phy
          Phy(this Generator dummy,
              Access access) => DataAccess.Generator.Phy(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type NvData.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static NvData
          NvData(this Generator dummy,
                 Access access) => DataAccess.Generator.NvData(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type FusaSetup.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static FusaSetup
          FusaSetup(this Generator dummy,
                    Access access) => DataAccess.Generator.FusaSetup(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type FusaCrmSetup.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static FusaCrmSetup
          FusaCrmSetup(this Generator dummy,
                       Access access) => DataAccess.Generator.FusaCrmSetup(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type IOResource.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static IOResource
          IOResource(this Generator dummy,
                     Access access) => DataAccess.Generator.IOResource(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type UpdateElement.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static UpdateElement
          UpdateElement(this Generator dummy,
                        Access access) => DataAccess.Generator.UpdateElement(access);

        #endregion

        #region RtPlatformModel

        /// <summary>
        /// Gets a generator and extension methods for the object type Platform.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          Platform(this Generator dummy,
                   Access access) => DataAccess.Generator.Platform(access);

        #endregion RtPlatformModel

        #region RtSystemModel

        /// <summary>
        /// Gets a generator and extension methods for the object type RealTimeApplicationInstance.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          RealTimeApplicationInstance(this Generator dummy,
                                      Access access) => DataAccess.Generator.RealTimeApplicationInstance(access);

        /// <summary>
        /// Gets a generator and extension methods for the object type RealTimeApplicationPartInstance.
        /// </summary>
        /// <param name="dummy"> Identifies an extension method. </param>
        /// <param name="access"> The data connection involved. </param>
        /// <returns> The generator. </returns>
        public static TorneTec.Hbc.Data.IGenerator<IObjectBase>
          RealTimeApplicationPartInstance(this Generator dummy,
                                          Access access) => DataAccess.Generator.RealTimeApplicationPartInstance(access);

        #endregion RtSystemModel

        #endregion
    }
}
