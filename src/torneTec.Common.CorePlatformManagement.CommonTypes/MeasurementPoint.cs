/*
 * Holds the measurement point codes 0 to 2 and a Values array read from the private Value enum.
 */
using System;
using System.Linq;

namespace torneTec.Common.CorePlatformManagement.CommonTypes;

/// <summary>
/// Specifies a measurement point.
/// </summary>
public static class MeasurementPoint
{
    public const int Load = 1;

    public const int Ecu = 2;

    public const int Undefined = 0;

    /// <summary>
    /// Although marked Obsolete, -1 stays in the enum, so Values ends with it: 0, 1, 2, -1.
    /// </summary>
    [Obsolete]
    public const int Unspecified = -1;

    public static readonly int[] Values = Enum.GetValues(typeof(Value)).Cast<int>().ToArray();

    /// <summary>
    /// Value type name.
    /// </summary>
    public const string ValueTypeName = "MeasurementPoint";

    private enum Value
    {
        Unspecified = -1,
        Undefined = 0,
        Load = 1,
        Ecu = 2,
    }
}
