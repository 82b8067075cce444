/*
 * Opaque 8-byte native type; the capture reader wrapper holds a pointer to it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDsCDTACaptureDataReader
{
	private long m_Data;
}
