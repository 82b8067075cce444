/*
 * Internal three-way associativity marker: Left (0), Right or None.
 */
namespace torneTec.Common.FormulaParser
{
	internal enum Associativity
	{
		Left = 0,
		Right,
		None
	}
}
