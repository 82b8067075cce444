/*
 * Sizes an opaque eight-byte native handle and adds two static pointer-taking entry points. Each
 * forwards its arguments unchanged to a Module1 routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  internal struct NativeHandle
  {
    private long data;

    [SpecialName]
    public static unsafe void CopyFrom(NativeHandle* target, NativeHandle* source)
    {
      Module1.no(target, source);
    }

    [SpecialName]
    public static unsafe void Release(NativeHandle* handle)
    {
      Module1.nx(handle);
    }
  }
}
