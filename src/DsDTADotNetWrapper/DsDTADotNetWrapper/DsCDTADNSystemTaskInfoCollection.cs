using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	/// <summary>Extended Collection of Capture Task Info collections in a synthetic Controldesk system.</summary>
	public class DsCDTADNSystemTaskInfoCollection
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNSystemTaskInfoCollection()
		{
			// Both dictionaries use int keys. Task collections and member names are kept in
			// separate maps, so a key in one need not be present in the other.
			m_TaskInfoDict = new Dictionary<int, DsCDTADNTaskInfoCollection>();
			m_MemberNamesDict = new Dictionary<int, string>();
		}

		/// <summary>Gets the number of elements contained in the collection.</summary>
		/// <returns>Number of elements contained in the collection.</returns>
		public uint getCount()
		{
			// Counts only task collections; the member names map does not affect the result.
			return (uint)m_TaskInfoDict.Count;
		}

		/// <summary>RDAQ task info dictionary.</summary>
		private IDictionary<int, DsCDTADNTaskInfoCollection> m_TaskInfoDict;
		/// <summary>Member names dictionary.</summary>
		private IDictionary<int, string> m_MemberNamesDict;
	};
}
