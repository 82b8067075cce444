using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
    /// <summary>
    /// Determines the meaning of certain (binary) operators.
    /// </summary>
    [ComVisible(true)]
    public class OperatorSemantics
    {
        /// <summary>
        /// Gets or sets the expression semantic of the <c>^</c> operator.
        /// </summary>
        public CaretSemantic Caret { get; set; }

        /// <summary>
        /// Gets or sets the expression semantic of the <c>&amp;</c> operator.
        /// </summary>
        public AmpersandSemantic Ampersand { get; set; }

        /// <summary>
        /// Gets or sets the expression semantic of the <c>|</c> operator.
        /// </summary>
        public PipeSemantic Pipe { get; set; }

        /// <summary>
        /// Gets or sets the expression semantic of the <c>~</c> operator.
        /// </summary>
        public TildeSemantic Tilde { get; set; }

        /// <summary>
        /// Gets the default arithmetic operator semantics which are as follow:<br/>
        /// <list type="table">
        /// <listheader><term>Operator</term><description>Interpretation</description></listheader>
        /// <item><term>^</term><description><see cref="Operator.Power"/></description></item>
        /// <item><term>&amp;</term><description><see cref="Operator.BitwiseAnd"/></description></item>
        /// <item><term>|</term><description><see cref="Operator.BitwiseOr"/></description></item>
        /// <item><term>~</term><description><see cref="Operator.BitwiseNot"/></description></item>
        /// </list>
        /// </summary>
        public static OperatorSemantics Default { get; } = new OperatorSemantics()
        {
            Ampersand = AmpersandSemantic.BitwiseAnd,
            Caret = CaretSemantic.Power,
            Pipe = PipeSemantic.BitwiseOr,
            Tilde = TildeSemantic.BitwiseNot
        };

        /// <summary>
        /// Gets the ANSI C arithmetic operator semantics which are as follow:<br/>
        /// <list type="table">
        /// <listheader><term>Operator</term><description>Interpretation</description></listheader>
        /// <item><term>^</term><description><see cref="Operator.BitwiseExclusiveOr"/></description></item>
        /// <item><term>&amp;</term><description><see cref="Operator.BitwiseAnd"/></description></item>
        /// <item><term>|</term><description><see cref="Operator.BitwiseOr"/></description></item>
        /// <item><term>~</term><description><see cref="Operator.BitwiseNot"/></description></item>
        /// </list>
        /// </summary>
        public static OperatorSemantics AnsiC { get; } = new OperatorSemantics()
        {
            Ampersand = AmpersandSemantic.BitwiseAnd,
            Caret = CaretSemantic.BitwiseExclusiveOr,
            Pipe = PipeSemantic.BitwiseOr,
            Tilde = TildeSemantic.BitwiseNot
        };
    }
}
