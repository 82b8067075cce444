/*
 * Defines int codes for the role a potential plays, plus predicates that sort a code into signal,
 * reference, load and internal groups. The groups overlap: LoadSignal is both signal and load,
 * SignalInternal is both signal and internal, and their reference counterparts pair up the same
 * way. Values and GetOrdered both draw on the private Value enum but return the codes in different
 * orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

public static class PotentialRole
{

    public const string ValueTypeName = "PotentialRole";

    public const int Unused = 8;
    public const int Unspecified = -1;
    public const int Undefined = 0;
    public const int HighReference = 2;
    public const int HighReference2 = 9;
    public const int LoadSignal = 4;
    public const int LoadReference = 5;
    public const int LowReference = 3;
    public const int LowReferenceInternal = 7;
    public const int Signal = 1;
    public const int SignalInternal = 6;
    public const int SignalInverted = 40;
    public const int SignalNegative = 10;
    public const int FlexRayAHigh = 11;
    public const int FlexRayALow = 12;
    public const int FlexRayAHighFT = 13;
    public const int FlexRayALowFT = 14;
    public const int FlexRayAVbat = 15;
    public const int FlexRayAGnd = 16;
    public const int FlexRayBHigh = 17;
    public const int FlexRayBLow = 18;
    public const int FlexRayBHighFT = 19;
    public const int FlexRayBLowFT = 20;
    public const int FlexRayBVbat = 21;
    public const int FlexRayBGnd = 22;
    public const int FlexRayWakeup = 23;
    public const int Inhibit1 = 24;
    public const int Inhibit2 = 25;
    public const int ResolverExcSignal = 26;
    public const int ResolverExcReference = 27;
    public const int ResolverSinSignal = 28;
    public const int ResolverSinReference = 29;
    public const int ResolverCosSignal = 30;
    public const int ResolverCosReference = 31;
    public const int UartCts = 32;
    public const int UartCtsLow = 44;
    public const int UartDcd = 33;
    public const int UartDsr = 34;
    public const int UartDtr = 35;
    public const int UartGnd = 36;
    public const int UartRts = 37;
    public const int UartRtsLow = 43;
    public const int UartRx = 38;
    public const int UartRxLow = 42;
    public const int UartTx = 39;
    public const int UartTxLow = 41;

    /// <summary>
    /// Only the six listed codes (1, 4, 6, 26, 28, 30) return true. SignalInverted (40),
    /// SignalNegative, any FlexRay or Uart code, and unknown numbers all return false.
    /// </summary>
    public static bool IsSignal(int potentialRole)
    {
        return potentialRole switch
        {
            Signal or LoadSignal or SignalInternal or ResolverExcSignal or ResolverSinSignal or ResolverCosSignal => true,
            _ => false,
        };
    }

    /// <summary>
    /// SignalNegative (10) counts as a reference here and not as a signal. Codes not in the list,
    /// including unknown numbers, return false.
    /// </summary>
    public static bool IsReference(int potentialRole)
    {
        return potentialRole switch
        {
            HighReference or LowReference or LoadReference or LowReferenceInternal or HighReference2 or SignalNegative or ResolverExcReference or ResolverSinReference or ResolverCosReference => true,
            _ => false,
        };
    }

    /// <summary>
    /// True only for 4 and 5; IsSignal and IsReference each also accept one of them.
    /// </summary>
    public static bool IsLoad(int potentialRole)
    {
        int num = potentialRole;
        if (num == LoadSignal || num == LoadReference)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only for 6 and 7, which IsSignal and IsReference accept respectively.
    /// </summary>
    public static bool IsInternal(int potentialRole)
    {
        int num = potentialRole;
        if (num == SignalInternal || num == LowReferenceInternal)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The unsigned ordering of Enum.GetValues puts -1 last: 0, 1, ..., 44, -1, which is 46
    /// entries.
    /// </summary>
    public static readonly int[] Values = Enum.GetValues(typeof(Value)).Cast<int>().ToArray();

    /// <summary>
    /// Cache for GetOrdered; it stays null until the first call.
    /// </summary>
    private static int[] ordered;

    /// <summary>
    /// Sorts the enum numbers with OrderBy on signed int, giving -1, 0, 1, ..., 44, an order that
    /// Values does not have. The array is built on the first call, and later calls return that same
    /// instance.
    /// </summary>
    public static IEnumerable<int> GetOrdered()
    {
        if (ordered == null)
        {
            ordered = Enum.GetValues(typeof(Value)).Cast<Value>().Select((Value x) => (int)x).OrderBy((int x) => x)
                .ToArray();
        }

        return ordered;
    }

    private enum Value
    {
        Unspecified = -1,
        Undefined = 0,
        Signal = 1,
        HighReference = 2,
        LowReference = 3,
        LoadSignal = 4,
        LoadReference = 5,
        SignalInternal = 6,
        LowReferenceInternal = 7,
        Unused = 8,
        HighReference2 = 9,
        SignalNegative = 10,
        FlexRayAHigh = 11,
        FlexRayALow = 12,
        FlexRayAHighFT = 13,
        FlexRayALowFT = 14,
        FlexRayAVbat = 15,
        FlexRayAGnd = 16,
        FlexRayBHigh = 17,
        FlexRayBLow = 18,
        FlexRayBHighFT = 19,
        FlexRayBLowFT = 20,
        FlexRayBVbat = 21,
        FlexRayBGnd = 22,
        FlexRayWakeup = 23,
        Inhibit1 = 24,
        Inhibit2 = 25,
        ResolverExcSignal = 26,
        ResolverExcReference = 27,
        ResolverSinSignal = 28,
        ResolverSinReference = 29,
        ResolverCosSignal = 30,
        ResolverCosReference = 31,
        UartCts = 32,
        UartDcd = 33,
        UartDsr = 34,
        UartDtr = 35,
        UartGnd = 36,
        UartRts = 37,
        UartRx = 38,
        UartTx = 39,
        SignalInverted = 40,
        UartTxLow = 41,
        UartRxLow = 42,
        UartRtsLow = 43,
        UartCtsLow = 44,
    }
}
