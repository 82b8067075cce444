/*
 * COM-visible choice between BitwiseNot (0) and LogicalNot for the tilde.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
	[ComVisible(true)]
	public enum TildeSemantic
	{
		BitwiseNot = 0,
		LogicalNot
	}
}
