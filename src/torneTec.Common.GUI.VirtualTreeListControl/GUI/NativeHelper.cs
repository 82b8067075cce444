/*
 * Converts a WPF Key into the character it produces on the current keyboard layout through user32
 * calls. The WPF key becomes a virtual key, then a scan code, and ToUnicode translates it using
 * the live keyboard state, so modifiers such as Shift are applied.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public static class NativeHelper
    {
        #region Public Methods and Operators

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] keyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint code, MapType mapType);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int ToUnicode(
            uint virtKey,
            uint scanCode,
            byte[] keyState,
            [Out] [MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder buffer,
            int bufferLength,
            uint flags);

        /// <summary>
        /// This method transforms a key code into its physical equivalent and outputs a string representation
        /// </summary>
        public static char GetCharFromKey(Key key)
        {
            var ch        = '\0';
            var virtKey   = KeyInterop.VirtualKeyFromKey(key);
            // One byte per virtual key, which is the 256-byte array GetKeyboardState fills.
            var keyboardState    = new byte[256];
            GetKeyboardState(keyboardState);

            var scanCode = MapVirtualKey((uint)virtKey, MapType.VirtualKeyToScanCode);
            var stringBuilder    = new StringBuilder(2);

            // ToUnicode returns 0 when the key produces no character and -1 for a dead key. In
            // both cases the method returns '\0'; otherwise it returns the first character
            // written.
            var result = ToUnicode((uint)virtKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            if (result != 0 && result != -1)
            {
                ch = stringBuilder[0];
            }

            return ch;
        }

        #endregion

        /// <summary>
        /// Native windows mapping type enumerator
        /// </summary>
        public enum MapType : uint
        {
            /// <summary>
            /// 0 is the Win32 code that maps a virtual key to a scan code.
            /// </summary>
            VirtualKeyToScanCode = 0,
        }
    }
}
