/*
 * Calls the licence entry points through raw char pointers, as a native caller would. It checks
 * that every check answers false or zero, that the back-end name comes back empty, and that the
 * last-error text names the product asked about. A second test covers what GETLASTERROR does when
 * the buffer is missing or too small.
 */
extern alias CmnDSLHNative;
using System;
using System.Runtime.InteropServices;
using Xunit;
using Licence = CmnDSLHNative::Module1;

namespace torneTec.Tests.CppCliParts
{
  /// <summary>Part 069: the licence functions, called as a native caller would, with the refusing back end.</summary>
  public unsafe class LicenceFunctionsTests
  {
    [Fact]
    public void EveryCheckRefusesAndTheInformationSaysSo()
    {
      // The fixed block pins the string literals, so the pointers handed to the native functions
      // are valid only inside this block.
      fixed (char* product = "torneTec", release = "2026-A", dsProduct = "PlatformManagement", room = "Room1")
      {
        Assert.False(Licence.INIT(product, release));
        Assert.False(Licence.CHECKLICENSE(product, release, dsProduct, room, 7, 1, 0));
        Assert.False(Licence.RECHECKLICENSE(product, release, dsProduct, room, 7, 1));
        Assert.False(Licence.PROBABLYVALID(product, release, dsProduct, room, 7, 1, 0));
        Assert.False(Licence.PROBABLYEXISTS(product, release, dsProduct, room, 7, 1, 0));
        // INVALIDATELICENSE returns nothing to assert, so the following CURRENTLYGRANTED query is
        // what shows its effect.
        Licence.INVALIDATELICENSE(product, release, dsProduct, room, 7, 1);
        Assert.False(Licence.CURRENTLYGRANTED(product, release, dsProduct, room, 7, 1));
        Assert.Equal(0, Licence.GETREMAININGDAYS(product, release, dsProduct, room, 7, 1, 0));
        Assert.Equal(0, Licence.GETLICENSETYPE(product, release, dsProduct, room, 7, 1, 0));
        Assert.False(Licence.CHECKBACKEND(product, release));

        // The test treats the returned buffer as the caller's and releases it with FreeHGlobal
        // only after copying it into a managed string.
        char* backend = Licence.GETLICENSEBACKEND(product, release, dsProduct, room, 7, 1);
        Assert.Equal(string.Empty, new string(backend));
        Marshal.FreeHGlobal((IntPtr)backend);

        char* buffer = stackalloc char[256];
        // The size argument is in bytes: 256 chars give 512.
        ulong size = Licence.GETLASTERROR(product, release, dsProduct, room, buffer, 512);
        string error = new string(buffer);
        Assert.Contains("PlatformManagement", error);
        // The returned size counts UTF-16 bytes including the terminator. For example, a 40-char
        // message gives (40 + 1) * 2 = 82.
        Assert.Equal((ulong)(error.Length + 1) * 2, size);
      }
    }

    [Fact]
    public void LastErrorOnlyReportsItsSizeWhenTheBufferIsTooSmallOrMissing()
    {
      fixed (char* product = "torneTec", release = "2026-A", dsProduct = "PlatformManagement", room = "Room1")
      {
        // A null buffer with size 0 only asks for the needed size. A value above 2 means more than
        // just the terminator.
        ulong needed = Licence.GETLASTERROR(product, release, dsProduct, room, null, 0);
        Assert.True(needed > 2);

        char* buffer = stackalloc char[4];
        buffer[0] = 'x';
        buffer[1] = '\0';
        // Eight bytes are too few, so the call again returns the needed size and leaves the
        // buffer's "x" untouched.
        Assert.Equal(needed, Licence.GETLASTERROR(product, release, dsProduct, room, buffer, 8));
        Assert.Equal("x", new string(buffer));
      }
    }
  }
}
