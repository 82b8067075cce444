/*
 * Reserves a fixed 72-byte opaque footprint backed by one private long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
  [StructLayout(LayoutKind.Sequential, Size = 72)]
  [NativeCppClass]
  internal struct CAtlComModule
  {
    private long data;
  }
}
