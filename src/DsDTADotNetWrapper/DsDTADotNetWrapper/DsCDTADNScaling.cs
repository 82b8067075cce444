/*
 * Holds a scaling description whose type starts as scalInvalid and whose formula string starts as
 * null. Only the type and the formula string have getters.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNScaling
	{
		private DsEDTADNScalingType m_ScalingType;

		private string m_FormulaString;

		private IList<double> m_RationalCoeffs;

		private double m_dLinearFactor;

		private double m_dLinearOffset;

		private string m_Formula;

		private string m_Error;

		public DsEDTADNScalingType getScalingType()
		{
			return m_ScalingType;
		}

		public string getFormulaString()
		{
			return m_FormulaString;
		}

		internal DsCDTADNScaling()
		{
			m_FormulaString = null;
			m_Formula = null;
			m_ScalingType = DsEDTADNScalingType.scalInvalid;
		}
	}
}
