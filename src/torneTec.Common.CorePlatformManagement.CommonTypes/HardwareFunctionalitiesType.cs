/*
 * Defines int codes for kinds of hardware functionality, together with a Values array of every
 * valid code built from the private Value enum. Callers test against the constants, but membership
 * in Values comes only from the enum, which covers 1 to 86 without gaps plus 0 and -1. Several
 * enum numbers have no public constant, so Values holds more codes than the constants name.
 */
using System;
using System.Linq;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

public static class HardwareFunctionalitiesType
{
    /// <summary>
    /// ValueTypeName is a string literal equal to the class name; renaming the class leaves it
    /// unchanged.
    /// </summary>
    public const string ValueTypeName = "HardwareFunctionalitiesType";

    /// <summary>
    /// Constants are listed by name, so their numbers are out of order. A new constant must get a
    /// Value member with the same number before it appears in Values.
    /// </summary>
    public const int AnalogBurstIn = 57;
    public const int AnalogFilter = 2;
    public const int AnalogIn = 1;
    public const int AnalogInOut = 41;
    public const int AnalogOut = 42;
    public const int AnalogWaveformOut = 40;
    public const int BatterySimulation = 28;
    public const int BlockCommutatedPwmOut = 78;
    public const int BoardProtection = 30;
    public const int BoardRequirement = 85;
    public const int ConnectorPin = 3;
    public const int CamIn = 64;
    public const int CrankCam = 4;
    public const int CrankIn = 65;
    public const int CustomPowerControl = 45;
    public const int DigitalInThreshold = 5;
    public const int DigitalFilter = 6;
    public const int DigitalOut = 7;
    public const int DigitalPulseFilter = 43;
    public const int DigitalPulseIn = 62;
    public const int DigitalWaveformOut = 39;
    public const int DigitalWordIn = 37;
    public const int DigitalWordOut = 38;
    public const int ElectricalInterfaceType = 56;
    public const int ElectricalRanges = 8;
    public const int EncoderIn = 60;
    public const int EncoderOut = 35;
    public const int EndatMaster = 77;
    public const int EngineAngularPulseOut = 72;
    public const int EventGeneration = 52;
    public const int FailureSegmentSwitchUnit = 47;
    public const int FeatureSet = 53;
    public const int Fru = 9;
    public const int Functionality = 10;
    public const int FusaSetup = 82;
    public const int FusaCrmSetup = 83;
    public const int Fuse = 11;
    public const int HallEncoderIn = 75;
    public const int IgnitionOut = 73;
    public const int InjectionIgnitionIn = 12;
    public const int InjectionOut = 74;
    public const int IOResource = 61;
    public const int KnockIn = 84;
    public const int KnockSignalOut = 13;
    public const int Load = 14;
    public const int McPwmOut = 59;
    public const int MeasurementPoint = 15;
    public const int MultiGigabitTransceiver = 79;
    public const int Noise = 29;
    public const int NvData = 81;
    public const int ParallelTermination = 86;
    public const int Phy = 69;
    public const int Polarity = 67;
    public const int Potential = 16;
    public const int Potentiometer = 17;
    public const int PowerControl = 24;
    public const int PowerSwitchAnalogIn = 46;
    public const int PowerWakeup = 71;
    public const int PulseIn = 36;
    public const int PulseOut = 58;
    public const int PwmIn = 31;
    public const int PwmOut = 32;
    public const int PwmSynchAnalogIn = 33;
    public const int RealtimeMemory = 51;
    public const int ResolverIn = 80;
    public const int Rsim = 19;
    public const int SentIn = 20;
    public const int SentOut = 21;
    public const int SignalCapture = 49;
    public const int SlaveApu = 66;
    public const int SpiMaster = 63;
    public const int SsiMaster = 76;
    public const int SwitchPort = 68;
    public const int Termination = 70;
    public const int TimeUnit = 48;
    public const int Transceiver = 23;
    public const int TriggerInput = 44;
    public const int TriggerSink = 55;
    public const int TriggerSource = 54;
    /// <summary>
    /// Unspecified is -1 and, inside Values, sorts after 86 rather than before 0.
    /// </summary>
    public const int Unspecified = -1;
    public const int UserFpga = 50;
    public const int WavetableOut = 34;
    public const int WheelspeedOut = 22;

    /// <summary>
    /// Enum.GetValues sorts by unsigned magnitude, so Values is 0, 1, ..., 86, -1: 88 entries, with
    /// -1 last.
    /// </summary>
    public static readonly int[] Values = Enum.GetValues(typeof(Value)).Cast<int>().ToArray();

    private enum Value
    {
        Unspecified = -1,
        /// <summary>
        /// 0 has no public constant but is still part of Values.
        /// </summary>
        Undefined = 0,
        AnalogIn = 1,
        AnalogFilter = 2,
        ConnectorPin = 3,
        CrankCam = 4,
        DigitalInThreshold = 5,
        DigitalFilter = 6,
        DigitalOut = 7,
        ElectricalRanges = 8,
        Fru = 9,
        Functionality = 10,
        Fuse = 11,
        InjectionIgnitionIn = 12,
        KnockSignalOut = 13,
        Load = 14,
        MeasurementPoint = 15,
        Potential = 16,
        Potentiometer = 17,
        /// <summary>
        /// PowerSwitch (18), Speed (25), AngleProperties (26) and Version (27) exist only in the
        /// enum. They count as valid codes in Values even though callers have no constant to name
        /// them.
        /// </summary>
        PowerSwitch = 18,
        Rsim = 19,
        SentIn = 20,
        SentOut = 21,
        WheelspeedOut = 22,
        Transceiver = 23,
        PowerControl = 24,
        Speed = 25,
        AngleProperties = 26,
        Version = 27,
        BatterySimulation = 28,
        Noise = 29,
        BoardProtection = 30,
        PwmIn = 31,
        PwmOut = 32,
        PwmSynchAnalogIn = 33,
        WavetableOut = 34,
        EncoderOut = 35,
        PulseIn = 36,
        DigitalWordIn = 37,
        DigitalWordOut = 38,
        DigitalWaveformOut = 39,
        AnalogWaveformOut = 40,
        AnalogInOut = 41,
        AnalogOut = 42,
        DigitalPulseFilter = 43,
        TriggerInput = 44,
        CustomPowerControl = 45,
        PowerSwitchAnalogIn = 46,
        FailureSegmentSwitchUnit = 47,
        TimeUnit = 48,
        SignalCapture = 49,
        UserFpga = 50,
        RealtimeMemory = 51,
        EventGeneration = 52,
        FeatureSet = 53,
        TriggerSource = 54,
        TriggerSink = 55,
        ElectricalInterfaceType = 56,
        AnalogBurstIn = 57,
        PulseOut = 58,
        McPwmOut = 59,
        EncoderIn = 60,
        IOResource = 61,
        DigitalPulseIn = 62,
        SpiMaster = 63,
        CamIn = 64,
        CrankIn = 65,
        SlaveApu = 66,
        Polarity = 67,
        SwitchPort = 68,
        Phy = 69,
        Termination = 70,
        PowerWakeup = 71,
        EngineAngularPulseOut = 72,
        IgnitionOut = 73,
        InjectionOut = 74,
        HallEncoderIn = 75,
        SsiMaster = 76,
        EndatMaster = 77,
        BlockCommutatedPwmOut = 78,
        MultiGigabitTransceiver = 79,
        ResolverIn = 80,
        NvData = 81,
        FusaSetup = 82,
        FusaCrmSetup = 83,
        KnockIn = 84,
        BoardRequirement = 85,
        ParallelTermination = 86,
    }
}
