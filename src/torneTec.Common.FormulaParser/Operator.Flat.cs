/*
 * Builds LINQ expression nodes for the formula parser's shunting-yard pass. Each static Operator
 * carries a precedence, an associativity, an arity and a function that turns popped operand nodes
 * into one node. CreateExpression pops exactly arity nodes from the shared operand stack and
 * returns the combined node through its out parameter; pushing it back is left to the caller. All
 * numbers are doubles: logical operators map nonzero to true and give 1.0 or 0.0, and bitwise
 * operators round-trip through ulong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace torneTec.Common.FormulaParser
{
    /// <summary>
    /// Represents an operator of the <see cref="ArithmeticExpressionParser"/> that gets interpreted the
    /// shunting yard algorithm to create an <see cref="ArithmeticExpression"/>.
    /// </summary>
    class Operator
    {
        // Functions & Parentheses
        public static Operator LeftParenthesis { get; }
            = new Operator(99, Associativity.Right, 0, null);
        /// <summary>
        /// The two parentheses have arity 0 and no expression function; they are the only operators
        /// whose IsFunction is false.
        /// </summary>
        public static Operator RightParenthesis { get; }
            = new Operator(99, Associativity.Left, 0, null);
        /// <summary>
        /// Named functions share precedence 20 and right associativity, and each wraps one Math
        /// call on the single popped argument.
        /// </summary>
        public static Operator Sin { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Sin)), args[0]));
        public static Operator Cos { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Cos)), args[0]));
        public static Operator Tan { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Tan)), args[0]));
        public static Operator Asin { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Asin)), args[0]));
        public static Operator Acos { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Acos)), args[0]));
        public static Operator Atan { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Atan)), args[0]));
        public static Operator Sinh { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Sinh)), args[0]));
        public static Operator Cosh { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Cosh)), args[0]));
        public static Operator Tanh { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Tanh)), args[0]));
        public static Operator Exp { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Exp)), args[0]));
        /// <summary>
        /// Math.Log has more than one overload, so the parameter types pick the double one;
        /// GetMethod by name alone would throw AmbiguousMatchException.
        /// </summary>
        public static Operator Log { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Log), new[] { typeof(double) }), args[0]));
        public static Operator Log10 { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Log10)), args[0]));
        public static Operator Sqrt { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Sqrt)), args[0]));
        /// <summary>
        /// Math.Abs is overloaded for many numeric types, so the double overload is chosen
        /// explicitly.
        /// </summary>
        public static Operator Abs { get; }
            = new Operator(20, Associativity.Right, 1, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Abs), new[] { typeof(double) }), args[0]));
        /// <summary>
        /// The base was pushed first and so is popped second: for pow(2, 3), args[0] is 3 and
        /// args[1] is 2, giving Math.Pow(2, 3) = 8.
        /// </summary>
        public static Operator Pow { get; }
            = new Operator(20, Associativity.Right, 2, args => Expression.Call(typeof(Math).GetMethod(nameof(Math.Pow), new[] { typeof(double), typeof(double) }), args[1], args[0]));

        // Binary operators
        public static Operator Addition { get; }
            = new Operator(1, Associativity.Left, 2, args => Expression.Add(args[1], args[0]));
        /// <summary>
        /// The left operand is args[1] because it lies deeper in the stack. With 5 then 3 pushed,
        /// args[0] = 3 and args[1] = 5, so the node is 5 - 3.
        /// </summary>
        public static Operator Subtraction { get; }
            = new Operator(1, Associativity.Left, 2, args => Expression.Subtract(args[1], args[0]));
        public static Operator Multiplication { get; }
            = new Operator(2, Associativity.Left, 2, args => Expression.Multiply(args[1], args[0]));
        public static Operator Division { get; }
            = new Operator(2, Associativity.Left, 2, args => Expression.Divide(args[1], args[0]));
        /// <summary>
        /// Power binds tighter than every other operator, unary minus included, and is
        /// right-associative: 2^3^2 groups as 2^(3^2) = 512.
        /// </summary>
        public static Operator Power { get; }
            = new Operator(30, Associativity.Right, 2, args => Expression.Power(args[1], args[0]));
        /// <summary>
        /// Logical operators treat a nonzero double operand as true and yield 1.0 for true and
        /// 0.0 for false.
        /// </summary>
        public static Operator LogicalAnd { get; }
            = new Operator(-11, Associativity.Left, 2, args => BoolToDouble(Expression.AndAlso(IsNonZero(args[1]), IsNonZero(args[0]))));
        /// <summary>
        /// The logical operators have the lowest precedences: LogicalOr -10 and LogicalAnd -11.
        /// </summary>
        public static Operator LogicalOr { get; }
            = new Operator(-10, Associativity.Left, 2, args => BoolToDouble(Expression.OrElse(IsNonZero(args[1]), IsNonZero(args[0]))));
        /// <summary>
        /// Both operands are converted to ulong, which drops the fraction, and the result goes back
        /// to double. For example, 6.7 &amp; 3 becomes 6 &amp; 3 = 2.0.
        /// </summary>
        public static Operator BitwiseAnd { get; }
            = new Operator(-3, Associativity.Left, 2, args => Expression.Convert(Expression.And(
                Expression.Convert(args[1], typeof(ulong)), Expression.Convert(args[0], typeof(ulong))), typeof(double)));
        public static Operator BitwiseOr { get; }
            = new Operator(-5, Associativity.Left, 2, args => Expression.Convert(Expression.Or(
                Expression.Convert(args[1], typeof(ulong)), Expression.Convert(args[0], typeof(ulong))), typeof(double)));
        public static Operator BitwiseExclusiveOr { get; }
            = new Operator(-4, Associativity.Left, 2, args => Expression.Convert(Expression.ExclusiveOr(
                Expression.Convert(args[1], typeof(ulong)), Expression.Convert(args[0], typeof(ulong))), typeof(double)));
        /// <summary>
        /// The shift count is converted to int while the shifted value becomes ulong, so 1 &lt;&lt;
        /// 4 yields 16.0.
        /// </summary>
        public static Operator LeftShift { get; }
            = new Operator(-7, Associativity.Left, 2, args => Expression.Convert(Expression.LeftShift(
                Expression.Convert(args[1], typeof(ulong)), Expression.Convert(args[0], typeof(int))), typeof(double)));
        public static Operator RightShift { get; }
            = new Operator(-6, Associativity.Left, 2, args => Expression.Convert(Expression.RightShift(
                Expression.Convert(args[1], typeof(ulong)), Expression.Convert(args[0], typeof(int))), typeof(double)));

        /// <summary>
        /// Any value other than 0.0 counts as true, NaN included, because NaN != 0.0 holds.
        /// </summary>
        private static Expression IsNonZero(Expression operand)
        {
            return Expression.NotEqual(operand, Expression.Constant(0.0));
        }

        /// <summary>
        /// Turns a boolean node back into a double so that logical results can feed arithmetic, for
        /// example (a &amp;&amp; b) * 5.
        /// </summary>
        private static Expression BoolToDouble(Expression condition)
        {
            return Expression.Condition(condition, Expression.Constant(1.0), Expression.Constant(0.0));
        }

        // Unary operators
        public static Operator UnaryMinus { get; }
            = new Operator(10, Associativity.Right, 1, args => Expression.Negate(args[0]));
        /// <summary>
        /// The two "not" operators sit at precedence 3, above the binary arithmetic operators and
        /// below unary minus (10).
        /// </summary>
        public static Operator LogicalNot { get; }
            = new Operator(3, Associativity.Right, 1, args => BoolToDouble(Expression.Not(IsNonZero(args[0]))));
        /// <summary>
        /// Complements all 64 bits: ~0 gives ulong.MaxValue, which is about 1.8447E19 as a double.
        /// </summary>
        public static Operator BitwiseNot { get; }
            = new Operator(3, Associativity.Right, 1, args => Expression.Convert(Expression.Not(Expression.Convert(args[0], typeof(ulong))), typeof(double)));

        /// <summary>
        /// This is true for every operator with operands, the binary ones included, and false only
        /// for the parentheses.
        /// </summary>
        public bool IsFunction { get; }

        /// <summary>
        /// Precedence of the operator (higher value indicates higher precedence).
        /// </summary>
        public int Precedence { get; }

        /// <summary>
        /// Associativity of the operator in a chain of multiple, queued operators.
        /// </summary>
        public Associativity Associativity { get; }

        /// <summary>
        /// The number of nodes CreateExpression pops, and the minimum the stack must hold.
        /// </summary>
        readonly int arity;

        /// <summary>
        /// Receives the arguments in pop order, so index 0 is the node that was on top of the
        /// stack.
        /// </summary>
        readonly Func<IReadOnlyList<Expression>, Expression> expressionFunc;

        Operator(int precedence, Associativity associativity, int arity, Func<IReadOnlyList<Expression>, Expression> expressionFunc)
        {
            Precedence = precedence;
            this.Associativity = associativity;
            this.arity = arity;
            this.expressionFunc = expressionFunc;

            IsFunction = arity > 0;
        }

        /// <summary>
        /// Applies the (binary) operator to the numbers at the top of the stack.
        /// </summary>
        /// <param name="expressionStack">Stack to operate upon.</param>
        /// <param name="result">The node tree of the operation.</param>
        /// <returns>An error message on error and null on success.</returns>
        public string CreateExpression(Stack<Expression> expressionStack, out Expression result)
        {
            result = null;
            // When the stack is too short, nothing is popped, result stays null and the message is
            // returned. A trailing unary minus gets a message of its own.
            if(expressionStack.Count < arity)
            {
                // If we encounter a unary - at the end of the formula we return an error because we will not be able
                // to negate anything (current reason this might throw an error.
                return this == UnaryMinus ? "Unary minus must be followed by an expression to negate." : $"Stack must contain at least {arity} element(s).";
            }

            Expression[] arguments = new Expression[arity];
            // The top node lands in arguments[0], which is why binary operators treat args[1] as
            // their left operand.
            for(int i = 0; i < arity; ++i)
            {
                arguments[i] = expressionStack.Pop();
            }

            // The new node is not pushed here; the caller must push it for later operators to
            // consume.
            result = expressionFunc(arguments);

            return null;
        }
    }
}
