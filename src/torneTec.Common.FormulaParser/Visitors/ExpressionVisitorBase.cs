/*
 * Walks an expression tree bottom-up and folds it into a single value of type T. Visit dispatches
 * on the node type to a structural step that visits the children first, then to a second overload
 * that picks the hook for the specific operation, such as VisitAdd or VisitNegate. Every hook
 * throws NotImplementedException unless a subclass overrides it, so a subclass supports only the
 * operations it overrides. Conversion nodes are passed through, and node types outside the list
 * throw NotSupportedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;

namespace torneTec.Common.FormulaParser.Visitors
{
    internal abstract class ExpressionVisitorBase<T>
    {
        [SuppressMessage("Polymorphism", "PC001:Constructors must not use virtual or overridable methods", Justification = "There is no dependence on the values of state variables in this constructor due to the store/use mechanism.")]
        protected ExpressionVisitorBase()
        {
        }

        public virtual T Visit(Expression node)
        {
            // The listed node types are the ones the operators and functions produce; anything
            // else, such as a bare parameter node, throws with the type's name.
            switch (node.NodeType)
            {
                case ExpressionType.Add:
                case ExpressionType.Divide:
                case ExpressionType.Multiply:
                case ExpressionType.Power:
                case ExpressionType.Subtract:
                case ExpressionType.And:
                case ExpressionType.Or:
                case ExpressionType.ExclusiveOr:
                case ExpressionType.AndAlso:
                case ExpressionType.OrElse:
                case ExpressionType.LeftShift:
                case ExpressionType.RightShift:
                    return VisitBinary((BinaryExpression)node);
                case ExpressionType.Negate:
                case ExpressionType.Not:
                case ExpressionType.IsFalse:
                    return VisitUnary((UnaryExpression)node);
                case ExpressionType.Constant:
                    return VisitConstant((ConstantExpression)node);
                // A variable appears as an array index expression whose index is a constant.
                case ExpressionType.ArrayIndex:
                    return VisitVariable((BinaryExpression)node);
                case ExpressionType.Call:
                    return VisitFunction((MethodCallExpression)node);
                // Conversion nodes here only change between double and int or bool; they carry no
                // arithmetic.
                case ExpressionType.Convert:
                    return VisitConvert((UnaryExpression)node);
                default:
                    throw new NotSupportedException(node.NodeType.ToString());
            }
        }

        protected virtual T VisitBinary(BinaryExpression node)
        {
            // Both children are reduced to T, left before right, before the operation is chosen.
            var left = Visit(node.Left);
            var right = Visit(node.Right);
            return VisitBinary(node, left, right);
        }

        protected virtual T VisitUnary(UnaryExpression node)
        {
            var operand = Visit(node.Operand);
            return VisitUnary(node, operand);
        }

        /// <summary>
        /// This works only when the constant's boxed value is already a T; otherwise the unboxing
        /// cast throws InvalidCastException.
        /// </summary>
        protected virtual T VisitConstant(ConstantExpression node) => (T)node.Value;

        protected virtual T VisitVariable(BinaryExpression node)
        {
            // The right side must be a constant int, so an index node v[2] gives 2; any other
            // shape throws InvalidCastException.
            var index = (int)((ConstantExpression)node.Right).Value;
            return VisitVariable(index);
        }

        protected virtual T VisitFunction(MethodCallExpression node)
        {
            // Only the first argument is visited, so every call is treated as a one-argument
            // function.
            var arg = Visit(node.Arguments[0]);
            return VisitFunction(node.Method, arg);
        }

        /// <summary>
        /// Drops the conversion and returns the operand's value unchanged; a subclass that needs
        /// int or bool behaviour applies it inside its hooks.
        /// </summary>
        protected virtual T VisitConvert(UnaryExpression node) => Visit(node.Operand);

        /// <summary>
        /// Maps a binary node type to its hook: And, Or and ExclusiveOr go to the bitwise hooks,
        /// and AndAlso and OrElse go to the logical ones.
        /// </summary>
        protected virtual T VisitBinary(BinaryExpression node, T left, T right)
        {
            switch (node.NodeType)
            {
                case ExpressionType.Add:
                    return VisitAdd(left, right);
                case ExpressionType.Subtract:
                    return VisitSubtract(left, right);
                case ExpressionType.Multiply:
                    return VisitMultiply(left, right);
                case ExpressionType.Divide:
                    return VisitDivide(left, right);
                case ExpressionType.Power:
                    return VisitPower(left, right);
                case ExpressionType.LeftShift:
                    return VisitLeftShift(left, right);
                case ExpressionType.RightShift:
                    return VisitRightShift(left, right);
                case ExpressionType.And:
                    return VisitBitwiseAnd(left, right);
                case ExpressionType.Or:
                    return VisitBitwiseOr(left, right);
                case ExpressionType.ExclusiveOr:
                    return VisitBitwiseExclusiveOr(left, right);
                case ExpressionType.AndAlso:
                    return VisitLogicalAnd(left, right);
                case ExpressionType.OrElse:
                    return VisitLogicalOr(left, right);
                default:
                    throw new NotSupportedException(node.NodeType.ToString());
            }
        }

        /// <summary>
        /// Not goes to the bitwise complement and IsFalse to the logical negation, matching how the
        /// operators build these nodes.
        /// </summary>
        protected virtual T VisitUnary(UnaryExpression node, T operand)
        {
            switch (node.NodeType)
            {
                case ExpressionType.Negate:
                    return VisitNegate(operand);
                case ExpressionType.Not:
                    return VisitBitwiseNot(operand);
                case ExpressionType.IsFalse:
                    return VisitLogicalNot(operand);
                default:
                    throw new NotSupportedException(node.NodeType.ToString());
            }
        }

        /// <summary>
        /// The default hooks throw, so a missing override shows up at the first node of that kind
        /// and not when the visitor is created.
        /// </summary>
        protected virtual T VisitVariable(int index) => throw new NotImplementedException("VisitVariable(int index) was not overridden.");

        protected virtual T VisitAdd(T left, T right) => throw new NotImplementedException("VisitAdd(T left, T right) was not overridden.");

        protected virtual T VisitSubtract(T left, T right) => throw new NotImplementedException("VisitSubtract(T left, T right) was not overridden.");

        protected virtual T VisitMultiply(T left, T right) => throw new NotImplementedException("VisitMultiply(T left, T right) was not overridden.");

        protected virtual T VisitDivide(T left, T right) => throw new NotImplementedException("VisitDivide(T left, T right) was not overridden.");

        protected virtual T VisitPower(T left, T right) => throw new NotImplementedException("VisitPower(T left, T right) was not overridden.");

        protected virtual T VisitLeftShift(T left, T right) => throw new NotImplementedException("VisitLeftShift(T left, T right) was not overridden.");

        protected virtual T VisitRightShift(T left, T right) => throw new NotImplementedException("VisitRightShift(T left, T right) was not overridden.");

        protected virtual T VisitBitwiseAnd(T left, T right) => throw new NotImplementedException("VisitBitwiseAnd(T left, T right) was not overridden.");

        protected virtual T VisitBitwiseOr(T left, T right) => throw new NotImplementedException("VisitBitwiseOr(T left, T right) was not overridden.");

        protected virtual T VisitBitwiseExclusiveOr(T left, T right) => throw new NotImplementedException("VisitBitwiseExclusiveOr(T left, T right) was not overridden.");

        protected virtual T VisitLogicalAnd(T left, T right) => throw new NotImplementedException("VisitLogicalAnd(T left, T right) was not overridden.");

        protected virtual T VisitLogicalOr(T left, T right) => throw new NotImplementedException("VisitLogicalOr(T left, T right) was not overridden.");

        protected virtual T VisitNegate(T operand) => throw new NotImplementedException("VisitNegate(T operand) was not overridden.");

        protected virtual T VisitBitwiseNot(T operand) => throw new NotImplementedException("VisitBitwiseNot(T operand) was not overridden.");

        protected virtual T VisitLogicalNot(T operand) => throw new NotImplementedException("VisitLogicalNot(T operand) was not overridden.");

        protected virtual T VisitFunction(MethodInfo method, T arg) => throw new NotImplementedException("VisitFunction(Func<double, double> func, T arg) was not overridden.");
    }
}
