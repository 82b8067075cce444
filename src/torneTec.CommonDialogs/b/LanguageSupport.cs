/*
 * Declares an opaque eight-byte native value with no readable members.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace b
{
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  internal struct LanguageSupport
  {
    private long data;
  }
}
