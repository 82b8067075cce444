/*
 * Holds the fixed message texts of the address replacer. Texts with placeholders such as {0} are
 * composite format strings that a caller fills in, for example through FormatInvariant. Texts
 * without placeholders are used as they stand.
 */
namespace torneTec.Common.A2lAddressReplacer.Properties
{
    /// <summary>
    /// The message strings of the address replacer.
    /// </summary>
    internal static class Resources
    {
        internal static string CouldNotFindSymbolName => "Could not find the symbol name at the start of the expression.";

        /// <summary>
        /// {0} takes the name of the data type that was looked up.
        /// </summary>
        internal static string CouldNotFindDataType => "Could not find the data type '{0}'.";

        /// <summary>
        /// These two texts hold a lone brace, so they must be used as they stand; string.Format
        /// would throw a FormatException on them.
        /// </summary>
        internal static string ExpectedOpeningBrace => "Expected '{' after STRUCT.";

        internal static string ExpectedClosingBrace => "Expected '}' before the end of the expression.";

        internal static string UnexpectedOpeningBrace => "Unexpected '{'.";

        internal static string UnexpectedClosingBrace => "Unexpected '}'.";

        internal static string UnexpectedArraySize => "Unexpected array size: it must follow a data type or a struct.";

        internal static string UnexpectedSelection => "Unexpected array item selection: it must follow an array size.";

        internal static string UnexpectedTokenAfterAdditionalOffset => "Unexpected text after the additional offset.";

        /// <summary>
        /// {0} takes the object name and {1} the reason. The reasons below start in lower case, so
        /// they read as the rest of this sentence.
        /// </summary>
        internal static string AddressNotReplaced => "Address of {0} not replaced: {1}";

        /// <summary>
        /// Appends the position to a parser message, for example "Unexpected '{'. (position 12 of
        /// the expression)".
        /// </summary>
        internal static string ExpressionError => "{0} (position {1} of the expression)";

        internal static string ObjectNotFound => "no CHARACTERISTIC, MEASUREMENT or AXIS_PTS of this name in the A2L file.";

        internal static string SymbolNotFound => "the symbol '{0}' is not in the map.";

        internal static string EcuAddressNotFound => "the MEASUREMENT has no ECU_ADDRESS.";

        /// <summary>
        /// {1} is the number of the configuration line that lacks the 'OBJECT = address expression'
        /// form.
        /// </summary>
        internal static string ConfigLineInvalid => "{0}, line {1}: expected 'OBJECT = address expression'.";

        internal static string A2lError => "{0}({1}): {2} at '{3}'";
    }
}
