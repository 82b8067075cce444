using System;
using System.Collections.Generic;
using System.Linq;

namespace DsDTADotNetWrapper
{
	/// <summary>Synthetic System Description File (SDF) properties and statistics related to a DCI experiment.</summary>
	public class DsCDTADNSdfInfos
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNSdfInfos()
		{
			// Every field starts empty or undefined, so getters return 0.0, null or the undefined
			// enum values until the fields are filled.
			m_dVersion = 0.0;
			m_SysType = DsEDTADNSystemType.stUndefined;
			m_SystemInterface = DsEDTADNSystemInterface.siUndefined;
			m_Status = null;
			m_SdfFilePath = null;
			m_ApplFilePath = null;
			// Stays dsUnspecified for every hardware other than MicroAutoBox II, per the member's
			// own description.
			m_DAQService = DsEDTADNDaqService.dsUnspecified;
			// The dictionary is created here and never replaced in this class, so the processor
			// count and index getters never see null.
			m_ProcessorInfoDict = new Dictionary<int, DsCDTADNProcessorInfo>();
		}

		/// <summary>Delivers the path of the file with the Synthetic Systems Description.</summary>
		/// <returns>String with file path and file name.</returns>
		public string getSdfFilePath()
		{
			return m_SdfFilePath;
		}

		/// <summary>Gets version of the SDF file.</summary>
		/// <returns>Version of the SDF file.</returns>
		public double getVersion()
		{
			return m_dVersion;
		}

		/// <summary>Gets status of the synthetic system.</summary>
		/// <returns>Status of the synthetic system.</returns>
		public string getStatus()
		{
			return m_Status;
		}

		/// <summary>Gets DAQ service, which was used to analyze the hardware (only relevant for MicroAutoBox II hardware, otherwise dsUnspecified).</summary>
		/// <returns>DAQ service used during analyzing the MABX II hardware.</returns>
		public DsEDTADNDaqService getDAQService()
		{
			return m_DAQService;
		}

		/// <summary>Gets the type of the Synthetic System.</summary>
		/// <returns>Type of the Synthetic System.</returns>
		public DsEDTADNSystemType getSystemType()
		{
			return m_SysType;
		}

		/// <summary>Gets the interface between Synthetic System and remote host.</summary>
		/// <returns>Communication interface between Synthetic System and remote host.</returns>
		/// <seealso cref="DsCDTADNHostPCConfiguration"/>
		public DsEDTADNSystemInterface getSystemInterface()
		{
			return m_SystemInterface;
		}

		/// <summary>Delivers the path of the ControlDesk experiment file.</summary>
		/// <returns>Path of the experiment containing file and the file name itself.</returns>
		public string getApplFilePath()
		{
			return m_ApplFilePath;
		}

		/// <summary>Delivers the number of processor boards at the moment.</summary>
		/// <returns>Number of processor boards at the moment.</returns>
		public uint getProcessorCount()
		{
			// Counts the dictionary entries, so it is 0 on a fresh object.
			return (uint)m_ProcessorInfoDict.Count;
		}

		/// <summary>Delivers the indices of all processor boards.</summary>
		/// <returns>Indices of all processor boards.</returns>
		public IList<int> getProcessorIndices()
		{
			// Returns a new list copied from the keys; changing it does not change the dictionary.
			// The order follows the dictionary's enumeration and is not sorted.
			IList<int> retList = m_ProcessorInfoDict.Keys.ToList();
			return retList;
		}

		/// <summary>Version of the underlying SDF XML file.</summary>
		private double m_dVersion;

		/// <summary>Type of the synthetic system.</summary>
		private DsEDTADNSystemType m_SysType;

		/// <summary>Interface between synthetic system and remote host.</summary>
		private DsEDTADNSystemInterface m_SystemInterface;

		/// <summary>DAQ service, which was used to analyze the MicroAutoBox II hardware (only relevant for MicroAutoBox II hardware, otherwise dsUnspecified).</summary>
		private DsEDTADNDaqService m_DAQService;

		/// <summary>Status of the synthetic system.</summary>
		private string m_Status;

		/// <summary>File path to the underlying SDF XML file.</summary>
		private string m_SdfFilePath;

		/// <summary>File path to the underlying experiment (.cdx) XML file.</summary>
		private string m_ApplFilePath;

		/// <summary>Information about all processors of the synthetic system.</summary>
		private IDictionary<int, DsCDTADNProcessorInfo> m_ProcessorInfoDict;
	};
}
