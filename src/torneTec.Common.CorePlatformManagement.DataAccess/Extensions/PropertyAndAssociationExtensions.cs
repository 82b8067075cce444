namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
	using System.CodeDom.Compiler;
	using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;

  [GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
  public static partial class PropertyAndAssociationExtensions
  {
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareElement HardwareElement(this Role dummy)
    {
      return HardwareElement_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.UnconnectedElementsEntity UnconnectedElementsEntity(this Role dummy)
    {
      return UnconnectedElementsEntity_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareTopology HardwareTopology(this Role dummy)
    {
      return HardwareTopology_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Rack Rack(this Role dummy)
    {
      return Rack_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Box Box(this Role dummy)
    {
      return Box_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Unit Unit(this Role dummy)
    {
      return Unit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOUnit IOUnit(this Role dummy)
    {
      return IOUnit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOUnitPlain IOUnitPlain(this Role dummy)
    {
      return IOUnitPlain_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOUnitVariant IOUnitVariant(this Role dummy)
    {
      return IOUnitVariant_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Slot Slot(this Role dummy)
    {
      return Slot_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.NetworkPort NetworkPort(this Role dummy)
    {
      return NetworkPort_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SlotPin SlotPin(this Role dummy)
    {
      return SlotPin_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ConnectorUser ConnectorUser(this Role dummy)
    {
      return ConnectorUser_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ConnectorProvider ConnectorProvider(this Role dummy)
    {
      return ConnectorProvider_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Connector Connector(this Role dummy)
    {
      return Connector_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Pin Pin(this Role dummy)
    {
      return Pin_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ConnectorPin ConnectorPin(this Role dummy)
    {
      return ConnectorPin_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareProduct HardwareProduct(this Role dummy)
    {
      return HardwareProduct_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ProcessingUnit ProcessingUnit(this Role dummy)
    {
      return ProcessingUnit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CpuInfoProperties CpuInfoProperties(this Role dummy)
    {
      return CpuInfoProperties_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.RtpcBase RtpcBase(this Role dummy)
    {
      return RtpcBase_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Rtpc Rtpc(this Role dummy)
    {
      return Rtpc_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ProcessorBoardVariant ProcessorBoardVariant(this Role dummy)
    {
      return ProcessorBoardVariant_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EmbeddedPc EmbeddedPc(this Role dummy)
    {
      return EmbeddedPc_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetAdapterSet EthernetAdapterSet(this Role dummy)
    {
      return EthernetAdapterSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetAdapter EthernetAdapter(this Role dummy)
    {
      return EthernetAdapter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BoardIOModule BoardIOModule(this Role dummy)
    {
      return BoardIOModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetSwitchSet EthernetSwitchSet(this Role dummy)
    {
      return EthernetSwitchSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EthernetSwitch EthernetSwitch(this Role dummy)
    {
      return EthernetSwitch_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Harddrive Harddrive(this Role dummy)
    {
      return Harddrive_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ThirdPartySolution ThirdPartySolution(this Role dummy)
    {
      return ThirdPartySolution_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.InterBoardConnection InterBoardConnection(this Role dummy)
    {
      return InterBoardConnection_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.MultiGigabitOptoTransceiver MultiGigabitOptoTransceiver(this Role dummy)
    {
      return MultiGigabitOptoTransceiver_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Netc Netc(this Role dummy)
    {
      return Netc_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AngleUnit AngleUnit(this Role dummy)
    {
      return AngleUnit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AngleUnitSet AngleUnitSet(this Role dummy)
    {
      return AngleUnitSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DownlinkProvider DownlinkProvider(this Role dummy)
    {
      return DownlinkProvider_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DownlinkUser DownlinkUser(this Role dummy)
    {
      return DownlinkUser_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IocnetRouter IocnetRouter(this Role dummy)
    {
      return IocnetRouter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IocnetExtensionBoard IocnetExtensionBoard(this Role dummy)
    {
      return IocnetExtensionBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.FailureSegmentSwitchUnit FailureSegmentSwitchUnit(this Role dummy)
    {
      return FailureSegmentSwitchUnit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOBoard IOBoard(this Role dummy)
    {
      return IOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOBoardVariant IOBoardVariant(this Role dummy)
    {
      return IOBoardVariant_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOModuleProvider IOModuleProvider(this Role dummy)
    {
      return IOModuleProvider_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SolutionBoard SolutionBoard(this Role dummy)
    {
      return SolutionBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOModule IOModule(this Role dummy)
    {
      return IOModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ConnectorProviderIOModule ConnectorProviderIOModule(this Role dummy)
    {
      return ConnectorProviderIOModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BackplaneIOBoard BackplaneIOBoard(this Role dummy)
    {
      return BackplaneIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BackplaneConnectorProviderIOBoard BackplaneConnectorProviderIOBoard(this Role dummy)
    {
      return BackplaneConnectorProviderIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.LinkIOBoard LinkIOBoard(this Role dummy)
    {
      return LinkIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.LinkIOModuleProviderIOBoard LinkIOModuleProviderIOBoard(this Role dummy)
    {
      return LinkIOModuleProviderIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BackplaneIOModuleProviderIOBoard BackplaneIOModuleProviderIOBoard(this Role dummy)
    {
      return BackplaneIOModuleProviderIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PluginIOBoard PluginIOBoard(this Role dummy)
    {
      return PluginIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SlotIOBoard SlotIOBoard(this Role dummy)
    {
      return SlotIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SlotIOAdaptor SlotIOAdaptor(this Role dummy)
    {
      return SlotIOAdaptor_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DeviceStub DeviceStub(this Role dummy)
    {
      return DeviceStub_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ProcessorBoard ProcessorBoard(this Role dummy)
    {
      return ProcessorBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EmbeddedIOBoard EmbeddedIOBoard(this Role dummy)
    {
      return EmbeddedIOBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EmbeddedIOModule EmbeddedIOModule(this Role dummy)
    {
      return EmbeddedIOModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PiggybackIOModule PiggybackIOModule(this Role dummy)
    {
      return PiggybackIOModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PhsIoRouter PhsIoRouter(this Role dummy)
    {
      return PhsIoRouter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PhsIoBoard PhsIoBoard(this Role dummy)
    {
      return PhsIoBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ExtensionBoard ExtensionBoard(this Role dummy)
    {
      return ExtensionBoard_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ExtensionBoardIoModule ExtensionBoardIoModule(this Role dummy)
    {
      return ExtensionBoardIoModule_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOChannelSet IOChannelSet(this Role dummy)
    {
      return IOChannelSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CommonIOChannelSet CommonIOChannelSet(this Role dummy)
    {
      return CommonIOChannelSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOModuleChannelSet IOModuleChannelSet(this Role dummy)
    {
      return IOModuleChannelSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOChannel IOChannel(this Role dummy)
    {
      return IOChannel_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CommonIOChannel CommonIOChannel(this Role dummy)
    {
      return CommonIOChannel_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BusIOChannel BusIOChannel(this Role dummy)
    {
      return BusIOChannel_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IOModuleChannel IOModuleChannel(this Role dummy)
    {
      return IOModuleChannel_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PotentialProvider PotentialProvider(this Role dummy)
    {
      return PotentialProvider_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Potential Potential(this Role dummy)
    {
      return Potential_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Potential2 Potential2(this Role dummy)
    {
      return Potential2_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareFunctionality HardwareFunctionality(this Role dummy)
    {
      return HardwareFunctionality_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogIn AnalogIn(this Role dummy)
    {
      return AnalogIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogInOut AnalogInOut(this Role dummy)
    {
      return AnalogInOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogOut AnalogOut(this Role dummy)
    {
      return AnalogOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogWaveformOut AnalogWaveformOut(this Role dummy)
    {
      return AnalogWaveformOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BatterySimulation BatterySimulation(this Role dummy)
    {
      return BatterySimulation_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BoardProtection BoardProtection(this Role dummy)
    {
      return BoardProtection_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CamIn CamIn(this Role dummy)
    {
      return CamIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CrankCam CrankCam(this Role dummy)
    {
      return CrankCam_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CrankIn CrankIn(this Role dummy)
    {
      return CrankIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EngineAngularPulseOut EngineAngularPulseOut(this Role dummy)
    {
      return EngineAngularPulseOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DigitalOut DigitalOut(this Role dummy)
    {
      return DigitalOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DigitalWaveformOut DigitalWaveformOut(this Role dummy)
    {
      return DigitalWaveformOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DigitalWordIn DigitalWordIn(this Role dummy)
    {
      return DigitalWordIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DigitalWordOut DigitalWordOut(this Role dummy)
    {
      return DigitalWordOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.DigitalPulseIn DigitalPulseIn(this Role dummy)
    {
      return DigitalPulseIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ElectricalRanges ElectricalRanges(this Role dummy)
    {
      return ElectricalRanges_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EncoderOut EncoderOut(this Role dummy)
    {
      return EncoderOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Fru Fru(this Role dummy)
    {
      return Fru_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.InjectionIgnitionIn InjectionIgnitionIn(this Role dummy)
    {
      return InjectionIgnitionIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.IgnitionOut IgnitionOut(this Role dummy)
    {
      return IgnitionOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.InjectionOut InjectionOut(this Role dummy)
    {
      return InjectionOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.KnockIn KnockIn(this Role dummy)
    {
      return KnockIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.KnockSignalOut KnockSignalOut(this Role dummy)
    {
      return KnockSignalOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.MeasurementPoint MeasurementPoint(this Role dummy)
    {
      return MeasurementPoint_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Noise Noise(this Role dummy)
    {
      return Noise_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Potentiometer Potentiometer(this Role dummy)
    {
      return Potentiometer_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PowerControl PowerControl(this Role dummy)
    {
      return PowerControl_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PowerSwitchAnalogIn PowerSwitchAnalogIn(this Role dummy)
    {
      return PowerSwitchAnalogIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.CustomPowerControl CustomPowerControl(this Role dummy)
    {
      return CustomPowerControl_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PulseIn PulseIn(this Role dummy)
    {
      return PulseIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PulseOut PulseOut(this Role dummy)
    {
      return PulseOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Rsim Rsim(this Role dummy)
    {
      return Rsim_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SentIn SentIn(this Role dummy)
    {
      return SentIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SentOut SentOut(this Role dummy)
    {
      return SentOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Threshold Threshold(this Role dummy)
    {
      return Threshold_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.Transceiver Transceiver(this Role dummy)
    {
      return Transceiver_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.TransceiverPiggyback TransceiverPiggyback(this Role dummy)
    {
      return TransceiverPiggyback_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.TriggerInput TriggerInput(this Role dummy)
    {
      return TriggerInput_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.TimeUnit TimeUnit(this Role dummy)
    {
      return TimeUnit_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.WavetableOut WavetableOut(this Role dummy)
    {
      return WavetableOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.WheelspeedOut WheelspeedOut(this Role dummy)
    {
      return WheelspeedOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SupportedFunctionality SupportedFunctionality(this Role dummy)
    {
      return SupportedFunctionality_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareLoad HardwareLoad(this Role dummy)
    {
      return HardwareLoad_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareFuse HardwareFuse(this Role dummy)
    {
      return HardwareFuse_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareAnalogFilter HardwareAnalogFilter(this Role dummy)
    {
      return HardwareAnalogFilter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareDigitalFilter HardwareDigitalFilter(this Role dummy)
    {
      return HardwareDigitalFilter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwarePwmIn HardwarePwmIn(this Role dummy)
    {
      return HardwarePwmIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwarePwmOut HardwarePwmOut(this Role dummy)
    {
      return HardwarePwmOut_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwarePwmSynchAnalogIn HardwarePwmSynchAnalogIn(this Role dummy)
    {
      return HardwarePwmSynchAnalogIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.HardwareDigitalPulseFilter HardwareDigitalPulseFilter(this Role dummy)
    {
      return HardwareDigitalPulseFilter_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.SignalCapture SignalCapture(this Role dummy)
    {
      return SignalCapture_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.UserFpga UserFpga(this Role dummy)
    {
      return UserFpga_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.MultiGigabitTransceiver MultiGigabitTransceiver(this Role dummy)
    {
      return MultiGigabitTransceiver_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.EventGeneration EventGeneration(this Role dummy)
    {
      return EventGeneration_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.BoardRequirement BoardRequirement(this Role dummy)
    {
      return BoardRequirement_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.AnalogBurstIn AnalogBurstIn(this Role dummy)
    {
      return AnalogBurstIn_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.ElectricalInterfaceType ElectricalInterfaceType(this Role dummy)
    {
      return ElectricalInterfaceType_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.FeatureSet FeatureSet(this Role dummy)
    {
      return FeatureSet_Element;
    }
    public static torneTec.Common.CorePlatformManagement.DataAccess.Extensions.PropertyAndAssociationExtensions.Implementation.PowerWakeup PowerWakeup(this Role dummy)
    {
      return PowerWakeup_Element;
    }
  }
}
