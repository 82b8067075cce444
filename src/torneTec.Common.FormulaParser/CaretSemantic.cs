/*
 * COM-visible choice between Power (0) and BitwiseExclusiveOr for the caret.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
	[ComVisible(true)]
	public enum CaretSemantic
	{
		Power = 0,
		BitwiseExclusiveOr
	}
}
