using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

// The code lists of the channels and features that 002 registers as named types, beside 048's. Each
// list's Values holds its codes; 0 (or null) is the unset code, which 002 leaves out of the type.

public static class ChannelType
{
    public const int Undefined = 0, Analog = 1, Digital = 2, Bus = 3, Power = 4, Resistance = 5;
    public static readonly int[] Values = { Undefined, Analog, Digital, Bus, Power, Resistance };
}

public static class ChannelTypeName
{
    public static readonly string[] Values = { null, "AnalogIn", "AnalogOut", "DigitalIn", "DigitalOut", "CAN", "LIN", "Ethernet", "PowerSwitch", "ResistanceOut" };
}

public static class DigitalOutputMode
{
    public const int Undefined = 0, PushPull = 1, HighSide = 2, LowSide = 3;
    public static readonly int[] Values = { Undefined, PushPull, HighSide, LowSide };
}

public static class ElectricalInterfaceType
{
    public const int Undefined = 0, SingleEnded = 1, Differential = 2, Isolated = 3;
    public static readonly int[] Values = { Undefined, SingleEnded, Differential, Isolated };
}

public static class EnhancementMode
{
    public const int None = 0, Standard = 1, Enhanced = 2;
    public static readonly int[] Values = { None, Standard, Enhanced };
}

public static class FailureClasses
{
    public const int None = 0, OpenCircuit = 1, ShortToGround = 2, ShortToBattery = 4, ShortToChannel = 8;
    public static readonly int[] Values = { None, OpenCircuit, ShortToGround, ShortToBattery, ShortToChannel };
}

/// <summary>The tags of the features a unit's inventory reports, by name.</summary>
public static class FeaturesFeatureTag
{
    public static readonly IDictionary<string, int> Values = new Dictionary<string, int> { { "RealTimeProcessor", 1 }, { "Flash", 2 }, { "IOBoards", 3 }, { "EthernetSwitch", 4 } };
}

/// <summary>The tags of the options a unit's inventory reports, by name.</summary>
public static class OptionsFeatureTag
{
    public static readonly IDictionary<string, int> Values = new Dictionary<string, int> { { "MultiCore", 1 }, { "FPGA", 2 }, { "HostInterface", 3 } };
}

/// <summary>A channel's id: "board/channel", the board's name and the channel's number.</summary>
public static class ChannelId
{
    public static IType Create()
    {
        var type = SimpleType.Create<string>();
        type.IsValueFunctor = v => v is string s && s.Split('/').Length == 2 && s.Split('/')[0].Length > 0 && uint.TryParse(s.Split('/')[1], out _);
        return type;
    }
}
