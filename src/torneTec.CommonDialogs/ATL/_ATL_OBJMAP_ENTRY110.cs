/*
 * Reserves a fixed 64-byte opaque footprint for one native map entry.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  [NativeCppClass]
  internal struct _ATL_OBJMAP_ENTRY110
  {
    private long data;
  }
}
