namespace torneTec.Common.A2lAddressReplacer.AddressExpressionParser
{
    /// <summary>
    /// The token types.
    /// </summary>
    internal enum TokenType
    {
        /// <summary>
        /// An unknown token type.
        /// </summary>
        Undetermined,

        /// <summary>
        /// A whitespace.
        /// </summary>
        Whitespace,

        /// <summary>
        /// A plus.
        /// </summary>
        Plus,

        /// <summary>
        /// A symbol.
        /// </summary>
        Symbol,

        /// <summary>
        /// An array size.
        /// </summary>
        ArraySize,

        /// <summary>
        /// A selection.
        /// </summary>
        Selection,

        /// <summary>
        /// An opening brace.
        /// </summary>
        OpeningBrace,

        /// <summary>
        /// A closing brace.
        /// </summary>
        ClosingBrace,

        /// <summary>
        /// An offset.
        /// </summary>
        Offset,

        /// <summary>
        /// A hex offset.
        /// </summary>
        HexOffset
    }
}
