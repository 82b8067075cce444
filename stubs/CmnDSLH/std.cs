// Stand-in for the MSVC C++ standard library types that the CRT code of part 069 uses, only
// behind pointers: opaque blocks of their native sizes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct ds
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct dt
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct dw
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct dx
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct ea
  {
    private long data;

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _Bxty
    {
      private byte data;
    }
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct eb
  {
    private long data;

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct _Bxty
    {
      private byte data;
    }
  }
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  internal struct cv
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct ee
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct ej
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct bn
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  internal struct exception_ptr
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  internal struct _Container_base12
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  internal struct _Iterator_base12
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct _Container_base0
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  internal struct runtime_error
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  internal struct bad_cast
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 40)]
  [NativeCppClass]
  internal struct _System_error
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 40)]
  [NativeCppClass]
  internal struct system_error
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct _Zero_then_variadic_args_t
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 1)]
  [NativeCppClass]
  internal struct _One_then_variadic_args_t
  {
    private byte data;
  }
  [StructLayout(LayoutKind.Sequential, Size = 72)]
  [NativeCppClass]
  internal struct ios_base
  {
    private long data;

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct failure
    {
      private byte data;
    }
  }
}
