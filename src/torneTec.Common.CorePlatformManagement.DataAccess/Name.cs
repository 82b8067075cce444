using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.CorePlatformManagement.DataAccess
{
    [System.CodeDom.Compiler.GeneratedCode("AccessInterfaceCodeGenerator", "18.2.1")]
    public static class Name
    {

        public static class DataAccessor
        {
            public const string IsDeleted = "IsDeleted";

            public const string Name = "Name";

            public const string PackageName = "PackageName";

            public const string PackageSerialNumber = "PackageSerialNumber";

            public const string ContextName = "ContextName";

            public const string DSNumber = "DSNumber";

            public const string MemberOfRack = "MemberOfRack";

            public const string ProductName = "ProductName";

            public const string NumberOfProvidedSlots = "NumberOfProvidedSlots";

            public const string BackplaneProductVersion = "BackplaneProductVersion";

            public const string BackplaneFpgaVersion = "BackplaneFpgaVersion";

            public const string BackplaneSerialNumber = "BackplaneSerialNumber";

            public const string CompliantFirmware = "CompliantFirmware";

            public const string Number = "Number";

            public const string Slot = "Slot";

            public const string NumberOfRequiredSlots = "NumberOfRequiredSlots";

            public const string NumberOfProvidedConnectors = "NumberOfProvidedConnectors";

            public const string InternalWiring = "InternalWiring";

            public const string TopologyType = "TopologyType";

            public const string ProductVersion = "ProductVersion";

            public const string SerialNumber = "SerialNumber";

            public const string MacAddress = "MacAddress";

            public const string SubnetMask = "SubnetMask";

            public const string IPAddress = "IPAddress";

            public const string IPMode = "IPMode";

            public const string IsConnected = "IsConnected";

            public const string IsFlashMemorySupported = "IsFlashMemorySupported";

            public const string Cpu = "Cpu";

            public const string Ram = "Ram";

            public const string Flash = "Flash";

            public const string CpuFrequency = "CpuFrequency";

            public const string BiosVersion = "BiosVersion";

            public const string NumberOfCores = "NumberOfCores";

            public const string ApplicationCores = "ApplicationCores";

            public const string L1Cache = "L1Cache";

            public const string L2Cache = "L2Cache";

            public const string L3Cache = "L3Cache";

            public const string SystemName = "SystemName";

            public const string FirmwareVersion = "FirmwareVersion";

            public const string Vendor = "Vendor";

            public const string ModelType = "ModelType";

            public const string WavetableCount = "WavetableCount";

            public const string ActiveFirmware = "ActiveFirmware";

            public const string IOAddress = "IOAddress";

            public const string ChannelType = "ChannelType";

            public const string Model = "Model";

            public const string SupportedFeatures = "SupportedFeatures";

            public const string EthernetInterface = "EthernetInterface";

            public const string SwitchConfig = "SwitchConfig";

            public const string HarddriveMemorySize = "HarddriveMemorySize";

            public const string Id = "Id";

            public const string Type = "Type";

            public const string TargetSlot = "TargetSlot";

            public const string TargetDSNumber = "TargetDSNumber";

            public const string TargetSerialNumber = "TargetSerialNumber";

            public const string Index = "Index";

            public const string VendorPartNumber = "VendorPartNumber";

            public const string PortCount = "PortCount";

            public const string FpgaCoreVersion = "FpgaCoreVersion";

            public const string FpgaVersion = "FpgaVersion";

            public const string FpgaLastUpdate = "FpgaLastUpdate";

            public const string Resolution = "Resolution";

            public const string CylinderMax = "CylinderMax";

            public const string Speed360 = "Speed360";

            public const string Speed720 = "Speed720";

            public const string ApuVersion = "ApuVersion";

            public const string ApuResolution = "ApuResolution";

            public const string ApuSpeed = "ApuSpeed";

            public const string HardwareFunctionalityType = "HardwareFunctionalityType";

            public const string SegmentId = "SegmentId";

            public const string ElectricalInterfaceType = "ElectricalInterfaceType";

            public const string BoardType = "BoardType";

            public const string Configuration = "Configuration";

            public const string BoardName = "BoardName";

            public const string FirmwareLastUpdate = "FirmwareLastUpdate";

            public const string NumberOfOptoAdapters = "NumberOfOptoAdapters";

            public const string NumberOfExtensionOptoAdapters = "NumberOfExtensionOptoAdapters";

            public const string ConsistencyCheckDisabled = "ConsistencyCheckDisabled";

            public const string FirmwareSize = "FirmwareSize";

            public const string FpgaSize = "FpgaSize";

            public const string ActiveFpga = "ActiveFpga";

            public const string Panel = "Panel";

            public const string MpConnections = "MpConnections";

            public const string PhsBusAddress = "PhsBusAddress";

            public const string Version = "Version";

            public const string NumberOfDioCl1Channels = "NumberOfDioCl1Channels";

            public const string NumberOfDioCl2Channels = "NumberOfDioCl2Channels";

            public const string NumberOfAdcCl1Channels = "NumberOfAdcCl1Channels";

            public const string NumberOfAdcCl2Channels = "NumberOfAdcCl2Channels";

            public const string NumberOfDacCl1Channels = "NumberOfDacCl1Channels";

            public const string NumberOfUartChannels = "NumberOfUartChannels";

            public const string NumberOfResolverChannels = "NumberOfResolverChannels";

            public const string AdjustmentDate = "AdjustmentDate";

            public const string FpgaName = "FpgaName";

            public const string FpgaDevice = "FpgaDevice";

            public const string FpgaLogicCells = "FpgaLogicCells";

            public const string FpgaBlockRam = "FpgaBlockRam";

            public const string FpgaDspSlices = "FpgaDspSlices";

            public const string NumberOfCanChannels = "NumberOfCanChannels";

            public const string SystemType = "SystemType";

            public const string FiuChannelType = "FiuChannelType";

            public const string MaxCount = "MaxCount";

            public const string Functionality = "Functionality";

            public const string VoltageRange = "VoltageRange";

            public const string CurrentRange = "CurrentRange";

            public const string ControlRange = "ControlRange";

            public const string IsPSEnabled = "IsPSEnabled";

            public const string PSVoltageRange = "PSVoltageRange";

            public const string PSCurrentRange = "PSCurrentRange";

            public const string PSModelType = "PSModelType";

            public const string InternalLoadDescription = "InternalLoadDescription";

            public const string IsLoadRejectionEnabled = "IsLoadRejectionEnabled";

            public const string FpgaType = "FpgaType";

            public const string PllIC = "PllIC";

            public const string PiggybackType = "PiggybackType";

            public const string LoopbackMask = "LoopbackMask";

            public const string FruAvailable = "FruAvailable";

            public const string GetConnectorNameFunctor = "GetConnectorNameFunctor";

            public const string PotentialRoles = "PotentialRoles";

            public const string SignalPins = "SignalPins";

            public const string IsShared = "IsShared";

            public const string IOResourceId = "IOResourceId";

            public const string BitWidth = "BitWidth";

            public const string Value = "Value";

            public const string SampleTime = "SampleTime";

            public const string CoeffEntriesPerDigFilter = "CoeffEntriesPerDigFilter";

            public const string MeasurementMode = "MeasurementMode";

            public const string ValuePrecise = "ValuePrecise";

            public const string SampleRate = "SampleRate";

            public const string MustVoltage = "MustVoltage";

            public const string DefaultMustVoltage = "DefaultMustVoltage";

            public const string ProportionalFactor = "ProportionalFactor";

            public const string DefaultProportionalFactor = "DefaultProportionalFactor";

            public const string IntegralFactor = "IntegralFactor";

            public const string DefaultIntegralFactor = "DefaultIntegralFactor";

            public const string OutputVoltageOffset = "OutputVoltageOffset";

            public const string DefaultOutputVoltageOffset = "DefaultOutputVoltageOffset";

            public const string OutputVoltagMinimumSaturation = "OutputVoltagMinimumSaturation";

            public const string DefaultOutputVoltagMinimumSaturation = "DefaultOutputVoltagMinimumSaturation";

            public const string OutputVoltagMaximumSaturation = "OutputVoltagMaximumSaturation";

            public const string DefaultOutputVoltagMaximumSaturation = "DefaultOutputVoltagMaximumSaturation";

            public const string IntegratorMinimumSaturation = "IntegratorMinimumSaturation";

            public const string DefaultIntegratorMinimumSaturation = "DefaultIntegratorMinimumSaturation";

            public const string IntegratorMaximumSaturation = "IntegratorMaximumSaturation";

            public const string DefaultIntegratorMaximumSaturation = "DefaultIntegratorMaximumSaturation";

            public const string GalvanicIsolation = "GalvanicIsolation";

            public const string MinimumUpdatePeriod = "MinimumUpdatePeriod";

            public const string VoltagePolarity = "VoltagePolarity";

            public const string MaximumUpdateRate = "MaximumUpdateRate";

            public const string SettlingTime = "SettlingTime";

            public const string MaximumTimeVector = "MaximumTimeVector";

            public const string MinimumTimeVector = "MinimumTimeVector";

            public const string TimeMemorySize = "TimeMemorySize";

            public const string DataMemorySize = "DataMemorySize";

            public const string Interface = "Interface";

            public const string MaximumVoltage = "MaximumVoltage";

            public const string AdcMaximumVoltage = "AdcMaximumVoltage";

            public const string ProtectionVoltage = "ProtectionVoltage";

            public const string EventGenerationSupported = "EventGenerationSupported";

            public const string CamPulseCount = "CamPulseCount";

            public const string CamTolerance = "CamTolerance";

            public const string PhaseShiftMeas = "PhaseShiftMeas";

            public const string SlewRateLimit = "SlewRateLimit";

            public const string CamErrorThreshold = "CamErrorThreshold";

            public const string MaxPhaseShiftForSync = "MaxPhaseShiftForSync";

            public const string MinPhaseShiftForSync = "MinPhaseShiftForSync";

            public const string PhaseOffset = "PhaseOffset";

            public const string DefaultPhaseOffset = "DefaultPhaseOffset";

            public const string PhaseShift = "PhaseShift";

            public const string DefaultPhaseShift = "DefaultPhaseShift";

            public const string TimeDelay = "TimeDelay";

            public const string DefaultTimeDelay = "DefaultTimeDelay";

            public const string TimeForward = "TimeForward";

            public const string DefaultTimeForward = "DefaultTimeForward";

            public const string TimeReverse = "TimeReverse";

            public const string DefaultTimeReverse = "DefaultTimeReverse";

            public const string TimeInactive = "TimeInactive";

            public const string DefaultTimeInactive = "DefaultTimeInactive";

            public const string WavetableLength = "WavetableLength";

            public const string WavetableCountMax = "WavetableCountMax";

            public const string WavetableFileExtension = "WavetableFileExtension";

            public const string ConnectedSetupInstancesMax = "ConnectedSetupInstancesMax";

            public const string ConnectedCamInInstancesMax = "ConnectedCamInInstancesMax";

            public const string SpeedResult = "SpeedResult";

            public const string PulseDurationFwd = "PulseDurationFwd";

            public const string PulseDurationRev = "PulseDurationRev";

            public const string PulseDuration = "PulseDuration";

            public const string PeriodAngle = "PeriodAngle";

            public const string DigitalOutputMode = "DigitalOutputMode";

            public const string IsTristateEnabled = "IsTristateEnabled";

            public const string Deadtime = "Deadtime";

            public const string HighSideVoltageReference = "HighSideVoltageReference";

            public const string LowSideVolltageReference = "LowSideVolltageReference";

            public const string MaximumOutputFrequency = "MaximumOutputFrequency";

            public const string SignalOutputDelay = "SignalOutputDelay";

            public const string MaximumEdgeCount = "MaximumEdgeCount";

            public const string PulseLength = "PulseLength";

            public const string MaximumCurrent = "MaximumCurrent";

            public const string EnhancementModes = "EnhancementModes";

            public const string ParallelEnhancementFactor = "ParallelEnhancementFactor";

            public const string OutputRegisterWordWidth = "OutputRegisterWordWidth";

            public const string MaximumSpecificEncoderSpeed = "MaximumSpecificEncoderSpeed";

            public const string FailureClasses = "FailureClasses";

            public const string PinNumber = "PinNumber";

            public const string HysteresisCurrent = "HysteresisCurrent";

            public const string DefaultHysteresisCurrent = "DefaultHysteresisCurrent";

            public const string HysteresisVoltage = "HysteresisVoltage";

            public const string DefaultHysteresisVoltage = "DefaultHysteresisVoltage";

            public const string PulseCount = "PulseCount";

            public const string DefaultPulseCount = "DefaultPulseCount";

            public const string WindowCount = "WindowCount";

            public const string WindowRange = "WindowRange";

            public const string PulseDurationLimit = "PulseDurationLimit";

            public const string PeakADuration = "PeakADuration";

            public const string PeakBDuration = "PeakBDuration";

            public const string InputGainMax = "InputGainMax";

            public const string FilterFilesMax = "FilterFilesMax";

            public const string Frequency = "Frequency";

            public const string DefaultFrequency = "DefaultFrequency";

            public const string SignalNumber = "SignalNumber";

            public const string DampingFactor = "DampingFactor";

            public const string DefaultDampingFactor = "DefaultDampingFactor";

            public const string StartAngle = "StartAngle";

            public const string MeasurementPoint = "MeasurementPoint";

            public const string Range = "Range";

            public const string AdcResolution = "AdcResolution";

            public const string AdcResolution24 = "AdcResolution24";

            public const string MaximumEdgeNumber = "MaximumEdgeNumber";

            public const string PulseDelay = "PulseDelay";

            public const string DefaultPulseDelay = "DefaultPulseDelay";

            public const string DefaultPulseLength = "DefaultPulseLength";

            public const string HighTicksSync = "HighTicksSync";

            public const string DefaultHighTicksSync = "DefaultHighTicksSync";

            public const string HighTicksZeroNibble = "HighTicksZeroNibble";

            public const string DefaultHighTicksZeroNibble = "DefaultHighTicksZeroNibble";

            public const string LowTicks = "LowTicks";

            public const string DefaultLowTicks = "DefaultLowTicks";

            public const string Nibble = "Nibble";

            public const string DefaultNibble = "DefaultNibble";

            public const string NibblesPerMessage = "NibblesPerMessage";

            public const string DefaultNibblesPerMessage = "DefaultNibblesPerMessage";

            public const string TickPeriod = "TickPeriod";

            public const string DefaultTickPeriod = "DefaultTickPeriod";

            public const string TickPeriodNominal = "TickPeriodNominal";

            public const string TickPeriodTolerance = "TickPeriodTolerance";

            public const string DefaultTickPeriodTolerance = "DefaultTickPeriodTolerance";

            public const string PauseValue = "PauseValue";

            public const string MaximumMessageCount = "MaximumMessageCount";

            public const string TimeoutMax = "TimeoutMax";

            public const string Hysteresis = "Hysteresis";

            public const string Threshold = "Threshold";

            public const string SignalVoltage = "SignalVoltage";

            public const string MaximumInputFrequency = "MaximumInputFrequency";

            public const string SignalInputDelay = "SignalInputDelay";

            public const string IC = "IC";

            public const string TypeInfo = "TypeInfo";

            public const string MaximumBaudrate = "MaximumBaudrate";

            public const string MaximumBaudrateDataphase = "MaximumBaudrateDataphase";

            public const string IsIsoSupported = "IsIsoSupported";

            public const string IsNonIsoSupported = "IsNonIsoSupported";

            public const string HasWakeUpSleepSupport = "HasWakeUpSleepSupport";

            public const string HasPartialNetworkingSupport = "HasPartialNetworkingSupport";

            public const string HasBusErrorSupport = "HasBusErrorSupport";

            public const string HasFeedTroughOption = "HasFeedTroughOption";

            public const string TriggerLevel = "TriggerLevel";

            public const string TimeStampMax = "TimeStampMax";

            public const string MaximumRepeats = "MaximumRepeats";

            public const string MinimumUpdatePeriodSwitch = "MinimumUpdatePeriodSwitch";

            public const string MinimumUpdatePeriodVoltage = "MinimumUpdatePeriodVoltage";

            public const string MinimumUpdatePeriodCurrent = "MinimumUpdatePeriodCurrent";

            public const string MaximumUpdatePeriod = "MaximumUpdatePeriod";

            public const string UserSpeed = "UserSpeed";

            public const string UserPulseWidth = "UserPulseWidth";

            public const string LoadDescription = "LoadDescription";

            public const string TripValue = "TripValue";

            public const string Bandwidth = "Bandwidth";

            public const string Order = "Order";

            public const string FilterType = "FilterType";

            public const string CoeffEntriesType = "CoeffEntriesType";

            public const string FrequencyMaxD2PWM = "FrequencyMaxD2PWM";

            public const string MinimumFrequency = "MinimumFrequency";

            public const string MeasurementDelayTime = "MeasurementDelayTime";

            public const string TimeOutCompletionMinimum = "TimeOutCompletionMinimum";

            public const string DigitalPulseFilter = "DigitalPulseFilter";

            public const string MinimumSampleTime = "MinimumSampleTime";

            public const string ChipType = "ChipType";

            public const string LogicCells = "LogicCells";

            public const string SystemLogicCells = "SystemLogicCells";

            public const string BlockRam = "BlockRam";

            public const string UltraRam = "UltraRam";

            public const string ExternalRam = "ExternalRam";

            public const string DspSlices = "DspSlices";

            public const string FpgaUserVersion = "FpgaUserVersion";

            public const string ModuleCount = "ModuleCount";

            public const string MaximumEventCount = "MaximumEventCount";

            public const string SingleApplicationProcessRequired = "SingleApplicationProcessRequired";

            public const string SequenceTriggerModes = "SequenceTriggerModes";

            public const string SampleTriggerModes = "SampleTriggerModes";

            public const string CaptureMask = "CaptureMask";

            public const string TimeSource = "TimeSource";

            public const string SamplePeriod = "SamplePeriod";

            public const string Timeout = "Timeout";

            public const string TriggerShift = "TriggerShift";

            public const string SequenceDuration = "SequenceDuration";

            public const string MaximumSequenceCount = "MaximumSequenceCount";

            public const string MaximumSequenceLength = "MaximumSequenceLength";

            public const string TriggerAnglePositionLength = "TriggerAnglePositionLength";

            public const string SupportedInterfaces = "SupportedInterfaces";

            public const string SignalTermination = "SignalTermination";

            public const string SupportedOptions = "SupportedOptions";

            public const string PowerWakeupVersion = "PowerWakeupVersion";

            public const string HasPowerWakeupSupport = "HasPowerWakeupSupport";

            public const string TerminationVersion = "TerminationVersion";

            public const string SelectableTermination = "SelectableTermination";

            public const string TerminationValue = "TerminationValue";

            public const string SelectableTerminationAB = "SelectableTerminationAB";

            public const string ParallelTermAB = "ParallelTermAB";

            public const string SelectableTerminationCD = "SelectableTerminationCD";

            public const string ParallelTermCD = "ParallelTermCD";

            public const string TermOvercurrent = "TermOvercurrent";

            public const string HardwareFunctionType = "HardwareFunctionType";

            public const string Medium = "Medium";

            public const string TriggerTypes = "TriggerTypes";

            public const string EventDownsampling = "EventDownsampling";

            public const string DefaultEventDownsampling = "DefaultEventDownsampling";

            public const string EventDelay = "EventDelay";

            public const string DefaultEventDelay = "DefaultEventDelay";

            public const string Deadband = "Deadband";

            public const string DefaultDeadband = "DefaultDeadband";

            public const string SlaveApuCount = "SlaveApuCount";

            public const string SlaveApuResolution = "SlaveApuResolution";

            public const string SlaveApuVersion = "SlaveApuVersion";

            public const string SlaveApuSpeed = "SlaveApuSpeed";

            public const string DefaultTimeout = "DefaultTimeout";

            public const string ClockFrequency = "ClockFrequency";

            public const string ClockFrequencyDefault = "ClockFrequencyDefault";

            public const string BitCountMax = "BitCountMax";

            public const string ChipSelectChannelsMax = "ChipSelectChannelsMax";

            public const string SpiCycles = "SpiCycles";

            public const string WordCount = "WordCount";

            public const string BitCountPerWord = "BitCountPerWord";

            public const string BaudRate = "BaudRate";

            public const string TimeAfterTransfer = "TimeAfterTransfer";

            public const string TimeBeforeTransfer = "TimeBeforeTransfer";

            public const string TimeChipSelectInactive = "TimeChipSelectInactive";

            public const string TimeBetweenWords = "TimeBetweenWords";

            public const string ClockFrequency2 = "ClockFrequency2";

            public const string ClockFrequency2Default = "ClockFrequency2Default";

            public const string ClockPause = "ClockPause";

            public const string ClockPauseDefault = "ClockPauseDefault";

            public const string VoltageLower = "VoltageLower";

            public const string VoltageUpper = "VoltageUpper";

            public const string PolarityConfigurable = "PolarityConfigurable";

            public const string DisplayName = "DisplayName";

            public const string ConnectionType = "ConnectionType";

            public const string Features = "Features";

            public const string IOModuleSlot = "IOModuleSlot";

            public const string IOModulePort = "IOModulePort";

            public const string PowerEnabled = "PowerEnabled";

            public const string Duplex = "Duplex";

            public const string MasterSlaveMode = "MasterSlaveMode";

            public const string Autonegotiation = "Autonegotiation";

            public const string Linkspeed = "Linkspeed";

            public const string DatasetCountMax = "DatasetCountMax";

            public const string DatasetLengthMax = "DatasetLengthMax";

            public const string DatasetNameSizeMax = "DatasetNameSizeMax";

            public const string SystemRebootDelay = "SystemRebootDelay";

            public const string SystemRebootLimit = "SystemRebootLimit";

            public const string ChallengePeriod = "ChallengePeriod";

            public const string ChallengePeriodDefault = "ChallengePeriodDefault";

            public const string TimeoutLimit = "TimeoutLimit";

            public const string TimeoutLimitDefault = "TimeoutLimitDefault";

            public const string FailureCountLimit = "FailureCountLimit";

            public const string FailureCountLimitDefault = "FailureCountLimitDefault";

            public const string ChallengeResponsePairsCount = "ChallengeResponsePairsCount";

            public const string ChallengeResponsePairsCountDefault = "ChallengeResponsePairsCountDefault";

            public const string Count = "Count";

            public const string TypeId = "TypeId";

            public const string HwCompatibilityId = "HwCompatibilityId";

            public const string SwCompatibilityId = "SwCompatibilityId";

            public const string Active = "Active";

            public const string Valid = "Valid";

            public const string Timestamp = "Timestamp";

            public const string Checksum = "Checksum";

            public const string UpdateCounter = "UpdateCounter";

            public const string VersionHistory = "VersionHistory";

            public const string Address = "Address";

            public const string Size = "Size";

            public const string Location = "Location";

            public const string Architecture = "Architecture";

            public const string IsApplicable = "IsApplicable";

            public const string RuntimeId = "RuntimeId";

            public const string MemberCount = "MemberCount";

            public const string Path = "Path";

            public const string BuildDate = "BuildDate";

            public const string LoadDate = "LoadDate";

            public const string State = "State";

            public const string Participants = "Participants";

            public const string DeviceSerial = "DeviceSerial";

            public const string Core = "Core";
        }

        public static class Generator
        {
            public const string Importer_IOBoard = "Importer_IOBoard";

            public const string Importer_Router = "Importer_Router";

            public const string Importer_NetworkCard = "Importer_NetworkCard";

            public const string Importer_RealtimePc = "Importer_RealtimePc";

            public const string Importer_ProcessorBoard = "Importer_ProcessorBoard";

            public const string Importer_Unit = "Importer_Unit";

            public const string Importer_IOModule = "Importer_IOModule";

            public const string Importer_Potential = "Importer_Potential";

            public const string Importer_IOChannelSet = "Importer_IOChannelSet";

            public const string Importer_IOChannel = "Importer_IOChannel";

            public const string HardwareTopology = "HardwareTopology";

            public const string Rack = "Rack";

            public const string Box = "Box";

            public const string Unit = "Unit";

            public const string IOUnit = "IOUnit";

            public const string IOUnitSimple = "IOUnitSimple";

            public const string IOUnitVariant = "IOUnitVariant";

            public const string Slot = "Slot";

            public const string NetworkPort = "NetworkPort";

            public const string SlotPin = "SlotPin";

            public const string Connector = "Connector";

            public const string ConnectorPin = "ConnectorPin";

            public const string Rtpc = "Rtpc";

            public const string ProcessorBoardVariant = "ProcessorBoardVariant";

            public const string EmbeddedPc = "EmbeddedPc";

            public const string EthernetAdapterSet = "EthernetAdapterSet";

            public const string EthernetAdapter = "EthernetAdapter";

            public const string BoardIOModule = "BoardIOModule";

            public const string EthernetSwitchSet = "EthernetSwitchSet";

            public const string EthernetSwitch = "EthernetSwitch";

            public const string Harddrive = "Harddrive";

            public const string ThirdPartySolution = "ThirdPartySolution";

            public const string InterBoardConnection = "InterBoardConnection";

            public const string MultiGigabitOptoTransceiver = "MultiGigabitOptoTransceiver";

            public const string Netc = "Netc";

            public const string AngleUnit = "AngleUnit";

            public const string AngleUnitSet = "AngleUnitSet";

            public const string IocnetRouter = "IocnetRouter";

            public const string IocnetExtensionBoard = "IocnetExtensionBoard";

            public const string FailureSegmentSwitchUnit = "FailureSegmentSwitchUnit";

            public const string ConnectorProviderIOModule = "ConnectorProviderIOModule";

            public const string BackplaneIOBoard = "BackplaneIOBoard";

            public const string BackplaneConnectorProviderIOBoard = "BackplaneConnectorProviderIOBoard";

            public const string LinkIOBoard = "LinkIOBoard";

            public const string LinkIOModuleProviderIOBoard = "LinkIOModuleProviderIOBoard";

            public const string BackplaneIOModuleProviderIOBoard = "BackplaneIOModuleProviderIOBoard";

            public const string PluginIOBoard = "PluginIOBoard";

            public const string SlotIOBoard = "SlotIOBoard";

            public const string SlotIOAdaptor = "SlotIOAdaptor";

            public const string DeviceStub = "DeviceStub";

            public const string ProcessorBoard = "ProcessorBoard";

            public const string EmbeddedIOBoard = "EmbeddedIOBoard";

            public const string EmbeddedIOModule = "EmbeddedIOModule";

            public const string PiggybackIOModule = "PiggybackIOModule";

            public const string PhsIoRouter = "PhsIoRouter";

            public const string PhsIoBoard = "PhsIoBoard";

            public const string ExtensionBoard = "ExtensionBoard";

            public const string ExtensionBoardIoModule = "ExtensionBoardIoModule";

            public const string IOChannelSet = "IOChannelSet";

            public const string IOModuleChannelSet = "IOModuleChannelSet";

            public const string IOChannel = "IOChannel";

            public const string BusIOChannel = "BusIOChannel";

            public const string IOModuleChannel = "IOModuleChannel";

            public const string Potential = "Potential";

            public const string Potential2 = "Potential2";

            public const string AnalogIn = "AnalogIn";

            public const string AnalogInOut = "AnalogInOut";

            public const string AnalogOut = "AnalogOut";

            public const string AnalogWaveformOut = "AnalogWaveformOut";

            public const string BatterySimulation = "BatterySimulation";

            public const string BoardProtection = "BoardProtection";

            public const string CamIn = "CamIn";

            public const string CrankCam = "CrankCam";

            public const string CrankIn = "CrankIn";

            public const string EngineAngularPulseOut = "EngineAngularPulseOut";

            public const string DigitalOut = "DigitalOut";

            public const string DigitalWaveformOut = "DigitalWaveformOut";

            public const string DigitalWordIn = "DigitalWordIn";

            public const string DigitalWordOut = "DigitalWordOut";

            public const string DigitalPulseIn = "DigitalPulseIn";

            public const string ElectricalRanges = "ElectricalRanges";

            public const string EncoderOut = "EncoderOut";

            public const string Fru = "Fru";

            public const string InjectionIgnitionIn = "InjectionIgnitionIn";

            public const string IgnitionOut = "IgnitionOut";

            public const string InjectionOut = "InjectionOut";

            public const string KnockIn = "KnockIn";

            public const string KnockSignalOut = "KnockSignalOut";

            public const string MeasurementPoint = "MeasurementPoint";

            public const string Noise = "Noise";

            public const string Potentiometer = "Potentiometer";

            public const string PowerControl = "PowerControl";

            public const string PowerSwitchAnalogIn = "PowerSwitchAnalogIn";

            public const string CustomPowerControl = "CustomPowerControl";

            public const string PulseIn = "PulseIn";

            public const string PulseOut = "PulseOut";

            public const string Rsim = "Rsim";

            public const string SentIn = "SentIn";

            public const string SentOut = "SentOut";

            public const string Threshold = "Threshold";

            public const string Transceiver = "Transceiver";

            public const string TransceiverPiggyback = "TransceiverPiggyback";

            public const string TriggerInput = "TriggerInput";

            public const string TimeUnit = "TimeUnit";

            public const string WavetableOut = "WavetableOut";

            public const string WheelspeedOut = "WheelspeedOut";

            public const string SupportedFunctionality = "SupportedFunctionality";

            public const string HardwareLoad = "HardwareLoad";

            public const string HardwareFuse = "HardwareFuse";

            public const string HardwareAnalogFilter = "HardwareAnalogFilter";

            public const string HardwareDigitalFilter = "HardwareDigitalFilter";

            public const string HardwarePwmIn = "HardwarePwmIn";

            public const string HardwarePwmOut = "HardwarePwmOut";

            public const string HardwarePwmSynchAnalogIn = "HardwarePwmSynchAnalogIn";

            public const string HardwareDigitalPulseFilter = "HardwareDigitalPulseFilter";

            public const string SignalCapture = "SignalCapture";

            public const string UserFpga = "UserFpga";

            public const string MultiGigabitTransceiver = "MultiGigabitTransceiver";

            public const string EventGeneration = "EventGeneration";

            public const string BoardRequirement = "BoardRequirement";

            public const string AnalogBurstIn = "AnalogBurstIn";

            public const string ElectricalInterfaceType = "ElectricalInterfaceType";

            public const string FeatureSet = "FeatureSet";

            public const string PowerWakeup = "PowerWakeup";

            public const string Termination = "Termination";

            public const string ParallelTermination = "ParallelTermination";

            public const string TriggerSource = "TriggerSource";

            public const string TriggerSink = "TriggerSink";

            public const string BlockCommutatedPwmOut = "BlockCommutatedPwmOut";

            public const string McPwmOut = "McPwmOut";

            public const string SlaveApu = "SlaveApu";

            public const string EncoderIn = "EncoderIn";

            public const string HallEncoderIn = "HallEncoderIn";

            public const string EndatMaster = "EndatMaster";

            public const string SpiMaster = "SpiMaster";

            public const string SsiMaster = "SsiMaster";

            public const string Polarity = "Polarity";

            public const string ResolverIn = "ResolverIn";

            public const string SwitchPort = "SwitchPort";

            public const string Phy = "Phy";

            public const string NvData = "NvData";

            public const string FusaSetup = "FusaSetup";

            public const string FusaCrmSetup = "FusaCrmSetup";

            public const string IOResource = "IOResource";

            public const string UpdateElement = "UpdateElement";

            public const string Platform = "Platform";

            public const string RealTimeApplicationInstance = "RealTimeApplicationInstance";

            public const string RealTimeApplicationPartInstance = "RealTimeApplicationPartInstance";
        }

        public static class Relation
        {
            public const string ToRack = "ToRack";

            public const string ToUnit = "ToUnit";

            public const string ToUplink = "ToUplink";

            public const string ToProcessingUnit = "ToProcessingUnit";

            public const string ToDownlinkProvider = "ToDownlinkProvider";

            public const string ToDownlinkProviderInverse = "ToDownlinkProviderInverse";

            public const string ToDownlinkProviderPorts = "ToDownlinkProviderPorts";

            public const string ToDownlinkProviderPortsInverse = "ToDownlinkProviderPortsInverse";

            public const string ToBoardIOModule = "ToBoardIOModule";

            public const string ToBoardIOModuleInverse = "ToBoardIOModuleInverse";

            public const string ToSubsidiary = "ToSubsidiary";

            public const string ToSubsidiaryInverse = "ToSubsidiaryInverse";

            public const string ToAttachedBoards = "ToAttachedBoards";

            public const string ToAttachedBoardsInverse = "ToAttachedBoardsInverse";

            public const string ToAttachedSlots = "ToAttachedSlots";

            public const string ToAttachedSlotsInverse = "ToAttachedSlotsInverse";

            public const string ToProvidedSlots = "ToProvidedSlots";

            public const string ToProvidedSlotsInverse = "ToProvidedSlotsInverse";

            public const string ToProvidedHardwarePorts = "ToProvidedHardwarePorts";

            public const string ToProvidedHardwarePortsInverse = "ToProvidedHardwarePortsInverse";

            public const string ToInsertedCard = "ToInsertedCard";

            public const string ToInsertedCardInverse = "ToInsertedCardInverse";

            public const string ToSlots = "ToSlots";

            public const string ToReferencedConnectors = "ToReferencedConnectors";

            public const string ToReferencedConnectorsInverse = "ToReferencedConnectorsInverse";

            public const string ToInsertedDevice = "ToInsertedDevice";

            public const string ToInsertedDeviceInverse = "ToInsertedDeviceInverse";

            public const string ToConnectors = "ToConnectors";

            public const string ToConnectorsInverse = "ToConnectorsInverse";

            public const string ToContainedPins = "ToContainedPins";

            public const string ToContainedPinsInverse = "ToContainedPinsInverse";

            public const string ToConnectedBoard = "ToConnectedBoard";

            public const string UnconnectedElements = "UnconnectedElements";

            public const string HardwareSystems = "HardwareSystems";

            public const string HardwareSystems2 = "HardwareSystems2";

            public const string ResolvedHardwareSystems = "ResolvedHardwareSystems";

            public const string ProcessingUnits = "ProcessingUnits";

            public const string Units = "Units";

            public const string IOBoards = "IOBoards";

            public const string IOChannelSets = "IOChannelSets";

            public const string ToConnectedNodes = "ToConnectedNodes";

            public const string ToConnectedNodesInverse = "ToConnectedNodesInverse";

            public const string ToConnectedNodes2 = "ToConnectedNodes2";

            public const string ToEthernetAdapter = "ToEthernetAdapter";

            public const string ToEthernetAdapterInverse = "ToEthernetAdapterInverse";

            public const string ToEthernetSwitch = "ToEthernetSwitch";

            public const string ToEthernetSwitchInverse = "ToEthernetSwitchInverse";

            public const string ToIOChannelSets = "ToIOChannelSets";

            public const string ToIOChannelSetsInverse = "ToIOChannelSetsInverse";

            public const string ToProvidedIOChannelSets = "ToProvidedIOChannelSets";

            public const string ToIOChannelSetProviders = "ToIOChannelSetProviders";

            public const string ToReferencedIOChannelSet = "ToReferencedIOChannelSet";

            public const string ToReferencedIOChannelSetInverse = "ToReferencedIOChannelSetInverse";

            public const string ToReferencedIOChannels = "ToReferencedIOChannels";

            public const string ToIOChannels = "ToIOChannels";

            public const string ToIOChannelsInverse = "ToIOChannelsInverse";

            public const string ToAttachedPotentials = "ToAttachedPotentials";

            public const string ToAttachedPotentialsInverse = "ToAttachedPotentialsInverse";

            public const string ToReferencedPotentials = "ToReferencedPotentials";

            public const string ToReferencedPotentialsInverse = "ToReferencedPotentialsInverse";

            public const string ToReferencedPins = "ToReferencedPins";

            public const string ToReferencedPinsInverse = "ToReferencedPinsInverse";

            public const string ToHardwareFunctionalities = "ToHardwareFunctionalities";

            public const string ToHardwareFunctionalitiesInverse = "ToHardwareFunctionalitiesInverse";

            public const string ToTransceiver = "ToTransceiver";

            public const string ToUpdateElements = "ToUpdateElements";

            public const string ToUpdateElementsInverse = "ToUpdateElementsInverse";

            public const string Platforms = "Platforms";

            public const string ToHardwareTopology = "ToHardwareTopology";

            public const string ToHardwareTopologyInverse = "ToHardwareTopologyInverse";

            public const string ToProcessingUnits = "ToProcessingUnits";

            public const string ToProcessingUnitsInverse = "ToProcessingUnitsInverse";

            public const string ToConnectedProcessingUnits = "ToConnectedProcessingUnits";

            public const string ToConnectedProcessingUnitsInverse = "ToConnectedProcessingUnitsInverse";

            public const string ToRealTimeApplicationPartInstances = "ToRealTimeApplicationPartInstances";

            public const string ToRealTimeApplicationPartInstancesInverse = "ToRealTimeApplicationPartInstancesInverse";

            public const string ToRealTimeApplicationInstances = "ToRealTimeApplicationInstances";

            public const string ToRealTimeApplicationInstancesInverse = "ToRealTimeApplicationInstancesInverse";

            public const string RealTimeApplicationInstances = "RealTimeApplicationInstances";

            public const string ToAssociatedRealTimeApplicationParts = "ToAssociatedRealTimeApplicationParts";

            public const string ToAssociatedRealTimeApplicationPartsInverse = "ToAssociatedRealTimeApplicationPartsInverse";
        }

        public static class Role
        {
            public const string HardwareElement = "HardwareElement";

            public const string UnconnectedElementsEntity = "UnconnectedElementsEntity";

            public const string HardwareTopology = "HardwareTopology";

            public const string Rack = "Rack";

            public const string Box = "Box";

            public const string Unit = "Unit";

            public const string IOUnit = "IOUnit";

            public const string IOUnitPlain = "IOUnitPlain";

            public const string IOUnitVariant = "IOUnitVariant";

            public const string Slot = "Slot";

            public const string NetworkPort = "NetworkPort";

            public const string SlotPin = "SlotPin";

            public const string ConnectorUser = "ConnectorUser";

            public const string ConnectorProvider = "ConnectorProvider";

            public const string Connector = "Connector";

            public const string Pin = "Pin";

            public const string ConnectorPin = "ConnectorPin";

            public const string HardwareProduct = "HardwareProduct";

            public const string ProcessingUnit = "ProcessingUnit";

            public const string CpuInfoProperties = "CpuInfoProperties";

            public const string RtpcBase = "RtpcBase";

            public const string Rtpc = "Rtpc";

            public const string ProcessorBoardVariant = "ProcessorBoardVariant";

            public const string EmbeddedPc = "EmbeddedPc";

            public const string EthernetAdapterSet = "EthernetAdapterSet";

            public const string EthernetAdapter = "EthernetAdapter";

            public const string BoardIOModule = "BoardIOModule";

            public const string EthernetSwitchSet = "EthernetSwitchSet";

            public const string EthernetSwitch = "EthernetSwitch";

            public const string Harddrive = "Harddrive";

            public const string ThirdPartySolution = "ThirdPartySolution";

            public const string InterBoardConnection = "InterBoardConnection";

            public const string MultiGigabitOptoTransceiver = "MultiGigabitOptoTransceiver";

            public const string Netc = "Netc";

            public const string AngleUnit = "AngleUnit";

            public const string AngleUnitSet = "AngleUnitSet";

            public const string DownlinkProvider = "DownlinkProvider";

            public const string DownlinkUser = "DownlinkUser";

            public const string IocnetRouter = "IocnetRouter";

            public const string IocnetExtensionBoard = "IocnetExtensionBoard";

            public const string FailureSegmentSwitchUnit = "FailureSegmentSwitchUnit";

            public const string IOBoard = "IOBoard";

            public const string IOBoardVariant = "IOBoardVariant";

            public const string IOModuleProvider = "IOModuleProvider";

            public const string SolutionBoard = "SolutionBoard";

            public const string IOModule = "IOModule";

            public const string ConnectorProviderIOModule = "ConnectorProviderIOModule";

            public const string BackplaneIOBoard = "BackplaneIOBoard";

            public const string BackplaneConnectorProviderIOBoard = "BackplaneConnectorProviderIOBoard";

            public const string LinkIOBoard = "LinkIOBoard";

            public const string LinkIOModuleProviderIOBoard = "LinkIOModuleProviderIOBoard";

            public const string BackplaneIOModuleProviderIOBoard = "BackplaneIOModuleProviderIOBoard";

            public const string PluginIOBoard = "PluginIOBoard";

            public const string SlotIOBoard = "SlotIOBoard";

            public const string SlotIOAdaptor = "SlotIOAdaptor";

            public const string DeviceStub = "DeviceStub";

            public const string ProcessorBoard = "ProcessorBoard";

            public const string EmbeddedIOBoard = "EmbeddedIOBoard";

            public const string EmbeddedIOModule = "EmbeddedIOModule";

            public const string PiggybackIOModule = "PiggybackIOModule";

            public const string PhsIoRouter = "PhsIoRouter";

            public const string PhsIoBoard = "PhsIoBoard";

            public const string ExtensionBoard = "ExtensionBoard";

            public const string ExtensionBoardIoModule = "ExtensionBoardIoModule";

            public const string IOChannelSet = "IOChannelSet";

            public const string CommonIOChannelSet = "CommonIOChannelSet";

            public const string IOModuleChannelSet = "IOModuleChannelSet";

            public const string IOChannel = "IOChannel";

            public const string CommonIOChannel = "CommonIOChannel";

            public const string BusIOChannel = "BusIOChannel";

            public const string IOModuleChannel = "IOModuleChannel";

            public const string PotentialProvider = "PotentialProvider";

            public const string Potential = "Potential";

            public const string Potential2 = "Potential2";

            public const string HardwareFunctionality = "HardwareFunctionality";

            public const string AnalogIn = "AnalogIn";

            public const string AnalogInOut = "AnalogInOut";

            public const string AnalogOut = "AnalogOut";

            public const string AnalogWaveformOut = "AnalogWaveformOut";

            public const string BatterySimulation = "BatterySimulation";

            public const string BoardProtection = "BoardProtection";

            public const string CamIn = "CamIn";

            public const string CrankCam = "CrankCam";

            public const string CrankIn = "CrankIn";

            public const string EngineAngularPulseOut = "EngineAngularPulseOut";

            public const string DigitalOut = "DigitalOut";

            public const string DigitalWaveformOut = "DigitalWaveformOut";

            public const string DigitalWordIn = "DigitalWordIn";

            public const string DigitalWordOut = "DigitalWordOut";

            public const string DigitalPulseIn = "DigitalPulseIn";

            public const string ElectricalRanges = "ElectricalRanges";

            public const string EncoderOut = "EncoderOut";

            public const string Fru = "Fru";

            public const string InjectionIgnitionIn = "InjectionIgnitionIn";

            public const string IgnitionOut = "IgnitionOut";

            public const string InjectionOut = "InjectionOut";

            public const string KnockIn = "KnockIn";

            public const string KnockSignalOut = "KnockSignalOut";

            public const string MeasurementPoint = "MeasurementPoint";

            public const string Noise = "Noise";

            public const string Potentiometer = "Potentiometer";

            public const string PowerControl = "PowerControl";

            public const string PowerSwitchAnalogIn = "PowerSwitchAnalogIn";

            public const string CustomPowerControl = "CustomPowerControl";

            public const string PulseIn = "PulseIn";

            public const string PulseOut = "PulseOut";

            public const string Rsim = "Rsim";

            public const string SentIn = "SentIn";

            public const string SentOut = "SentOut";

            public const string Threshold = "Threshold";

            public const string Transceiver = "Transceiver";

            public const string TransceiverPiggyback = "TransceiverPiggyback";

            public const string TriggerInput = "TriggerInput";

            public const string TimeUnit = "TimeUnit";

            public const string WavetableOut = "WavetableOut";

            public const string WheelspeedOut = "WheelspeedOut";

            public const string SupportedFunctionality = "SupportedFunctionality";

            public const string HardwareLoad = "HardwareLoad";

            public const string HardwareFuse = "HardwareFuse";

            public const string HardwareAnalogFilter = "HardwareAnalogFilter";

            public const string HardwareDigitalFilter = "HardwareDigitalFilter";

            public const string HardwarePwmIn = "HardwarePwmIn";

            public const string HardwarePwmOut = "HardwarePwmOut";

            public const string HardwarePwmSynchAnalogIn = "HardwarePwmSynchAnalogIn";

            public const string HardwareDigitalPulseFilter = "HardwareDigitalPulseFilter";

            public const string SignalCapture = "SignalCapture";

            public const string UserFpga = "UserFpga";

            public const string MultiGigabitTransceiver = "MultiGigabitTransceiver";

            public const string EventGeneration = "EventGeneration";

            public const string BoardRequirement = "BoardRequirement";

            public const string AnalogBurstIn = "AnalogBurstIn";

            public const string ElectricalInterfaceType = "ElectricalInterfaceType";

            public const string FeatureSet = "FeatureSet";

            public const string PowerWakeup = "PowerWakeup";

            public const string Termination = "Termination";

            public const string ParallelTermination = "ParallelTermination";

            public const string TriggerSource = "TriggerSource";

            public const string TriggerSink = "TriggerSink";

            public const string BlockCommutatedPwmOut = "BlockCommutatedPwmOut";

            public const string McPwmOut = "McPwmOut";

            public const string SlaveApu = "SlaveApu";

            public const string EncoderIn = "EncoderIn";

            public const string HallEncoderIn = "HallEncoderIn";

            public const string EndatMaster = "EndatMaster";

            public const string SpiMaster = "SpiMaster";

            public const string SsiMaster = "SsiMaster";

            public const string Polarity = "Polarity";

            public const string ResolverIn = "ResolverIn";

            public const string SwitchPort = "SwitchPort";

            public const string Phy = "Phy";

            public const string NvData = "NvData";

            public const string FusaSetup = "FusaSetup";

            public const string FusaCrmSetup = "FusaCrmSetup";

            public const string IOResource = "IOResource";

            public const string UpdateElement = "UpdateElement";

            public const string Platform = "Platform";

            public const string RTApplicationInstance = "RTApplicationInstance";

            public const string RTApplicationPartInstance = "RTApplicationPartInstance";
        }
    }
}
