/*
 * Keeps metadata entries in a list with unique names. addItem removes the first entry with a
 * matching name, compared case-sensitively, and appends the new entry, so a replaced entry moves
 * to the end; for example, A, B followed by adding A gives B, A. doesItemExist uses the same
 * comparison.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNMdfMetaDataCollection
	{
		private IList<DsCDTADNMdfMetaData> m_MetaDataList;

		public uint getCount()
		{
			return (uint)m_MetaDataList.Count;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool doesItemExist(string Identifier)
		{
			bool result = false;
			IEnumerator<DsCDTADNMdfMetaData> enumerator = m_MetaDataList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DsCDTADNMdfMetaData current = enumerator.Current;
					// Passing false to string.Compare makes the comparison case-sensitive, so
					// "Name" and "name" count as different items.
					if (0 == string.Compare(current.getName(), Identifier, false))
					{
						result = true;
						break;
					}
				}
				return result;
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}

		/// <summary>Adds a metadata entry; an entry of the same name is replaced.</summary>
		public void addItem(string Identifier, string Value, VarEnum Type)
		{
			for (int i = 0; i < m_MetaDataList.Count; i++)
			{
				if (0 == string.Compare(m_MetaDataList[i].getName(), Identifier, false))
				{
					m_MetaDataList.RemoveAt(i);
					break;
				}
			}
			m_MetaDataList.Add(new DsCDTADNMdfMetaData(Identifier, Value, Type));
		}

		public DsCDTADNMdfMetaData getItem(uint index)
		{
			// An index at or past getCount() throws ArgumentOutOfRangeException from the list.
			return m_MetaDataList[(int)index];
		}

		public void removeAll()
		{
			m_MetaDataList.Clear();
		}

		internal DsCDTADNMdfMetaDataCollection()
		{
			m_MetaDataList = new List<DsCDTADNMdfMetaData>();
		}
	}
}
