/*
 * Defines the fixed set of operators and functions a formula may use, and turns each one into a
 * System.Linq.Expressions node. Each shared instance carries a precedence, an associativity, a
 * commutativity and the type it computes in. CreateExpression pops its operands from a stack of
 * already built expressions and puts the new node in the out parameter, returning null; if too few
 * operands are on the stack, it returns an error text instead. Every built node yields double:
 * integer and boolean operators convert their operands in, apply the operation and convert the
 * result back through Convert methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;

namespace torneTec.Common.FormulaParser
{
    /// <summary>
    /// The constructor is private, so only the nested classes can derive, and every operator
    /// instance is one of the five nested kinds below.
    /// </summary>
    internal abstract class Operator
    {
        protected static readonly MethodInfo DoubleToBool = typeof(Convert).GetMethod(nameof(Convert.ToBoolean), new[] { typeof(double) });
        protected static readonly MethodInfo BoolToDouble = typeof(Convert).GetMethod(nameof(Convert.ToDouble), new[] { typeof(bool) });
        protected static readonly MethodInfo DoubleToInt = typeof(Convert).GetMethod(nameof(Convert.ToInt32), new[] { typeof(double) });
        protected static readonly MethodInfo IntToDouble = typeof(Convert).GetMethod(nameof(Convert.ToDouble), new[] { typeof(int) });

        /// <summary>
        /// Both parentheses use one class with precedence 100, so only the instance used tells them
        /// apart; building an expression from either one throws.
        /// </summary>
        public static readonly Operator LeftParenthesis = new Parenthesis();
        public static readonly Operator RightParenthesis = new Parenthesis();
        /// <summary>
        /// Each function wraps a static Math method that takes one double and returns a double.
        /// </summary>
        public static readonly Operator Sin = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Sin)));
        public static readonly Operator Cos = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Cos)));
        public static readonly Operator Tan = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Tan)));
        public static readonly Operator Asin = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Asin)));
        public static readonly Operator Acos = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Acos)));
        public static readonly Operator Atan = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Atan)));
        public static readonly Operator Sinh = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Sinh)));
        public static readonly Operator Cosh = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Cosh)));
        public static readonly Operator Tanh = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Tanh)));
        public static readonly Operator Exp = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Exp)));
        /// <summary>
        /// Math.Log and Math.Abs have several overloads, so the parameter type selects the double
        /// one; GetMethod by name alone would throw AmbiguousMatchException.
        /// </summary>
        public static readonly Operator Log = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Log), new[] { typeof(double) }));
        public static readonly Operator Log10 = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Log10)));
        public static readonly Operator Sqrt = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Sqrt)));
        public static readonly Operator Abs = new MethodFunction(typeof(Math).GetMethod(nameof(Math.Abs), new[] { typeof(double) }));
        /// <summary>
        /// Two-argument function form of power: it builds the same Expression.Power node as Power
        /// below, but with the function precedence 15.
        /// </summary>
        public static readonly Operator Pow = new ExpressionFunction(Expression.Power, Commutativity.False);
        /// <summary>
        /// Precedence rises from 1 for LogicalOr to 10 for the single-operand operators; functions
        /// use 15.
        /// </summary>
        public static readonly Operator UnaryMinus = new SingleOperandOperator(10, Expression.Negate);
        /// <summary>
        /// On a bool, Expression.IsFalse yields the negation, so with the conversions 0 becomes 1
        /// and any nonzero value becomes 0.
        /// </summary>
        public static readonly Operator LogicalNot = new SingleOperandOperator(10, Expression.IsFalse, typeof(bool));
        public static readonly Operator BitwiseNot = new SingleOperandOperator(10, Expression.Not, typeof(int));
        /// <summary>
        /// Power is the only right-associative two-operand operator; all the others here are
        /// left-associative.
        /// </summary>
        public static readonly Operator Power = new DoubleOperandOperator(9, Associativity.Right, Commutativity.False, Expression.Power);
        public static readonly Operator Multiplication = new DoubleOperandOperator(8, Associativity.Left, Commutativity.True, Expression.Multiply);
        public static readonly Operator Division = new DoubleOperandOperator(8, Associativity.Left, Commutativity.False, Expression.Divide);
        public static readonly Operator Addition = new DoubleOperandOperator(7, Associativity.Left, Commutativity.True, Expression.Add);
        public static readonly Operator Subtraction = new DoubleOperandOperator(7, Associativity.Left, Commutativity.False, Expression.Subtract);
        /// <summary>
        /// The shift and bitwise operators compute in int, and the logical ones in bool. For
        /// example, BitwiseAnd on 6.0 and 3.0 converts both to int, computes 6 &amp; 3 = 2 and
        /// returns 2.0.
        /// </summary>
        public static readonly Operator LeftShift = new DoubleOperandOperator(6, Associativity.Left, Commutativity.False, Expression.LeftShift, typeof(int));
        public static readonly Operator RightShift = new DoubleOperandOperator(6, Associativity.Left, Commutativity.False, Expression.RightShift, typeof(int));
        public static readonly Operator BitwiseAnd = new DoubleOperandOperator(5, Associativity.Left, Commutativity.True, Expression.And, typeof(int));
        public static readonly Operator BitwiseExclusiveOr = new DoubleOperandOperator(4, Associativity.Left, Commutativity.True, Expression.ExclusiveOr, typeof(int));
        public static readonly Operator BitwiseOr = new DoubleOperandOperator(3, Associativity.Left, Commutativity.True, Expression.Or, typeof(int));
        public static readonly Operator LogicalAnd = new DoubleOperandOperator(2, Associativity.Left, Commutativity.True, Expression.AndAlso, typeof(bool));
        public static readonly Operator LogicalOr = new DoubleOperandOperator(1, Associativity.Left, Commutativity.True, Expression.OrElse, typeof(bool));

        /// <summary>
        /// A null returnType means the operator computes directly in double, with no conversions.
        /// </summary>
        private Operator(int precedence, Associativity assoc, Commutativity commutativity, Type returnType = null)
        {
            Precedence = precedence;
            Associativity = assoc;
            Commutativity = commutativity;
            Type = returnType ?? typeof(double);
        }

        public int Precedence { get; }

        public Associativity Associativity { get; }

        public abstract bool IsFunction { get; }

        /// <summary>
        /// The type the operation is carried out in; the nodes built by the subclasses yield double
        /// regardless.
        /// </summary>
        public Type Type { get; }

        public Commutativity Commutativity { get; }

        /// <summary>
        /// Subclasses that build nodes pop the right operand first, since it was pushed last, and
        /// return null on success. When too few operands are present, expression is null and the
        /// message is returned.
        /// </summary>
        public abstract string CreateExpression(Stack<Expression> expressionStack, out Expression expression);

        /// <summary>
        /// Supports only int and bool. The subclasses call this only when Type is not double, so
        /// any other type throws NotSupportedException.
        /// </summary>
        protected void GetConversionMethods(out MethodInfo fromDouble, out MethodInfo toDouble)
        {
            if (Type == typeof(int))
            {
                toDouble = IntToDouble;
                fromDouble = DoubleToInt;
            }
            else if (Type == typeof(bool))
            {
                toDouble = BoolToDouble;
                fromDouble = DoubleToBool;
            }
            else
            {
                throw new NotSupportedException($"Unsupported argument type {Type}");
            }
        }

        private class SingleOperandOperator : Operator
        {
            private readonly Func<Expression, Expression> _factory;

            public override bool IsFunction => false;

            [SuppressMessage("Polymorphism", "PC001:Constructors must not use virtual or overridable methods", Justification = "There is no problem in this case since the methods are only inherited but not overridden.")]
            public SingleOperandOperator(int precedence, Func<Expression, Expression> factory, Type returnType = null)
                : base(precedence, Associativity.None, Commutativity.None, returnType)
            {
                _factory = factory;
            }

            public override string CreateExpression(Stack<Expression> expressionStack, out Expression expression)
            {
                // An empty stack yields the error text instead of an exception from Pop.
                if (expressionStack.Count == 0)
                {
                    expression = null;
                    return "Invalid formula.";
                }

                var operand = expressionStack.Pop();
                if (Type == typeof(double))
                {
                    expression = _factory(operand);
                }
                else
                {
                    GetConversionMethods(out var fromDouble, out var toDouble);
                    // Wraps the operand in a conversion to the operator's type and wraps the
                    // result in a conversion back. For example, BitwiseNot of 5.0 computes ~5 = -6
                    // and returns -6.0.
                    var toType = Expression.Convert(operand, Type, fromDouble);
                    expression = Expression.Convert(_factory(toType), typeof(double), toDouble);
                }

                return null;
            }
        }

        private class DoubleOperandOperator : Operator
        {
            private readonly Func<Expression, Expression, Expression> _factory;

            public override bool IsFunction => false;

            [SuppressMessage("Polymorphism", "PC001:Constructors must not use virtual or overridable methods", Justification = "There is no problem in this case since the methods are only inherited but not overridden.")]
            public DoubleOperandOperator(int precedence, Associativity assoc, Commutativity commutativity, Func<Expression, Expression, Expression> factory, Type returnType = null)
                : base(precedence, assoc, commutativity, returnType)
            {
                _factory = factory;
            }

            public override string CreateExpression(Stack<Expression> expressionStack, out Expression expression)
            {
                // The check runs before anything is popped, so with a single operand the stack is
                // left unchanged.
                if (expressionStack.Count <= 1)
                {
                    expression = null;
                    return "Invalid formula.";
                }

                // Right comes off first because it was pushed after left; swapping these two lines
                // would reverse Subtraction, Division, Power and the shifts.
                var right = expressionStack.Pop();
                var left = expressionStack.Pop();
                if (Type == typeof(double))
                {
                    expression = _factory(left, right);
                }
                else
                {
                    GetConversionMethods(out var fromDouble, out var toDouble);
                    // Both sides convert to the same type. For LogicalAnd, 2.0 and 0.0 become true
                    // and false, AndAlso gives false, and 0.0 comes back.
                    var leftTyped = Expression.Convert(left, Type, fromDouble);
                    var rightTyped = Expression.Convert(right, Type, fromDouble);
                    expression = Expression.Convert(_factory(leftTyped, rightTyped), typeof(double), toDouble);
                }

                return null;
            }
        }

        private class Parenthesis : Operator
        {
            public override bool IsFunction => false;

            [SuppressMessage("Polymorphism", "PC001:Constructors must not use virtual or overridable methods", Justification = "There is no problem in this case since the methods are only inherited but not overridden.")]
            public Parenthesis()
                : base(100, Associativity.Left, Commutativity.None)
            {
            }

            public override string CreateExpression(Stack<Expression> expressionStack, out Expression expression)
            {
                // Parentheses never become expression nodes, so calling this is always an error.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Applies a single-argument static method as an expression call on one popped operand.
        /// </summary>
        private class MethodFunction : Operator
        {
            private readonly MethodInfo _method;

            public override bool IsFunction => true;

            [SuppressMessage("Polymorphism", "PC001:Constructors must not use virtual or overridable methods", Justification = "There is no problem in this case since the methods are only inherited but not overridden.")]
            public MethodFunction(MethodInfo method)
                : base(15, Associativity.None, Commutativity.None)
            {
                _method = method;
            }

            public override string CreateExpression(Stack<Expression> expressionStack, out Expression expression)
            {
                if (expressionStack.Count == 0)
                {
                    expression = null;
                    return "Invalid formula.";
                }

                // Expression.Call with a static MethodInfo takes no instance, only the popped
                // argument.
                expression = Expression.Call(_method, expressionStack.Pop());
                return null;
            }
        }

        /// <summary>
        /// A two-argument function built from an expression factory rather than a method, so it
        /// becomes a binary node such as Power, not a call node.
        /// </summary>
        private class ExpressionFunction : Operator
        {
            private readonly Func<Expression, Expression, Expression> _factory;

            public override bool IsFunction => true;

            public ExpressionFunction(Func<Expression, Expression, Expression> factory, Commutativity commutativity)
                : base(15, Associativity.None, commutativity)
            {
                _factory = factory;
            }

            public override string CreateExpression(Stack<Expression> expressionStack, out Expression expression)
            {
                if (expressionStack.Count <= 1)
                {
                    expression = null;
                    return "Invalid formula.";
                }

                // Same order as for two-operand operators: the second argument was pushed last.
                var right = expressionStack.Pop();
                var left = expressionStack.Pop();
                expression = _factory(left, right);
                return null;
            }
        }
    }
}
