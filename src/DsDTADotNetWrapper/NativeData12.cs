/*
 * Opaque native block of 12 bytes, declared with one int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeData12
{
	private int m_Data;
}
