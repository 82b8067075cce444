/*
 * Exercises the arithmetic expression parser and the expressions it returns: parsing under the
 * default and the AnsiC operator semantics, evaluation from one value, a value array, a name
 * dictionary or a range, the normalized Text, variable lists, polynomial analysis, inverses and
 * the messages for malformed input. Each test parses through the Parse helper, which builds a new
 * parser on every call, so no parser state carries from one case to the next; tests that need
 * TryParse or the batch overloads build their own parser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using torneTec.Common.FormulaParser;
using Xunit;

namespace torneTec.Tests.FormulaParser
{
    public class FormulaParserTests
    {
        static IArithmeticExpression Parse(string formula) => new ArithmeticExpressionParser().Parse(formula);

        [Fact]
        public void ParseAndEvaluate_Job()
        {
            // At x = 2: 2*4 + 3*2 - 1 = 13, so under the default semantics ^ is a power.
            Assert.Equal(13, Parse("2*x^2 + 3*x - 1").Evaluate(2.0));
            // Under AnsiC semantics ^ is bitwise exclusive or, as in C: binary 101 ^ 011 = 110, so
            // 6 rather than 125.
            Assert.Equal(6, new ArithmeticExpressionParser(OperatorSemantics.AnsiC).Parse("5^3").Evaluate());
            // 4 + 0 + 2 + 3 + 1 + 0 + 1 = 11, compared to 12 decimal places; LOG10 shows that
            // function names match regardless of case.
            Assert.Equal(11, Parse("sqrt(16) + ln(1) + LOG10(100) + abs(-3) + exp(0) + sin(0) + pow(2, 0)").Evaluate(), 12);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, yet the parse below must still read the
            // dot, so number parsing does not follow the thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1500.5, Parse("1.5e3 + .5").Evaluate());
            }
            finally
            {
                // Restored in finally so that a failing assertion cannot leave the culture changed
                // for later tests on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Values are bound by name, so the dictionary's order need not follow the formula: 3*2
            // + 1 = 7.
            Assert.Equal(7, Parse("a*2 + b").Evaluate(new Dictionary<string, double> { { "b", 1 }, { "a", 3 } }));
            // Both ends are included: 0, 0.25, 0.5, 0.75 and 1 give five squares.
            Assert.Equal(new[] { 0, 0.0625, 0.25, 0.5625, 1 }, Parse("x*x").EvaluateRange(0, 1, 0.25));
        }

        [Fact]
        public void Text_Job()
        {
            // Text drops spaces and parentheses that change nothing, while parentheses needed
            // against the order of operations stay, as the next line shows.
            Assert.Equal("a*b+c", Parse("((a*b)) + (c)").Text);
            Assert.Equal("a-(b+c)", Parse("a-(b+c)").Text);
            // sqr is read as the square root and written back as sqrt; the unary minus keeps its
            // parenthesized operand.
            Assert.Equal("-(x-5)*sqrt(x)", Parse("-(x - 5) * sqr(x)").Text);
            // Variables come in order of first appearance, once each, and names are case
            // sensitive, so b and B are two variables.
            Assert.Equal(new[] { "b", "a", "B" }, Parse("b*a + b - B").Variables);
        }

        [Fact]
        public void Polynomial_Job()
        {
            IArithmeticExpression polynomial = Parse("2*x^2 + 3*x - 1");
            Assert.True(polynomial.IsPolynomial);
            Assert.Equal(2, polynomial.PolynomialDegree);
            // Coefficients run from the constant term upward: -1 + 3x + 2x^2.
            Assert.Equal(new double[] { -1, 3, 2 }, polynomial.PolynomialCoefficients);

            IArithmeticExpression other = Parse("sin(x)");
            Assert.False(other.IsPolynomial);
            // A non-polynomial reports degree -1 and no coefficients.
            Assert.Equal(-1, other.PolynomialDegree);
            Assert.Null(other.PolynomialCoefficients);
        }

        [Fact]
        public void Inverse_Job()
        {
            IArithmeticExpression linear = Parse("2*x + 4");
            // Solving y = 2x + 4 for x gives (y - 4)/2, written with x as the variable: 0.5*x-2.
            Assert.Equal("0.5*x-2", linear.Inverse.Text);
            // Round trip: 2*3 + 4 = 10, and the inverse maps 10 back to 3.
            Assert.Equal(3, linear.Inverse.Evaluate(linear.Evaluate(3.0)));

            IArithmeticExpression rational = Parse("(2*x + 3)/(x + 4)");
            // This inverse is checked only by round trip, to 12 decimal places.
            Assert.Equal(3, rational.Inverse.Evaluate(rational.Evaluate(3.0)), 12);

            // x^2 is not one-to-one, so it has no inverse.
            Assert.Null(Parse("x^2").Inverse);
        }

        [Fact]
        public void Inverse_OfAConstantQuotient_IsNull()
        {
            // Neither quotient depends on x: 6/3 has no variable and (2*x)/x is the constant 2, so
            // neither has an inverse.
            Assert.Null(Parse("6/3").Inverse);
            Assert.Null(Parse("(2*x)/x").Inverse);
        }

        [Fact]
        public void Malformed_Job()
        {
            ArithmeticExpressionParser parser = new ArithmeticExpressionParser();
            Assert.Equal("Mismatched parentheses.", Assert.Throws<ArgumentException>(() => parser.Parse("(1 + 2")).Message);
            // TryParse reports failure through its return value and sets the out value to null
            // instead of throwing.
            Assert.False(parser.TryParse("2 +", out IArithmeticExpression result));
            Assert.Null(result);
        }

        /// <summary>
        /// Worked cases: 2^3^2 groups to the right, 2^9 = 512; subtraction and division group to
        /// the left, (2-3)-4 = -5 and (8/4)/2 = 1; &amp; binds tighter than |, 1 | (2&amp;3) = 3; +
        /// binds tighter than &lt;&lt;, 1 &lt;&lt; 3 = 8; ~0 is -1 in two's complement.
        /// </summary>
        [Theory]
        [InlineData("2^3^2", 512)]
        [InlineData("2 - 3 - 4", -5)]
        [InlineData("8 / 4 / 2", 1)]
        [InlineData("-2 * -3 + 1", 7)]
        [InlineData("2^-1", 0.5)]
        [InlineData("1 | 2 & 3", 3)]
        [InlineData("6 xor 3", 5)]
        [InlineData("1 << 2 + 1", 8)]
        [InlineData("!0 && 2 || 0", 1)]
        [InlineData("~0", -1)]
        public void ParseAndEvaluate_PrecedenceAndAssociativity(string formula, double expected)
        {
            Assert.Equal(expected, Parse(formula).Evaluate());
        }

        [Fact]
        public void ParseAndEvaluate_LexerWords()
        {
            // A keyword is a whole word only, and the names Text writes parse again.
            Assert.Equal(new[] { "sinx", "log2" }, Parse("sinx + log2").Variables);
            // The printed Text is parsed again; at x = 4: ln 4 + sqrt 4 + (3 xor 1) = ln 4 + 2 +
            // 2.
            IArithmeticExpression printed = Parse(Parse("ln(x) + sqr(x) + (3 xor 1)").Text);
            Assert.Equal(Math.Log(4) + 2 + 2, printed.Evaluate(4.0), 12);

            Assert.Equal("token recognition error at: '#'",
                Assert.Throws<ArgumentException>(() => Parse("3 # 4")).Message);
        }

        [Fact]
        public void Malformed_ErrorMessages()
        {
            // Two operands with no operator between them fail, and the expected string is the
            // exception's whole message.
            Assert.Equal("Missing operator.", Assert.Throws<ArgumentException>(() => Parse("2 3")).Message);
            Assert.Equal("Found closing parenthesis but no matching opening parenthesis.",
                Assert.Throws<ArgumentException>(() => Parse("1 + 2)")).Message);
            Assert.Equal("Misplaced argument separator or mismatching parentheses.",
                Assert.Throws<ArgumentException>(() => Parse("1, 2")).Message);
            // Input of only whitespace counts as empty.
            Assert.Equal("Expression must not be empty.", Assert.Throws<ArgumentException>(() => Parse("  ")).Message);
        }

        [Fact]
        public void ParseMany_KeepsOrder()
        {
            ArithmeticExpressionParser parser = new ArithmeticExpressionParser();
            // 200 formulas, each its own index as text, so any reordering would show in the
            // results.
            string[] formulas = Enumerable.Range(0, 200).Select(i => i.ToString()).ToArray();

            Assert.True(parser.TryParse(formulas, out IArithmeticExpression[] results));
            Assert.Equal(Enumerable.Range(0, 200).Select(i => (double)i), results.Select(r => r.Evaluate()));
            Assert.Equal(Enumerable.Range(0, 200).Select(i => (double)i), parser.Parse(formulas.AsEnumerable()).Select(r => r.Evaluate()));

            // One bad formula makes the whole batch report failure, and its slot at index 1 is
            // null.
            Assert.False(parser.TryParse(new[] { "1", "2 +", "3" }, out results));
            Assert.Null(results[1]);
        }

        [Fact]
        public void ParseMany_OneInvalid_ThrowsArgumentException()
        {
            ArithmeticExpressionParser parser = new ArithmeticExpressionParser();
            string[] formulas = { "1", "2 3", "x" };
            Assert.Equal("Missing operator.", Assert.Throws<ArgumentException>(() => parser.Parse(formulas)).Message);
            // ToList enumerates inside the lambda, so the error lands within Assert.Throws whether
            // this overload parses before returning or while being enumerated.
            Assert.Equal("Missing operator.", Assert.Throws<ArgumentException>(() => parser.Parse(formulas.AsEnumerable()).ToList()).Message);
        }

        [Fact]
        public void Evaluate_Errors()
        {
            IArithmeticExpression expression = Parse("x + y");
            // x + y needs two values, so both a single double and a one-element array are refused.
            Assert.Throws<InvalidOperationException>(() => expression.Evaluate(1.0));
            Assert.Throws<InvalidOperationException>(() => expression.Evaluate(new[] { 1.0 }));
            // The dictionary lacks y, and evaluation fails with KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => expression.Evaluate(new Dictionary<string, double> { { "x", 1 }, { "z", 2 } }));
            // A zero step and a start above the end are both refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => Parse("x").EvaluateRange(0, 1, 0));
            Assert.Throws<ArgumentException>(() => Parse("x").EvaluateRange(1, 0, 0.5));
        }

        [Fact]
        public void EvaluateRange_CompiledAndWalkedAgree()
        {
            // From 100 values on, the compiled delegate evaluates; below, the tree is walked.
            IArithmeticExpression walked = Parse("3*x^2 - x/2 + cos(x)");
            IArithmeticExpression expression = Parse("3*x^2 - x/2 + cos(x)");
            // 120 values lie above the threshold of 100, so EvaluateRange takes the compiled path
            // while walked.Evaluate handles one value at a time.
            double[] values = Enumerable.Range(0, 120).Select(i => i / 10.0).ToArray();

            Assert.Equal(values.Select(v => walked.Evaluate(v)), expression.EvaluateRange(values), new ToleranceComparer());
            // The delegate takes variable values as an array; at x = 12: 3*144 - 12/2 + cos 12, to
            // 9 decimal places.
            Assert.Equal(3 * 144 - 6 + Math.Cos(12), expression.Delegate(new[] { 12.0 }), 9);
        }

        /// <summary>
        /// Coefficients are constant first: (x+1)(x-1) = x^2 - 1; 6x^3/(2x) = 3x^2; 0*x + 3 keeps
        /// only [3]; (x - x)^2 is the zero polynomial with no coefficients at all.
        /// </summary>
        [Theory]
        [InlineData("1 - x", new double[] { 1, -1 })]
        [InlineData("(x + 1)*(x - 1)", new double[] { -1, 0, 1 })]
        [InlineData("6*x^3/(2*x)", new double[] { 0, 0, 3 })]
        [InlineData("0*x + 3", new double[] { 3 })]
        [InlineData("(x - x)^2", new double[0])]
        public void Polynomial_Coefficients(string formula, double[] expected)
        {
            Assert.Equal(expected, Parse(formula).PolynomialCoefficients);
        }

        /// <summary>
        /// Each case breaks a polynomial rule: x in a divisor, a fractional or negative exponent, x
        /// in an exponent, a second variable, or a bitwise operator.
        /// </summary>
        [Theory]
        [InlineData("(2*x + 3)/(x + 4)")]
        [InlineData("x^2.5")]
        [InlineData("x^-1")]
        [InlineData("2^x")]
        [InlineData("x*y")]
        [InlineData("x & 1")]
        [InlineData("(2^x)^2")]
        public void Polynomial_NotPolynomial(string formula)
        {
            Assert.False(Parse(formula).IsPolynomial);
            Assert.Null(Parse(formula).PolynomialCoefficients);
        }

        /// <summary>
        /// Worked inverses: y = 4 - 2x gives x = -0.5y + 2; y = 1/(x - 2) gives x = 2 + 1/y = (2y +
        /// 1)/y.
        /// </summary>
        [Theory]
        [InlineData("x - 2", "x+2")]
        [InlineData("4 - 2*x", "-0.5*x+2")]
        [InlineData("x/2", "2*x")]
        [InlineData("1/(x - 2)", "(2*x+1)/x")]
        public void Inverse_Forms(string formula, string inverse)
        {
            IArithmeticExpression expression = Parse(formula);
            Assert.Equal(inverse, expression.Inverse.Text);
            // Each inverse is also checked by round trip at x = 5.
            Assert.Equal(5, expression.Inverse.Evaluate(expression.Evaluate(5.0)), 12);
        }

        /// <summary>
        /// Treats doubles within 1e-9 as equal; GetHashCode returns 0 for every value so that any
        /// two values are passed on to Equals.
        /// </summary>
        class ToleranceComparer : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9;

            public int GetHashCode(double d) => 0;
        }
    }
}
