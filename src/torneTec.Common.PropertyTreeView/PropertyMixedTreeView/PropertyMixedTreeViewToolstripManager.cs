using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// The Win32 half of the tool strip managers (both generations): the message that sets the
    /// margins of the find-as-you-type box, so its clear button does not cover the text.
    /// </summary>
    internal static class PropertyMixedTreeViewToolstripManager
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageUser32(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>Sends the message to the window; under Mono, which has no user32, nothing is sent (IntPtr.Zero).</summary>
        internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                return IntPtr.Zero;
            }
            return SendMessageUser32(hWnd, msg, wParam, lParam);
        }
    }
}
