/*
 * Declares five sealed role accessor classes inside the nested Implementation class. Each one
 * exposes a get-only Property container and a get-only Association container. Each also satisfies
 * IHideObjectMethods.GetType by forwarding to System.Object.GetType. The outer static class then
 * holds 158 private static readonly fields, each with one instance of a role accessor type. These
 * instances are built by parameterless constructors when the static class is initialized. The five
 * classes declared here have only get-only properties, so one instance of each can be shared by
 * every caller and thread.
 */
using System;
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;
using torneTec.DataAccessDataAccess.RoleInterface;

namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
  public static partial class PropertyAndAssociationExtensions
  {
    public static partial class Implementation
    {
      /// <summary>
      /// Provides access to data items of the role <see cref="T:torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareElement" />
      /// </summary>
      public sealed class HardwareElement : IHideObjectMethods
      {
        /// <summary>
        /// Gets the instance of the properties container
        /// </summary>
        public HardwareElementProperty Property { get; }

        /// <summary>
        /// Gets the instance of the association container
        /// </summary>
        public HardwareElementAssociation Association { get; }

        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through an
        /// IHideObjectMethods reference. A call to GetType on a variable typed as
        /// Implementation.HardwareElement binds to System.Object.GetType instead, and both give the
        /// same result.
        /// </summary>
        Type IHideObjectMethods.GetType()
        {
          // An explicit implementation cannot be called by its simple name, so this unqualified
          // call binds to System.Object.GetType and does not recurse into this method. For an
          // instance of this class it returns the Type for Implementation.HardwareElement.
          return GetType();
        }
      }

      /// <summary>
      /// Provides access to data items of the role <see cref="T:torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.UnconnectedElementsEntity" />
      /// </summary>
      public sealed class UnconnectedElementsEntity : IHideObjectMethods
      {
        /// <summary>
        /// Gets the instance of the properties container
        /// </summary>
        public UnconnectedElementsEntityProperty Property { get; }

        /// <summary>
        /// Gets the instance of the association container
        /// </summary>
        public UnconnectedElementsEntityAssociation Association { get; }

        /// <summary>
        /// Callers holding the object only as IHideObjectMethods still get its exact runtime type
        /// through this member. They can then branch on the concrete role accessor without casting
        /// first.
        /// </summary>
        Type IHideObjectMethods.GetType()
        {
          // The class is sealed, so no subclass can exist. The Type returned here is therefore
          // always the one for Implementation.UnconnectedElementsEntity, never a derived type.
          return GetType();
        }
      }

      /// <summary>
      /// Provides access to data items of the role <see cref="T:torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.HardwareTopology" />
      /// </summary>
      public sealed class HardwareTopology : IHideObjectMethods
      {
        /// <summary>
        /// Gets the instance of the properties container
        /// </summary>
        public HardwareTopologyProperty Property { get; }

        /// <summary>
        /// Gets the instance of the association container
        /// </summary>
        public HardwareTopologyAssociation Association { get; }

        /// <summary>
        /// This member adds no behaviour of its own. It only makes the inherited Object.GetType
        /// result available under the interface's signature, so the interface contract is met
        /// without changing what GetType reports.
        /// </summary>
        Type IHideObjectMethods.GetType()
        {
          // The runtime keeps a single Type object per loaded type. So the value returned here
          // compares equal with == to typeof(Implementation.HardwareTopology) for every instance
          // of this class.
          return GetType();
        }
      }

      /// <summary>
      /// Provides access to data items of the role <see cref="T:torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.Rack" />
      /// </summary>
      public sealed class Rack : IHideObjectMethods
      {
        /// <summary>
        /// Gets the instance of the properties container
        /// </summary>
        public RackProperty Property { get; }

        /// <summary>
        /// Gets the instance of the association container
        /// </summary>
        public RackAssociation Association { get; }

        /// <summary>
        /// This has the same shape as the other role accessors in this class. A new role accessor
        /// class that implements IHideObjectMethods must supply this explicit member as well, or
        /// the class will not compile.
        /// </summary>
        Type IHideObjectMethods.GetType()
        {
          // This binds to Object.GetType for the reason given above, so it never calls itself. For
          // a Rack instance the result is the Type for Implementation.Rack.
          return GetType();
        }
      }

      /// <summary>
      /// Provides access to data items of the role <see cref="T:torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface.Box" />
      /// </summary>
      public sealed class Box : IHideObjectMethods
      {
        /// <summary>
        /// Gets the instance of the properties container
        /// </summary>
        public BoxProperty Property { get; }

        /// <summary>
        /// Gets the instance of the association container
        /// </summary>
        public BoxAssociation Association { get; }

        /// <summary>
        /// This is the last of the five explicit implementations declared in this part. Like the
        /// others, it only passes the runtime type through and holds no state.
        /// </summary>
        Type IHideObjectMethods.GetType()
        {
          // This returns the Type for Implementation.Box. The value is identical to what
          // Object.GetType gives for the same object, whichever reference type the caller uses.
          return GetType();
        }
      }
    }

    #region Implementation

    /// <summary>
    /// Each initializer runs the role class's parameterless constructor as part of the type
    /// initializer of PropertyAndAssociationExtensions. The class has no static constructor in this
    /// part. Because of that, the runtime may run these initializers at any point up to the first
    /// access of one of its static fields, and possibly earlier.
    /// </summary>
    private static readonly Implementation.HardwareElement HardwareElement_Element = new Implementation.HardwareElement();

    /// <summary>
    /// The readonly modifier fixes the reference, not the object. The object's Property and
    /// Association have no setters, though, so whatever they hold after construction stays the same
    /// for the life of the shared instance.
    /// </summary>
    private static readonly Implementation.UnconnectedElementsEntity UnconnectedElementsEntity_Element = new Implementation.UnconnectedElementsEntity();

    /// <summary>
    /// The runtime runs a type initializer once, under its own lock. Every thread therefore sees
    /// the same reference in each field without extra synchronization.
    /// </summary>
    private static readonly Implementation.HardwareTopology HardwareTopology_Element = new Implementation.HardwareTopology();

    /// <summary>
    /// If any constructor in this list throws, the whole type initializer fails. Every later use of
    /// PropertyAndAssociationExtensions then throws TypeInitializationException, not only use of
    /// the failing field.
    /// </summary>
    private static readonly Implementation.Rack Rack_Element = new Implementation.Rack();

    private static readonly Implementation.Box Box_Element = new Implementation.Box();

    /// <summary>
    /// Static field initializers within one part of a partial class run in textual order. The order
    /// across parts is left unspecified by the C# specification. So no initializer here should read
    /// a static field declared in another part of this class.
    /// </summary>
    private static readonly Implementation.Unit Unit_Element = new Implementation.Unit();

    private static readonly Implementation.IOUnit IOUnit_Element = new Implementation.IOUnit();

    private static readonly Implementation.IOUnitPlain IOUnitPlain_Element = new Implementation.IOUnitPlain();

    private static readonly Implementation.IOUnitVariant IOUnitVariant_Element = new Implementation.IOUnitVariant();

    private static readonly Implementation.Slot Slot_Element = new Implementation.Slot();

    private static readonly Implementation.NetworkPort NetworkPort_Element = new Implementation.NetworkPort();

    private static readonly Implementation.SlotPin SlotPin_Element = new Implementation.SlotPin();

    private static readonly Implementation.ConnectorUser ConnectorUser_Element = new Implementation.ConnectorUser();

    private static readonly Implementation.ConnectorProvider ConnectorProvider_Element = new Implementation.ConnectorProvider();

    private static readonly Implementation.Connector Connector_Element = new Implementation.Connector();

    private static readonly Implementation.Pin Pin_Element = new Implementation.Pin();

    private static readonly Implementation.ConnectorPin ConnectorPin_Element = new Implementation.ConnectorPin();

    private static readonly Implementation.HardwareProduct HardwareProduct_Element = new Implementation.HardwareProduct();

    private static readonly Implementation.ProcessingUnit ProcessingUnit_Element = new Implementation.ProcessingUnit();

    private static readonly Implementation.CpuInfoProperties CpuInfoProperties_Element = new Implementation.CpuInfoProperties();

    /// <summary>
    /// None of these initializers reads another field. For the five classes declared above, the
    /// implicit constructor runs no user code. So for those classes, their position in this list
    /// has no observable effect.
    /// </summary>
    private static readonly Implementation.RtpcBase RtpcBase_Element = new Implementation.RtpcBase();

    private static readonly Implementation.Rtpc Rtpc_Element = new Implementation.Rtpc();

    private static readonly Implementation.ProcessorBoardVariant ProcessorBoardVariant_Element = new Implementation.ProcessorBoardVariant();

    private static readonly Implementation.EmbeddedPc EmbeddedPc_Element = new Implementation.EmbeddedPc();

    private static readonly Implementation.EthernetAdapterSet EthernetAdapterSet_Element = new Implementation.EthernetAdapterSet();

    private static readonly Implementation.EthernetAdapter EthernetAdapter_Element = new Implementation.EthernetAdapter();

    private static readonly Implementation.BoardIOModule BoardIOModule_Element = new Implementation.BoardIOModule();

    private static readonly Implementation.EthernetSwitchSet EthernetSwitchSet_Element = new Implementation.EthernetSwitchSet();

    private static readonly Implementation.EthernetSwitch EthernetSwitch_Element = new Implementation.EthernetSwitch();

    private static readonly Implementation.Harddrive Harddrive_Element = new Implementation.Harddrive();

    private static readonly Implementation.ThirdPartySolution ThirdPartySolution_Element = new Implementation.ThirdPartySolution();

    private static readonly Implementation.InterBoardConnection InterBoardConnection_Element = new Implementation.InterBoardConnection();

    private static readonly Implementation.MultiGigabitOptoTransceiver MultiGigabitOptoTransceiver_Element = new Implementation.MultiGigabitOptoTransceiver();

    private static readonly Implementation.Netc Netc_Element = new Implementation.Netc();

    private static readonly Implementation.AngleUnit AngleUnit_Element = new Implementation.AngleUnit();

    private static readonly Implementation.AngleUnitSet AngleUnitSet_Element = new Implementation.AngleUnitSet();

    private static readonly Implementation.DownlinkProvider DownlinkProvider_Element = new Implementation.DownlinkProvider();

    private static readonly Implementation.DownlinkUser DownlinkUser_Element = new Implementation.DownlinkUser();

    private static readonly Implementation.IocnetRouter IocnetRouter_Element = new Implementation.IocnetRouter();

    private static readonly Implementation.IocnetExtensionBoard IocnetExtensionBoard_Element = new Implementation.IocnetExtensionBoard();

    /// <summary>
    /// These fields do not make the role types singletons. The classes declared above have public
    /// implicit parameterless constructors, so other code can create more instances. Reference
    /// comparisons with those instances will not match the instances held here.
    /// </summary>
    private static readonly Implementation.FailureSegmentSwitchUnit FailureSegmentSwitchUnit_Element = new Implementation.FailureSegmentSwitchUnit();

    private static readonly Implementation.IOBoard IOBoard_Element = new Implementation.IOBoard();

    private static readonly Implementation.IOBoardVariant IOBoardVariant_Element = new Implementation.IOBoardVariant();

    private static readonly Implementation.IOModuleProvider IOModuleProvider_Element = new Implementation.IOModuleProvider();

    private static readonly Implementation.SolutionBoard SolutionBoard_Element = new Implementation.SolutionBoard();

    private static readonly Implementation.IOModule IOModule_Element = new Implementation.IOModule();

    private static readonly Implementation.ConnectorProviderIOModule ConnectorProviderIOModule_Element = new Implementation.ConnectorProviderIOModule();

    private static readonly Implementation.BackplaneIOBoard BackplaneIOBoard_Element = new Implementation.BackplaneIOBoard();

    private static readonly Implementation.BackplaneConnectorProviderIOBoard BackplaneConnectorProviderIOBoard_Element = new Implementation.BackplaneConnectorProviderIOBoard();

    private static readonly Implementation.LinkIOBoard LinkIOBoard_Element = new Implementation.LinkIOBoard();

    private static readonly Implementation.LinkIOModuleProviderIOBoard LinkIOModuleProviderIOBoard_Element = new Implementation.LinkIOModuleProviderIOBoard();

    private static readonly Implementation.BackplaneIOModuleProviderIOBoard BackplaneIOModuleProviderIOBoard_Element = new Implementation.BackplaneIOModuleProviderIOBoard();

    private static readonly Implementation.PluginIOBoard PluginIOBoard_Element = new Implementation.PluginIOBoard();

    private static readonly Implementation.SlotIOBoard SlotIOBoard_Element = new Implementation.SlotIOBoard();

    private static readonly Implementation.SlotIOAdaptor SlotIOAdaptor_Element = new Implementation.SlotIOAdaptor();

    private static readonly Implementation.DeviceStub DeviceStub_Element = new Implementation.DeviceStub();

    private static readonly Implementation.ProcessorBoard ProcessorBoard_Element = new Implementation.ProcessorBoard();

    private static readonly Implementation.EmbeddedIOBoard EmbeddedIOBoard_Element = new Implementation.EmbeddedIOBoard();

    private static readonly Implementation.EmbeddedIOModule EmbeddedIOModule_Element = new Implementation.EmbeddedIOModule();

    private static readonly Implementation.PiggybackIOModule PiggybackIOModule_Element = new Implementation.PiggybackIOModule();

    /// <summary>
    /// The fields are private. Only code inside PropertyAndAssociationExtensions, in any of its
    /// parts, can read them, and that includes the nested Implementation classes, since nested
    /// types may access the private members of the type that contains them.
    /// </summary>
    private static readonly Implementation.PhsIoRouter PhsIoRouter_Element = new Implementation.PhsIoRouter();

    private static readonly Implementation.PhsIoBoard PhsIoBoard_Element = new Implementation.PhsIoBoard();

    private static readonly Implementation.ExtensionBoard ExtensionBoard_Element = new Implementation.ExtensionBoard();

    private static readonly Implementation.ExtensionBoardIoModule ExtensionBoardIoModule_Element = new Implementation.ExtensionBoardIoModule();

    private static readonly Implementation.IOChannelSet IOChannelSet_Element = new Implementation.IOChannelSet();

    private static readonly Implementation.CommonIOChannelSet CommonIOChannelSet_Element = new Implementation.CommonIOChannelSet();

    private static readonly Implementation.IOModuleChannelSet IOModuleChannelSet_Element = new Implementation.IOModuleChannelSet();

    private static readonly Implementation.IOChannel IOChannel_Element = new Implementation.IOChannel();

    private static readonly Implementation.CommonIOChannel CommonIOChannel_Element = new Implementation.CommonIOChannel();

    private static readonly Implementation.BusIOChannel BusIOChannel_Element = new Implementation.BusIOChannel();

    private static readonly Implementation.IOModuleChannel IOModuleChannel_Element = new Implementation.IOModuleChannel();

    private static readonly Implementation.PotentialProvider PotentialProvider_Element = new Implementation.PotentialProvider();

    private static readonly Implementation.Potential Potential_Element = new Implementation.Potential();

    private static readonly Implementation.Potential2 Potential2_Element = new Implementation.Potential2();

    private static readonly Implementation.HardwareFunctionality HardwareFunctionality_Element = new Implementation.HardwareFunctionality();

    private static readonly Implementation.AnalogIn AnalogIn_Element = new Implementation.AnalogIn();

    private static readonly Implementation.AnalogInOut AnalogInOut_Element = new Implementation.AnalogInOut();

    private static readonly Implementation.AnalogOut AnalogOut_Element = new Implementation.AnalogOut();

    private static readonly Implementation.AnalogWaveformOut AnalogWaveformOut_Element = new Implementation.AnalogWaveformOut();

    private static readonly Implementation.BatterySimulation BatterySimulation_Element = new Implementation.BatterySimulation();

    /// <summary>
    /// Every field is named after the role type it holds, followed by the suffix _Element. A new
    /// role fits the pattern by adding a nested Implementation class and one matching field here.
    /// </summary>
    private static readonly Implementation.BoardProtection BoardProtection_Element = new Implementation.BoardProtection();

    private static readonly Implementation.CamIn CamIn_Element = new Implementation.CamIn();

    private static readonly Implementation.CrankCam CrankCam_Element = new Implementation.CrankCam();

    private static readonly Implementation.CrankIn CrankIn_Element = new Implementation.CrankIn();

    private static readonly Implementation.EngineAngularPulseOut EngineAngularPulseOut_Element = new Implementation.EngineAngularPulseOut();

    private static readonly Implementation.DigitalOut DigitalOut_Element = new Implementation.DigitalOut();

    private static readonly Implementation.DigitalWaveformOut DigitalWaveformOut_Element = new Implementation.DigitalWaveformOut();

    private static readonly Implementation.DigitalWordIn DigitalWordIn_Element = new Implementation.DigitalWordIn();

    private static readonly Implementation.DigitalWordOut DigitalWordOut_Element = new Implementation.DigitalWordOut();

    private static readonly Implementation.DigitalPulseIn DigitalPulseIn_Element = new Implementation.DigitalPulseIn();

    private static readonly Implementation.ElectricalRanges ElectricalRanges_Element = new Implementation.ElectricalRanges();

    private static readonly Implementation.EncoderOut EncoderOut_Element = new Implementation.EncoderOut();

    private static readonly Implementation.Fru Fru_Element = new Implementation.Fru();

    private static readonly Implementation.InjectionIgnitionIn InjectionIgnitionIn_Element = new Implementation.InjectionIgnitionIn();

    private static readonly Implementation.IgnitionOut IgnitionOut_Element = new Implementation.IgnitionOut();

    private static readonly Implementation.InjectionOut InjectionOut_Element = new Implementation.InjectionOut();

    private static readonly Implementation.KnockIn KnockIn_Element = new Implementation.KnockIn();

    private static readonly Implementation.KnockSignalOut KnockSignalOut_Element = new Implementation.KnockSignalOut();

    private static readonly Implementation.MeasurementPoint MeasurementPoint_Element = new Implementation.MeasurementPoint();

    private static readonly Implementation.Noise Noise_Element = new Implementation.Noise();

    /// <summary>
    /// All 158 instances are created together when the type initializes, even if a caller needs
    /// only one of them. Adding more fields raises that one-time cost for every first use of the
    /// class.
    /// </summary>
    private static readonly Implementation.Potentiometer Potentiometer_Element = new Implementation.Potentiometer();

    private static readonly Implementation.PowerControl PowerControl_Element = new Implementation.PowerControl();

    private static readonly Implementation.PowerSwitchAnalogIn PowerSwitchAnalogIn_Element = new Implementation.PowerSwitchAnalogIn();

    private static readonly Implementation.CustomPowerControl CustomPowerControl_Element = new Implementation.CustomPowerControl();

    private static readonly Implementation.PulseIn PulseIn_Element = new Implementation.PulseIn();

    private static readonly Implementation.PulseOut PulseOut_Element = new Implementation.PulseOut();

    private static readonly Implementation.Rsim Rsim_Element = new Implementation.Rsim();

    private static readonly Implementation.SentIn SentIn_Element = new Implementation.SentIn();

    private static readonly Implementation.SentOut SentOut_Element = new Implementation.SentOut();

    private static readonly Implementation.Threshold Threshold_Element = new Implementation.Threshold();

    private static readonly Implementation.Transceiver Transceiver_Element = new Implementation.Transceiver();

    private static readonly Implementation.TransceiverPiggyback TransceiverPiggyback_Element = new Implementation.TransceiverPiggyback();

    private static readonly Implementation.TriggerInput TriggerInput_Element = new Implementation.TriggerInput();

    private static readonly Implementation.TimeUnit TimeUnit_Element = new Implementation.TimeUnit();

    private static readonly Implementation.WavetableOut WavetableOut_Element = new Implementation.WavetableOut();

    private static readonly Implementation.WheelspeedOut WheelspeedOut_Element = new Implementation.WheelspeedOut();

    private static readonly Implementation.SupportedFunctionality SupportedFunctionality_Element = new Implementation.SupportedFunctionality();

    private static readonly Implementation.HardwareLoad HardwareLoad_Element = new Implementation.HardwareLoad();

    private static readonly Implementation.HardwareFuse HardwareFuse_Element = new Implementation.HardwareFuse();

    private static readonly Implementation.HardwareAnalogFilter HardwareAnalogFilter_Element = new Implementation.HardwareAnalogFilter();

    /// <summary>
    /// Because these fields are static readonly, assigning one anywhere other than an initializer
    /// or a static constructor of this class is a compile-time error.
    /// </summary>
    private static readonly Implementation.HardwareDigitalFilter HardwareDigitalFilter_Element = new Implementation.HardwareDigitalFilter();

    private static readonly Implementation.HardwarePwmIn HardwarePwmIn_Element = new Implementation.HardwarePwmIn();

    private static readonly Implementation.HardwarePwmOut HardwarePwmOut_Element = new Implementation.HardwarePwmOut();

    private static readonly Implementation.HardwarePwmSynchAnalogIn HardwarePwmSynchAnalogIn_Element = new Implementation.HardwarePwmSynchAnalogIn();

    private static readonly Implementation.HardwareDigitalPulseFilter HardwareDigitalPulseFilter_Element = new Implementation.HardwareDigitalPulseFilter();

    private static readonly Implementation.SignalCapture SignalCapture_Element = new Implementation.SignalCapture();

    private static readonly Implementation.UserFpga UserFpga_Element = new Implementation.UserFpga();

    private static readonly Implementation.MultiGigabitTransceiver MultiGigabitTransceiver_Element = new Implementation.MultiGigabitTransceiver();

    private static readonly Implementation.EventGeneration EventGeneration_Element = new Implementation.EventGeneration();

    private static readonly Implementation.BoardRequirement BoardRequirement_Element = new Implementation.BoardRequirement();

    private static readonly Implementation.AnalogBurstIn AnalogBurstIn_Element = new Implementation.AnalogBurstIn();

    private static readonly Implementation.ElectricalInterfaceType ElectricalInterfaceType_Element = new Implementation.ElectricalInterfaceType();

    private static readonly Implementation.FeatureSet FeatureSet_Element = new Implementation.FeatureSet();

    private static readonly Implementation.PowerWakeup PowerWakeup_Element = new Implementation.PowerWakeup();

    private static readonly Implementation.Termination Termination_Element = new Implementation.Termination();

    private static readonly Implementation.ParallelTermination ParallelTermination_Element = new Implementation.ParallelTermination();

    private static readonly Implementation.TriggerSource TriggerSource_Element = new Implementation.TriggerSource();

    private static readonly Implementation.TriggerSink TriggerSink_Element = new Implementation.TriggerSink();

    private static readonly Implementation.BlockCommutatedPwmOut BlockCommutatedPwmOut_Element = new Implementation.BlockCommutatedPwmOut();

    private static readonly Implementation.McPwmOut McPwmOut_Element = new Implementation.McPwmOut();

    /// <summary>
    /// Each field is declared with the exact type it constructs, so code reading it gets the
    /// concrete role accessor and needs no cast.
    /// </summary>
    private static readonly Implementation.SlaveApu SlaveApu_Element = new Implementation.SlaveApu();

    private static readonly Implementation.EncoderIn EncoderIn_Element = new Implementation.EncoderIn();

    private static readonly Implementation.HallEncoderIn HallEncoderIn_Element = new Implementation.HallEncoderIn();

    private static readonly Implementation.EndatMaster EndatMaster_Element = new Implementation.EndatMaster();

    private static readonly Implementation.SpiMaster SpiMaster_Element = new Implementation.SpiMaster();

    private static readonly Implementation.SsiMaster SsiMaster_Element = new Implementation.SsiMaster();

    private static readonly Implementation.Polarity Polarity_Element = new Implementation.Polarity();

    private static readonly Implementation.ResolverIn ResolverIn_Element = new Implementation.ResolverIn();

    private static readonly Implementation.SwitchPort SwitchPort_Element = new Implementation.SwitchPort();

    private static readonly Implementation.Phy Phy_Element = new Implementation.Phy();

    private static readonly Implementation.NvData NvData_Element = new Implementation.NvData();

    private static readonly Implementation.FusaSetup FusaSetup_Element = new Implementation.FusaSetup();

    private static readonly Implementation.FusaCrmSetup FusaCrmSetup_Element = new Implementation.FusaCrmSetup();

    private static readonly Implementation.IOResource IOResource_Element = new Implementation.IOResource();

    private static readonly Implementation.UpdateElement UpdateElement_Element = new Implementation.UpdateElement();

    private static readonly Implementation.Platform Platform_Element = new Implementation.Platform();

    private static readonly Implementation.RTApplicationInstance RTApplicationInstance_Element = new Implementation.RTApplicationInstance();

    /// <summary>
    /// This is the last entry before the region ends. The region markers only group lines for
    /// editors and have no effect on compilation or on the order of initialization.
    /// </summary>
    private static readonly Implementation.RTApplicationPartInstance RTApplicationPartInstance_Element = new Implementation.RTApplicationPartInstance();
    #endregion
  }
}
