/*
 * Records trigger events as a time plus two flags, kept in the order appendEvent is called. The
 * flag parameters are marshalled as one-byte values for native callers. getNumEvents returns the
 * list length.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	internal class DsSDtaDNTriggerEventInfo
	{
		public double EventTime;

		public bool RaisedByTimeOut;

		public bool RaisedByDuration;
	}

	public class DsCDTADNTriggerEventData
	{
		private IList<DsSDtaDNTriggerEventInfo> m_TriggerEventInfo;

		public uint getNumEvents()
		{
			return (uint)m_TriggerEventInfo.Count;
		}

		public void appendEvent(double dStep, [MarshalAs(UnmanagedType.U1)] bool bRaisedByTimeout, [MarshalAs(UnmanagedType.U1)] bool bRaisedByDuration)
		{
			// Each call adds a new record, so repeated times are kept as separate events.
			DsSDtaDNTriggerEventInfo dsSDtaDNTriggerEventInfo = new DsSDtaDNTriggerEventInfo();
			dsSDtaDNTriggerEventInfo.EventTime = dStep;
			dsSDtaDNTriggerEventInfo.RaisedByTimeOut = bRaisedByTimeout;
			dsSDtaDNTriggerEventInfo.RaisedByDuration = bRaisedByDuration;
			m_TriggerEventInfo.Add(dsSDtaDNTriggerEventInfo);
		}

		internal DsCDTADNTriggerEventData()
		{
			m_TriggerEventInfo = new List<DsSDtaDNTriggerEventInfo>();
		}
	}
}
