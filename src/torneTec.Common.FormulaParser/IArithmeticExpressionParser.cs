/*
 * COM-visible parser contract that turns formula strings into IArithmeticExpression objects, one
 * at a time, as arrays or as sequences. The TryParse forms report success as a bool instead. The
 * IEnumerable overloads are hidden from COM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
	[ComVisible(true)]
	public interface IArithmeticExpressionParser
	{
		IArithmeticExpression Parse(string expression);

		IArithmeticExpression[] Parse(string[] expressions);

		[ComVisible(false)]
		IEnumerable<IArithmeticExpression> Parse(IEnumerable<string> expressions);

		bool TryParse(string expression, out IArithmeticExpression result);

		bool TryParse(string[] expressions, out IArithmeticExpression[] results);

		[ComVisible(false)]
		bool TryParse(IEnumerable<string> expressions, out IEnumerable<IArithmeticExpression> results);
	}
}
