/*
 * Bridges native callers to a license adapter and also carries the C++ runtime support the module
 * needs. Each upper-case entry point turns its wide-character C strings into managed strings and
 * obtains an adapter pointer from vo using buildProduct and release. It then passes a method name
 * and a boxed argument array to vr, and unboxes or marshals the result back to native form. The
 * other members cover string and allocator helpers, GCHandle slots kept as 64-bit integers inside
 * native structs, and module start-up and shutdown. Initialize, Cleanup and DomainUnload share the
 * qr count and the initialized flags. The lock helpers and the exit-table initializers share
 * lockHandle and lockRefCount, so InitializeLock must succeed before an exit table is allocated.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using b;

internal partial class Module1
{
	/// <summary>
	/// Like every field here it carries FixedAddressValueType, which keeps the static at one
	/// address so native code may hold a pointer to it. DomainUnload sets it to 1 through
	/// Interlocked.Exchange, so its teardown runs at most once until ResetUninitialized clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitializedFlag;

	/// <summary>
	/// Start-up stage markers; each matching Reset method below returns its field to
	/// Progress.NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress vtablesProgress;

	[FixedAddressValueType]
	internal static Progress nativeProgress;

	/// <summary>
	/// DomainUnload does nothing while this is 0; ResetInitialized puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int initializedFlag;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress perProcessProgress;

	[FixedAddressValueType]
	internal static Progress perAppDomainProgress;

	/// <summary>
	/// Both this and __onexitbegin_app_domain receive the value returned by EncodePointer, so they
	/// must pass through DecodePointer before being dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Holds the IntPtr form of a GCHandle, or null when none is set; GetLockHandle turns it back
	/// into a boxed GCHandle and SetLockObject clears it first.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;

	/// <summary>
	/// Number of outstanding AddLockRef calls; RemoveLockRef calls aau when it falls to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Capacity of the app-domain exit table in entries, set to 32 when its 256-byte block is
	/// allocated, which gives 8 bytes per entry.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// EncodePointer and DecodePointer are the Windows pointer-encoding pair; a value produced by
	/// one is only usable after the other reverses it.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong wcslen(char* p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrDestroy(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	// The CRT's wcscpy_s, managed: copies the string and its terminator, or returns ERANGE (34) when
	// it does not fit.
	internal unsafe static int wcscpy_s(char* p0, ulong p1, char* p2)
	{
		// Scans p2 for its terminator first, so nothing is written unless the whole source fits.
		ulong length = 0;
		while (p2[length] != '\0')
		{
			length++;
		}
		// p1 is the destination capacity in characters including the terminator: a 5-character
		// source needs p1 of at least 6, so p1 = 5 returns 34 and leaves p0 untouched.
		if (length >= p1)
		{
			return 34;
		}
		// The <= bound copies length + 1 characters, the last one being the terminator.
		for (ulong i = 0; i <= length; i++)
		{
			p0[i] = p2[i];
		}
		return 0;
	}

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NativeReportMessage(SByte* p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memcpy(void* p0, void* p1, ulong p2);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NativeFreeBlock(void* p0, ulong p1);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, ExactSpelling = false)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Placement form: allocates nothing and returns _Where, so ConstructNarrowPtr and
	/// ConstructWidePtr write straight into the caller's storage.
	/// </summary>
	internal static unsafe void* @new(ulong _Size, void* _Where)
	{
		void* data = _Where;
		return data;
	}

	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* t)
	{
		__ExceptionPtrDestroy((void*)t);
	}

	/// <summary>
	/// Copies _Rhs into t through __ExceptionPtrCopy and returns t so assignments can be chained.
	/// </summary>
	[SpecialName]
	internal unsafe static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* t, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy((void*)t, (void*)_Rhs);
		return t;
	}

	/// <summary>
	/// _N counts 2-byte characters, so 10 characters become 20 bytes for memcpy; source and
	/// destination must not overlap, unlike with wmemmove below.
	/// </summary>
	internal unsafe static char* wmemcpy(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memcpy(_S1, _S2, _N * 2uL);
	}

	/// <summary>
	/// Same scaling as wmemcpy but through memmove, so overlapping ranges copy correctly.
	/// </summary>
	internal unsafe static char* wmemmove(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memmove(_S1, _S2, _N * 2uL);
	}

	/// <summary>
	/// _Count is already a byte count, so it reaches memcpy unscaled.
	/// </summary>
	internal unsafe static SByte* CopyBytes(SByte* _First1, SByte* _First2, ulong _Count)
	{
		return (SByte*)memcpy(_First1, _First2, _Count);
	}

	internal unsafe static void AssignByte(SByte* _Left, SByte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Does nothing, so OrphanNarrowIterators and OrphanWideIterators have no effect.
	/// </summary>
	internal unsafe static void OrphanAll(std._Container_base0* t)
	{
	}

	/// <summary>
	/// Ignores A_1 and clears the first 8 bytes of t, so the assigned object keeps no link of its
	/// own.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Container_base12* AssignContainerBase12(std._Container_base12* t, std._Container_base12* A_1)
	{
		*(long*)t = 0L;
		return t;
	}

	/// <summary>
	/// Copies the first 8 bytes of _Parent into t; with a null _Parent, t keeps its previous
	/// contents.
	/// </summary>
	internal unsafe static void AdoptParent(std._Iterator_base12* t, std._Container_base12* _Parent)
	{
		if (_Parent != null)
		{
			long num = *(long*)_Parent;
			*(long*)t = num;
		}
	}

	/// <summary>
	/// Returns t without reading A_1, so the assignment copies nothing.
	/// </summary>
	[SpecialName]
	internal unsafe static std.bn* AssignTrivial(std.bn* t, std.bn* A_1)
	{
		return t;
	}

	internal static long MaxSignedLength()
	{
		long result = 9223372036854775807L;
		return result;
	}

	internal static ulong SizeOfCount(ulong _Count)
	{
		ulong result = _Count;
		return result;
	}

	internal unsafe static void* DefaultAllocate(ulong _Bytes)
	{
		void* value = @new(_Bytes);
		return value;
	}

	internal static ulong ConvertLength(ulong _Len)
	{
		ulong result = _Len;
		return result;
	}

	/// <summary>
	/// The destroy helpers form a chain: DestroyIosFailure calls DestroySystemError, then
	/// DestroySystemErrorBase, then DestroyRuntimeError, which ends in uh on the same address
	/// viewed as std.exception. Each step reuses the same address under a different type.
	/// </summary>
	internal unsafe static void DestroyRuntimeError(std.runtime_error* t)
	{
		uh((std.exception*)t);
	}

	internal unsafe static void DestroyBadCast(std.bad_cast* t)
	{
		uh((std.exception*)t);
	}

	internal unsafe static void DestroySystemErrorBase(std._System_error* t)
	{
		DestroyRuntimeError((std.runtime_error*)t);
	}

	internal unsafe static void DestroySystemError(std.system_error* t)
	{
		DestroySystemErrorBase((std._System_error*)t);
	}

	internal unsafe static void DestroyIosFailure(std.ios_base.failure* t)
	{
		DestroySystemError((std.system_error*)t);
	}

	/// <summary>
	/// Reads the first byte at the address vo returns for this buildProduct and release, and
	/// reports true when that byte is nonzero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool INIT(char* buildProduct, char* release)
	{
		bool result = *(byte*)vo(buildProduct, release) != 0;
		return result;
	}

	/// <summary>
	/// Passes dsProductName and prozessRaumName as new managed strings, then the three ints boxed,
	/// in that order, with the name checkLicense to vr. The (bool) cast throws if vr returns null
	/// or anything other than a boxed bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CHECKLICENSE(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle, int preferedBackend)
	{
		bool result = (bool)vr(vo(buildProduct, release), "checkLicense", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return result;
	}

	/// <summary>
	/// Same shape as CHECKLICENSE without preferedBackend, so vr receives four arguments.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RECHECKLICENSE(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle)
	{
		bool result = (bool)vr(vo(buildProduct, release), "reCheckLicense", new object[4]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle
		});
		return result;
	}

	/// <summary>
	/// Same five-argument call as CHECKLICENSE, made under the name probablyValid.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PROBABLYVALID(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle, int preferedBackend)
	{
		bool result = (bool)vr(vo(buildProduct, release), "probablyValid", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return result;
	}

	/// <summary>
	/// Same five-argument call as CHECKLICENSE, made under the name probablyExists.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PROBABLYEXISTS(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle, int preferedBackend)
	{
		bool result = (bool)vr(vo(buildProduct, release), "probablyExists", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return result;
	}

	/// <summary>
	/// Unboxes the result as int, so vr must return a boxed int; null or a boxed value of another
	/// type makes the cast throw.
	/// </summary>
	internal unsafe static int GETREMAININGDAYS(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle, int preferedBackend)
	{
		int result = (int)vr(vo(buildProduct, release), "getRemainingDays", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return result;
	}

	internal unsafe static int GETLICENSETYPE(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle, int preferedBackend)
	{
		int result = (int)vr(vo(buildProduct, release), "getLicenseType", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return result;
	}

	/// <summary>
	/// Marshal.StringToHGlobalUni copies the text into unmanaged memory that is not freed here, so
	/// the caller owns it and must release it with the HGlobal free routine. A null result from vr
	/// makes ToString throw.
	/// </summary>
	internal unsafe static char* GETLICENSEBACKEND(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle)
	{
		return (char*)(void*)Marshal.StringToHGlobalUni(vr(vo(buildProduct, release), "getLicenseBackend", new object[4]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle
		}).ToString());
	}

	/// <summary>
	/// Returns the byte size of the error text including its terminator, and copies the text only
	/// when lastError is non-null and bufferSize, in bytes, is large enough. For "abc" the size is
	/// (3 + 1) * 2 = 8: a 6-byte buffer is left untouched and the call still returns 8, so a caller
	/// can pass null first to learn the size.
	/// </summary>
	internal unsafe static ulong GETLASTERROR(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, char* lastError, ulong bufferSize)
	{
		string text = (string)vr(vo(buildProduct, release), "getErrors", new object[2]
		{
			new string(dsProductName),
			new string(prozessRaumName)
		});
		ulong requiredSize = (ulong)(text.Length + 1) * 2uL;
		if (lastError != null)
		{
			if (bufferSize >= requiredSize)
			{
				// The text goes through a temporary HGlobal copy so wcscpy_s can read a terminated
				// char*. bufferSize / 2 turns the byte size into the character capacity wcscpy_s
				// expects, and the temporary is freed right after.
				IntPtr source = Marshal.StringToHGlobalUni(text);
				wcscpy_s(lastError, bufferSize / 2uL, (char*)source.ToPointer());
				Marshal.FreeHGlobal(source);
			}
		}
		else
		{
			lastError = null;
		}
		// bufferSize is a by-value parameter, so this only sets the return value, which is the
		// required size whether or not the copy happened.
		bufferSize = requiredSize;
		return bufferSize;
	}

	/// <summary>
	/// Both calls are made before their results are combined, so isServiceRunning runs even when
	/// checkConfigInfo reports false. checkConfigInfo receives buildProduct and release themselves,
	/// and isServiceRunning receives a null argument array.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CHECKBACKEND(char* buildProduct, char* release)
	{
		CmnDSLH.DSLHAdapter* adapter = vo(buildProduct, release);
		bool configValid = (bool)vr(adapter, "checkConfigInfo", new object[2]
		{
			new string(buildProduct),
			new string(release)
		});
		bool serviceRunning = (bool)vr(adapter, "isServiceRunning", null);
		bool result = configValid && serviceRunning;
		return result;
	}

	/// <summary>
	/// Discards whatever vr returns.
	/// </summary>
	internal unsafe static void INVALIDATELICENSE(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle)
	{
		vr(vo(buildProduct, release), "invalidateLicense", new object[4]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle
		});
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CURRENTLYGRANTED(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, int licenseID, int licenseHandle)
	{
		bool result = (bool)vr(vo(buildProduct, release), "currentlyGranted", new object[4]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle
		});
		return result;
	}

	/// <summary>
	/// Keeps the adapter pointer so the same one reaches vs together with the text, buffer and
	/// bufferSize, and vs supplies the return value. GETPRODUCTCODE, GETVEPRONAME and
	/// GETVEPROSUBSYSTEMSERIAL follow the same pattern.
	/// </summary>
	internal unsafe static ulong GETVEPRO(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, char* buffer, ulong bufferSize, int licenseID, int licenseHandle, int preferedBackend)
	{
		CmnDSLH.DSLHAdapter* adapter = vo(buildProduct, release);
		string text = (string)vr(adapter, "GetVepro", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return vs(adapter, text, buffer, bufferSize);
	}

	internal unsafe static ulong GETPRODUCTCODE(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, char* buffer, ulong bufferSize, int licenseID, int licenseHandle, int preferedBackend)
	{
		CmnDSLH.DSLHAdapter* adapter = vo(buildProduct, release);
		string text = (string)vr(adapter, "GetProductCode", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return vs(adapter, text, buffer, bufferSize);
	}

	internal unsafe static ulong GETVEPRONAME(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, char* buffer, ulong bufferSize, int licenseID, int licenseHandle, int preferedBackend)
	{
		CmnDSLH.DSLHAdapter* adapter = vo(buildProduct, release);
		string text = (string)vr(adapter, "GetVeproName", new object[5]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle,
			preferedBackend
		});
		return vs(adapter, text, buffer, bufferSize);
	}

	/// <summary>
	/// Takes no preferedBackend, so only four arguments reach vr.
	/// </summary>
	internal unsafe static ulong GETVEPROSUBSYSTEMSERIAL(char* buildProduct, char* release, char* dsProductName, char* prozessRaumName, char* buffer, ulong bufferSize, int licenseID, int licenseHandle)
	{
		CmnDSLH.DSLHAdapter* adapter = vo(buildProduct, release);
		string text = (string)vr(adapter, "GetVeproSubsystemSerial", new object[4]
		{
			new string(dsProductName),
			new string(prozessRaumName),
			licenseID,
			licenseHandle
		});
		return vs(adapter, text, buffer, bufferSize);
	}

	/// <summary>
	/// The cq, cr and hh slots store a GCHandle as a 64-bit integer in their first 8 bytes; this
	/// reads that integer back into a GCHandle and returns its target.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static object GetHandleTarget(cq* t)
	{
		object target = ((GCHandle)new IntPtr(*(long*)t)).Target;
		return target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static cq* SetHandleTarget(cq* handle, object value)
	{
		GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
		gcHandle.Target = value;
		return handle;
	}

	/// <summary>
	/// Frees the GCHandle and zeroes the slot, so the stored integer no longer names the released
	/// handle; AllocHandle must run again before the slot is reused.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeHandle(cq* t)
	{
		((GCHandle)new IntPtr(*(long*)t)).Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Allocates a normal GCHandle with a null target and stores it in the slot; SetHandleTarget
	/// fills in the target later, and a normal handle keeps that target reachable until FreeHandle
	/// runs.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static cq* AllocHandle(cq* t)
	{
		*(long*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt64();
		return t;
	}

	/// <summary>
	/// Identical to GetTypeHandleTargetConst: the Type cast throws if the target is some other
	/// object, while a null target gives null.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Type GetTypeHandleTarget(cr* t)
	{
		Type result = (Type)((GCHandle)new IntPtr(*(long*)t)).Target;
		return result;
	}

	[SecuritySafeCritical]
	internal unsafe static Type GetTypeHandleTargetConst(cr* t)
	{
		Type result = (Type)((GCHandle)new IntPtr(*(long*)t)).Target;
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static cr* SetTypeHandleTarget(cr* handle, Type value)
	{
		GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
		gcHandle.Target = value;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeTypeHandle(cr* t)
	{
		((GCHandle)new IntPtr(*(long*)t)).Free();
		*(long*)t = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static cr* AllocTypeHandle(cr* t)
	{
		*(long*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt64();
		return t;
	}

	/// <summary>
	/// Reaches the characters by viewing t as std.ds, taking its value part with GetWideValue and
	/// resolving the pointer with WideValuePtr.
	/// </summary>
	internal unsafe static char* WideStringData(std.cv* t)
	{
		char* result = WideValuePtr(GetWideValue((std.ds*)t));
		return result;
	}

	internal unsafe static std.cv* AssignWideString(std.cv* t, char* _Ptr)
	{
		return AssignFromPointer(t, _Ptr);
	}

	/// <summary>
	/// Each destroy step reinterprets the same address as the next inner type, ending at
	/// DestroyWideBuffer.
	/// </summary>
	internal unsafe static void DestroyWideString(std.ds* t)
	{
		DestroyWidePair((std.dw*)t);
	}

	internal unsafe static void DestroyNarrowString(std.dt* t)
	{
		DestroyNarrowPair((std.dx*)t);
	}

	internal unsafe static void DestroyWidePair(std.dw* t)
	{
		DestroyWideValue((std.ea*)t);
	}

	internal unsafe static void DestroyNarrowPair(std.dx* t)
	{
		DestroyNarrowValue((std.eb*)t);
	}

	internal unsafe static void DestroyWideValue(std.ea* t)
	{
		DestroyWideBuffer((std.ea._Bxty*)t);
	}

	internal unsafe static void DestroyNarrowValue(std.eb* t)
	{
		DestroyNarrowBuffer((std.eb._Bxty*)t);
	}

	internal unsafe static void DestroyWideBuffer(std.ea._Bxty* t)
	{
	}

	/// <summary>
	/// When xn(t) is true, the first 8 bytes of t hold a char pointer, and that pointer is
	/// returned; otherwise the characters start at t itself. UnfancyWide returns its argument
	/// unchanged.
	/// </summary>
	internal unsafe static char* WideValuePtr(std.ea* t)
	{
		char* result = (char*)t;
		if (xn(t))
		{
			result = UnfancyWide(*(char**)t);
		}
		return result;
	}

	internal unsafe static std.ea* GetWideValue(std.ds* t)
	{
		return WideValueOf((std.dw*)t);
	}

	internal unsafe static std.ds* ConstructWideString(std.ds* t)
	{
		// The tag only selects the ConstructWidePair overload; its value is never read.
		std._Zero_then_variadic_args_t tag = default(std._Zero_then_variadic_args_t);
		ConstructWidePair((std.dw*)t, tag);
		return t;
	}

	internal unsafe static void DestroyNarrowBuffer(std.eb._Bxty* t)
	{
	}

	/// <summary>
	/// Narrow counterpart of WideValuePtr, with wv choosing between the stored pointer and t
	/// itself.
	/// </summary>
	internal unsafe static SByte* NarrowValuePtr(std.eb* t)
	{
		SByte* result = (SByte*)t;
		if (wv(t))
		{
			result = UnfancyNarrow(*(SByte**)t);
		}
		return result;
	}

	internal unsafe static std.ee* CopyNarrowAllocator(std.ee* t, std.ee* _Al)
	{
		return t;
	}

	internal unsafe static std.eb* GetNarrowValue(std.dt* t)
	{
		return NarrowValueOf((std.dx*)t);
	}

	internal unsafe static std.eb* GetNarrowValueConst(std.dt* t)
	{
		return NarrowValueOfConst((std.dx*)t);
	}

	internal unsafe static std.ee* GetNarrowAllocator(std.dt* t)
	{
		return NarrowAllocatorOf((std.dx*)t);
	}

	internal unsafe static std.ee* GetNarrowAllocatorConst(std.dt* t)
	{
		return NarrowAllocatorOfConst((std.dx*)t);
	}

	internal unsafe static void OrphanNarrowIterators(std.dt* t)
	{
		OrphanAll((std._Container_base0*)GetNarrowValueConst(t));
	}

	/// <summary>
	/// Measures _Ptr with wcslen, which stops at the first zero character, and hands the pointer
	/// and that length to xd, so _Ptr must be terminated.
	/// </summary>
	internal unsafe static std.cv* AssignFromPointer(std.cv* t, char* _Ptr)
	{
		return xd(t, _Ptr, ConvertLength(WideLength(_Ptr)));
	}

	/// <summary>
	/// Returns _Left on ties, so equal values yield the first pointer.
	/// </summary>
	internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		return (*_Left < *_Right) ? _Right : _Left;
	}

	/// <summary>
	/// _Al is unused; _Count is already a byte count because each element is one byte.
	/// </summary>
	internal unsafe static SByte* AllocateNarrow(std.ee* _Al, ulong _Count)
	{
		return (SByte*)AllocateBytes(SizeOfCount(_Count));
	}

	/// <summary>
	/// Passes _Count straight to yk as the size, since narrow elements are one byte.
	/// </summary>
	internal unsafe static void DeallocateNarrow(std.ee* _Al, SByte* _Ptr, ulong _Count)
	{
		yk(_Ptr, _Count);
	}

	internal unsafe static char* CopyWide(char* _First1, char* _First2, ulong _Count)
	{
		return wmemcpy(_First1, _First2, _Count);
	}

	internal unsafe static std.ea* WideValueOf(std.dw* t)
	{
		return (std.ea*)t;
	}

	internal unsafe static char* WideValuePtrConst(std.ea* t)
	{
		char* result = (char*)t;
		if (xn(t))
		{
			result = UnfancyWide(*(char**)t);
		}
		return result;
	}

	internal unsafe static std.ea* GetWideValueConst(std.ds* t)
	{
		return WideValueOfConst((std.dw*)t);
	}

	internal unsafe static std.ej* GetWideAllocator(std.ds* t)
	{
		return WideAllocatorOf((std.dw*)t);
	}

	internal unsafe static void OrphanWideIterators(std.ds* t)
	{
		OrphanAll((std._Container_base0*)GetWideValueConst(t));
	}

	internal unsafe static std.eb* NarrowValueOf(std.dx* t)
	{
		return (std.eb*)t;
	}

	internal unsafe static std.eb* NarrowValueOfConst(std.dx* t)
	{
		return (std.eb*)t;
	}

	internal unsafe static std.ee* NarrowAllocatorOf(std.dx* t)
	{
		return (std.ee*)t;
	}

	internal unsafe static std.ee* NarrowAllocatorOfConst(std.dx* t)
	{
		return (std.ee*)t;
	}

	/// <summary>
	/// Reports ulong.MaxValue, whereas WideMaxSize reports long.MaxValue.
	/// </summary>
	internal unsafe static ulong NarrowMaxSize(std.ee* A_0)
	{
		ulong result = ulong.MaxValue;
		return result;
	}

	/// <summary>
	/// _Count is in characters; doubling it gives the byte size yk receives, so 10 characters
	/// release 20 bytes.
	/// </summary>
	internal unsafe static void DeallocateWide(std.ej* _Al, char* _Ptr, ulong _Count)
	{
		yk(_Ptr, _Count * 2uL);
	}

	internal unsafe static void AssignWideChar(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal unsafe static char* MoveWide(char* _First1, char* _First2, ulong _Count)
	{
		return wmemmove(_First1, _First2, _Count);
	}

	internal unsafe static ulong WideLength(char* _First)
	{
		return wcslen(_First);
	}

	internal unsafe static std.ea* WideValueOfConst(std.dw* t)
	{
		return (std.ea*)t;
	}

	internal unsafe static std.ej* WideAllocatorOf(std.dw* t)
	{
		return (std.ej*)t;
	}

	/// <summary>
	/// Also returns _Left on ties, because only a strictly smaller _Right wins.
	/// </summary>
	internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		return (*_Right < *_Left) ? _Right : _Left;
	}

	internal unsafe static SByte* UnfancyNarrow(SByte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Forwards _Al through ForwardNarrowAllocator, which returns it unchanged; ConstructNarrowPair
	/// then calls yn on the value part without using the allocator.
	/// </summary>
	internal unsafe static std.dt* ConstructNarrowString(std.dt* t, std.ee* _Al)
	{
		std._One_then_variadic_args_t tag = default(std._One_then_variadic_args_t);
		ConstructNarrowPair((std.dx*)t, tag, ForwardNarrowAllocator(_Al));
		return t;
	}

	internal unsafe static char* UnfancyWide(char* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Runs ConstructWideAllocator, which only returns its argument, then ym on the same address
	/// viewed as std.ea.
	/// </summary>
	internal unsafe static std.dw* ConstructWidePair(std.dw* t, std._Zero_then_variadic_args_t tag)
	{
		ConstructWideAllocator((std.ej*)t);
		ym((std.ea*)t);
		return t;
	}

	internal unsafe static char** ForwardWidePtr(char** _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyWidePtr(std.ej* _Al, char** _Ptr)
	{
	}

	internal unsafe static SByte** ForwardNarrowPtr(SByte** _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyNarrowPtr(std.ee* _Al, SByte** _Ptr)
	{
	}

	internal unsafe static void ConstructNarrowPtr(std.ee* _Al, SByte** _Ptr, SByte** _Val)
	{
		*(long*)@new(8uL, (void*)_Ptr) = *(long*)MoveNarrowPtr(_Val);
	}

	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		if (_Bytes >= 4096)
		{
			return za(_Bytes);
		}
		if (_Bytes != 0L)
		{
			return DefaultAllocate(_Bytes);
		}
		return null;
	}

	/// <summary>
	/// WideByteCount turns characters into bytes before AllocateBytes chooses by size, so 3000
	/// characters become 6000 bytes and take the za path.
	/// </summary>
	internal unsafe static char* AllocateWide(std.ej* _Al, ulong _Count)
	{
		return (char*)AllocateBytes(WideByteCount(_Count));
	}

	internal unsafe static std.ej* ConstructWideAllocator(std.ej* t)
	{
		return t;
	}

	internal unsafe static std.ea._Bxty* ConstructWideBuffer(std.ea._Bxty* t)
	{
		return t;
	}

	internal unsafe static ulong WideMaxSize(std.ej* A_0)
	{
		ulong result = 9223372036854775807uL;
		return result;
	}

	internal unsafe static std.ej* GetWideAllocatorConst(std.ds* t)
	{
		return WideAllocatorOfConst((std.dw*)t);
	}

	internal unsafe static std.eb._Bxty* ConstructNarrowBuffer(std.eb._Bxty* t)
	{
		return t;
	}

	internal unsafe static std.ej* WideAllocatorOfConst(std.dw* t)
	{
		return (std.ej*)t;
	}

	internal unsafe static std.ee* ForwardNarrowAllocator(std.ee* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dx* ConstructNarrowPair(std.dx* t, std._One_then_variadic_args_t tag, std.ee* _Val1)
	{
		ForwardNarrowAllocator(_Val1);
		yn((std.eb*)t);
		return t;
	}

	internal unsafe static void ConstructWidePtr(std.ej* _Al, char** _Ptr, char** _Val)
	{
		*(long*)@new(8uL, (void*)_Ptr) = *(long*)MoveWidePtr(_Val);
	}

	internal unsafe static SByte** MoveNarrowPtr(SByte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Counts above long.MaxValue would wrap when doubled, so they saturate to ulong.MaxValue
	/// instead. For example, 10 becomes 20, while 2^63 becomes ulong.MaxValue rather than wrapping
	/// to 0.
	/// </summary>
	internal static ulong WideByteCount(ulong _Count)
	{
		ulong result = ((9223372036854775807uL < _Count) ? ulong.MaxValue : (_Count * 2));
		return result;
	}

	internal unsafe static char** MoveWidePtr(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Wraps both the exception that failed the load and the one raised during cleanup in a
	/// ModuleLoadExceptionHandlerException; nestedException is null when the cleanup failure was
	/// not an Exception.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// RegisterForUnloadEvents passes DomainUnload here, so DomainUnload is the handler
	/// ModuleUninitializer receives.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// True only when __scrt_native_dllmain_reason is above 1, so a value of 2 gives true and 0 or
	/// 1 give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int num = ((__scrt_native_dllmain_reason > 1u) ? 1 : 0);
		return num != 0;
	}

	/// <summary>
	/// Ignores cookie and returns 0 after a GC.KeepAlive call on a boxed int.MaxValue.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True in either of two cases: zk() is true while qq is false, or zl() is true while qw is
	/// false and native start-up has not begun. UninitializeDefaultDomain clears qq and qw and may
	/// reset the start-up state, which can make this true again.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitializationNeeded()
	{
		int num = ((zk() && !qq) || (zl() && !qw && __scrt_current_native_startup_state == __scrt_native_startup_state.__scrt_native_startup_not_started)) ? 1 : 0;
		return (byte)num != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetInitializedFlag()
	{
		return qo;
	}

	/// <summary>
	/// Each Reset method restores one state field to its starting value of 0, false or
	/// Progress.NotStarted.
	/// </summary>
	internal static void ResetInitialized()
	{
		initializedFlag = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitializedFlag = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetPerProcessProgress()
	{
		perProcessProgress = Progress.NotStarted;
	}

	internal static void ResetVtablesProgress()
	{
		vtablesProgress = Progress.NotStarted;
	}

	internal static void ResetPerAppDomainProgress()
	{
		perAppDomainProgress = Progress.NotStarted;
	}

	internal static void ResetNativeProgress()
	{
		nativeProgress = Progress.NotStarted;
	}

	/// <summary>
	/// Stores this stage's failure text in t's string handle before calling zo, so if zo throws and
	/// the text is read back through GetHandleString, it names this stage.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* t)
	{
		SetHandleString((hh*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		zo();
	}

	/// <summary>
	/// Sets its own failure text first, then registers DomainUnload through
	/// RegisterModuleUninitializer.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void RegisterForUnloadEvents(LanguageSupport* t)
	{
		SetHandleString((hh*)t, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	[SecurityCritical]
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback, then clears qq. When qt is set, it calls _cexit, returns the native
	/// start-up state to not started and clears qt; qw is cleared either way, and the result is
	/// always 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		qq = false;
		if (qt)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_native_startup_not_started;
			qt = false;
		}
		qw = false;
		return 0;
	}

	/// <summary>
	/// Acts only when initializedFlag is nonzero, and the Interlocked.Exchange lets only the first
	/// caller that finds uninitializedFlag at 0 continue. The qr decrement is taken before
	/// UninitializeAppDomain runs, and aaf follows only if it reached 0: a count of 1 drops to 0
	/// and triggers aaf, while 2 drops to 1 and does not.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	[SecurityCritical]
	internal static void DomainUnload(object sender, EventArgs e)
	{
		if (initializedFlag != 0 && Interlocked.Exchange(ref uninitializedFlag, 1) == 0)
		{
			bool flag = Interlocked.Decrement(ref qr) == 0;
			UninitializeAppDomain();
			if (flag)
			{
				aaf();
			}
		}
	}

	/// <summary>
	/// Undoes the qr increment made by Initialize, in the same order as DomainUnload: decrement,
	/// app-domain exit, then aaf. Any failure here is rethrown through
	/// ThrowNestedModuleLoadException so the original innerException is kept alongside it.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Cleanup(LanguageSupport* t, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref qr) == 0;
			UninitializeAppDomain();
			if (flag)
			{
				aaf();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the string handle inside t; DestroyLanguageSupport frees it, so the pair brackets
	/// every SetHandleString and GetHandleString on t.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* t)
	{
		AllocStringHandle((hh*)t);
		return t;
	}

	[SecurityCritical]
	internal unsafe static void DestroyLanguageSupport(LanguageSupport* t)
	{
		FreeStringHandle((hh*)t);
	}

	/// <summary>
	/// Sets the generic failure text, raises qr, then calls aac. On any exception it undoes the
	/// count with Cleanup and throws a ModuleLoadException carrying whatever text the handle holds
	/// at that moment.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Initialize(LanguageSupport* t)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleString((hh*)t, "The C++ module failed to load.\n");
			// The increment sits in the finally of a constrained region, so a thread abort cannot
			// split raising qr from setting flag; flag then tells the catch blocks whether Cleanup
			// has a count to undo.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref qr);
				flag = true;
			}
			aac(t);
		}
		catch (Exception innerException)
		{
			// Without flag set, qr was never raised, so Cleanup is skipped to keep the count
			// balanced.
			if (flag)
			{
				Cleanup(t, innerException);
			}
			ThrowModuleLoadException(GetHandleString((hh*)t), innerException);
		}
		catch
		{
			if (flag)
			{
				Cleanup(t, null);
			}
			ThrowModuleLoadException(GetHandleString((hh*)t), (Exception)null);
		}
	}

	/// <summary>
	/// Casts the handle's target to string, so a target of another type throws
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetHandleString(hh* t)
	{
		return (string)((GCHandle)new IntPtr(*(long*)t)).Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static hh* SetHandleString(hh* handle, string value)
	{
		GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
		gcHandle.Target = value;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeStringHandle(hh* t)
	{
		((GCHandle)new IntPtr(*(long*)t)).Free();
		*(long*)t = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static hh* AllocStringHandle(hh* t)
	{
		*(long*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt64();
		return t;
	}

	/// <summary>
	/// Converts count to ulong and calls the overload taking a ulong count; a negative count
	/// converts to a very large value, e.g. -1 becomes ulong.MaxValue.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Returns the stored handle boxed as a GCHandle, or null when lockHandle is null.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			return (ValueType)GCHandle.FromIntPtr(new IntPtr(lockHandle));
		}
		return null;
	}

	/// <summary>
	/// Clears lockHandle before passing value to aas.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		aas(value);
	}

	/// <summary>
	/// The lock counts as initialized whenever aat returns non-null; the num branches only turn
	/// that test into a bool.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		int num;
		if (aat() != null)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		return (byte)num != 0;
	}

	/// <summary>
	/// The first call, or the first after the lock object is gone, installs a new object and
	/// restarts the count at 0, so it ends at 1; each further call adds 1.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}
		lockRefCount = lockRefCount + 1;
	}

	/// <summary>
	/// Calls aau exactly when the count drops to 0; a call made with the count already at 0 drives
	/// it to -1 without calling aau.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void RemoveLockRef()
	{
		lockRefCount = lockRefCount - 1;
		if (lockRefCount == 0)
		{
			aau();
		}
	}

	/// <summary>
	/// EnterLock and ExitLock use the object from aat directly, and Monitor throws on a null
	/// object; TryEnterLock and TryExitLock check IsLockInitialized first and report false instead.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(aat());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(aat());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a reference and reports whether a lock object exists afterwards; each call should be
	/// balanced by ReleaseLock.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		AddLockRef();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLock()
	{
		RemoveLockRef();
	}

	/// <summary>
	/// Only when InitializeLock succeeds does it allocate a 256-byte HGlobal block, encode its
	/// address with EncodePointer, store the encoded pointer as both sx and tb, and set sy to 32,
	/// i.e. 32 entries of 8 bytes. It returns 1 in that case and 0 otherwise.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (InitializeLock() == flag)
		{
			sx = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			tb = sx;
			sy = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the app-domain table, except that it returns 1 even when InitializeLock fails
	/// and nothing is allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (InitializeLock() == flag)
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Uses the ThisModule type to reach the module that contains this code.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Reads the function pointer's value as a metadata token truncated to int, resolves it to a
	/// method in this module, and returns that method's native entry point as a function pointer.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(IntPtr)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
