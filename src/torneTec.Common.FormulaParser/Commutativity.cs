/*
 * Internal flag; TextVisitor brackets an equal-precedence operand only when the outer operator's
 * value is False.
 */
namespace torneTec.Common.FormulaParser
{
	internal enum Commutativity
	{
		True = 0,
		False,
		None
	}
}
