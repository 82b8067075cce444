/*
 * Renders an expression tree back into formula text. The public Visit starts a recursive walk with
 * a new StringBuilder and no outer operator. Each private step appends to that builder and passes
 * its own Operator down, so NeedsParentheses can decide whether a subexpression must be bracketed.
 * Variables print by name and constants in invariant culture, while powers and function calls use
 * call syntax. Unknown node types throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;

namespace torneTec.Common.FormulaParser.Visitors
{
	internal class TextVisitor
	{
		public static TextVisitor Instance { get; } = new TextVisitor();

		private TextVisitor()
		{
		}

		public string Visit(Expression expression, IReadOnlyList<string> variables)
		{
			// A null outer operator means the top level is never bracketed.
			return Visit(expression, new StringBuilder(), null, variables).ToString();
		}

		private StringBuilder Visit(Expression node, StringBuilder builder,
			Operator outerOperator, IReadOnlyList<string> variables)
		{
			switch (node.NodeType)
			{
				case ExpressionType.ArrayIndex:
					return VisitVariable((BinaryExpression)node, builder, variables);

				case ExpressionType.Constant:
					// The cast requires each constant to hold a double; invariant culture keeps a
					// period as the decimal separator, so 2.5 prints as 2.5.
					return builder.Append(((double)((ConstantExpression)node).Value)
						.ToString(CultureInfo.InvariantCulture.NumberFormat));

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
					return VisitBinary((BinaryExpression)node, builder, outerOperator, variables);

				case ExpressionType.Negate:
				case ExpressionType.Not:
				case ExpressionType.IsFalse:
					return VisitUnary((UnaryExpression)node, builder, outerOperator, variables);

				case ExpressionType.Call:
					return VisitFunction((MethodCallExpression)node, builder, variables);

				case ExpressionType.Convert:
					// Conversions leave no trace in the text, and the outer operator passes
					// through unchanged, so precedence is judged against the operand.
					return Visit(((UnaryExpression)node).Operand, builder, outerOperator, variables);

				default:
					throw new NotSupportedException(node.NodeType.ToString());
			}
		}

		private StringBuilder VisitFunction(MethodCallExpression node, StringBuilder builder,
			IReadOnlyList<string> variables)
		{
			// The method name is lowercased, so a method named Sin prints as sin(...). Only the
			// first argument is printed, with null context inside the parentheses.
			builder.Append(node.Method.Name.ToLower())
				.Append('(');
			Visit(node.Arguments[0], builder, null, variables);
			return builder.Append(')');
		}

		private StringBuilder VisitVariable(BinaryExpression node, StringBuilder builder,
			IReadOnlyList<string> variables)
		{
			// The right operand must be a constant int indexing the variables list; index 1 with
			// names [x, y] prints y.
			var index = (int)((ConstantExpression)node.Right).Value;

			return builder.Append(variables[index]);
		}

		private StringBuilder VisitUnary(UnaryExpression node, StringBuilder builder,
			Operator outerOperator, IReadOnlyList<string> variables)
		{
			char unaryOperator;
			Operator op;

			switch (node.NodeType)
			{
				case ExpressionType.Negate:
					unaryOperator = '-';
					op = Operator.UnaryMinus;
					break;

				case ExpressionType.Not:
					unaryOperator = '~';
					op = Operator.BitwiseNot;
					break;

				case ExpressionType.IsFalse:
					unaryOperator = '!';
					op = Operator.LogicalNot;
					break;

				default:
					throw new NotSupportedException(node.NodeType.ToString());
			}

			var needsParentheses = NeedsParentheses(outerOperator, op);

			if (needsParentheses)
				builder.Append('(');

			builder.Append(unaryOperator);
			Visit(node.Operand, builder, op, variables);

			if (needsParentheses)
				builder.Append(')');

			return builder;
		}

		private StringBuilder VisitBinary(BinaryExpression node, StringBuilder builder,
			Operator outerOperator, IReadOnlyList<string> variables)
		{
			string binaryOperator;
			Operator op;

			switch (node.NodeType)
			{
				case ExpressionType.Add:
					binaryOperator = "+";
					op = Operator.Addition;
					break;

				case ExpressionType.Subtract:
					binaryOperator = "-";
					op = Operator.Subtraction;
					break;

				case ExpressionType.Multiply:
					binaryOperator = "*";
					op = Operator.Multiplication;
					break;

				case ExpressionType.Divide:
					binaryOperator = "/";
					op = Operator.Division;
					break;

				case ExpressionType.Power:
					return VisitPower(node, builder, variables);

				case ExpressionType.And:
					binaryOperator = "&";
					op = Operator.BitwiseAnd;
					break;

				case ExpressionType.Or:
					binaryOperator = "|";
					op = Operator.BitwiseOr;
					break;

				case ExpressionType.ExclusiveOr:
					// Exclusive or is written as the word xor padded with spaces, so operands stay
					// separate: a xor b.
					binaryOperator = " xor ";
					op = Operator.BitwiseExclusiveOr;
					break;

				case ExpressionType.AndAlso:
					binaryOperator = "&&";
					op = Operator.LogicalAnd;
					break;

				case ExpressionType.OrElse:
					binaryOperator = "||";
					op = Operator.LogicalOr;
					break;

				case ExpressionType.LeftShift:
					binaryOperator = "<<";
					op = Operator.LeftShift;
					break;

				case ExpressionType.RightShift:
					binaryOperator = ">>";
					op = Operator.RightShift;
					break;

				default:
					throw new NotSupportedException(node.NodeType.ToString());
			}

			var needsParentheses = NeedsParentheses(outerOperator, op);

			if (needsParentheses)
				builder.Append('(');

			// Both operands get this operator as context. Under a non-commutative Subtraction, an
			// equal-precedence operand on either side is bracketed, so a-(b-c) keeps its
			// parentheses and (a-b)-c also prints with them.
			Visit(node.Left, builder, op, variables);
			builder.Append(binaryOperator);
			Visit(node.Right, builder, op, variables);

			if (needsParentheses)
				builder.Append(')');

			return builder;
		}

		private StringBuilder VisitPower(BinaryExpression node, StringBuilder builder,
			IReadOnlyList<string> variables)
		{
			// Power ignores the outer operator and adds no brackets because pow(...) already
			// delimits it; both operands restart with null context, as in pow(x+1,2).
			builder.Append("pow(");
			Visit(node.Left, builder, null, variables);
			builder.Append(',');
			Visit(node.Right, builder, null, variables);
			return builder.Append(')');
		}

		/// <summary>
		/// With no outer operator, nothing is bracketed. An inner operator with a lower Precedence
		/// than the outer one is bracketed, and one with a higher Precedence is not. At equal
		/// Precedence, the inner one is bracketed only when the outer operator's Commutativity is
		/// False.
		/// </summary>
		private static bool NeedsParentheses(Operator outer, Operator inner)
		{
			if (outer == null)
				return false;

			if (outer.Precedence > inner.Precedence)
				return true;

			if (outer.Precedence < inner.Precedence)
				return false;

			return outer.Commutativity == Commutativity.False;
		}
	}
}
