/*
 * Opaque 8-byte native type; the capture writer wrapper holds a pointer to it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDsCDTACaptureDataWriter
{
	private long m_Data;
}
