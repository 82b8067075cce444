#pragma warning disable CS0618
#pragma warning disable CS1591
namespace torneTec.Common.CorePlatformManagement.DataAccess
{
    using System.CodeDom.Compiler;
	using TorneTec.Hbc.Data;
	
	/// <summary>
	/// Provides convenient access to all query generators that are defined for the torneTec.Common.CorePlatformManagement schema.
	/// </summary>
	[GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
    public static class Generator
    {
        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_IOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_IOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_Router(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_Router");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_NetworkCard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_NetworkCard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_RealtimePc(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_RealtimePc");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_ProcessorBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_ProcessorBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_Unit(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_Unit");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_IOModule(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_IOModule");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_Potential(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_Potential");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_IOChannelSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_IOChannelSet");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Importer_IOChannel(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Importer_IOChannel");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> HardwareTopology(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("HardwareTopology");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Rack(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Rack");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Box(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Box");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Unit(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Unit");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOUnit(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOUnit");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOUnitSimple(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOUnitSimple");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOUnitVariant(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOUnitVariant");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Slot(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Slot");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> NetworkPort(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("NetworkPort");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> SlotPin(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("SlotPin");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Connector(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Connector");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ConnectorPin(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ConnectorPin");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Rtpc(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Rtpc");
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ProcessorBoardVariant(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ProcessorBoardVariant");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> EmbeddedPc(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("EmbeddedPc");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> EthernetAdapterSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("EthernetAdapterSet");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EthernetAdapter EthernetAdapter(Access access)
        {
            return new SpecialGenerator.EthernetAdapter(access.DataAspect.GetGenerator<IObjectBase>("EthernetAdapter"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.BoardIOModule BoardIOModule(Access access)
        {
            return new SpecialGenerator.BoardIOModule(access.DataAspect.GetGenerator<IObjectBase>("BoardIOModule"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> EthernetSwitchSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("EthernetSwitchSet");
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EthernetSwitch EthernetSwitch(Access access)
        {
            return new SpecialGenerator.EthernetSwitch(access.DataAspect.GetGenerator<IObjectBase>("EthernetSwitch"));
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Harddrive(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Harddrive");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ThirdPartySolution(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ThirdPartySolution");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> InterBoardConnection(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("InterBoardConnection");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> MultiGigabitOptoTransceiver(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("MultiGigabitOptoTransceiver");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Netc Netc(Access access)
        {
            return new SpecialGenerator.Netc(access.DataAspect.GetGenerator<IObjectBase>("Netc"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> AngleUnit(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("AngleUnit");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> AngleUnitSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("AngleUnitSet");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IocnetRouter(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IocnetRouter");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IocnetExtensionBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IocnetExtensionBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> FailureSegmentSwitchUnit(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("FailureSegmentSwitchUnit");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ConnectorProviderIOModule(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ConnectorProviderIOModule");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> BackplaneIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("BackplaneIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> BackplaneConnectorProviderIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("BackplaneConnectorProviderIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> LinkIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("LinkIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> LinkIOModuleProviderIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("LinkIOModuleProviderIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> BackplaneIOModuleProviderIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("BackplaneIOModuleProviderIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> PluginIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("PluginIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> SlotIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("SlotIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> SlotIOAdaptor(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("SlotIOAdaptor");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> DeviceStub(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("DeviceStub");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ProcessorBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ProcessorBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> EmbeddedIOBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("EmbeddedIOBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> EmbeddedIOModule(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("EmbeddedIOModule");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> PiggybackIOModule(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("PiggybackIOModule");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> PhsIoRouter(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("PhsIoRouter");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> PhsIoBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("PhsIoBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ExtensionBoard(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ExtensionBoard");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> ExtensionBoardIoModule(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("ExtensionBoardIoModule");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOChannelSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOChannelSet");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOModuleChannelSet(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOModuleChannelSet");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOChannel(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOChannel");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> BusIOChannel(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("BusIOChannel");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> IOModuleChannel(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("IOModuleChannel");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Potential(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Potential");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Potential2(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Potential2");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.AnalogIn AnalogIn(Access access)
        {
            return new SpecialGenerator.AnalogIn(access.DataAspect.GetGenerator<IObjectBase>("AnalogIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.AnalogInOut AnalogInOut(Access access)
        {
            return new SpecialGenerator.AnalogInOut(access.DataAspect.GetGenerator<IObjectBase>("AnalogInOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.AnalogOut AnalogOut(Access access)
        {
            return new SpecialGenerator.AnalogOut(access.DataAspect.GetGenerator<IObjectBase>("AnalogOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.AnalogWaveformOut AnalogWaveformOut(Access access)
        {
            return new SpecialGenerator.AnalogWaveformOut(access.DataAspect.GetGenerator<IObjectBase>("AnalogWaveformOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.BatterySimulation BatterySimulation(Access access)
        {
            return new SpecialGenerator.BatterySimulation(access.DataAspect.GetGenerator<IObjectBase>("BatterySimulation"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.BoardProtection BoardProtection(Access access)
        {
            return new SpecialGenerator.BoardProtection(access.DataAspect.GetGenerator<IObjectBase>("BoardProtection"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.CamIn CamIn(Access access)
        {
            return new SpecialGenerator.CamIn(access.DataAspect.GetGenerator<IObjectBase>("CamIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.CrankCam CrankCam(Access access)
        {
            return new SpecialGenerator.CrankCam(access.DataAspect.GetGenerator<IObjectBase>("CrankCam"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.CrankIn CrankIn(Access access)
        {
            return new SpecialGenerator.CrankIn(access.DataAspect.GetGenerator<IObjectBase>("CrankIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EngineAngularPulseOut EngineAngularPulseOut(Access access)
        {
            return new SpecialGenerator.EngineAngularPulseOut(access.DataAspect.GetGenerator<IObjectBase>("EngineAngularPulseOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.DigitalOut DigitalOut(Access access)
        {
            return new SpecialGenerator.DigitalOut(access.DataAspect.GetGenerator<IObjectBase>("DigitalOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.DigitalWaveformOut DigitalWaveformOut(Access access)
        {
            return new SpecialGenerator.DigitalWaveformOut(access.DataAspect.GetGenerator<IObjectBase>("DigitalWaveformOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.DigitalWordIn DigitalWordIn(Access access)
        {
            return new SpecialGenerator.DigitalWordIn(access.DataAspect.GetGenerator<IObjectBase>("DigitalWordIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.DigitalWordOut DigitalWordOut(Access access)
        {
            return new SpecialGenerator.DigitalWordOut(access.DataAspect.GetGenerator<IObjectBase>("DigitalWordOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.DigitalPulseIn DigitalPulseIn(Access access)
        {
            return new SpecialGenerator.DigitalPulseIn(access.DataAspect.GetGenerator<IObjectBase>("DigitalPulseIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.ElectricalRanges ElectricalRanges(Access access)
        {
            return new SpecialGenerator.ElectricalRanges(access.DataAspect.GetGenerator<IObjectBase>("ElectricalRanges"));
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EncoderOut EncoderOut(Access access)
        {
            return new SpecialGenerator.EncoderOut(access.DataAspect.GetGenerator<IObjectBase>("EncoderOut"));
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Fru Fru(Access access)
        {
            return new SpecialGenerator.Fru(access.DataAspect.GetGenerator<IObjectBase>("Fru"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.InjectionIgnitionIn InjectionIgnitionIn(Access access)
        {
            return new SpecialGenerator.InjectionIgnitionIn(access.DataAspect.GetGenerator<IObjectBase>("InjectionIgnitionIn"));
        }


        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.IgnitionOut IgnitionOut(Access access)
        {
            return new SpecialGenerator.IgnitionOut(access.DataAspect.GetGenerator<IObjectBase>("IgnitionOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.InjectionOut InjectionOut(Access access)
        {
            return new SpecialGenerator.InjectionOut(access.DataAspect.GetGenerator<IObjectBase>("InjectionOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.KnockIn KnockIn(Access access)
        {
            return new SpecialGenerator.KnockIn(access.DataAspect.GetGenerator<IObjectBase>("KnockIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.KnockSignalOut KnockSignalOut(Access access)
        {
            return new SpecialGenerator.KnockSignalOut(access.DataAspect.GetGenerator<IObjectBase>("KnockSignalOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.MeasurementPoint MeasurementPoint(Access access)
        {
            return new SpecialGenerator.MeasurementPoint(access.DataAspect.GetGenerator<IObjectBase>("MeasurementPoint"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Noise Noise(Access access)
        {
            return new SpecialGenerator.Noise(access.DataAspect.GetGenerator<IObjectBase>("Noise"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Potentiometer Potentiometer(Access access)
        {
            return new SpecialGenerator.Potentiometer(access.DataAspect.GetGenerator<IObjectBase>("Potentiometer"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.PowerControl PowerControl(Access access)
        {
            return new SpecialGenerator.PowerControl(access.DataAspect.GetGenerator<IObjectBase>("PowerControl"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.PowerSwitchAnalogIn PowerSwitchAnalogIn(Access access)
        {
            return new SpecialGenerator.PowerSwitchAnalogIn(access.DataAspect.GetGenerator<IObjectBase>("PowerSwitchAnalogIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.CustomPowerControl CustomPowerControl(Access access)
        {
            return new SpecialGenerator.CustomPowerControl(access.DataAspect.GetGenerator<IObjectBase>("CustomPowerControl"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.PulseIn PulseIn(Access access)
        {
            return new SpecialGenerator.PulseIn(access.DataAspect.GetGenerator<IObjectBase>("PulseIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.PulseOut PulseOut(Access access)
        {
            return new SpecialGenerator.PulseOut(access.DataAspect.GetGenerator<IObjectBase>("PulseOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Rsim Rsim(Access access)
        {
            return new SpecialGenerator.Rsim(access.DataAspect.GetGenerator<IObjectBase>("Rsim"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SentIn SentIn(Access access)
        {
            return new SpecialGenerator.SentIn(access.DataAspect.GetGenerator<IObjectBase>("SentIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SentOut SentOut(Access access)
        {
            return new SpecialGenerator.SentOut(access.DataAspect.GetGenerator<IObjectBase>("SentOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Threshold Threshold(Access access)
        {
            return new SpecialGenerator.Threshold(access.DataAspect.GetGenerator<IObjectBase>("Threshold"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Transceiver Transceiver(Access access)
        {
            return new SpecialGenerator.Transceiver(access.DataAspect.GetGenerator<IObjectBase>("Transceiver"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.TransceiverPiggyback TransceiverPiggyback(Access access)
        {
            return new SpecialGenerator.TransceiverPiggyback(access.DataAspect.GetGenerator<IObjectBase>("TransceiverPiggyback"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.TriggerInput TriggerInput(Access access)
        {
            return new SpecialGenerator.TriggerInput(access.DataAspect.GetGenerator<IObjectBase>("TriggerInput"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.TimeUnit TimeUnit(Access access)
        {
            return new SpecialGenerator.TimeUnit(access.DataAspect.GetGenerator<IObjectBase>("TimeUnit"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.WavetableOut WavetableOut(Access access)
        {
            return new SpecialGenerator.WavetableOut(access.DataAspect.GetGenerator<IObjectBase>("WavetableOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.WheelspeedOut WheelspeedOut(Access access)
        {
            return new SpecialGenerator.WheelspeedOut(access.DataAspect.GetGenerator<IObjectBase>("WheelspeedOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SupportedFunctionality SupportedFunctionality(Access access)
        {
            return new SpecialGenerator.SupportedFunctionality(access.DataAspect.GetGenerator<IObjectBase>("SupportedFunctionality"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwareLoad HardwareLoad(Access access)
        {
            return new SpecialGenerator.HardwareLoad(access.DataAspect.GetGenerator<IObjectBase>("HardwareLoad"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwareFuse HardwareFuse(Access access)
        {
            return new SpecialGenerator.HardwareFuse(access.DataAspect.GetGenerator<IObjectBase>("HardwareFuse"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwareAnalogFilter HardwareAnalogFilter(Access access)
        {
            return new SpecialGenerator.HardwareAnalogFilter(access.DataAspect.GetGenerator<IObjectBase>("HardwareAnalogFilter"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwareDigitalFilter HardwareDigitalFilter(Access access)
        {
            return new SpecialGenerator.HardwareDigitalFilter(access.DataAspect.GetGenerator<IObjectBase>("HardwareDigitalFilter"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwarePwmIn HardwarePwmIn(Access access)
        {
            return new SpecialGenerator.HardwarePwmIn(access.DataAspect.GetGenerator<IObjectBase>("HardwarePwmIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwarePwmOut HardwarePwmOut(Access access)
        {
            return new SpecialGenerator.HardwarePwmOut(access.DataAspect.GetGenerator<IObjectBase>("HardwarePwmOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwarePwmSynchAnalogIn HardwarePwmSynchAnalogIn(Access access)
        {
            return new SpecialGenerator.HardwarePwmSynchAnalogIn(access.DataAspect.GetGenerator<IObjectBase>("HardwarePwmSynchAnalogIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HardwareDigitalPulseFilter HardwareDigitalPulseFilter(Access access)
        {
            return new SpecialGenerator.HardwareDigitalPulseFilter(access.DataAspect.GetGenerator<IObjectBase>("HardwareDigitalPulseFilter"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SignalCapture SignalCapture(Access access)
        {
            return new SpecialGenerator.SignalCapture(access.DataAspect.GetGenerator<IObjectBase>("SignalCapture"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.UserFpga UserFpga(Access access)
        {
            return new SpecialGenerator.UserFpga(access.DataAspect.GetGenerator<IObjectBase>("UserFpga"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.MultiGigabitTransceiver MultiGigabitTransceiver(Access access)
        {
            return new SpecialGenerator.MultiGigabitTransceiver(access.DataAspect.GetGenerator<IObjectBase>("MultiGigabitTransceiver"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EventGeneration EventGeneration(Access access)
        {
            return new SpecialGenerator.EventGeneration(access.DataAspect.GetGenerator<IObjectBase>("EventGeneration"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.BoardRequirement BoardRequirement(Access access)
        {
            return new SpecialGenerator.BoardRequirement(access.DataAspect.GetGenerator<IObjectBase>("BoardRequirement"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.AnalogBurstIn AnalogBurstIn(Access access)
        {
            return new SpecialGenerator.AnalogBurstIn(access.DataAspect.GetGenerator<IObjectBase>("AnalogBurstIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.ElectricalInterfaceType ElectricalInterfaceType(Access access)
        {
            return new SpecialGenerator.ElectricalInterfaceType(access.DataAspect.GetGenerator<IObjectBase>("ElectricalInterfaceType"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.FeatureSet FeatureSet(Access access)
        {
            return new SpecialGenerator.FeatureSet(access.DataAspect.GetGenerator<IObjectBase>("FeatureSet"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.PowerWakeup PowerWakeup(Access access)
        {
            return new SpecialGenerator.PowerWakeup(access.DataAspect.GetGenerator<IObjectBase>("PowerWakeup"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Termination Termination(Access access)
        {
            return new SpecialGenerator.Termination(access.DataAspect.GetGenerator<IObjectBase>("Termination"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.ParallelTermination ParallelTermination(Access access)
        {
            return new SpecialGenerator.ParallelTermination(access.DataAspect.GetGenerator<IObjectBase>("ParallelTermination"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.TriggerSource TriggerSource(Access access)
        {
            return new SpecialGenerator.TriggerSource(access.DataAspect.GetGenerator<IObjectBase>("TriggerSource"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.TriggerSink TriggerSink(Access access)
        {
            return new SpecialGenerator.TriggerSink(access.DataAspect.GetGenerator<IObjectBase>("TriggerSink"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.BlockCommutatedPwmOut BlockCommutatedPwmOut(Access access)
        {
            return new SpecialGenerator.BlockCommutatedPwmOut(access.DataAspect.GetGenerator<IObjectBase>("BlockCommutatedPwmOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.McPwmOut McPwmOut(Access access)
        {
            return new SpecialGenerator.McPwmOut(access.DataAspect.GetGenerator<IObjectBase>("McPwmOut"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SlaveApu SlaveApu(Access access)
        {
            return new SpecialGenerator.SlaveApu(access.DataAspect.GetGenerator<IObjectBase>("SlaveApu"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EncoderIn EncoderIn(Access access)
        {
            return new SpecialGenerator.EncoderIn(access.DataAspect.GetGenerator<IObjectBase>("EncoderIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.HallEncoderIn HallEncoderIn(Access access)
        {
            return new SpecialGenerator.HallEncoderIn(access.DataAspect.GetGenerator<IObjectBase>("HallEncoderIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.EndatMaster EndatMaster(Access access)
        {
            return new SpecialGenerator.EndatMaster(access.DataAspect.GetGenerator<IObjectBase>("EndatMaster"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SpiMaster SpiMaster(Access access)
        {
            return new SpecialGenerator.SpiMaster(access.DataAspect.GetGenerator<IObjectBase>("SpiMaster"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SsiMaster SsiMaster(Access access)
        {
            return new SpecialGenerator.SsiMaster(access.DataAspect.GetGenerator<IObjectBase>("SsiMaster"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Polarity Polarity(Access access)
        {
            return new SpecialGenerator.Polarity(access.DataAspect.GetGenerator<IObjectBase>("Polarity"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.ResolverIn ResolverIn(Access access)
        {
            return new SpecialGenerator.ResolverIn(access.DataAspect.GetGenerator<IObjectBase>("ResolverIn"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.SwitchPort SwitchPort(Access access)
        {
            return new SpecialGenerator.SwitchPort(access.DataAspect.GetGenerator<IObjectBase>("SwitchPort"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.Phy Phy(Access access)
        {
            return new SpecialGenerator.Phy(access.DataAspect.GetGenerator<IObjectBase>("Phy"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.NvData NvData(Access access)
        {
            return new SpecialGenerator.NvData(access.DataAspect.GetGenerator<IObjectBase>("NvData"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.FusaSetup FusaSetup(Access access)
        {
            return new SpecialGenerator.FusaSetup(access.DataAspect.GetGenerator<IObjectBase>("FusaSetup"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.FusaCrmSetup FusaCrmSetup(Access access)
        {
            return new SpecialGenerator.FusaCrmSetup(access.DataAspect.GetGenerator<IObjectBase>("FusaCrmSetup"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.IOResource IOResource(Access access)
        {
            return new SpecialGenerator.IOResource(access.DataAspect.GetGenerator<IObjectBase>("IOResource"));
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static SpecialGenerator.UpdateElement UpdateElement(Access access)
        {
            return new SpecialGenerator.UpdateElement(access.DataAspect.GetGenerator<IObjectBase>("UpdateElement"));
        }




        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> Platform(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("Platform");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> RealTimeApplicationInstance(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("RealTimeApplicationInstance");
        }

        /// <summary>
        /// Returns the tool-based query generator assigned to the specified object in the torneTec.Common.CorePlatformManagement schema.
        /// </summary>
        public static IGenerator<IObjectBase> RealTimeApplicationPartInstance(Access access)
        {
            return access.DataAspect.GetGenerator<IObjectBase>("RealTimeApplicationPartInstance");
        }
    }
}
#pragma warning restore CS1591
#pragma warning restore CS0618
