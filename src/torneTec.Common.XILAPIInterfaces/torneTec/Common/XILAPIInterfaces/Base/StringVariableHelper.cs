using System;
using System.Text;

namespace torneTec.Common.XILAPIInterfaces.Base;

/// <summary>
/// String values travel in fixed slots of 255 UTF-16 characters (510 bytes).
/// </summary>
public static class StringVariableHelper
{
    public const int MaxLength = 255;

    /// <summary>
    /// The string as UTF-16 bytes in a 510-byte slot, cut at 255 characters and padded with zeros.
    /// </summary>
    public static byte[] ConvertString(string value)
    {
        var result = new byte[MaxLength * 2];
        if (value != null)
        {
            var bytes = Encoding.Unicode.GetBytes(value.Length > MaxLength ? value.Substring(0, MaxLength) : value);
            Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        }

        return result;
    }
}
