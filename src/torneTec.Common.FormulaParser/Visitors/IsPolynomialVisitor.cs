/*
 * Decides whether an expression tree is a polynomial in its variables, using one shared instance.
 * Constants and variables always qualify, and other binary nodes need both sides to qualify. A
 * function call qualifies only when its argument contains no variable, meaning no ArrayIndex node
 * as detected by the shared finder. Negation passes its operand's answer through.
 */
using System.Linq.Expressions;

namespace torneTec.Common.FormulaParser.Visitors
{
	internal class IsPolynomialVisitor : ExpressionVisitorBase<bool>
	{
		public static IsPolynomialVisitor Instance { get; } = new IsPolynomialVisitor();

		private IsPolynomialVisitor()
		{
		}

		protected override bool VisitConstant(ConstantExpression node)
		{
			return true;
		}

		protected override bool VisitVariable(BinaryExpression node)
		{
			return true;
		}

		protected override bool VisitBinary(BinaryExpression node)
		{
			// A power counts as polynomial only when no variable appears in its exponent. The base
			// must itself be polynomial.
			if (node.NodeType == ExpressionType.Power)
				return Visit(node.Left) && !VariableFinder.Visit(node.Right);

			return Visit(node.Left) && Visit(node.Right);
		}

		protected override bool VisitFunction(MethodCallExpression node)
		{
			return !VariableFinder.Visit(node.Arguments[0]);
		}

		protected override bool VisitNegate(bool operand)
		{
			return operand;
		}

		private static readonly FindOperationsVisitor VariableFinder =
			new FindOperationsVisitor(ExpressionType.ArrayIndex);
	}
}
