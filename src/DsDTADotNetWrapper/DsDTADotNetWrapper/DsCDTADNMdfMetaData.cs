/*
 * Holds one metadata entry: a name, a string value, a VARIANT type tag and an array index. Only
 * code inside the assembly can create or change an entry. The parameterless constructor sets
 * VT_UNKNOWN and index 0, and the three-argument constructor keeps index 0.
 */
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNMdfMetaData
	{
		private string m_Name;

		private string m_Value;

		private VarEnum m_Type;

		private uint m_ArrayIndex;

		internal DsCDTADNMdfMetaData()
		{
			m_Name = null;
			m_Value = null;
			m_Type = VarEnum.VT_UNKNOWN;
			m_ArrayIndex = 0u;
		}

		public string getName()
		{
			return m_Name;
		}

		public string getValue()
		{
			return m_Value;
		}

		internal DsCDTADNMdfMetaData(string name, string value, VarEnum veType) : this()
		{
			m_Name = name;
			m_Value = value;
			m_Type = veType;
		}

		public VarEnum getType()
		{
			return m_Type;
		}

		public uint getArrayIndex()
		{
			return m_ArrayIndex;
		}

		internal void setType(VarEnum veType)
		{
			m_Type = veType;
		}

		internal void setArrayIndex(uint uiArrayIndex)
		{
			m_ArrayIndex = uiArrayIndex;
		}
	}
}
