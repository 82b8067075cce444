using torneTec.DataAccessDataAccess;
using System;
using System.CodeDom.Compiler;
using torneTec.Common.CorePlatformManagement.DataAccess.RoleInterface;


namespace torneTec.Common.CorePlatformManagement.DataAccess.Extensions
{
    /// <summary/>
    public static partial class PropertyAndAssociationExtensions
    {
        /// <summary/>
        public static partial class Implementation
        {
            /// <summary/>
            public sealed partial class Rsim : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public RsimAssociation Association
                {
                    // The getter reads no field and computes nothing, so every call on every
                    // instance returns default(RsimAssociation). That is null if the type is a
                    // reference type and a zeroed value if it is a struct. Callers get no
                    // per-instance data through this member.
                    get { return default(RsimAssociation); }
                }

                /// <summary>
                /// This is an explicit interface implementation, so GetType through
                /// IHideObjectMethods is reachable only after a cast to that interface. The
                /// ordinary System.Object.GetType stays available on the class itself.
                /// </summary>
                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Inside the class body, the simple name GetType binds to
                    // System.Object.GetType. An explicit interface member cannot be called by its
                    // simple name, so this is not a recursive call. Turning the method into an
                    // implicit public one would change that binding and could make it call itself.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SentIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SentInProperty Property
                {
                    // As with every getter in this file, the result is always
                    // default(SentInProperty), the same value for any instance. Adding state here
                    // would make this class differ from all its sibling classes.
                    get { return default(SentInProperty); }
                }
                /// <summary/>
                public SentInAssociation Association
                {
                    // Returns default(SentInAssociation) and never an instance built from this
                    // object. Code that dereferences the result must handle the case where the
                    // type is a reference type and the value is null.
                    get { return default(SentInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // The class is sealed, so the runtime type returned here is always exactly
                    // SentIn and never a subclass.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SentOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SentOutProperty Property
                {
                    // Constant default(SentOutProperty); no instance state is involved.
                    get { return default(SentOutProperty); }
                }
                /// <summary/>
                public SentOutAssociation Association
                {
                    get { return default(SentOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so this always yields the SentOut type itself.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Threshold : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public ThresholdProperty Property
                {
                    // Always default(ThresholdProperty), whatever instance it is called on.
                    get { return default(ThresholdProperty); }
                }
                /// <summary/>
                public ThresholdAssociation Association
                {
                    get { return default(ThresholdAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the Threshold type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Transceiver : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TransceiverProperty Property
                {
                    // Always default(TransceiverProperty); reading it has no side effects.
                    get { return default(TransceiverProperty); }
                }
                /// <summary/>
                public TransceiverAssociation Association
                {
                    get { return default(TransceiverAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the Transceiver type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class TransceiverPiggyback : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TransceiverPiggybackProperty Property
                {
                    // Always default(TransceiverPiggybackProperty).
                    get { return default(TransceiverPiggybackProperty); }
                }
                /// <summary/>
                public TransceiverPiggybackAssociation Association
                {
                    get { return default(TransceiverPiggybackAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always TransceiverPiggyback. It does not share a
                    // base type with Transceiver in this file.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class TriggerInput : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TriggerInputProperty Property
                {
                    // Always default(TriggerInputProperty).
                    get { return default(TriggerInputProperty); }
                }
                /// <summary/>
                public TriggerInputAssociation Association
                {
                    get { return default(TriggerInputAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the TriggerInput type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class TimeUnit : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TimeUnitProperty Property
                {
                    // Always default(TimeUnitProperty).
                    get { return default(TimeUnitProperty); }
                }
                /// <summary/>
                public TimeUnitAssociation Association
                {
                    get { return default(TimeUnitAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the TimeUnit type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class WavetableOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public WavetableOutProperty Property
                {
                    // Always default(WavetableOutProperty).
                    get { return default(WavetableOutProperty); }
                }
                /// <summary/>
                public WavetableOutAssociation Association
                {
                    get { return default(WavetableOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the WavetableOut type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class WheelspeedOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public WheelspeedOutProperty Property
                {
                    // Always default(WheelspeedOutProperty).
                    get { return default(WheelspeedOutProperty); }
                }
                /// <summary/>
                public WheelspeedOutAssociation Association
                {
                    get { return default(WheelspeedOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the WheelspeedOut type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SupportedFunctionality : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SupportedFunctionalityProperty Property
                {
                    // Always default(SupportedFunctionalityProperty).
                    get { return default(SupportedFunctionalityProperty); }
                }
                /// <summary/>
                public SupportedFunctionalityAssociation Association
                {
                    get { return default(SupportedFunctionalityAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SupportedFunctionality type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwareLoad : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwareLoadProperty Property
                {
                    // Always default(HardwareLoadProperty).
                    get { return default(HardwareLoadProperty); }
                }
                /// <summary/>
                public HardwareLoadAssociation Association
                {
                    get { return default(HardwareLoadAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwareLoad type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwareFuse : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwareFuseProperty Property
                {
                    // Always default(HardwareFuseProperty).
                    get { return default(HardwareFuseProperty); }
                }
                /// <summary/>
                public HardwareFuseAssociation Association
                {
                    get { return default(HardwareFuseAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwareFuse type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwareAnalogFilter : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwareAnalogFilterProperty Property
                {
                    // Always default(HardwareAnalogFilterProperty).
                    get { return default(HardwareAnalogFilterProperty); }
                }
                /// <summary/>
                public HardwareAnalogFilterAssociation Association
                {
                    get { return default(HardwareAnalogFilterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwareAnalogFilter type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwareDigitalFilter : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwareDigitalFilterProperty Property
                {
                    // Always default(HardwareDigitalFilterProperty).
                    get { return default(HardwareDigitalFilterProperty); }
                }
                /// <summary/>
                public HardwareDigitalFilterAssociation Association
                {
                    get { return default(HardwareDigitalFilterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always HardwareDigitalFilter. It is a separate type
                    // from HardwareDigitalPulseFilter below.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwarePwmIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwarePwmInProperty Property
                {
                    // Always default(HardwarePwmInProperty).
                    get { return default(HardwarePwmInProperty); }
                }
                /// <summary/>
                public HardwarePwmInAssociation Association
                {
                    get { return default(HardwarePwmInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwarePwmIn type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwarePwmOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwarePwmOutProperty Property
                {
                    // Always default(HardwarePwmOutProperty).
                    get { return default(HardwarePwmOutProperty); }
                }
                /// <summary/>
                public HardwarePwmOutAssociation Association
                {
                    get { return default(HardwarePwmOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwarePwmOut type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwarePwmSynchAnalogIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwarePwmSynchAnalogInProperty Property
                {
                    // Always default(HardwarePwmSynchAnalogInProperty).
                    get { return default(HardwarePwmSynchAnalogInProperty); }
                }
                /// <summary/>
                public HardwarePwmSynchAnalogInAssociation Association
                {
                    get { return default(HardwarePwmSynchAnalogInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwarePwmSynchAnalogIn type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HardwareDigitalPulseFilter : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HardwareDigitalPulseFilterProperty Property
                {
                    // Always default(HardwareDigitalPulseFilterProperty).
                    get { return default(HardwareDigitalPulseFilterProperty); }
                }
                /// <summary/>
                public HardwareDigitalPulseFilterAssociation Association
                {
                    get { return default(HardwareDigitalPulseFilterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HardwareDigitalPulseFilter type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SignalCapture : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SignalCaptureProperty Property
                {
                    // Always default(SignalCaptureProperty).
                    get { return default(SignalCaptureProperty); }
                }
                /// <summary/>
                public SignalCaptureAssociation Association
                {
                    get { return default(SignalCaptureAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SignalCapture type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class UserFpga : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public UserFpgaProperty Property
                {
                    // Always default(UserFpgaProperty).
                    get { return default(UserFpgaProperty); }
                }
                /// <summary/>
                public UserFpgaAssociation Association
                {
                    get { return default(UserFpgaAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the UserFpga type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class MultiGigabitTransceiver : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public MultiGigabitTransceiverProperty Property
                {
                    // Always default(MultiGigabitTransceiverProperty).
                    get { return default(MultiGigabitTransceiverProperty); }
                }
                /// <summary/>
                public MultiGigabitTransceiverAssociation Association
                {
                    get { return default(MultiGigabitTransceiverAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always MultiGigabitTransceiver. It is a separate
                    // type from Transceiver.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class EventGeneration : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public EventGenerationProperty Property
                {
                    // Always default(EventGenerationProperty).
                    get { return default(EventGenerationProperty); }
                }
                /// <summary/>
                public EventGenerationAssociation Association
                {
                    get { return default(EventGenerationAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the EventGeneration type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class BoardRequirement : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public BoardRequirementProperty Property
                {
                    // Always default(BoardRequirementProperty).
                    get { return default(BoardRequirementProperty); }
                }
                /// <summary/>
                public BoardRequirementAssociation Association
                {
                    get { return default(BoardRequirementAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the BoardRequirement type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class AnalogBurstIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public AnalogBurstInProperty Property
                {
                    // Always default(AnalogBurstInProperty).
                    get { return default(AnalogBurstInProperty); }
                }
                /// <summary/>
                public AnalogBurstInAssociation Association
                {
                    get { return default(AnalogBurstInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the AnalogBurstIn type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class ElectricalInterfaceType : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public ElectricalInterfaceTypeProperty Property
                {
                    // Always default(ElectricalInterfaceTypeProperty).
                    get { return default(ElectricalInterfaceTypeProperty); }
                }
                /// <summary/>
                public ElectricalInterfaceTypeAssociation Association
                {
                    get { return default(ElectricalInterfaceTypeAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the ElectricalInterfaceType class. Despite
                    // the name, this is that class's runtime type and not a value describing an
                    // interface type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class FeatureSet : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public FeatureSetProperty Property
                {
                    // Always default(FeatureSetProperty).
                    get { return default(FeatureSetProperty); }
                }
                /// <summary/>
                public FeatureSetAssociation Association
                {
                    get { return default(FeatureSetAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the FeatureSet type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class PowerWakeup : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public PowerWakeupProperty Property
                {
                    // Always default(PowerWakeupProperty).
                    get { return default(PowerWakeupProperty); }
                }
                /// <summary/>
                public PowerWakeupAssociation Association
                {
                    get { return default(PowerWakeupAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the PowerWakeup type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Termination : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TerminationProperty Property
                {
                    // Always default(TerminationProperty).
                    get { return default(TerminationProperty); }
                }
                /// <summary/>
                public TerminationAssociation Association
                {
                    get { return default(TerminationAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always Termination. ParallelTermination is an
                    // unrelated sibling, not a subclass.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class ParallelTermination : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public ParallelTerminationProperty Property
                {
                    // Always default(ParallelTerminationProperty).
                    get { return default(ParallelTerminationProperty); }
                }
                /// <summary/>
                public ParallelTerminationAssociation Association
                {
                    get { return default(ParallelTerminationAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the ParallelTermination type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class TriggerSource : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TriggerSourceProperty Property
                {
                    // Always default(TriggerSourceProperty).
                    get { return default(TriggerSourceProperty); }
                }
                /// <summary/>
                public TriggerSourceAssociation Association
                {
                    get { return default(TriggerSourceAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the TriggerSource type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class TriggerSink : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public TriggerSinkProperty Property
                {
                    // Always default(TriggerSinkProperty).
                    get { return default(TriggerSinkProperty); }
                }
                /// <summary/>
                public TriggerSinkAssociation Association
                {
                    get { return default(TriggerSinkAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the TriggerSink type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class BlockCommutatedPwmOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public BlockCommutatedPwmOutProperty Property
                {
                    // Always default(BlockCommutatedPwmOutProperty).
                    get { return default(BlockCommutatedPwmOutProperty); }
                }
                /// <summary/>
                public BlockCommutatedPwmOutAssociation Association
                {
                    get { return default(BlockCommutatedPwmOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the BlockCommutatedPwmOut type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class McPwmOut : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public McPwmOutProperty Property
                {
                    // Always default(McPwmOutProperty).
                    get { return default(McPwmOutProperty); }
                }
                /// <summary/>
                public McPwmOutAssociation Association
                {
                    get { return default(McPwmOutAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the McPwmOut type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SlaveApu : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SlaveApuProperty Property
                {
                    // Always default(SlaveApuProperty).
                    get { return default(SlaveApuProperty); }
                }
                /// <summary/>
                public SlaveApuAssociation Association
                {
                    get { return default(SlaveApuAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SlaveApu type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class EncoderIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public EncoderInProperty Property
                {
                    // Always default(EncoderInProperty).
                    get { return default(EncoderInProperty); }
                }
                /// <summary/>
                public EncoderInAssociation Association
                {
                    get { return default(EncoderInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always EncoderIn. HallEncoderIn is a separate
                    // sealed class and does not derive from it.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class HallEncoderIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public HallEncoderInProperty Property
                {
                    // Always default(HallEncoderInProperty).
                    get { return default(HallEncoderInProperty); }
                }
                /// <summary/>
                public HallEncoderInAssociation Association
                {
                    get { return default(HallEncoderInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the HallEncoderIn type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class EndatMaster : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public EndatMasterProperty Property
                {
                    // Always default(EndatMasterProperty).
                    get { return default(EndatMasterProperty); }
                }
                /// <summary/>
                public EndatMasterAssociation Association
                {
                    get { return default(EndatMasterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the EndatMaster type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SpiMaster : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SpiMasterProperty Property
                {
                    // Always default(SpiMasterProperty).
                    get { return default(SpiMasterProperty); }
                }
                /// <summary/>
                public SpiMasterAssociation Association
                {
                    get { return default(SpiMasterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SpiMaster type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SsiMaster : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SsiMasterProperty Property
                {
                    // Always default(SsiMasterProperty).
                    get { return default(SsiMasterProperty); }
                }
                /// <summary/>
                public SsiMasterAssociation Association
                {
                    get { return default(SsiMasterAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SsiMaster type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Polarity : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public PolarityProperty Property
                {
                    // Always default(PolarityProperty).
                    get { return default(PolarityProperty); }
                }
                /// <summary/>
                public PolarityAssociation Association
                {
                    get { return default(PolarityAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the Polarity type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class ResolverIn : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public ResolverInProperty Property
                {
                    // Always default(ResolverInProperty).
                    get { return default(ResolverInProperty); }
                }
                /// <summary/>
                public ResolverInAssociation Association
                {
                    get { return default(ResolverInAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the ResolverIn type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class SwitchPort : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public SwitchPortProperty Property
                {
                    // Always default(SwitchPortProperty).
                    get { return default(SwitchPortProperty); }
                }
                /// <summary/>
                public SwitchPortAssociation Association
                {
                    get { return default(SwitchPortAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the SwitchPort type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Phy : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public PhyProperty Property
                {
                    // Always default(PhyProperty).
                    get { return default(PhyProperty); }
                }
                /// <summary/>
                public PhyAssociation Association
                {
                    get { return default(PhyAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the Phy type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class NvData : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public NvDataProperty Property
                {
                    // Always default(NvDataProperty).
                    get { return default(NvDataProperty); }
                }
                /// <summary/>
                public NvDataAssociation Association
                {
                    get { return default(NvDataAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the NvData type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class FusaSetup : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public FusaSetupProperty Property
                {
                    // Always default(FusaSetupProperty).
                    get { return default(FusaSetupProperty); }
                }
                /// <summary/>
                public FusaSetupAssociation Association
                {
                    get { return default(FusaSetupAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always FusaSetup. FusaCrmSetup is a separate
                    // sibling, not a subclass.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class FusaCrmSetup : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public FusaCrmSetupProperty Property
                {
                    // Always default(FusaCrmSetupProperty).
                    get { return default(FusaCrmSetupProperty); }
                }
                /// <summary/>
                public FusaCrmSetupAssociation Association
                {
                    get { return default(FusaCrmSetupAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the FusaCrmSetup type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class IOResource : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public IOResourceProperty Property
                {
                    // Always default(IOResourceProperty).
                    get { return default(IOResourceProperty); }
                }
                /// <summary/>
                public IOResourceAssociation Association
                {
                    get { return default(IOResourceAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the IOResource type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class UpdateElement : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public UpdateElementProperty Property
                {
                    // Always default(UpdateElementProperty).
                    get { return default(UpdateElementProperty); }
                }
                /// <summary/>
                public UpdateElementAssociation Association
                {
                    get { return default(UpdateElementAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the UpdateElement type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class Platform : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public PlatformProperty Property
                {
                    // Always default(PlatformProperty).
                    get { return default(PlatformProperty); }
                }
                /// <summary/>
                public PlatformAssociation Association
                {
                    get { return default(PlatformAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always the Platform type.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed class RTApplicationInstance : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public RTApplicationInstanceProperty Property
                {
                    // Always default(RTApplicationInstanceProperty).
                    get { return default(RTApplicationInstanceProperty); }
                }
                /// <summary/>
                public RTApplicationInstanceAssociation Association
                {
                    get { return default(RTApplicationInstanceAssociation); }
                }

                Type torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods.GetType()
                {
                    // Sealed, so the result is always RTApplicationInstance.
                    // RTApplicationPartInstance below is a different sealed class.
                    return GetType();
                }
            }
            /// <summary/>
            public sealed partial class RTApplicationPartInstance : torneTec.DataAccessDataAccess.RoleInterface.IHideObjectMethods
            {
                /// <summary/>
                public RTApplicationPartInstanceProperty Property
                {
                    // Like every getter in this file, this returns
                    // default(RTApplicationPartInstanceProperty) regardless of instance. The class
                    // is partial, so adding members elsewhere does not change this value.
                    get { return default(RTApplicationPartInstanceProperty); }
                }
            }
        }
    }
}
