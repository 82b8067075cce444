/*
 * Opaque 8-byte value type for the native IDsCDTAOffset class.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDsCDTAOffset
{
	private long m_Data;
}
