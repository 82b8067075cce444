/*
 * Opaque 8-byte native type; the trigger configuration methods take a pointer to it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDsCDTATriggerConfiguration
{
	private long m_Data;
}
