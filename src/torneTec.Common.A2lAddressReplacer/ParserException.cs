namespace torneTec.Common.A2lAddressReplacer.AddressExpressionParser
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception that can be thrown for parser specific errors.
    /// </summary>
    [Serializable]
    internal sealed class ParserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParserException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="errorIndexInFormula">The error index in the formula.</param>
        public ParserException(string message, int errorIndexInFormula)
            : base(message)
        {
            // This is the zero-based character position in the formula where the error was
            // detected. It can be one past the end for a missing closing brace.
            ErrorIndexInFormula = errorIndexInFormula;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParserException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private ParserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the error index in the formula.
        /// </summary>
        public int ErrorIndexInFormula
        {
            get;
        }
    }
}
