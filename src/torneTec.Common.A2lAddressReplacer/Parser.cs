namespace torneTec.Common.A2lAddressReplacer.AddressExpressionParser
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using torneTec.Common.OffsetCalculatorAdapter;
    using torneTec.Common.A2lAddressReplacer.Properties;

    /// <summary>
    /// Parses symbol name and address expressions.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// The known types.
        /// </summary>
        private static readonly Dictionary<string, DataType> Types;

        /// <summary>
        /// Initializes static members of the <see cref="Parser"/> class.
        /// </summary>
        static Parser()
        {
            Types = new Dictionary<string, DataType>
            {
                { "BOOL", DataType.Bool },
                { "FLOAT32", DataType.Float32 },
                { "FLOAT64", DataType.Float64 },
                { "SINT", DataType.Int },
                { "SINT8", DataType.Int8 },
                { "SINT16", DataType.Int16 },
                { "SINT32", DataType.Int32 },
                { "SINT64", DataType.Int64 },
                { "INT", DataType.Int },
                { "INT8", DataType.Int8 },
                { "INT16", DataType.Int16 },
                { "INT32", DataType.Int32 },
                { "INT64", DataType.Int64 },
                { "UINT", DataType.Uint },
                { "UINT8", DataType.Uint8 },
                { "UINT16", DataType.Uint16 },
                { "UINT32", DataType.Uint32 },
                { "UINT64", DataType.Uint64 },
                { "STRUCT", DataType.Struct }
            };
        }

        /// <summary>
        /// Parses the specified formula.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <param name="symbolName">Name of the symbol.</param>
        /// <param name="element">The root element, or null.</param>
        /// <param name="additionalOffset">The additional offset.</param>
        public static void Parse(string formula, out string symbolName, out Element element, out uint additionalOffset)
        {
            // The lexer splits the formula into tokens. Token 0 must be the symbol name, and
            // everything after it describes the layout and the offset.
            var tokens = Lexer.GetTokens(formula);
            ParseSymbolName(tokens, out symbolName);

            element = null;
            additionalOffset = 0;
            // A formula made only of the symbol name yields a null element and an offset of 0.
            if (tokens.Count == 1)
            {
                return;
            }

            // A synthetic root struct with array size 1 collects the top-level fields. It is
            // handed out only if at least one field was added under it.
            var rootElement = new Element(DataType.Struct, 1, 0);

            var context = new ParserContext { CurrentStruct = rootElement };
            
            try
            {
                for (var i = 1; i < tokens.Count; i++)
                {
                    var token = tokens[i];
                    // This check runs before the switch, so after STRUCT not even whitespace may
                    // come between the keyword and its brace.
                    if (context.ExpectedOpeningBrace && token.Type != TokenType.OpeningBrace)
                    {
                        throw new ParserException(Resources.ExpectedOpeningBrace, token.IndexInFormula);
                    }

                    // The offset must be the last token. Any token after it is rejected, including
                    // a trailing space or plus.
                    if (context.AdditionalOffsetFound)
                    {
                        throw new ParserException(Resources.UnexpectedTokenAfterAdditionalOffset, token.IndexInFormula);
                    }

                    switch (token.Type)
                    {
                        // These tokens carry no meaning for the layout, so they are skipped
                        // silently. A plus may appear anywhere, not only before the offset.
                        case TokenType.Undetermined:
                        case TokenType.Whitespace:
                        case TokenType.Plus:
                            break;
                        case TokenType.Symbol:
                            ParseSymbol(token, context);
                            break;
                        case TokenType.OpeningBrace:
                            ParseOpeningBrace(token, context);
                            break;
                        case TokenType.ClosingBrace:
                            ParseClosingBrace(token, context);
                            break;
                        case TokenType.ArraySize:
                            ParseArraySize(token, context);
                            break;
                        case TokenType.Selection:
                            ParseSelection(token, context);
                            break;
                        case TokenType.Offset:
                            ParseOffset(token, context);
                            break;
                        case TokenType.HexOffset:
                            ParseHexOffset(token, context);
                            break;
                        default:
                            // This is reached only if the enum gains a member this switch does not
                            // handle.
                            throw new ArgumentOutOfRangeException("Type");
                    }
                }

                // If the parser still sits inside a nested struct at the end, a closing brace is
                // missing. The position reported is one past the end of the formula.
                if (context.CurrentStruct.Parent != null)
                {
                    throw new ParserException(Resources.ExpectedClosingBrace, formula.Length + 1);
                }

                additionalOffset = context.AdditionalOffset;
                if (rootElement.Children.Count > 0)
                {
                    element = rootElement;
                }
            }
            catch (Exception)
            {
                rootElement.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Parses the name of the symbol.
        /// </summary>
        /// <param name="tokens">The tokens.</param>
        /// <param name="symbolName">Name of the symbol.</param>
        private static void ParseSymbolName(IReadOnlyList<Token> tokens, out string symbolName)
        {
            // An empty formula, or one that does not start with a symbol, is reported at position
            // 0.
            if (tokens.Count == 0 || tokens[0].Type != TokenType.Symbol)
            {
                throw new ParserException(Resources.CouldNotFindSymbolName, 0);
            }

            symbolName = tokens[0].Text;
        }

        /// <summary>
        /// Parses a symbol token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseSymbol(Token token, ParserContext context)
        {
            // Type names are matched case-sensitively against the table above. SINT and INT map to
            // the same data types.
            if (!Types.TryGetValue(token.Text, out var dataType))
            {
                throw new ParserException(Resources.CouldNotFindDataType.FormatInvariant(token.Text), token.IndexInFormula);
            }

            // A new field ends the window in which a size or selection could still apply to the
            // struct that just closed.
            context.LastInnerStruct = null;
            var element = context.CurrentStruct.AddChild(dataType);
            if (dataType == DataType.Struct)
            {
                // A struct becomes the container for the following fields, and its opening brace
                // must come next.
                context.CurrentStruct = element;
                context.CurrentSimpleType = null;
                context.ExpectedOpeningBrace = true;
            }
            else
            {
                context.CurrentSimpleType = element;
            }
        }

        /// <summary>
        /// Parses an opening brace token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseOpeningBrace(Token token, ParserContext context)
        {
            if (!context.ExpectedOpeningBrace)
            {
                throw new ParserException(Resources.UnexpectedOpeningBrace, token.IndexInFormula);
            }

            context.ExpectedOpeningBrace = false;
        }

        /// <summary>
        /// Parses a closing brace token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseClosingBrace(Token token, ParserContext context)
        {
            // Closing a struct makes it the target of a following array size or selection. For
            // example, in "STRUCT{INT8}[4]", the [4] belongs to the struct, not to INT8.
            context.CurrentSimpleType = null;
            context.LastInnerStruct = context.CurrentStruct;
            // Only the root has no parent, so a closing brace at top level is an error.
            context.CurrentStruct = context.CurrentStruct.Parent ?? throw new ParserException(Resources.UnexpectedClosingBrace, token.IndexInFormula);
        }

        /// <summary>
        /// Parses an array size token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseArraySize(Token token, ParserContext context)
        {
            // A simple field that was just read takes precedence. Otherwise the most recently
            // closed struct is used.
            if (context.CurrentSimpleType != null)
            {
                // The text is parsed without a culture, so uint.Parse uses the current culture. A
                // value above uint.MaxValue throws OverflowException instead of ParserException.
                context.CurrentSimpleType.ArraySize = uint.Parse(token.Text);
            }
            else if (context.LastInnerStruct != null)
            {
                context.LastInnerStruct.ArraySize = uint.Parse(token.Text);
            }
            else
            {
                throw new ParserException(Resources.UnexpectedArraySize, token.IndexInFormula);
            }
        }

        /// <summary>
        /// Parses a selection token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseSelection(Token token, ParserContext context)
        {
            if (context.CurrentSimpleType != null)
            {
                // SelectedItem is a signed int, unlike ArraySize. A value out of int range throws
                // OverflowException.
                context.CurrentSimpleType.SelectedItem = int.Parse(token.Text);
            }
            else if (context.LastInnerStruct != null)
            {
                context.LastInnerStruct.SelectedItem = int.Parse(token.Text);
            }
            else
            {
                throw new ParserException(Resources.UnexpectedSelection, token.IndexInFormula);
            }
        }

        /// <summary>
        /// Parses an offset token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseOffset(Token token, ParserContext context)
        {
            // The offset is parsed as a uint, so values above uint.MaxValue throw
            // OverflowException.
            context.AdditionalOffset = uint.Parse(token.Text);
            context.AdditionalOffsetFound = true;
        }

        /// <summary>
        /// Parses a hex offset token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="context">The parser context.</param>
        private static void ParseHexOffset(Token token, ParserContext context)
        {
            // HexNumber accepts hex digits only, with no "0x" prefix. For example, "1F" gives 31.
            context.AdditionalOffset = uint.Parse(token.Text, NumberStyles.HexNumber);
            context.AdditionalOffsetFound = true;
        }

        /// <summary>
        /// Represents the context of the parser.
        /// </summary>
        private sealed class ParserContext
        {
            /// <summary>
            /// Gets or sets the current struct of the formula tree.
            /// </summary>
            public Element CurrentStruct
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the current element in the formula tree.
            /// </summary>
            public Element CurrentSimpleType
            {
                // This is the last simple field added, or null after a struct opens or closes.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the last struct in the formula tree.
            /// </summary>
            public Element LastInnerStruct
            {
                // This is the struct just closed. It is cleared as soon as the next field is
                // added.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the additional offset if one was found in the formula.
            /// </summary>
            public uint AdditionalOffset
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether the additional offset was set.
            /// </summary>
            public bool AdditionalOffsetFound
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether the next token is expected to be the opening brace of a struct.
            /// </summary>
            public bool ExpectedOpeningBrace
            {
                get;
                set;
            }
        }
    }
}
