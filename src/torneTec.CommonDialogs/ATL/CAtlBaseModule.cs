/*
 * Reserves a fixed 96-byte opaque footprint; the lone field covers only the first eight bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
  [StructLayout(LayoutKind.Sequential, Size = 96)]
  [NativeCppClass]
  internal struct CAtlBaseModule
  {
    private long data;
  }
}
