namespace DsDTADotNetWrapper
{
	/// <summary>
	/// Wraps a native capture writer created in the constructor.
	/// </summary>
	public class DsCDTADNCaptureDataWriter
	{
		private unsafe IDsCDTACaptureDataWriter* pDTACaptureWriter;

		public unsafe DsCDTADNCaptureDataWriter()
		{
			pDTACaptureWriter = null;
			pDTACaptureWriter = DtaNativeModule.createCaptureDataWriter();
		}

		public static DsEDTADNStreamToDiskFormat getCurrentMdfFileFormat()
		{
			// The native format value is cast directly, so both enums must keep the same numeric
			// values.
			return (DsEDTADNStreamToDiskFormat)DtaNativeModule.getCurrentMdfFileFormat();
		}
	}
}
