/*
 * Reserves sixteen opaque bytes, flagged as an unmanaged buffer that could overflow.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct CRect
{
  private int data;
}
