/*
 * Reduces a formula to the coefficients of a polynomial in one variable, where list index i holds
 * the factor of x^i; every variable reference counts as that same x. Leaves become fresh lists, a
 * constant c as [c] and a variable as [0, 1], and the operators combine them, often changing an
 * operand list in place and returning it. A null result means the formula is not a polynomial this
 * visitor can expand, and null passes straight up the tree. Functions, and bitwise or logical
 * operations on expandable operands, reach base hooks that throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace torneTec.Common.FormulaParser.Visitors
{
    internal class FindCoefficientsVisitor: ExpressionVisitorBase<List<double>>
    {
        private FindCoefficientsVisitor()
        {
        }

        /// <summary>
        /// The visitor has no fields, so one shared instance can serve every caller.
        /// </summary>
        public static FindCoefficientsVisitor Instance { get; } = new FindCoefficientsVisitor();

        /// <summary>
        /// Trims trailing zero coefficients after each node, so [3, 0, 0] becomes [3], while a list
        /// of two or more zeros becomes empty.
        /// </summary>
        public override List<double> Visit(Expression node)
        {
            var result = base.Visit(node);
            if (result != null && result.Count > 1)
            {
                var lastMonomialIndex = result.FindLastIndex(d => d != 0);
                if (lastMonomialIndex < result.Count - 1)
                {
                    return result.GetRange(0, lastMonomialIndex + 1);
                }
            }

            return result;
        }

        protected override List<double> VisitBinary(BinaryExpression node)
        {
            // Returns at the first null operand, so the right side is not visited when the left
            // side has already failed.
            var left = Visit(node.Left);
            if (left == null)
            {
                return null;
            }

            var right = Visit(node.Right);
            if (right == null)
            {
                return null;
            }

            return VisitBinary(node, left, right);
        }

        protected override List<double> VisitAdd(List<double> left, List<double> right)
        {
            return Aggregate(left, right, (l, r) => l + r);
        }

        protected override List<double> VisitSubtract(List<double> left, List<double> right)
        {
            return Aggregate(left, right, (l, r) => l - r);
        }

        /// <summary>
        /// Multiplies as a convolution: (1 + x)(2 + x) is [1, 1] times [2, 1], which gives [2, 3,
        /// 1].
        /// </summary>
        protected override List<double> VisitMultiply(List<double> left, List<double> right)
        {
            var result = new List<double>(left.Count + right.Count);
            for (var il = 0; il < left.Count; il++)
            {
                for (var ir = 0; ir < right.Count; ir++)
                {
                    EnsureSize(result, il + ir);
                    result[il + ir] += left[il] * right[ir];
                }
            }

            return result;
        }

        protected override List<double> VisitDivide(List<double> left, List<double> right)
        {
            // A constant divisor scales every coefficient, so [2, 4] / [2] gives [1, 2]; a zero
            // divisor follows double rules and gives infinities or NaN.
            if (right.Count == 1)
            {
                return ApplyToAll(left, d => d / right[0]);
            }

            // Two monomials divide by subtracting their indices. For example, 6x^3 / 2x is [0, 0,
            // 0, 6] / [0, 2], which writes 3 at index 2 and keeps [0, 0, 3]; any other divisor
            // yields null.
            if (IsMonomial(left, out var leftMonomialIndex) && IsMonomial(right, out var rightMonomialIndex)
                                                            && leftMonomialIndex >= rightMonomialIndex)
            {
                left[leftMonomialIndex - rightMonomialIndex] = left[leftMonomialIndex] / right[rightMonomialIndex];
                return left.GetRange(0, leftMonomialIndex - rightMonomialIndex + 1);
            }

            return null;
        }

        protected override List<double> VisitPower(List<double> left, List<double> right)
        {
            // Only the first coefficient of the right side is used as the exponent.
            var exponent = right[0];
            if (exponent == 1)
            {
                return left;
            }

            if (exponent == 0)
            {
                // Any base raised to the power 0 gives the constant 1, including a zero base.
                return new List<double> { 1 };
            }

            if (left.Count == 1)
            {
                return new List<double> { Math.Pow(left[0], right[0]) };
            }

            // Non-integer and negative exponents of a polynomial give no polynomial.
            if (exponent != Math.Floor(exponent) || exponent < 0)
            {
                return null;
            }

            // Only a monomial base can be raised: (2x)^3 moves 2 from index 1 to index 3, giving
            // [0, 0, 0, 8]. An all-zero base, index -1, stays zero.
            if (IsMonomial(left, out var monomialIndex))
            {
                if (monomialIndex < 0)
                {
                    return left;
                }

                var resultIndex = monomialIndex * (int)exponent;
                EnsureSize(left, resultIndex);
                left[resultIndex] = Math.Pow(left[monomialIndex], exponent);
                left[monomialIndex] = 0;
                return left;
            }

            return null;
        }

        protected override List<double> VisitUnary(UnaryExpression node)
        {
            var operand = Visit(node.Operand);
            if (operand == null)
            {
                return null;
            }

            return VisitUnary(node, operand);
        }

        protected override List<double> VisitNegate(List<double> operand)
        {
            return ApplyToAll(operand, d => -d);
        }

        protected override List<double> VisitConstant(ConstantExpression node)
        {
            // Assumes the constant is boxed as double; any other boxed type throws
            // InvalidCastException.
            return new List<double> { (double)node.Value };
        }

        protected override List<double> VisitVariable(BinaryExpression node)
        {
            // Every variable becomes x itself, whatever its index.
            return new List<double> { 0, 1 };
        }

        /// <summary>
        /// Changes the list in place and returns that same list.
        /// </summary>
        private List<double> ApplyToAll(List<double> list, Func<double, double> func)
        {
            for (var i = 0; i < list.Count; i++)
            {
                list[i] = func(list[i]);
            }

            return list;
        }

        /// <summary>
        /// Reuses the longer list as the result and changes it in place; the shorter list counts
        /// as 0 in its missing higher terms.
        /// </summary>
        private List<double> Aggregate(List<double> left, List<double> right, Func<double, double, double> func)
        {
            var result = left.Count < right.Count ? right : left;
            // For example, [1, 2] + [3] reuses the left list and gives [4, 2].
            for (var i = 0; i < Math.Max(left.Count, right.Count); i++)
            {
                var valueLeft = i < left.Count ? left[i] : 0;
                var valueRight = i < right.Count ? right[i] : 0;
                result[i] = func(valueLeft, valueRight);
            }

            return result;
        }

        /// <summary>
        /// Pads with zeros until index is valid: a list of Count 2 padded for index 4 gets three
        /// zeros and ends with Count 5.
        /// </summary>
        private void EnsureSize(List<double> list, int index)
        {
            var missingZeroes = index - list.Count + 1;
            if (missingZeroes > 0)
            {
                list.AddRange(Enumerable.Repeat(0d, missingZeroes));
            }
        }

        /// <summary>
        /// True when at most one coefficient is nonzero; index is that coefficient's position, or
        /// -1 when all of them are zero.
        /// </summary>
        private bool IsMonomial(List<double> coefficients, out int index)
        {
            index = coefficients.FindIndex(d => d != 0);
            return coefficients.FindLastIndex(d => d != 0) == index;
        }
    }
}
