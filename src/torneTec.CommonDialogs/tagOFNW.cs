/*
 * Reserves a 152-byte opaque footprint for a native open-file-name record.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct tagOFNW
{
  private long data;
}
