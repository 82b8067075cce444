using System.Collections.Generic;

using Antlr4.Runtime;

namespace torneTec.Common.FormulaParser
{
    /// <summary>
    /// Splits a formula into the tokens read by <see cref="ArithmeticExpressionParser"/>. Whitespace
    /// is skipped; function names and <c>xor</c> are matched without regard to case, any other word
    /// is a variable. A character that starts no token is reported to the error listeners and
    /// skipped.
    /// </summary>
    internal class FormulaLexer : Lexer
    {
        public const int CONSTANT = 1, VARIABLE = 2, ADD = 3, SUBTRACT = 4, MULTIPLY = 5, DIVIDE = 6,
            CARET_OPERATOR = 7, LEFTPAREN = 8, RIGHTPAREN = 9, SIN = 10, COS = 11, TAN = 12, ASIN = 13,
            ACOS = 14, ATAN = 15, SINH = 16, COSH = 17, TANH = 18, EXP = 19, LN = 20, LOG10 = 21, SQR = 22,
            ABS = 23, POW = 24, COMMA = 25, BITWISEXOR = 26, AMPERSAND = 27, PIPE = 28, TILDE = 29,
            LEFTSHIFT = 30, RIGHTSHIFT = 31, AND = 32, OR = 33, NOT = 34;

        /// <summary>
        /// Words with a token of their own. <c>log</c> and <c>sqrt</c> are the names that
        /// <see cref="ArithmeticExpression.Text"/> writes for LN and SQR.
        /// </summary>
        static readonly Dictionary<string, int> Keywords = new Dictionary<string, int>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "sin", SIN }, { "cos", COS }, { "tan", TAN }, { "asin", ASIN }, { "acos", ACOS }, { "atan", ATAN },
            { "sinh", SINH }, { "cosh", COSH }, { "tanh", TANH }, { "exp", EXP }, { "ln", LN }, { "log", LN },
            { "log10", LOG10 }, { "sqr", SQR }, { "sqrt", SQR }, { "abs", ABS }, { "pow", POW }, { "xor", BITWISEXOR }
        };

        /// <summary>
        /// Operators, the two-character ones first so that they win over their first character.
        /// </summary>
        static readonly KeyValuePair<string, int>[] Symbols =
        {
            new KeyValuePair<string, int>("<<", LEFTSHIFT), new KeyValuePair<string, int>(">>", RIGHTSHIFT),
            new KeyValuePair<string, int>("&&", AND), new KeyValuePair<string, int>("||", OR),
            new KeyValuePair<string, int>("+", ADD), new KeyValuePair<string, int>("-", SUBTRACT),
            new KeyValuePair<string, int>("*", MULTIPLY), new KeyValuePair<string, int>("/", DIVIDE),
            new KeyValuePair<string, int>("^", CARET_OPERATOR), new KeyValuePair<string, int>("(", LEFTPAREN),
            new KeyValuePair<string, int>(")", RIGHTPAREN), new KeyValuePair<string, int>(",", COMMA),
            new KeyValuePair<string, int>("&", AMPERSAND), new KeyValuePair<string, int>("|", PIPE),
            new KeyValuePair<string, int>("~", TILDE), new KeyValuePair<string, int>("!", NOT)
        };

        readonly string text;

        int position;

        public FormulaLexer(ICharStream input)
            : base(input)
        {
            text = input.GetText(Antlr4.Runtime.Misc.Interval.Of(0, input.Size - 1));
            SkipWhitespace();
        }

        public override string[] RuleNames => new string[0];

        public override string GrammarFileName => "Formula";

        public override IVocabulary Vocabulary => Antlr4.Runtime.Vocabulary.EmptyVocabulary;

        public override IToken NextToken()
        {
            while (!HitEOF)
            {
                int start = position;
                int type = MatchToken();
                if (type == 0)
                {
                    // Like a generated lexer: report the character, drop it and go on.
                    ErrorListenerDispatch.SyntaxError(ErrorOutput, this, 0, 1, start,
                        "token recognition error at: '" + text[start] + "'", null);
                    position = start + 1;
                }

                int end = position;
                SkipWhitespace();
                if (type != 0)
                    return new CommonToken(type, text.Substring(start, end - start));
            }

            return new CommonToken(TokenConstants.EOF, "<EOF>");
        }

        /// <summary>
        /// Moves past the longest token at the current position and returns its type, or 0.
        /// </summary>
        int MatchToken()
        {
            char c = text[position];
            if (IsDigit(c) || (c == '.' && position + 1 < text.Length && IsDigit(text[position + 1])))
            {
                SkipDigits();
                if (position < text.Length && text[position] == '.')
                {
                    position++;
                    SkipDigits();
                }

                // An exponent counts only when digits follow it, so "2e" is 2 and the variable e.
                int exponent = position + 1;
                if (exponent < text.Length && (text[exponent] == '+' || text[exponent] == '-'))
                    exponent++;
                if (position < text.Length && (text[position] == 'e' || text[position] == 'E')
                    && exponent < text.Length && IsDigit(text[exponent]))
                {
                    position = exponent;
                    SkipDigits();
                }

                return CONSTANT;
            }

            if (char.IsLetter(c) || c == '_')
            {
                int start = position;
                while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                    position++;

                return Keywords.TryGetValue(text.Substring(start, position - start), out int keyword) ? keyword : VARIABLE;
            }

            foreach (KeyValuePair<string, int> symbol in Symbols)
            {
                if (string.CompareOrdinal(text, position, symbol.Key, 0, symbol.Key.Length) == 0)
                {
                    position += symbol.Key.Length;
                    return symbol.Value;
                }
            }

            return 0;
        }

        static bool IsDigit(char c) => c >= '0' && c <= '9';

        void SkipDigits()
        {
            while (position < text.Length && IsDigit(text[position]))
                position++;
        }

        void SkipWhitespace()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;

            HitEOF = position >= text.Length;
        }
    }
}
