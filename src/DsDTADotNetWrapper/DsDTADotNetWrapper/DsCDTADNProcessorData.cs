/*
 * Groups task data under a processor index and an identifier. The internal two-argument
 * constructor creates the task list. The parameterless constructor leaves the list null;
 * getNumTaskData then reports zero, while addTaskData and getTaskData throw
 * NullReferenceException.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNProcessorData
	{
		private IList<DsCDTADNTaskData> m_TaskDataList;

		private int m_ProcessorIndex;

		private string m_Identifier;

		public uint getNumTaskData()
		{
			// A null list is treated as empty, so counting is safe on an instance built with the
			// parameterless constructor.
			int numTaskData = 0;
			IList<DsCDTADNTaskData> taskDataList = m_TaskDataList;
			if (null != taskDataList)
			{
				numTaskData = taskDataList.Count;
			}
			return (uint)numTaskData;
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

		internal DsCDTADNProcessorData(int processorIndex, string identifier) : this()
		{
			m_TaskDataList = new List<DsCDTADNTaskData>();
			m_ProcessorIndex = processorIndex;
			m_Identifier = identifier;
		}

		/// <summary>Member application name of the processor.</summary>
		public string getIdentifier()
		{
			return m_Identifier;
		}

		/// <summary>Task data at the task collection index; throws when there is none.</summary>
		public DsCDTADNTaskData getTaskData(uint ulTaskColIndex)
		{
			return m_TaskDataList[(int)ulTaskColIndex];
		}

		internal void addTaskData(DsCDTADNTaskData taskData)
		{
			m_TaskDataList.Add(taskData);
		}
	}
}
