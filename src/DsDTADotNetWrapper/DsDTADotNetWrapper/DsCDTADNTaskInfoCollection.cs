/*
 * Keeps task descriptions in a list. getAllTaskNames copies each identifier, including null ones,
 * into a new list in list order, so changing the result does not change the collection. removeAll
 * empties the collection.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNTaskInfoCollection
	{
		private IList<DsCDTADNTaskInfo> m_TaskInfoList;

		public DsCDTADNTaskInfoCollection()
		{
			m_TaskInfoList = new List<DsCDTADNTaskInfo>();
		}

		public uint getCount()
		{
			return (uint)m_TaskInfoList.Count;
		}

		public IList<string> getAllTaskNames()
		{
			IList<string> list = new List<string>();
			IEnumerator<DsCDTADNTaskInfo> enumerator = m_TaskInfoList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DsCDTADNTaskInfo current = enumerator.Current;
					list.Add(current.getIdentifier());
				}
				return list;
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}

		public void removeAll()
		{
			m_TaskInfoList.Clear();
		}
	}
}
