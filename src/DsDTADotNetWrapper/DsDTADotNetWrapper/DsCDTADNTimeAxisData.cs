/*
 * Stores time steps in an array that starts null and grows by one element on each append. Every
 * append copies all earlier steps into the larger array.
 */
using System;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNTimeAxisData
	{
		private double[] m_xAxis;

		public uint getNumSteps()
		{
			int numSteps = 0;
			if (m_xAxis != null)
			{
				numSteps = m_xAxis.Length;
			}
			return (uint)numSteps;
		}

		public double getTimeStep(uint ulStep)
		{
			// Throws NullReferenceException before the first append and IndexOutOfRangeException
			// for an index at or past getNumSteps().
			return m_xAxis[ulStep];
		}

		public void appendTimeStep(double dStepTime)
		{
			int newIndex = 0;
			if (null == m_xAxis)
			{
				m_xAxis = new double[1];
			}
			else
			{
				newIndex = m_xAxis.Length;
				Array.Resize(ref m_xAxis, newIndex + 1);
			}
			m_xAxis[newIndex] = dStepTime;
		}

		internal DsCDTADNTimeAxisData()
		{
			m_xAxis = null;
		}
	}
}
