// Stand-in for the C runtime half of part 069's <Module> (start-up state, atexit lists, the lock
// and the MSVC string helpers): what its CRT code names, so that the licence functions run.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static bool qq;
	internal static int qr;
	internal static bool qt;
	internal static bool qw;
	internal static bool qo;
	internal static unsafe delegate*<void>* sx;
	internal static unsafe delegate*<void>* tb;
	internal static ulong sy;
	internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	// A managed start needs no native start-up or shutdown.
	internal static bool zk() { return false; }
	internal static bool zl() { return false; }
	internal static void zo() { }
	internal static unsafe void aac(b.LanguageSupport* t) { }
	internal static void aaf() { }
	internal static void _app_exit_callback() { }
	internal static void _exit_callback() { }

	// the lock object
	internal static unsafe void aas(object value)
	{
		lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static unsafe object aat()
	{
		return lockHandle == null ? null : GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
	}

	internal static unsafe void aau()
	{
		if (lockHandle != null)
		{
			GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
			lockHandle = null;
		}
	}

	internal static unsafe void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
	{
		for (ulong i = count; i > 0; i--)
		{
			destructor((byte*)ptr + (i - 1) * size);
		}
	}

	// The MSVC string and exception helpers: the C++ code that used them is not carried over.
	internal static unsafe void uh(std.exception* t) { throw new NotSupportedException(); }
	internal static unsafe bool xn(std.ea* t) { throw new NotSupportedException(); }
	internal static unsafe bool wv(std.eb* t) { throw new NotSupportedException(); }
	internal static unsafe std.cv* xd(std.cv* t, char* ptr, ulong count) { throw new NotSupportedException(); }
	internal static unsafe void yk(void* ptr, ulong bytes) { throw new NotSupportedException(); }
	internal static unsafe void ym(std.ea* t) { throw new NotSupportedException(); }
	internal static unsafe void yn(std.eb* t) { throw new NotSupportedException(); }
	internal static unsafe void* za(ulong bytes) { throw new NotSupportedException(); }
}
