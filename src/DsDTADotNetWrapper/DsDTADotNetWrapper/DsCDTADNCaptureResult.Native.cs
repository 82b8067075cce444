using System.Collections.Generic;

namespace DsDTADotNetWrapper
{
	public partial class DsCDTADNCaptureResult
	{
		/// <summary>Gets the processor data of a member application.</summary>
		/// <param name="MemberApplicationName">Member application name, acquired with getMemberApplicationNames.</param>
		/// <returns>The processor data, or null if there is none of that name.</returns>
		public DsCDTADNProcessorData getProcessorData(string MemberApplicationName)
		{
			if (null != m_ProcessorDataList)
			{
				foreach (DsCDTADNProcessorData processorData in m_ProcessorDataList)
				{
					if (processorData.getIdentifier() == MemberApplicationName)
					{
						return processorData;
					}
				}
			}
			return null;
		}

		/// <summary>Gets the processor data of a processor [MIT module] index.</summary>
		/// <param name="lProcessorIdx">Processor index.</param>
		/// <returns>The processor data, or null if there is none of that index.</returns>
		public DsCDTADNProcessorData getProcessorData(int lProcessorIdx)
		{
			if (null != m_ProcessorDataList)
			{
				foreach (DsCDTADNProcessorData processorData in m_ProcessorDataList)
				{
					if (processorData.getProcessorIndex() == lProcessorIdx)
					{
						return processorData;
					}
				}
			}
			return null;
		}

		/// <summary>Fills the result with its configuration and processor data and marks it initialized.</summary>
		internal void initialize(DsCDTADNCaptureConfiguration CaptureConfiguration, IList<DsCDTADNProcessorData> ProcessorDataList)
		{
			m_CaptureConfiguration = CaptureConfiguration;
			m_ProcessorDataList = ProcessorDataList;
			m_ClientEventData = new DsCDTADNClientEventData();
			m_bInitialized = true;
		}
	}
}
