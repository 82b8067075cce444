/*
 * Reserves a 24-byte opaque footprint for a native exception object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  internal struct exception
  {
    private long data;
  }
}
