/*
 * Holds client events as records of time, identifier and description, kept in the order
 * appendEvent is called. The count is the list length. Only code inside the assembly can create an
 * instance.
 */
using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	internal class DsSDtaDNClientEventInfo
	{
		public double EventTime;

		public ulong EventId;

		public string Description;
	}

	public class DsCDTADNClientEventData
	{
		private IList<DsSDtaDNClientEventInfo> m_ClientEventInfo;

		public uint getNumEvents()
		{
			return (uint)m_ClientEventInfo.Count;
		}

		public void appendEvent(double dTime, ulong ulEventID, string strDesription)
		{
			DsSDtaDNClientEventInfo dsSDtaDNClientEventInfo = new DsSDtaDNClientEventInfo();
			dsSDtaDNClientEventInfo.EventTime = dTime;
			dsSDtaDNClientEventInfo.EventId = ulEventID;
			dsSDtaDNClientEventInfo.Description = strDesription;
			// Events with the same identifier or time are kept as separate records.
			m_ClientEventInfo.Add(dsSDtaDNClientEventInfo);
		}

		internal DsCDTADNClientEventData()
		{
			m_ClientEventInfo = new List<DsSDtaDNClientEventInfo>();
		}
	}
}
