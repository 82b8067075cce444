namespace torneTec.Common.A2lAddressReplacer.AddressExpressionParser
{
    /// <summary>
    /// A token of symbol name and address expressions.
    /// </summary>
    internal sealed class Token
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="text">The text.</param>
        /// <param name="indexInFormula">The index in formula.</param>
        public Token(TokenType type, string text, int indexInFormula)
        {
            // The token text holds the part the parser reads: a type or symbol name, or the digits
            // of a size, selection or offset.
            Type = type;
            Text = text;
            // This is the zero-based position in the formula, used to report parse errors.
            IndexInFormula = indexInFormula;
        }

        /// <summary>
        /// Gets the token type.
        /// </summary>
        public TokenType Type
        {
            get;
        }

        /// <summary>
        /// Gets the token text.
        /// </summary>
        public string Text
        {
            get;
        }

        /// <summary>
        /// Gets the token index in formula.
        /// </summary>
        public int IndexInFormula
        {
            get;
        }
    }
}
