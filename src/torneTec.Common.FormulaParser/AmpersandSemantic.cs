/*
 * COM-visible choice between BitwiseAnd (0) and LogicalAnd for the ampersand.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.FormulaParser
{
	[ComVisible(true)]
	public enum AmpersandSemantic
	{
		BitwiseAnd = 0,
		LogicalAnd
	}
}
