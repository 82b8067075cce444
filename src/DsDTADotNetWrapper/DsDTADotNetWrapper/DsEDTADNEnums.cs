namespace DsDTADotNetWrapper
{
	/// <summary>Data type of a capture variable; the values follow the native DsEDTADataType.</summary>
	public enum DsEDTADNDataType
	{
		dtUnspecified = 0, dtInt8, dtInt16, dtInt32, dtInt64, dtUInt8, dtUInt16, dtUInt32, dtUInt64, dtFloat, dtDouble, dtBit, dtRefSyscount, dtRefTimestamp
	}

	/// <summary>Data acquisition service of the application.</summary>
	public enum DsEDTADNDaqService { dsUnspecified = 0, dsRealTime, dsHostService }

	/// <summary>Capture measurement mode.</summary>
	public enum DsEDTADNMeasurementMode { mmSingle = 0, mmContinuous, mmRetrigger }

	/// <summary>Platform type of a processor.</summary>
	public enum DsEDTADNPlatformType { ptUndefined = 0, ptSingleProcessor, ptMultiProcessor, ptScalexio }

	/// <summary>Scaling type of a variable.</summary>
	public enum DsEDTADNScalingType { scalInvalid = 0, scalLinear, scalRational, scalFormula }

	/// <summary>File format of stream-to-disk.</summary>
	public enum DsEDTADNStreamToDiskFormat { estdfUndefined = 0, estdfMdf3, estdfMdf4 }

	/// <summary>Mode of stream-to-disk.</summary>
	public enum DsEDTADNStreamToDiskMode { estdmDeactivated = 0, estdmActivated, estdmActivatedWithoutResult }

	/// <summary>Interface of the system.</summary>
	public enum DsEDTADNSystemInterface { siUndefined = 0, siBus, siNetwork }

	/// <summary>Type of the system.</summary>
	public enum DsEDTADNSystemType { stUndefined = 0, stSingleProcessor, stMultiProcessor }

	/// <summary>Capture time unit.</summary>
	public enum DsEDTADNTimeUnit { tuSeconds = 0, tuSamples }

	/// <summary>Reports a warning of the capture data reader.</summary>
	public delegate void WarningEvent(string message);
}
