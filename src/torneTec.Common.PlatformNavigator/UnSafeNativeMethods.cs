/*
 * Wraps the Win32 SetForegroundWindow call for managed code via P/Invoke.
 */
using System.Runtime.InteropServices;
namespace torneTec.Common.PlatformNavigator {
	/// <summary>
	/// Access win API directly.
	/// </summary>
	public static class UnsafeNativeMethods
	{
		/// <summary>
		/// HandleRef keeps the handle's owning object alive until the native call returns.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool SetForegroundWindow(HandleRef hWnd);
	}
}
