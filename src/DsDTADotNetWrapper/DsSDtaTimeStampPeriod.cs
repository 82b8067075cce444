/*
 * Reserves a 16-byte sequential layout for the native DsSDtaTimeStampPeriod type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct DsSDtaTimeStampPeriod
{
	private double m_Data;
}
