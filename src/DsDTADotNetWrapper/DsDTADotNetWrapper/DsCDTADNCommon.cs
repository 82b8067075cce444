using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	/// <summary>Represents result of a capture.</summary>
	/// <remarks>Stores capture data from ControlDesk.</remarks>
	public partial class DsCDTADNCaptureResult
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNCaptureResult()
		{
			// UInt32.MaxValue means the logging level has not been read yet. The registry is read
			// only the first time any result is constructed in the process, not on every
			// construction.
			if (UInt32.MaxValue == DtaNativeModule.g_dwLoggingLevel)
			{
				DtaNativeModule.readLoggingLevelFromReg();
			}

			// Everything starts null and uninitialized. Many getters are safe before the result is
			// filled, but the trigger-event and X-axis accessors are not, because they follow
			// m_CaptureConfiguration and the processor data without null checks.
			m_ProcessorDataList = null;
			m_CaptureConfiguration = null;
			m_ProcIdx2TimeStampPeriodDict = null;
			m_dDataStartTime = 0.0;
			m_bInitialized = false;
			m_ClientEventData = null;
		}

		/// <summary>Indicates if the capture result is initialized.</summary>
		/// <returns>True, if capture result is initialized.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isInitialized()
		{
			return m_bInitialized;
		}

		/// <summary>Delivers the capture configuration that corresponds to the capture result.</summary>
		/// <returns>Capture configuration that corresponds to the capture result.</returns>
		public DsCDTADNCaptureConfiguration getCaptureConfiguration()
		{
			return m_CaptureConfiguration;
		}

		/// <summary>Gets the number of member applications within a master application.</summary>
		/// <returns>Number of the member applications within a master application.</returns>
		/// <remarks>The number of the member applications is equal the number of DsCDTADNProcessorData.</remarks>
		public uint getProcessorDataCount()
		{
			// A null processor list counts as 0 instead of throwing.
			int lCount = 0;
			IList<DsCDTADNProcessorData> lProcDataList = this.m_ProcessorDataList;
			if (null != lProcDataList)
			{
				lCount = lProcDataList.Count;
			}
			return (uint)lCount;
		}

		/// <summary>Delivers the member application names in the specified application layout order.</summary>
		/// <returns>Member application names in specified application layout order.</returns>
		/// <remarks>If we have a master slave application executed with 6 slaves the result of this method 
		/// will contain 7 member application names.</remarks>
		public IList<string> getMemberApplicationNames()
		{
			IList<string> memberAppNames = new List<string>();
			// Returns an empty list instead of null when there is no processor data, so callers
			// can enumerate the result without a null check.
			if (null == m_ProcessorDataList)
			{
				return memberAppNames;
			}
			foreach (DsCDTADNProcessorData memberApplication in m_ProcessorDataList)
			{
				// Names follow the order of the processor data list, so position i here matches
				// processor data i.
				memberAppNames.Add(memberApplication.getIdentifier());
			}
			return memberAppNames;
		}

		/// <summary>Gets the x axis of a certain simulation step for a member application.</summary>
		/// <param name="MemberApplicationName">Member application name, acquired with getMemberApplicationNames [identifier of DsCDTADNProcessorData Data].</param>
		/// <param name="ulTaskColIndex">Task collection index of capture task.</param>
		/// <returns>X axis</returns>
		public DsCDTADNTimeAxisData getXAxis(string MemberApplicationName, uint ulTaskColIndex)
		{
			// Throws if no processor data matches the name or if the task index has no data;
			// nothing here checks for null.
			return getProcessorData(MemberApplicationName).getTaskData(ulTaskColIndex).getXAxis();
		}
		#region Trigger information
		/// <summary>Collection of DsCDTADNTriggerEventData for a specific condition [DsEDTATriggerCondition tdStart].</summary>
		/// <returns>DsCDTADNTriggerEventData representing the collection..</returns>
		public DsCDTADNTriggerEventData getStartTriggerEvents()
		{
			// Start trigger events come from task 0 of the start trigger master processor, so that
			// processor must have task data at index 0. This throws if m_CaptureConfiguration is
			// null.
			return getProcessorData(m_CaptureConfiguration.getStartTriggerMasterProcIdx()).getTaskData(0).getStartTriggerEvents();
		}

		/// <summary>Collection of DsCDTADNTriggerEventData for a specific condition [DsEDTATriggerCondition tdStop].</summary>
		/// <returns>DsCDTADNTriggerEventData representing the collection.</returns>
		public DsCDTADNTriggerEventData getStopTriggerEvents()
		{
			// The stop events likewise come from task 0, but of the stop trigger master, which can
			// be a different processor from the start master.
			return getProcessorData(m_CaptureConfiguration.getStopTriggerMasterProcIdx()).getTaskData(0).getStopTriggerEvents();
		}
		#endregion

		/// <summary>Retrieves the data start time.</summary>
		/// <returns>Data start time in seconds.</returns>
		public double getDataStartTime()
		{
			return m_dDataStartTime;
		}

		/// <summary>Sets the data start time.</summary>
		/// <param name="dDataStartTime">Data start time in seconds.</param>
		public void setDataStartTime(double dDataStartTime)
		{
			// Stored without validation; the value is assumed to be in seconds.
			m_dDataStartTime = dDataStartTime;
		}

		/// <summary>Collection of DsCDTADNProcessorData.</summary>
		private IList<DsCDTADNProcessorData> m_ProcessorDataList;
		/// <summary>DsCDTADNClientEventData.</summary>
		private DsCDTADNClientEventData m_ClientEventData;
		/// <summary>DsCDTADNCaptureConfiguration.</summary>
		private DsCDTADNCaptureConfiguration m_CaptureConfiguration;
		/// <summary>Dictionary &lt;processorIdx, <see cref="DsSDtaDNTimeStampPeriod">DsSTimeStampPeriod</see>  &gt;.</summary>
		private IDictionary<int, DsSDtaDNTimeStampPeriod> m_ProcIdx2TimeStampPeriodDict;
		/// <summary>Data start time.</summary>
		private Double m_dDataStartTime;
		/// <summary>Hint of initialization.</summary>
		private bool m_bInitialized;
	};


	/// <summary>Generic capture result configuration of immutable parameters related to capture result.</summary>
	public class DsCDTADNCaptureConfiguration
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNCaptureConfiguration()
		{
			m_CaptureVariableInfos = null;
			m_TriggerVariableInfos = null;
			m_SelectedTaskInfos = null;
			m_bIsMPSystem = false;
			m_ApplicationPath = null;
			m_BoardName = null;
			m_TaskName = null;
			// Both trigger master indices default to processor 0, so the trigger-event accessors
			// use processor 0 unless they are set.
			m_lStartTriggerMasterIdx = 0;
			m_lStopTriggerMasterIdx = 0;
			// A downsampling factor of 0 is the unset value; it is stored and returned without any
			// check.
			m_ulDownsampling = 0;
			m_dMeasurementDuration = 0.0;
			m_StartTriggerConfiguration = null;
			m_StopTriggerConfiguration = null;
			// The default unit is seconds. The same unit applies to the duration and to the pre-
			// and post-trigger values.
			m_TimeUnit = DsEDTADNTimeUnit.tuSeconds;
			m_MeasurementMode = DsEDTADNMeasurementMode.mmSingle;
			m_lNumRetrigger = 0;
			m_bHardwareTimeIncluded = false;
			m_bStoreCompleteData = false;
			m_bResultIncludesTimeStamps = false;
			m_bWaitForPreTriggerDelay = false;
			m_bUseBaseTaskByDefault = false;
			m_bAddDurationEvent = false;
			m_StreamToDiskConfiguration = null;
			m_GeneralMetaDataCollection = null;
			m_RasterMetaDataCollection = null;
			m_SignalMetaDataCollection = null;
			m_ScalingMetaDataCollection = null;
			m_bStopCaptureOnApplicationStop = false;
		}

		/// <summary>Gets the processor [MIT module]  index  of the associated start trigger event.</summary>
		/// <returns>Start trigger master processor index .</returns>
		public int getStartTriggerMasterProcIdx()
		{
			// The index is used directly by DsCDTADNCaptureResult.getStartTriggerEvents to choose
			// the processor data.
			return m_lStartTriggerMasterIdx;
		}

		/// <summary>Sets the processor [MIT module]  index  of the associated start trigger event.</summary>
		/// <param name="lStartTriggerMaster">Start trigger master processor index .</param>
		public void setStartTriggerMasterProcIdx(int lStartTriggerMaster)
		{
			m_lStartTriggerMasterIdx = lStartTriggerMaster;
		}

		/// <summary>Gets the processor [MIT module]  index  of the associated stop trigger event.</summary>
		/// <returns>Stop trigger master processor index .</returns>
		public int getStopTriggerMasterProcIdx()
		{
			return m_lStopTriggerMasterIdx;
		}

		/// <summary>Sets the processor [MIT module]  index  of the associated stop trigger event.</summary>
		/// <param name="lStopTriggerMaster">Stop trigger master processor index .</param>
		public void setStopTriggerMasterProcIdx(int lStopTriggerMaster)
		{
			m_lStopTriggerMasterIdx = lStopTriggerMaster;
		}

		/// <summary>Query if this object is master/slave application.</summary>
		/// <returns>Return true if application type is master/slave, otherwise return false.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isMPSystem()
		{
			return m_bIsMPSystem;
		}

		/// <summary>Sets master/slave application type  flag for the synthetic system we want to measure.</summary>
		/// <param name="bIsMPSystem">Shall be true for master/slave system, otherwise false.</param>
		public void setMPSystem([MarshalAs(UnmanagedType.U1)] bool bIsMPSystem)
		{
			m_bIsMPSystem = bIsMPSystem;
		}

		/// <summary>Indicates whether capture task was selected.</summary>
		/// <returns>True, is capture task selected.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isTaskSelected()
		{
			bool bSelected = false;
			// A task counts as selected only when a task name is set and the selected task
			// collection holds at least one entry. A null value for either returns false.
			if (null != m_TaskName)
			{
				DsCDTADNSystemTaskInfoCollection lTaskInfos = this.m_SelectedTaskInfos;
				if (null != lTaskInfos)
				{
					// The collection count covers task collections per key, not individual tasks.
					bSelected = (0 < lTaskInfos.getCount()) ? true : false;
				}
			}
			return bSelected;
		}

		/// <summary>Gets the requested capture downsampling  factor.</summary>
		/// <returns>Requested downsampling factor.</returns>
		/// <remarks>The actual sampling factor for the processor [MIT module] may differ depending on the pass rate during RUN-TIME analysis.</remarks>
		public uint getDownsampling()
		{
			return m_ulDownsampling;
		}

		/// <summary>Sets the capture downsampling  factor [unit dependent on setting relative capture task sampling factor].</summary>
		/// <param name="ulDownsampling">A downsampling  factor.</param>
		public void setDownsampling(uint ulDownsampling)
		{
			// Accepted without checks. The factor actually applied per processor may differ, as
			// noted for getDownsampling.
			m_ulDownsampling = ulDownsampling;
		}

		/// <summary>Retrieves the desired measurement duration.</summary>
		/// <returns>Duration duration of capture in [s].</returns>
		public double getMeasurementDuration()
		{
			return m_dMeasurementDuration;
		}

		/// <summary>Sets the measurement duration.</summary>
		/// <param name="dMeasurementDuration">Measurement duration  in [s].</param>
		public void setMeasurementDuration(double dMeasurementDuration)
		{
			// No range check is made, so zero or negative durations are stored as given.
			m_dMeasurementDuration = dMeasurementDuration;
		}

		/// <summary>Retrieves the capture time unit.</summary>
		/// <returns>Capture time unit.</returns>
		/// <remarks>Capture time unit is used for each time-related parameter, e.g. capture pre start trigger and post stop trigger as well as the capture duration.</remarks>
		public DsEDTADNTimeUnit getTimeUnit()
		{
			return m_TimeUnit;
		}

		/// <summary>Sets the capture time unit.</summary>
		/// <param name="TimeUnit">Capture time unit.</param>
		/// <remarks>Capture time unit is used for each time-related parameter, e.g. capture pre start trigger and post stop trigger as well as the capture duration.</remarks>
		public void setTimeUnit(DsEDTADNTimeUnit TimeUnit)
		{
			m_TimeUnit = TimeUnit;
		}

		/// <summary>Retrieves the capture measurement mode.</summary>
		/// <returns>The capture measurement mode.</returns>
		public DsEDTADNMeasurementMode getMeasurementMode()
		{
			return m_MeasurementMode;
		}

		/// <summary>Sets the capture measurement mode.</summary>
		/// <param name="MeasurementMode">Measurement mode.</param>
		public void setMeasurementMode(DsEDTADNMeasurementMode MeasurementMode)
		{
			m_MeasurementMode = MeasurementMode;
		}

		/// <summary>Indicates whether hardware time is included in the capture result.</summary>
		/// <returns>True, if hardware time is included, otherwise false.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isHardwareTimeIncluded()
		{
			return m_bHardwareTimeIncluded;
		}

		/// <summary>Sets the property whether hardware time is included in the capture result.</summary>
		/// <param name="bHardwareTimeIncluded">True, if the running application processors [MIT modules] provide hardware timestamps, otherwise false.</param>
		/// <remarks>
		///         Acquired values can be retrieved with DsCDTADNCaptureResult.getXAxis()-&gt;getHWTimeAxis(..)<br />
		///         In previous versions the hardware time was requested by the master processor only. So it must be assured, that the master always runs at a higher rate then any other processor! Since ControlDesk 4.0 this limitation is not valid anymore, and in this case every processor can be assigned a hardware time axis.
		/// </remarks>
		public void setHardwareTimeIncluded([MarshalAs(UnmanagedType.U1)] bool bHardwareTimeIncluded)
		{
			this.m_bHardwareTimeIncluded = bHardwareTimeIncluded;
		}

		/// <summary>Indicates whether complete Capture Data is used for ControlDeskResult.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isStoreCompleteData()
		{
			return m_bStoreCompleteData;
		}

		/// <summary>Sets the property whether the complete Capture Data shall be used for ControlDeskResult, an increases memory requirement.</summary>
		/// <param name="bStoreCompleteData">True, if the complete capture data shall be used.</param>
		/// <remarks>
		///         Acquired values can be retrieved with <see cref="DsCDTADNCaptureResult.getXAxis">DsCDTADNCaptureResult.getXAxis()</see>
		///         <ul>
		///           <li>For ControlDesk 7.6 and above: Not used.</li>
		///           <li>For ControlDesk 7.5 and below: In previous versions with an MP system, the hardware time was requested by the master processor only. So it must be assured, that the master always runs at a higher rate then any other processor! Here this limitation is also not valid anymore, and in this case every processor can be assigned a hardware time axis.</li>
		///         </ul>
		/// </remarks>
		public void setStoreCompleteData([MarshalAs(UnmanagedType.U1)] bool bStoreCompleteData)
		{
			m_bStoreCompleteData = bStoreCompleteData;
		}

		/// <summary>Indicates whether time accesses of the Capture Result should be used the given plane.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isResultIncludesTimeStamp()
		{
			return m_bResultIncludesTimeStamps;
		}

		/// <summary>Sets the property whether the Capture Result shall be filled with IR timestamps.</summary>
		/// <param name="bResultIncludesTimeStamps">True, if the Capture Result shall be filled with IR timestamps, otherwise false.</param>
		/// <remarks>The IR timestamps are available in the 0th <see cref="DsCDTADNTaskData">Task data</see> of each <see cref="DsCDTADNProcessorData"> Processor data</see>. Therefore the capture must be set up with a <see cref="setUseBaseTaskByDefault">use BaseTask by default.</see></remarks>
		public void setResultIncludesTimeStamps([MarshalAs(UnmanagedType.U1)] bool bResultIncludesTimeStamps)
		{
			// The timestamps appear only in task 0 of each processor. Enable
			// setUseBaseTaskByDefault together with this flag.
			m_bResultIncludesTimeStamps = bResultIncludesTimeStamps;
		}

		/// <summary>Indicates whether measuring shall wait for pre start trigger delay.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isWaitForPreStartTriggerDelay()
		{
			return m_bWaitForPreTriggerDelay;
		}

		/// <summary> Sets the property whether measuring shall wait for pre start trigger delay or not.</summary>
		/// <param name="bWaitForPreTriggerDelay">True, if measuring shall wait for pre start trigger delay, otherwise false.</param>
		public void setWaitForPreStartTriggerDelay([MarshalAs(UnmanagedType.U1)] bool bWaitForPreTriggerDelay)
		{
			this.m_bWaitForPreTriggerDelay = bWaitForPreTriggerDelay;
		}

		/// <summary>Indicates if the BaseTask is used by default.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isUseBaseTaskByDefault()
		{
			return m_bUseBaseTaskByDefault;
		}

		/// <summary>Sets a flag indicating whether the base task (0th task) shall be used by default for new variables.</summary>
		/// <param name="bUseBaseTaskByDefault">Flag indicating whether or not the base task (0th task) is used by default.</param>
		public void setUseBaseTaskByDefault([MarshalAs(UnmanagedType.U1)] bool bUseBaseTaskByDefault)
		{
			// Task 0 is the base task. The trigger-event and timestamp accessors also read task 0.
			this.m_bUseBaseTaskByDefault = bUseBaseTaskByDefault;
		}

		/// <summary>Indicates if capture duration [added to the starting trigger events] is added as a standard  event to the stop trigger event collection.</summary>
		/// <remarks>For each duration, an occurrence of a standard  trigger event is calculated automatically and added to the stop trigger event collection.</remarks>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isAddDurationEvent()
		{
			return m_bAddDurationEvent;
		}

		/// <summary>Sets a flag, if capture duration [added to the starting trigger events] is added as a standard  event to the stop trigger event collection.</summary>
		/// <param name="bAddDurationEvent">True, if capture duration shall be added as trigger event.</param>
		public void setAddDurationEvent([MarshalAs(UnmanagedType.U1)] bool bAddDurationEvent)
		{
			// The duration added to each start event forms an extra stop event. The flag therefore
			// only has an effect when a measurement duration is set.
			this.m_bAddDurationEvent = bAddDurationEvent;
		}

		/// <summary>Start trigger configuration; created on first use.</summary>
		public DsCDTADNTriggerConfiguration getStartTriggerConfiguration()
		{
			return m_StartTriggerConfiguration ?? (m_StartTriggerConfiguration = new DsCDTADNTriggerConfiguration());
		}

		/// <summary>Stop trigger configuration; created on first use.</summary>
		public DsCDTADNTriggerConfiguration getStopTriggerConfiguration()
		{
			return m_StopTriggerConfiguration ?? (m_StopTriggerConfiguration = new DsCDTADNTriggerConfiguration());
		}

		/// <summary>Stream-to-Disk configuration; created on first use.</summary>
		public DsCDTADNStreamToDiskConfiguration getStreamToDiskConfiguration()
		{
			return m_StreamToDiskConfiguration ?? (m_StreamToDiskConfiguration = new DsCDTADNStreamToDiskConfiguration());
		}

		/// <summary>General MDF meta data; created on first use.</summary>
		public DsCDTADNMdfMetaDataCollection getGeneralMetaDataCollection()
		{
			return m_GeneralMetaDataCollection ?? (m_GeneralMetaDataCollection = new DsCDTADNMdfMetaDataCollection());
		}

		/// <summary>Capture variables.</summary>
		private DsCDTADNVariableInfoCollection m_CaptureVariableInfos;
		/// <summary>Trigger variables.</summary>
		private DsCDTADNVariableInfoCollection m_TriggerVariableInfos;
		/// <summary>Selected tasks.</summary>
		private DsCDTADNSystemTaskInfoCollection m_SelectedTaskInfos;
		/// <summary>Is MP system.</summary>
		private bool m_bIsMPSystem;
		/// <summary>Application path.</summary>
		private string m_ApplicationPath;
		/// <summary>Board name.</summary>
		private string m_BoardName;
		/// <summary>Task name.</summary>
		private string m_TaskName;
		/// <summary>Base trigger master index.</summary>
		private int m_lStartTriggerMasterIdx;
		/// <summary>Delta trigger master index.</summary>
		private int m_lStopTriggerMasterIdx;
		/// <summary>Downsampling factor.</summary>
		private uint m_ulDownsampling;
		/// <summary>Measurement duration.</summary>
		private double m_dMeasurementDuration;
		/// <summary>Start trigger configuration.</summary>
		private DsCDTADNTriggerConfiguration m_StartTriggerConfiguration;
		/// <summary>Stop trigger configuration.</summary>
		private DsCDTADNTriggerConfiguration m_StopTriggerConfiguration;
		/// <summary>Capture time unit.</summary>
		private DsEDTADNTimeUnit m_TimeUnit;
		/// <summary>Capture measurement mode.</summary>
		private DsEDTADNMeasurementMode m_MeasurementMode;
		/// <summary>Re-trigger factor.</summary>
		private int m_lNumRetrigger;
		/// <summary>Hint for Hardware time axis,</summary>
		private bool m_bHardwareTimeIncluded;
		/// <summary>Hint to store complete data.</summary>
		private bool m_bStoreCompleteData;
		/// <summary>Hint to fill the result with the optional time accesses.</summary>
		private bool m_bResultIncludesTimeStamps;
		/// <summary>Hint if pre start trigger is required.</summary>
		private bool m_bWaitForPreTriggerDelay;
		/// <summary>Hint for default base task.</summary>
		private bool m_bUseBaseTaskByDefault;
		/// <summary>Hint for adding duration event.</summary>
		private bool m_bAddDurationEvent;
		/// <summary>Stream-to-Disk configuration.</summary>
		private DsCDTADNStreamToDiskConfiguration m_StreamToDiskConfiguration;
		/// <summary>General meta data.</summary>
		private DsCDTADNMdfMetaDataCollection m_GeneralMetaDataCollection;
		/// <summary>General raster meta data.</summary>
		private DsCDTADNMdfMetaDataCollection m_RasterMetaDataCollection;
		/// <summary>General signal meta data.</summary>
		private DsCDTADNMdfMetaDataCollection m_SignalMetaDataCollection;
		/// <summary>General scaling meta data.</summary>
		private DsCDTADNMdfMetaDataCollection m_ScalingMetaDataCollection;
		/// <summary>Hint whether to stop capture when application is stopping.</summary>
		private bool m_bStopCaptureOnApplicationStop;
	}
}
