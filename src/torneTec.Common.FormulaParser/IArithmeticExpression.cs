/*
 * COM-visible contract for a parsed expression. It can be evaluated with no variables, with one
 * value, with named or positional assignments, or in a batch over given values or a stepped
 * inclusive range. It also exposes its text, polynomial data, variable names, an inverse and a
 * compiled delegate. The Dictionary and Func members are hidden from COM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
	[ComVisible(true)]
	public interface IArithmeticExpression
	{
		double Evaluate();

		double Evaluate(double variableValue);

		[ComVisible(false)]
		double Evaluate(Dictionary<string, double> variableAssignments);

		double Evaluate(double[] variableAssignments);

		double[] EvaluateRange(double[] variableValues);

		double[] EvaluateRange(double fromInclusive, double toInclusive, double step);

		string Text { get; }

		bool IsPolynomial { get; }

		int PolynomialDegree { get; }

		double[] PolynomialCoefficients { get; }

		string[] Variables { get; }

		IArithmeticExpression Inverse { get; }

		[ComVisible(false)]
		System.Func<double[], double> Delegate { get; }
	}
}
