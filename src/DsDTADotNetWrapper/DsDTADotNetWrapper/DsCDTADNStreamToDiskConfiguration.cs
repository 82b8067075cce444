/*
 * Holds the settings for streaming capture data to disk: a mode, a file format, a target path,
 * author and description text, a version string and a sample count. Callers can change the mode,
 * format, path, author and description, and isStreamToDiskActive derives its answer from the mode
 * alone. In this class the version and sample count are set only by the constructor.
 */
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	public class DsCDTADNStreamToDiskConfiguration
	{
		private DsEDTADNStreamToDiskMode m_StreamToDiskMode;

		private DsEDTADNStreamToDiskFormat m_StreamToDiskFormat;

		private string m_FilePathName;

		private string m_Version;

		private string m_Author;

		private string m_Description;

		private uint m_ulNumSamplesAvailableDuringSTD;

		/// <summary>
		/// The attribute marshals the result as a single byte for native callers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isStreamToDiskActive()
		{
			int result;
			// Any mode other than deactivated counts as active.
			if (DsEDTADNStreamToDiskMode.estdmDeactivated != m_StreamToDiskMode)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result != 0;
		}

		public DsEDTADNStreamToDiskMode getStreamToDiskMode()
		{
			return m_StreamToDiskMode;
		}

		public DsEDTADNStreamToDiskFormat getStreamToDiskFormat()
		{
			return m_StreamToDiskFormat;
		}

		/// <summary>
		/// Setting any mode other than estdmDeactivated makes isStreamToDiskActive return true.
		/// </summary>
		public void setStreamToDiskMode(DsEDTADNStreamToDiskMode Mode)
		{
			m_StreamToDiskMode = Mode;
		}

		public void setStreamToDiskFormat(DsEDTADNStreamToDiskFormat Format)
		{
			m_StreamToDiskFormat = Format;
		}

		public string getFilePathName()
		{
			return m_FilePathName;
		}

		/// <summary>
		/// The path is stored as given, with no check for null or for whether it exists.
		/// </summary>
		public void setFilePathName(string FilePathName)
		{
			m_FilePathName = FilePathName;
		}

		public string getDescription()
		{
			return m_Description;
		}

		public string getAuthor()
		{
			return m_Author;
		}

		public void setDescription(string Description)
		{
			m_Description = Description;
		}

		public void setAuthor(string Author)
		{
			m_Author = Author;
		}

		/// <summary>
		/// Returns the constructor's value of zero, since nothing in this class changes it.
		/// </summary>
		public uint getNumSamplesAvailableDuringSTD()
		{
			return m_ulNumSamplesAvailableDuringSTD;
		}

		/// <summary>
		/// Starts deactivated with an undefined format, no strings and zero samples.
		/// </summary>
		internal DsCDTADNStreamToDiskConfiguration()
		{
			// With this default, isStreamToDiskActive returns false until the mode changes.
			m_StreamToDiskMode = DsEDTADNStreamToDiskMode.estdmDeactivated;
			m_StreamToDiskFormat = DsEDTADNStreamToDiskFormat.estdfUndefined;
			m_FilePathName = null;
			m_Version = null;
			m_Author = null;
			m_Description = null;
			m_ulNumSamplesAvailableDuringSTD = 0u;
		}
	}
}
