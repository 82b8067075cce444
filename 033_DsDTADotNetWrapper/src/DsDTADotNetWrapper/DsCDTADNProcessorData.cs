using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	/// <summary>
	/// Holds a processor's task data; the list stays null unless set inside this assembly.
	/// </summary>
	public class DsCDTADNProcessorData
	{
		private IList<DsCDTADNTaskData> m_TaskDataList;

		private int m_ProcessorIndex;

		private string m_Identifier;

		public uint getNumTaskData()
		{
			int num = 0;
			IList<DsCDTADNTaskData> taskDataList = m_TaskDataList;
			// A null list counts as zero tasks.
			if (null != taskDataList)
			{
				num = taskDataList.Count;
			}
			return (uint)num;
		}

		public int getProcessorIndex()
		{
			return m_ProcessorIndex;
		}

		internal DsCDTADNProcessorData()
		{
			m_TaskDataList = null;
			m_ProcessorIndex = 0;
			m_Identifier = null;
		}
	}
}
