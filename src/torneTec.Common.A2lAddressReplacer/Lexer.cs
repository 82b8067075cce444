namespace torneTec.Common.A2lAddressReplacer.AddressExpressionParser
{
    using System.Collections.Generic;

    /// <summary>
    /// Splits symbol name and address expressions into tokens.
    /// </summary>
    /// <remarks>
    /// Syntax: <c>symbol [TYPE[size][selection] | STRUCT{...}[size][selection]]... [+ offset]</c>.
    /// A bracket right after a type or a closing brace gives the array size; a second bracket right
    /// after the array size selects the array item. An offset is decimal, or hex with <c>0x</c>.
    /// </remarks>
    internal static class Lexer
    {
        /// <summary>
        /// Gets the tokens of the specified formula.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <returns>The tokens, in the order of the formula.</returns>
        public static IReadOnlyList<Token> GetTokens(string formula)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < formula.Length)
            {
                var start = i;
                var c = formula[i];
                if (char.IsWhiteSpace(c))
                {
                    while (i < formula.Length && char.IsWhiteSpace(formula[i]))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenType.Whitespace, formula.Substring(start, i - start), start));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < formula.Length && (char.IsLetterOrDigit(formula[i]) || formula[i] == '_' || formula[i] == '.' || formula[i] == ':'))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenType.Symbol, formula.Substring(start, i - start), start));
                }
                else if (c == '0' && i + 1 < formula.Length && (formula[i + 1] == 'x' || formula[i + 1] == 'X'))
                {
                    i = SkipWhile(formula, i + 2, IsHexDigit);
                    tokens.Add(new Token(TokenType.HexOffset, formula.Substring(start + 2, i - start - 2), start));
                }
                else if (char.IsDigit(c))
                {
                    i = SkipWhile(formula, i, char.IsDigit);
                    tokens.Add(new Token(TokenType.Offset, formula.Substring(start, i - start), start));
                }
                else if (c == '[')
                {
                    var end = SkipWhile(formula, i + 1, char.IsDigit);
                    if (end > i + 1 && end < formula.Length && formula[end] == ']')
                    {
                        var type = tokens.Count > 0 && tokens[tokens.Count - 1].Type == TokenType.ArraySize ? TokenType.Selection : TokenType.ArraySize;
                        tokens.Add(new Token(type, formula.Substring(i + 1, end - i - 1), start));
                        i = end + 1;
                    }
                    else
                    {
                        tokens.Add(new Token(TokenType.Undetermined, "[", start));
                        i++;
                    }
                }
                else
                {
                    var type = c == '+' ? TokenType.Plus : c == '{' ? TokenType.OpeningBrace : c == '}' ? TokenType.ClosingBrace : TokenType.Undetermined;
                    tokens.Add(new Token(type, c.ToString(), start));
                    i++;
                }
            }

            return tokens;
        }

        private static int SkipWhile(string formula, int index, System.Func<char, bool> predicate)
        {
            while (index < formula.Length && predicate(formula[index]))
            {
                index++;
            }

            return index;
        }

        private static bool IsHexDigit(char c) => char.IsDigit(c) || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
    }
}
