using System.Collections.Generic;

namespace DsDTADotNetWrapper
{	
	/// <summary>Extended IList for behavior of a collection of capture variable infos.</summary>
	public class DsCDTADNVariableInfoCollection
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNVariableInfoCollection()
		{
			m_VariableInfoList = new List<DsCDTADNVariableInfo>();
		}


		/// <summary>Gets the number of elements contained in the collection.</summary>
		/// <returns>Number of elements contained in the collection.</returns>
		public uint getCount()
		{
			return (uint)m_VariableInfoList.Count;
		}

		/// <summary>Removes all entries of the collection.</summary>
		public void removeAll()
		{
			// Only the list entries are removed; the info objects themselves stay usable wherever
			// else they are referenced.
			m_VariableInfoList.Clear();
		}

		/// <summary>List of variable infos.</summary>
		private IList<DsCDTADNVariableInfo> m_VariableInfoList;
	};
}
