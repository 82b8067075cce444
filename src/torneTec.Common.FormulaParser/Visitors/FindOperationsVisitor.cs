/*
 * Answers whether an expression tree contains any node whose type is in a given set. Visit tests
 * the node itself first and then recurses through both operands of binary nodes, the operand of
 * unary and convert nodes, and the first argument of a call. Any other node type, such as a
 * constant or a variable not in the set, yields false. IsPolynomialVisitor uses an instance built
 * with ArrayIndex alone to detect whether a subtree contains a variable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace torneTec.Common.FormulaParser.Visitors
{
	internal class FindOperationsVisitor : ExpressionVisitorBase<bool>
	{
		private readonly IReadOnlyList<ExpressionType> _operations;

		public FindOperationsVisitor(params ExpressionType[] operations)
		{
			_operations = operations;
		}

		public override bool Visit(Expression node)
		{
			// The single-entry comparison is a shortcut; Contains alone would give the same
			// answer.
			if (_operations.Count == 1 && _operations[0] == node.NodeType ||
				_operations.Contains(node.NodeType)
			)
				return true;

			switch (node.NodeType)
			{
				case ExpressionType.Add:
				case ExpressionType.And:
				case ExpressionType.AndAlso:
				case ExpressionType.Divide:
				case ExpressionType.ExclusiveOr:
				case ExpressionType.LeftShift:
				case ExpressionType.Multiply:
				case ExpressionType.Or:
				case ExpressionType.OrElse:
				case ExpressionType.Power:
				case ExpressionType.RightShift:
				case ExpressionType.Subtract:
					return VisitBinary((BinaryExpression)node);

				case ExpressionType.Negate:
				case ExpressionType.Not:
				case ExpressionType.IsFalse:
					return VisitUnary((UnaryExpression)node);

				case ExpressionType.Call:
					return VisitFunction((MethodCallExpression)node);

				case ExpressionType.Convert:
					return VisitConvert((UnaryExpression)node);

				default:
					return false;
			}
		}

		protected override bool VisitBinary(BinaryExpression node)
		{
			// The || short-circuits, so the right side is not searched once the left side matches.
			return Visit(node.Left) || Visit(node.Right);
		}

		protected override bool VisitConvert(UnaryExpression node)
		{
			return Visit(node.Operand);
		}

		protected override bool VisitFunction(MethodCallExpression node)
		{
			return Visit(node.Arguments[0]);
		}

		protected override bool VisitUnary(UnaryExpression node)
		{
			return Visit(node.Operand);
		}
	}
}
