// The typed generators of the generated typed access (AccessInterfaceCodeGenerator): each
// generates the entities of the entity type of its name, through the kernel's generator that it
// wraps. Written from the names that the generated code uses.
namespace torneTec.Common.CorePlatformManagement.DataAccess.SpecialGenerator
{
    using System.Collections.Generic;
    using torneTec.Common.Foundation.FundamentalTypes;
    using TorneTec.Hbc.Data;

    /// <summary>Generates through the wrapped generator.</summary>
    public abstract class SpecialGeneratorBase : IGenerator<IObjectBase>
    {
        /// <summary>
        /// Set once; each of the four members below forwards to it.
        /// </summary>
        private readonly IGenerator<IObjectBase> generator;

        /// <summary>
        /// There is no null check, so a null generator fails only at the first call.
        /// </summary>
        protected SpecialGeneratorBase(IGenerator<IObjectBase> generator)
        {
            this.generator = generator;
        }

        /// <summary>
        /// The args array and the result pass through unchanged.
        /// </summary>
        public IObjectBase Generate(params object[] args)
        {
            return generator.Generate(args);
        }

        /// <summary>
        /// The inner enumerable is returned as it is, so any deferred generation stays deferred
        /// until enumerated.
        /// </summary>
        public IEnumerable<IObjectBase> GenerateMultiple(int n, params object[] args)
        {
            return generator.GenerateMultiple(n, args);
        }

        public Bool3 CanGenerateMultiple(int n, params object[] args)
        {
            return generator.CanGenerateMultiple(n, args);
        }

        /// <summary>
        /// Both out values are assigned by the wrapped generator.
        /// </summary>
        public void GetGenerateMultipleRange(out int min, out int max, params object[] args)
        {
            generator.GetGenerateMultipleRange(out min, out max, args);
        }
    }

    /// <summary>
    /// Like every class below, it adds only a constructor that hands the generator to the base
    /// class. It therefore behaves exactly as the wrapped generator does, and only its type tells
    /// it apart from the others.
    /// </summary>
    public sealed class AnalogBurstIn : SpecialGeneratorBase
    {
        public AnalogBurstIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class AnalogIn : SpecialGeneratorBase
    {
        public AnalogIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class AnalogInOut : SpecialGeneratorBase
    {
        public AnalogInOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class AnalogOut : SpecialGeneratorBase
    {
        public AnalogOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class AnalogWaveformOut : SpecialGeneratorBase
    {
        public AnalogWaveformOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class BatterySimulation : SpecialGeneratorBase
    {
        public BatterySimulation(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class BlockCommutatedPwmOut : SpecialGeneratorBase
    {
        public BlockCommutatedPwmOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class BoardIOModule : SpecialGeneratorBase
    {
        public BoardIOModule(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class BoardProtection : SpecialGeneratorBase
    {
        public BoardProtection(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class BoardRequirement : SpecialGeneratorBase
    {
        public BoardRequirement(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class CamIn : SpecialGeneratorBase
    {
        public CamIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class CrankCam : SpecialGeneratorBase
    {
        public CrankCam(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class CrankIn : SpecialGeneratorBase
    {
        public CrankIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class CustomPowerControl : SpecialGeneratorBase
    {
        public CustomPowerControl(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class DigitalOut : SpecialGeneratorBase
    {
        public DigitalOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class DigitalPulseIn : SpecialGeneratorBase
    {
        public DigitalPulseIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class DigitalWaveformOut : SpecialGeneratorBase
    {
        public DigitalWaveformOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class DigitalWordIn : SpecialGeneratorBase
    {
        public DigitalWordIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class DigitalWordOut : SpecialGeneratorBase
    {
        public DigitalWordOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    /// <summary>
    /// Shares its name with the code list class in CommonTypes, but it is a different type in a
    /// different namespace. Code that imports both namespaces must qualify the name.
    /// </summary>
    public sealed class ElectricalInterfaceType : SpecialGeneratorBase
    {
        public ElectricalInterfaceType(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class ElectricalRanges : SpecialGeneratorBase
    {
        public ElectricalRanges(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EncoderIn : SpecialGeneratorBase
    {
        public EncoderIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EncoderOut : SpecialGeneratorBase
    {
        public EncoderOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EndatMaster : SpecialGeneratorBase
    {
        public EndatMaster(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EngineAngularPulseOut : SpecialGeneratorBase
    {
        public EngineAngularPulseOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EthernetAdapter : SpecialGeneratorBase
    {
        public EthernetAdapter(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EthernetSwitch : SpecialGeneratorBase
    {
        public EthernetSwitch(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class EventGeneration : SpecialGeneratorBase
    {
        public EventGeneration(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class FeatureSet : SpecialGeneratorBase
    {
        public FeatureSet(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Fru : SpecialGeneratorBase
    {
        public Fru(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class FusaCrmSetup : SpecialGeneratorBase
    {
        public FusaCrmSetup(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class FusaSetup : SpecialGeneratorBase
    {
        public FusaSetup(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HallEncoderIn : SpecialGeneratorBase
    {
        public HallEncoderIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwareAnalogFilter : SpecialGeneratorBase
    {
        public HardwareAnalogFilter(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwareDigitalFilter : SpecialGeneratorBase
    {
        public HardwareDigitalFilter(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwareDigitalPulseFilter : SpecialGeneratorBase
    {
        public HardwareDigitalPulseFilter(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwareFuse : SpecialGeneratorBase
    {
        public HardwareFuse(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwareLoad : SpecialGeneratorBase
    {
        public HardwareLoad(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwarePwmIn : SpecialGeneratorBase
    {
        public HardwarePwmIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwarePwmOut : SpecialGeneratorBase
    {
        public HardwarePwmOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class HardwarePwmSynchAnalogIn : SpecialGeneratorBase
    {
        public HardwarePwmSynchAnalogIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class IOResource : SpecialGeneratorBase
    {
        public IOResource(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class IgnitionOut : SpecialGeneratorBase
    {
        public IgnitionOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class InjectionIgnitionIn : SpecialGeneratorBase
    {
        public InjectionIgnitionIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class InjectionOut : SpecialGeneratorBase
    {
        public InjectionOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class KnockIn : SpecialGeneratorBase
    {
        public KnockIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class KnockSignalOut : SpecialGeneratorBase
    {
        public KnockSignalOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class McPwmOut : SpecialGeneratorBase
    {
        public McPwmOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class MeasurementPoint : SpecialGeneratorBase
    {
        public MeasurementPoint(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class MultiGigabitTransceiver : SpecialGeneratorBase
    {
        public MultiGigabitTransceiver(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Netc : SpecialGeneratorBase
    {
        public Netc(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Noise : SpecialGeneratorBase
    {
        public Noise(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class NvData : SpecialGeneratorBase
    {
        public NvData(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class ParallelTermination : SpecialGeneratorBase
    {
        public ParallelTermination(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Phy : SpecialGeneratorBase
    {
        public Phy(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Polarity : SpecialGeneratorBase
    {
        public Polarity(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Potentiometer : SpecialGeneratorBase
    {
        public Potentiometer(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class PowerControl : SpecialGeneratorBase
    {
        public PowerControl(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class PowerSwitchAnalogIn : SpecialGeneratorBase
    {
        public PowerSwitchAnalogIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class PowerWakeup : SpecialGeneratorBase
    {
        public PowerWakeup(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class PulseIn : SpecialGeneratorBase
    {
        public PulseIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class PulseOut : SpecialGeneratorBase
    {
        public PulseOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class ResolverIn : SpecialGeneratorBase
    {
        public ResolverIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Rsim : SpecialGeneratorBase
    {
        public Rsim(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SentIn : SpecialGeneratorBase
    {
        public SentIn(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SentOut : SpecialGeneratorBase
    {
        public SentOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SignalCapture : SpecialGeneratorBase
    {
        public SignalCapture(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SlaveApu : SpecialGeneratorBase
    {
        public SlaveApu(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SpiMaster : SpecialGeneratorBase
    {
        public SpiMaster(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SsiMaster : SpecialGeneratorBase
    {
        public SsiMaster(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SupportedFunctionality : SpecialGeneratorBase
    {
        public SupportedFunctionality(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class SwitchPort : SpecialGeneratorBase
    {
        public SwitchPort(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Termination : SpecialGeneratorBase
    {
        public Termination(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Threshold : SpecialGeneratorBase
    {
        public Threshold(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class TimeUnit : SpecialGeneratorBase
    {
        public TimeUnit(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class Transceiver : SpecialGeneratorBase
    {
        public Transceiver(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class TransceiverPiggyback : SpecialGeneratorBase
    {
        public TransceiverPiggyback(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class TriggerInput : SpecialGeneratorBase
    {
        public TriggerInput(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class TriggerSink : SpecialGeneratorBase
    {
        public TriggerSink(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class TriggerSource : SpecialGeneratorBase
    {
        public TriggerSource(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class UpdateElement : SpecialGeneratorBase
    {
        public UpdateElement(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class UserFpga : SpecialGeneratorBase
    {
        public UserFpga(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    public sealed class WavetableOut : SpecialGeneratorBase
    {
        public WavetableOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

    /// <summary>
    /// Nothing here, or in any other subclass, checks that the wrapped generator makes entities of
    /// the type this class is named after; whatever generator is passed in is used as is.
    /// </summary>
    public sealed class WheelspeedOut : SpecialGeneratorBase
    {
        public WheelspeedOut(IGenerator<IObjectBase> generator) : base(generator) { }
    }

}
