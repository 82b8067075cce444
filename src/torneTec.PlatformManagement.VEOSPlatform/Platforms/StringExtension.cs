using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Provides useful extensions for strings.
    /// </summary>
    internal static class StringExtension
    {
        /// <summary>
        /// Tries the parse the specified string to double.
        /// </summary>
        /// <param name="value">String value to parse.</param>
        /// <param name="result">The result of the parsing.</param>
        /// <returns><c>true</c> if parsing was successful, <c>false</c> otherwise.</returns>
        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "Internal functions, checked for absolute numbers.")]
        internal static bool TryParseToDouble(this string value, out double result)
        {
            // Commas are replaced with dots before parsing, so "2,5" and "2.5" both give 2.5.
            var culture = CultureInfo.InvariantCulture;
            // Thousands separators are not allowed by NumberStyles.Float, so "1,000" becomes
            // "1.000" and parses as 1.
            return double.TryParse(value.ToString(culture).Replace(",", "."), NumberStyles.Float, culture, out result);
        }
    }
}
