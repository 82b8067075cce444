/*
 * Typed GetValue overloads return defaultValue when the object is null or the stored value is
 * null. A value of another type makes the unboxing cast throw.
 */
using System.Windows;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal static class DependencyObjectHelper
    {
        internal static bool GetValue(this DependencyObject d, DependencyProperty dp, bool defaultValue)
        {
            return (bool?)d?.GetValue(dp) ?? defaultValue;
        }

        internal static double GetValue(this DependencyObject d, DependencyProperty dp, double defaultValue)
        {
            return (double?)d?.GetValue(dp) ?? defaultValue;
        }
    }
}
