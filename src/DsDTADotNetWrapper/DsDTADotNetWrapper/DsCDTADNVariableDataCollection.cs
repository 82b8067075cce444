using System.Collections.Generic;


namespace DsDTADotNetWrapper
{
	/// <summary>Extends IList to  behavior of a capture variable data collection.</summary>
	public class DsCDTADNVariableDataCollection
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNVariableDataCollection()
		{
			// The list is created once here and is never null, so getCount is 0 on an empty
			// collection.
			m_VariableDataList = new List<DsCDTADNVariableData>();
		}

		/// <summary>Gets the number of elements contained in the  collection.</summary>
		/// <returns>Number of elements contained in the  collection.</returns>
		public uint getCount()
		{
			return (uint)m_VariableDataList.Count;
		}

		/// <summary>Gets the element at the index.</summary>
		public DsCDTADNVariableData getItem(uint index)
		{
			return m_VariableDataList[(int)index];
		}

		/// <summary>Adds an element to the collection.</summary>
		public void add(DsCDTADNVariableData VariableData)
		{
			m_VariableDataList.Add(VariableData);
		}

		/// <summary>RDAQ capture data.</summary>
		private IList<DsCDTADNVariableData> m_VariableDataList;
	};
}
