/*
 * Opaque 24-byte value type for the native IDsCDTAVariableInfo class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct IDsCDTAVariableInfo
{
	private long m_Data;
}
