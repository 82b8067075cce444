// Stand-in for the native data-acquisition library: its data type enum.
public enum DsEDTADataType
{
	dtUnspecified = 0, dtInt8, dtInt16, dtInt32, dtInt64, dtUInt8, dtUInt16, dtUInt32, dtUInt64, dtFloat, dtDouble, dtBit, dtRefSyscount, dtRefTimestamp
}
