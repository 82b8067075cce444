/*
 * Wraps a parsed expression tree, in which every variable is a read from one double[] parameter,
 * and answers evaluation, text, polynomial and inverse queries about it. The compiled delegate,
 * the text, the polynomial flag, the coefficients and the inverse are each built by a Lazy factory
 * the first time the matching property is read. IsPolynomial, PolynomialDegree and Inverse all
 * pull on the coefficient and polynomial checks, so reading any one of them can trigger the
 * others. Evaluation walks the tree with CalculationVisitor until something has forced
 * compilation, and after that it calls the compiled delegate. Each inverse is built as a new
 * instance over the same variable names and reads the single variable at slot 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using torneTec.Common.FormulaParser.Visitors;

namespace torneTec.Common.FormulaParser
{
    internal class ArithmeticExpression : IArithmeticExpression
    {
        /// <summary>
        /// List of the result type of operations that must not be handled
        /// by the expression computation methods.
        /// </summary>
        static readonly FindOperationsVisitor IllegalOperationsVisitor = new FindOperationsVisitor(
            ExpressionType.LeftShift,
            ExpressionType.RightShift,
            ExpressionType.And,
            ExpressionType.Or,
            ExpressionType.ExclusiveOr,
            ExpressionType.Not,
            ExpressionType.AndAlso,
            ExpressionType.OrElse,
            ExpressionType.IsFalse,
            ExpressionType.Call);

        /// <summary>
        /// The node-tree form of the expression.
        /// </summary>
        readonly Expression _expression;

        /// <summary>
        /// Lazy value of the compiled delegate.
        /// </summary>
        readonly Lazy<Func<double[], double>> _delegate;

        /// <summary>
        /// Text representation of the node tree.
        /// </summary>
        readonly Lazy<string> _text;

        /// <summary>
        /// Whether the expression is a univariate polynomial.
        /// </summary>
        readonly Lazy<bool> _isPolynomial;

        /// <summary>
        /// The coefficients of the polynomial.
        /// </summary>
        readonly Lazy<double[]> _polynomialCoefficients;

        /// <summary>
        /// The inverse of the expression (if applicable).
        /// </summary>
        readonly Lazy<IArithmeticExpression> _inverse;

        /// <summary>
        /// Reading this compiles the tree on first access. From then on, every Evaluate overload
        /// calls this delegate instead of interpreting the tree.
        /// </summary>
        public Func<double[], double> Delegate
            => _delegate.Value;

        public string Text
            => _text.Value;

        public bool IsPolynomial
            => _isPolynomial.Value;

        /// <summary>
        /// A value of -1 means no coefficients, so not a polynomial. Otherwise the degree is one
        /// less than the coefficient count. The list has the constant first, as
        /// ComputeLinearInverse reads it, so [4, 2] (that is, 2x+4) gives degree 1.
        /// </summary>
        public int PolynomialDegree
        {
            get
            {
                double[] coeffs = _polynomialCoefficients.Value;
                return coeffs == null ? -1 : coeffs.Length - 1;
            }
        }

        public double[] PolynomialCoefficients
            => _polynomialCoefficients.Value;

        public string[] Variables { get; }

        public IArithmeticExpression Inverse
            => _inverse.Value;

        /// <summary>
        /// Only stores the inputs and wires the lazy factories, so nothing is computed yet. Passing
        /// false gives each Lazy no thread synchronization around its first computation.
        /// </summary>
        internal ArithmeticExpression(Expression expression, string[] variables)
        {
            _expression = expression;
            Variables = variables;

            _delegate = new Lazy<Func<double[], double>>(CreateDelegate, false);
            _text = new Lazy<string>(CreateText, false);
            _isPolynomial = new Lazy<bool>(CheckIsPolynomial, false);
            _polynomialCoefficients = new Lazy<double[]>(ComputePolynomialCoefficients, false);
            _inverse = new Lazy<IArithmeticExpression>(ComputeInverse, false);
        }

        /// <summary>
        /// The delegate is handed a null array. This works because an expression with no variables
        /// contains no array reads.
        /// </summary>
        public double Evaluate()
        {
            if (Variables.Length > 0)
                throw new InvalidOperationException("The formula must not have a variable.");

            // Evaluate never forces compilation itself. It uses the delegate only after Delegate
            // or EvaluateRange has already built it.
            return _delegate.IsValueCreated
                ? Delegate(null)
                : new CalculationVisitor(null).Visit(_expression);
        }

        /// <summary>
        /// Wraps the value as a one-element array, whose slot 0 is what the single variable node
        /// reads.
        /// </summary>
        public double Evaluate(double variableValue)
        {
            if (Variables.Length != 1)
                throw new InvalidOperationException("The formula must have exactly one variable.");

            return Evaluate(new[] { variableValue });
        }

        public double Evaluate(double[] variableAssignments)
        {
            if (Variables.Length != variableAssignments.Length)
                throw new InvalidOperationException(
                    $"Mismatching variable assignments. Expected: {Variables.Length}, Actual: {variableAssignments.Length}.");

            return _delegate.IsValueCreated
                ? Delegate(variableAssignments)
                : new CalculationVisitor(variableAssignments).Visit(_expression);
        }

        /// <summary>
        /// Maps names to positions in Variables order, which the parser assigns by first
        /// appearance. For "y + x*y", the dictionary {x: 2, y: 3} becomes [3, 2]. If a name is
        /// missing, the indexer throws KeyNotFoundException even though the counts matched.
        /// </summary>
        public double Evaluate(Dictionary<string, double> variableAssignments)
        {
            if (Variables.Length != variableAssignments.Count)
                throw new InvalidOperationException(
                    $"Mismatching variable assignments. Expected: {Variables.Length}, Actual: {variableAssignments.Count}.");

            double[] positionalVariableAssignments = Variables
                .Select(v => variableAssignments[v])
                .ToArray();

            return Evaluate(positionalVariableAssignments);
        }

        /// <summary>
        /// Each value is evaluated as the sole variable, so any variable count other than one makes
        /// Evaluate throw, and Parallel.ForEach surfaces that as an AggregateException. Each result
        /// is written at its input's index, so order is kept despite parallel execution.
        /// </summary>
        public double[] EvaluateRange(double[] variableValues)
        {
            if (variableValues.Length >= 100)
            {
                // Reading Delegate here forces compilation, so the parallel calls below run
                // compiled code. With fewer than 100 values, each call interprets the tree
                // instead. The local variable itself is never used.
                Func<double[], double> f = Delegate;
            }

            double[] result = new double[variableValues.Length];
            Parallel.ForEach(
                variableValues,
                (value, _, i) => result[i] = Evaluate(new double[] { value }));

            return result;
        }

        /// <summary>
        /// The checks reject a zero step and any step pointing away from toInclusive. When
        /// fromInclusive equals toInclusive, either sign is accepted and one value is produced.
        /// </summary>
        public double[] EvaluateRange(double fromInclusive, double toInclusive, double step)
        {
            if(step == 0)
                throw new ArgumentException("Step size must not be zero.");
            if(fromInclusive < toInclusive && step < 0)
                throw new ArgumentException("If the range is increasing the step size must be greater than zero.");
            if(fromInclusive > toInclusive && step > 0)
                throw new ArgumentException("If the range is decreasing the step size must be less than zero.");

            // Truncated number of steps plus one. For example, 0 to 1 with step 0.25 gives (1 /
            // 0.25) + 1 = 5 slots, for 0, 0.25, 0.5, 0.75 and 1.
            int numberOfValues = (int)((toInclusive - fromInclusive) / step + 1);
            double[] variableValues = new double[numberOfValues];

            int i = 0;
            double x = fromInclusive;
            // Fills the slots by repeated addition. The loop stops when the array is full or x
            // moves past toInclusive, tested as x <= toInclusive for increasing ranges and x >=
            // toInclusive otherwise.
            do
            {
                variableValues[i] = x;
                x += step;
                ++i;
            } while (i < variableValues.Length && ((fromInclusive < toInclusive && x <= toInclusive) || (fromInclusive >= toInclusive && x >= toInclusive)));

            return EvaluateRange(variableValues);
        }

        Func<double[], double> CreateDelegate()
        {
            // The lambda must use the same ParameterExpression instance that the parser put into
            // every ArrayIndex node. A fresh parameter, even with the same name, would leave those
            // nodes unbound and make Compile throw.
            ParameterExpression variable = ArithmeticExpressionParser.VariableArrayExpression;
            LambdaExpression lambda = Expression.Lambda<Func<double[], double>>(_expression, variable);

            return (Func<double[], double>)lambda.Compile();
        }

        string CreateText()
        {
            return TextVisitor.Instance.Visit(_expression, Variables);
        }

        bool CheckIsPolynomial()
        {
            // Zero variables passes this test, so a constant expression can still count as a
            // polynomial.
            if (Variables.Length > 1)
                return false;

            if (IllegalOperationsVisitor.Visit(_expression))
                return false;

            // The structural check passes quotients and fractional powers, so the coefficients
            // decide.
            return IsPolynomialVisitor.Instance.Visit(_expression)
                && FindCoefficientsVisitor.Instance.Visit(_expression) != null;
        }

        double[] ComputePolynomialCoefficients()
        {
            // Goes through IsPolynomial, so for a polynomial the coefficient visitor runs once
            // more here after CheckIsPolynomial already ran it.
            if (!IsPolynomial)
                return null;

            return FindCoefficientsVisitor.Instance.Visit(_expression)?.ToArray();
        }

        /// <summary>
        /// Degree-1 polynomials take the linear path. Otherwise only a top-level quotient of two
        /// polynomials, each of degree at most 1, is inverted, and everything else yields null.
        /// </summary>
        IArithmeticExpression ComputeInverse()
        {
            // First: Look for linear expressions
            if (PolynomialDegree == 1)
            {
                return ComputeLinearInverse();
            }
            else if (Variables.Length > 1
                || _expression.NodeType != ExpressionType.Divide
                || IllegalOperationsVisitor.Visit(_expression))
            {
                return null;   // Only Division
            }

            // Then look for rational functions
            BinaryExpression division = (BinaryExpression)_expression;

            if (!IsPolynomialVisitor.Instance.Visit(division.Left)
                || !IsPolynomialVisitor.Instance.Visit(division.Right))
            {
                return null;
            }

            List<double> numeratorCoefficients = FindCoefficientsVisitor.Instance.Visit(division.Left);
            List<double> denominatorCoefficients = FindCoefficientsVisitor.Instance.Visit(division.Right);

            // More than two coefficients means a squared or higher term on one side, for example
            // (x*x+1)/(x+2), which this rational form cannot invert.
            if (numeratorCoefficients.Count > 2 || denominatorCoefficients.Count > 2)
                return null;

            return ComputeRationalInverse(numeratorCoefficients, denominatorCoefficients);
        }

        /// <summary>
        /// Solving y = (a*x+b)/(c*x+d) for x gives (d*y - b)/(a - c*y); num and den build this as
        /// d*x + bNeg over cNeg*x + aNeg. Example: (2x+3)/(x+1) has a=2, b=3, c=1, d=1 and becomes
        /// (x + -3)/(-1*x + 2). Check: f(0) = 3, and the inverse at 3 gives 0/-1 = 0.
        /// </summary>
        IArithmeticExpression ComputeRationalInverse(List<double> numeratorCoeffs, List<double> denominatorCoeffs)
        {
            double a = numeratorCoeffs.Count > 1 ? numeratorCoeffs[1] : 0;
            double b = numeratorCoeffs[0];
            double c = denominatorCoeffs.Count > 1 ? denominatorCoeffs[1] : 0;
            double d = denominatorCoeffs[0];

            // f(x) = (a*x+b)/(c*x+d)
            // f^-1(x) = -(b-d*x)/(a-c*x)
            // Negate constant and linear numerator and denominator
            double bNeg = -b;
            double cNeg = -c;
            double aNeg = a;

            // Normalize: Try not to have negative linear denominator
            if ((d < 0 && cNeg < 0) || (d < 0 && aNeg < 0 && cNeg == 0) || (d == 0 && bNeg < 0 && cNeg < 0))
            {
                // Flip sign to (0, 0) vector
                d = -d;
                bNeg = -bNeg;
                cNeg = -cNeg;
                aNeg = -aNeg;
            }

            Expression num;
            if (d == 0 && bNeg == 0)
            {
                // (a*x)/(c*x) is a constant, which has no inverse.
                return null;
            }
            else if (d == 0)
            {
                // With d at zero, the numerator is just the constant bNeg, which is -b unless the
                // flip above reversed its sign.
                num = Expression.Constant(bNeg);
            }
            else if (bNeg == 0)
            {
                BinaryExpression variable = Expression.ArrayIndex(
                    ArithmeticExpressionParser.VariableArrayExpression,
                    Expression.Constant(0));

                // A factor of exactly 1 is left out, so the tree holds x rather than 1*x.
                num = (d == 1) ? variable : Expression.Multiply(Expression.Constant(d), variable);
            }
            else
            {
                BinaryExpression variable = Expression.ArrayIndex(
                    ArithmeticExpressionParser.VariableArrayExpression,
                    Expression.Constant(0));

                num = Expression.Add(
                    ((d == 1) ? variable : Expression.Multiply(Expression.Constant(d), variable)),
                    Expression.Constant(bNeg));
            }

            Expression den;
            // Both being zero means a and c are zero, so f is the constant b/d and cannot be
            // inverted.
            if (cNeg == 0 && aNeg == 0)
            {
                return null;
            }
            else if (cNeg == 0)
            {
                den = Expression.Constant(aNeg);
            }
            else if (aNeg == 0)
            {
                BinaryExpression variable2 = Expression.ArrayIndex(
                    ArithmeticExpressionParser.VariableArrayExpression,
                    Expression.Constant(0));

                den = (cNeg == 1) ? variable2 : Expression.Multiply(Expression.Constant(cNeg), variable2);
            }
            else
            {
                BinaryExpression variable2 = Expression.ArrayIndex(
                    ArithmeticExpressionParser.VariableArrayExpression,
                    Expression.Constant(0));

                den = Expression.Add(
                    ((cNeg == 1) ? variable2 : Expression.Multiply(Expression.Constant(cNeg), variable2)),
                    Expression.Constant(aNeg));
            }

            Expression inverseExpression = Expression.Divide(num, den);

            // Reuses this instance's variable names. The inverse reads slot 0, the single
            // variable.
            return new ArithmeticExpression(inverseExpression, Variables);
        }

        IArithmeticExpression ComputeLinearInverse()
        {
            // Compute inverse for linear expression computations
            // e.g. f(x) = (a*x+b) which yields an inverse f^-1(x) = d*x + e

            // Extract the right parameters from the provided coefficients
            double b = _polynomialCoefficients.Value[0];
            double a = _polynomialCoefficients.Value[1];

            // Example: f(x) = 2x+4 has a=2 and b=4, so d=0.5 and e=-2, and the last branch builds
            // 0.5*x - 2. Check: f(1) = 6, and 0.5*6 - 2 = 1.
            double d = 1 / a;    // slope
            double e = -b / a;   // offset

            BinaryExpression variable = Expression.ArrayIndex(
                ArithmeticExpressionParser.VariableArrayExpression,
                Expression.Constant(0));

            Expression inverseExpression;

            if(d == 0)   // all terms are zero
            {
                inverseExpression = Expression.Constant(e);
            }
            else if (e == 0 && d == 1)   // identity
            {
                inverseExpression = variable;
            }
            else if (e == 0)            // inverse is a scaling (for slopes != 1)
            {
                inverseExpression = Expression.Multiply(Expression.Constant(d), variable);
            }
            else if(d == 1)             // inverse is a shift (for slopes = 1)
            {
                // A negative offset is stored as subtraction of its magnitude, so the tree holds x
                // - 2 rather than x + -2.
                if(e > 0)
                    inverseExpression = Expression.Add(variable, Expression.Constant(e));
                else
                    inverseExpression = Expression.Subtract(variable, Expression.Constant(-e));
            }
            else            // inverse is a shift and a scaling (for d != 1)
            {
                BinaryExpression multiplication = Expression.Multiply(Expression.Constant(d), variable);

                if (e > 0)
                    inverseExpression = Expression.Add(multiplication, Expression.Constant(e));
                else
                    inverseExpression = Expression.Subtract(multiplication, Expression.Constant(-e));
            }

            return new ArithmeticExpression(inverseExpression, Variables);
        }
    }
}
