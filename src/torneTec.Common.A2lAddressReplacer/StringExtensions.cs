namespace torneTec.Common.A2lAddressReplacer
{
    using System.Globalization;

    /// <summary>
    /// String helpers of the address replacer.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Formats the string with the invariant culture.
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
