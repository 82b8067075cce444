/*
 * Encodes link speed and duplex mode as bit flags. Speeds use bits 0 to 2, duplex uses bits 6 and
 * 7, and auto-negotiation uses bit 8, so one int can carry a speed and a duplex together.
 */
using System;
using System.Linq;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

public static class Linkspeed
{
    public const string ValueTypeName = "Linkspeed";

    public const int Unknown = 0;
    public const int Base10 = 1;
    public const int Base100 = 2;
    public const int Base1000 = 4;
    public const int HalfDuplex = 64;
    public const int FullDuplex = 128;
    public const int AutoNegotiation = 256;

    public static readonly int[] Values = Enum.GetValues(typeof(Value)).Cast<int>().ToArray();

    /// <summary>
    /// Value is public here and also lists combined codes; for example FullDuplex | Base100 = 128 |
    /// 2 = 130, which appears in Values.
    /// </summary>
    [Flags]
    public enum Value
    {
        Unknown = 0,
        Base10 = 1,
        Base100 = 2,
        Base1000 = 4,
        HalfDuplex = 64,
        HalfDuplexBase10 = 65,
        HalfDuplexBase100 = 66,
        HalfDuplexBase1000 = 68,
        FullDuplex = 128,
        FullDuplexBase10 = 129,
        FullDuplexBase100 = 130,
        FullDuplexBase1000 = 132,
        AutoNegotiation = 256,
    }
}
