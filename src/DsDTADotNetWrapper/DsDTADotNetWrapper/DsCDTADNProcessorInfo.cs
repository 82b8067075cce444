/*
 * Holds one processor's names, file paths, build identifier, state, index and platform type behind
 * read-only getters. The public constructor sets only index 0 and ptUndefined, so on an instance
 * built by it every string getter returns null.
 */
namespace DsDTADotNetWrapper
{
	public class DsCDTADNProcessorInfo
	{
		private string m_Name;

		private string m_BoardName;

		private string m_TrcFilePath;

		private string m_ApplFilePath;

		private int m_ProcessorIndex;

		private string m_BuildID;

		private string m_State;

		private string m_MemberApplicationName;

		private string m_ApplName;

		private DsEDTADNPlatformType m_PlatformType;

		public DsCDTADNProcessorInfo()
		{
			m_ProcessorIndex = 0;
			m_PlatformType = DsEDTADNPlatformType.ptUndefined;
		}

		public string getName()
		{
			return m_Name;
		}

		public string getBoardName()
		{
			return m_BoardName;
		}

		public string getTrcFilePath()
		{
			return m_TrcFilePath;
		}

		public string getApplFilePath()
		{
			return m_ApplFilePath;
		}

		public string getBuildID()
		{
			return m_BuildID;
		}

		/// <summary>
		/// Returns the same index field that the constructor sets to 0.
		/// </summary>
		public int getProcessorIdx()
		{
			return m_ProcessorIndex;
		}

		public string getState()
		{
			return m_State;
		}

		public DsEDTADNPlatformType getPlatformType()
		{
			return m_PlatformType;
		}

		public string getMemberApplicationName()
		{
			return m_MemberApplicationName;
		}

		public string getApplName()
		{
			return m_ApplName;
		}
	}
}
