/*
 * Holds the data captured for one task under a name. The step count comes from the time axis. The
 * capture writer reads a task's identifier, then its time axis, then its variable collection.
 */
namespace DsDTADotNetWrapper
{
	/// <summary>
	/// Holds the triggers, events, variables and time axis of one task; all start null.
	/// </summary>
	public class DsCDTADNTaskData
	{
		private DsCDTADNTriggerEventData m_StartTrigger;

		private DsCDTADNTriggerEventData m_StopTrigger;

		private DsCDTADNTriggerEventData m_DataStartEvents;

		private DsCDTADNTriggerEventData m_DataStopEvents;

		private DsCDTADNVariableDataCollection m_VariableDataCollection;

		private DsCDTADNTimeAxisData m_XAxis;

		private DsCDTADNTriggerEventData m_ActivateEvents;

		private DsCDTADNTriggerEventData m_DeactivateEvents;

		private string m_Identifier;

		public uint getNumSteps()
		{
			uint result = 0u;
			DsCDTADNTimeAxisData xAxis = m_XAxis;
			// With no time axis the task reports zero steps.
			if (null != xAxis)
			{
				result = xAxis.getNumSteps();
			}
			return result;
		}

		/// <summary>
		/// Has no body; the buffer does not grow.
		/// </summary>
		public void increaseBuffer(uint ulNumSamples)
		{
		}

		public string getIdentifier()
		{
			return m_Identifier;
		}

		/// <summary>
		/// Tasks built this way return null from getXAxis and getVariableDataCollection, so callers
		/// of those getters must check, while getNumSteps reports zero.
		/// </summary>
		internal DsCDTADNTaskData()
		{
			m_StartTrigger = null;
			m_StopTrigger = null;
			m_DataStartEvents = null;
			m_DataStopEvents = null;
			m_VariableDataCollection = null;
			m_XAxis = null;
			m_ActivateEvents = null;
			m_DeactivateEvents = null;
			m_Identifier = null;
		}

		/// <summary>
		/// After this() sets every field to null, only the start and stop triggers, the variable
		/// collection and the time axis are created; the data start, data stop, activate and
		/// deactivate events stay null.
		/// </summary>
		internal DsCDTADNTaskData(string identifier) : this()
		{
			m_StartTrigger = new DsCDTADNTriggerEventData();
			m_StopTrigger = new DsCDTADNTriggerEventData();
			m_VariableDataCollection = new DsCDTADNVariableDataCollection();
			m_XAxis = new DsCDTADNTimeAxisData();
			m_Identifier = identifier;
		}

		/// <summary>
		/// Returns the task's own axis object, so steps appended through it change getNumSteps.
		/// </summary>
		public DsCDTADNTimeAxisData getXAxis()
		{
			return m_XAxis;
		}

		public DsCDTADNTriggerEventData getStartTriggerEvents()
		{
			return m_StartTrigger;
		}

		public DsCDTADNTriggerEventData getStopTriggerEvents()
		{
			return m_StopTrigger;
		}

		public DsCDTADNVariableDataCollection getVariableDataCollection()
		{
			return m_VariableDataCollection;
		}
	}
}
