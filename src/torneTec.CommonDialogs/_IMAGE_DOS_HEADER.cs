/*
 * Reserves a 64-byte opaque native block anchored by a short field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
[UnsafeValueType]
internal struct _IMAGE_DOS_HEADER
{
  private short data;
}
