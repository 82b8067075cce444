/*
 * Evaluates an expression tree built from the operators directly to a double, without compiling
 * it, and reads variable values from an array by index. Each hook of the base visitor becomes
 * plain double arithmetic; the integer and boolean hooks cast or convert their operands
 * themselves, because the base skips conversion nodes.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace torneTec.Common.FormulaParser.Visitors
{
    internal class CalculationVisitor : ExpressionVisitorBase<double>
    {
        private readonly double[] _variableAssignments;

        public CalculationVisitor(double[] variableAssignments)
        {
            _variableAssignments = variableAssignments;
        }

        /// <summary>
        /// An index outside the array throws IndexOutOfRangeException.
        /// </summary>
        protected override double VisitVariable(int index) => _variableAssignments[index];

        protected override double VisitAdd(double left, double right) => left + right;

        protected override double VisitSubtract(double left, double right) => left - right;

        protected override double VisitMultiply(double left, double right) => left * right;

        protected override double VisitDivide(double left, double right) => left / right;

        protected override double VisitPower(double left, double right) => Math.Pow(left, right);

        /// <summary>
        /// Invokes the static method by reflection with a null target and unboxes the double
        /// result.
        /// </summary>
        protected override double VisitFunction(MethodInfo method, double arg) => (double)method.Invoke(null, new object[] { arg });

        /// <summary>
        /// The (int) cast truncates toward zero, so 2.7 &amp; 3 evaluates as 2 &amp; 3 = 2.
        /// </summary>
        protected override double VisitBitwiseAnd(double left, double right) => (int)left & (int)right;

        protected override double VisitBitwiseOr(double left, double right) => (int)left | (int)right;

        protected override double VisitBitwiseExclusiveOr(double left, double right) => (int)left ^ (int)right;

        /// <summary>
        /// For example, 1.9 &lt;&lt; 3 becomes 1 &lt;&lt; 3 = 8.
        /// </summary>
        protected override double VisitLeftShift(double left, double right) => (int)left << (int)right;

        protected override double VisitRightShift(double left, double right) => (int)left >> (int)right;

        /// <summary>
        /// Any nonzero value counts as true, and the result is 1 or 0.
        /// </summary>
        protected override double VisitLogicalAnd(double left, double right) => Convert.ToDouble(Convert.ToBoolean(left) && Convert.ToBoolean(right));

        protected override double VisitLogicalOr(double left, double right) => Convert.ToDouble(Convert.ToBoolean(left) || Convert.ToBoolean(right));

        protected override double VisitNegate(double operand) => -operand;

        protected override double VisitBitwiseNot(double operand) => ~(int)operand;

        protected override double VisitLogicalNot(double operand) => Convert.ToDouble(!Convert.ToBoolean(operand));
    }
}
