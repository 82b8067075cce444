/*
 * Describes a grid of up to 255 dimensions, each with a min and a max bound held in parallel
 * lists. initialize appends zero bounds, so each new dimension has max + 1 − min = 1 entry.
 * getNumEntries multiplies the sizes of all dimensions; for example, ranges 0..3 and 2..4 give 4 ×
 * 3 = 12.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNDimensions
	{
		private byte m_uiNumDimensions;

		private IList<uint> m_puiMin;

		private IList<uint> m_puiMax;

		public DsCDTADNDimensions()
		{
			m_uiNumDimensions = 0;
			m_puiMin = new List<uint>();
			m_puiMax = new List<uint>();
		}

		public void initialize(byte uiNumberOfDimensions)
		{
			for (byte b = 0; b < uiNumberOfDimensions; b += 1)
			{
				m_puiMin.Add(0u);
				m_puiMax.Add(0u);
			}
			m_uiNumDimensions = uiNumberOfDimensions;
		}

		public byte getNumberOfDimensions()
		{
			return m_uiNumDimensions;
		}

		/// <summary>Size of one dimension, max + 1 - min.</summary>
		public uint getNumEntriesOfDimension(uint uiDimension)
		{
			return uiDimension < m_uiNumDimensions ? m_puiMax[(int)uiDimension] + 1 - m_puiMin[(int)uiDimension] : 0u;
		}

		public uint getNumEntries()
		{
			byte b = 0;
			// The product starts at 1, so zero dimensions report one entry.
			uint numEntries = 1u;
			for (; b < m_uiNumDimensions; b++)
			{
				numEntries *= m_puiMax[b] + 1 - m_puiMin[b];
			}
			return numEntries;
		}
	}
}
