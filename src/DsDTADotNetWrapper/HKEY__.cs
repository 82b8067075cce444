/*
 * Reserves a 4-byte sequential layout for the native HKEY__ type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HKEY__
{
	private int m_Data;
}
