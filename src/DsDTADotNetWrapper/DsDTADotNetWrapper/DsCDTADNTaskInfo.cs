/*
 * Holds a task's identifier, index and sampling period. The internal constructor sets these to
 * null, 0 and 0.0.
 */
namespace DsDTADotNetWrapper
{
	public class DsCDTADNTaskInfo
	{
		private string m_Identifier;

		private uint m_ulTaskIndex;

		private double m_dSamplingPeriod;

		internal DsCDTADNTaskInfo()
		{
			m_Identifier = null;
			m_ulTaskIndex = 0u;
			m_dSamplingPeriod = 0.0;
		}

		public uint getTaskIndex()
		{
			return m_ulTaskIndex;
		}

		public double getSamplingPeriod()
		{
			return m_dSamplingPeriod;
		}

		public string getIdentifier()
		{
			return m_Identifier;
		}
	}
}
