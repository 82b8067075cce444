/*
 * Public sixteen-byte opaque native value, flagged as an unsafe buffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
public struct _GUID
{
  private int data;
}
