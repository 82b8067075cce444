/*
 * Defines the numeric codes for hardware function kinds as int constants, plus a Values array
 * listing every code treated as valid. Callers compare against the constants. Values, however, is
 * built by reflecting over the private Value enum, so the enum alone decides which codes Values
 * contains. ValueTypeName holds the type's name as a plain string next to the codes.
 */
using System;
using System.Linq;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

public static class HardwareFunctionType
{
    public const string ValueTypeName = "HardwareFunctionType";

    /// <summary>
    /// Constants are ordered by name, not by number, so the codes 1 to 60 appear scattered. A code
    /// added here reaches Values only if a member with the same number is also added to Value.
    /// </summary>
    public const int AnalogBurstIn = 35;
    public const int AnalogBurstInAdcType4 = 45;
    public const int AnalogIn = 27;
    public const int AnalogInOut = 1;
    public const int AnalogOut = 24;
    public const int AnalogWaveformOut = 26;
    public const int AngleMaster = 32;
    public const int AngleMasterFeedback = 53;
    public const int AngleMasterIon = 54;
    public const int BlockCommutatedPwmOut = 52;
    public const int CamIn = 42;
    public const int CAN = 28;
    public const int CrankIn = 43;
    public const int CrankCamOut = 2;
    public const int CurrentIn = 3;
    public const int CurrentSink = 4;
    public const int DigitalWaveformOut = 25;
    public const int EncoderIn = 38;
    public const int EncoderOut = 5;
    public const int EndatMaster = 51;
    public const int EngineAngularPulseOut = 46;
    public const int Ethernet = 34;
    public const int EthernetSwitch = 44;
    public const int FlexRay = 30;
    public const int FusaSetup = 56;
    public const int FusaCrmSetup = 57;
    public const int HallEncoderIn = 49;
    public const int IgnitionOut = 47;
    public const int InjectionIgnitionExtended = 59;
    public const int InjectionIgnitionIn = 6;
    public const int InjectionOut = 48;
    public const int KnockIn = 58;
    public const int KnocksignalOut = 7;
    public const int LIN = 29;
    public const int MabxDigitalPulseIn = 40;
    public const int MabxVoltageIn = 39;
    public const int McPwmOut = 37;
    public const int PassiveLoad = 10;
    public const int PowerSupplyControl = 11;
    public const int PowerSwitch = 12;
    public const int PulseIn = 13;
    public const int PulseOut = 36;
    public const int PwmIn = 14;
    public const int PwmOut = 15;
    public const int PwmSynchAnalogIn = 16;
    public const int ResistorOut = 17;
    public const int ResolverIn = 55;
    public const int SentIn = 18;
    public const int SentOut = 19;
    public const int SineEncoderIn = 60;
    public const int SpiMaster = 41;
    public const int SsiMaster = 50;
    public const int TriggerIn = 33;
    public const int UART = 31;
    /// <summary>
    /// -1 marks an absent function; in Values it sorts last rather than first, as traced at Values.
    /// </summary>
    public const int Unspecified = -1;
    public const int VoltageIn = 20;
    public const int VoltageOut = 21;
    public const int WavetableOut = 22;
    public const int WheelspeedOut = 23;
    /// <summary>
    /// WordIn and WordOut share the numbers 8 and 9 with the enum members MultiBitIn and
    /// MultiBitOut. Values carries only numbers, so the differing names do not affect it.
    /// </summary>
    public const int WordIn = 8;
    public const int WordOut = 9;

    /// <summary>
    /// Enum.GetValues orders members by unsigned magnitude, and -1 read as unsigned is 0xFFFFFFFF,
    /// so Values runs 0, 1, ..., 60, -1: 62 entries with -1 at the end.
    /// </summary>
    public static readonly int[] Values = Enum.GetValues(typeof(Value)).Cast<int>().ToArray();

    private enum Value
    {
        Unspecified = -1,
        /// <summary>
        /// 0 has no public constant, yet it is still one of the entries in Values.
        /// </summary>
        Undefined = 0,
        AnalogInOut = 1,
        CrankCamOut = 2,
        CurrentIn = 3,
        CurrentSink = 4,
        EncoderOut = 5,
        InjectionIgnitionIn = 6,
        KnocksignalOut = 7,
        MultiBitIn = 8,
        MultiBitOut = 9,
        PassiveLoad = 10,
        PowerSupplyControl = 11,
        PowerSwitch = 12,
        PulseIn = 13,
        PwmIn = 14,
        PwmOut = 15,
        PwmSynchAnalogIn = 16,
        ResistorOut = 17,
        SentIn = 18,
        SentOut = 19,
        VoltageIn = 20,
        VoltageOut = 21,
        WavetableOut = 22,
        WheelspeedOut = 23,
        AnalogOut = 24,
        DigitalWaveformOut = 25,
        AnalogWaveformOut = 26,
        AnalogIn = 27,
        CAN = 28,
        LIN = 29,
        FlexRay = 30,
        UART = 31,
        AngleMaster = 32,
        TriggerIn = 33,
        Ethernet = 34,
        AnalogBurstIn = 35,
        PulseOut = 36,
        McPwmOut = 37,
        EncoderIn = 38,
        MabxVoltageIn = 39,
        MabxDigitalPulseIn = 40,
        SpiMaster = 41,
        CamIn = 42,
        CrankIn = 43,
        EthernetSwitch = 44,
        AnalogBurstInAdcType4 = 45,
        EngineAngularPulseOut = 46,
        IgnitionOut = 47,
        InjectionOut = 48,
        HallEncoderIn = 49,
        SsiMaster = 50,
        EndatMaster = 51,
        BlockCommutatedPwmOut = 52,
        AngleMasterFeedback = 53,
        AngleMasterIon = 54,
        ResolverIn = 55,
        FusaSetup = 56,
        FusaCrmSetup = 57,
        KnockIn = 58,
        InjectionIgnitionExtended = 59,
        SineEncoderIn = 60,
    }
}
