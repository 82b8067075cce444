/*
 * Reserves an 8-byte sequential layout for the native DsSDtaTimeStamp type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DsSDtaTimeStamp
{
	private int m_Data;
}
