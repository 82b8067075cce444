using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// The class <see cref="CheckTerminate"/> provides functionalities to check if user wished to stop
    /// a long running process.
    /// </summary>
    public class CheckTerminate
    {

        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Variable to count number of checks 
        /// </summary>
        private int numberOfChecks;

        /// <summary>
        /// Checks whether the key is pressed
        /// </summary>
        /// <param name="vKey">The virtual key code.</param>
        /// <returns>The asynchronous key state.</returns>
        [DllImport("user32")]
        private static extern short GetAsyncKeyState(int vKey);
        /// <summary>
        /// Checks whether the key is pressed
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns>True if the key is currently pressed.</returns>
        public static bool IsKeyPressed(Keys key)
        {
            short state = GetAsyncKeyState((int)key);
            // BitConverter follows machine byte order, so on little-endian Windows bytes[1] is the
            // high byte of the key state.
            byte[] bytes = BitConverter.GetBytes(state);
            // A set high bit makes the short negative and the high byte at least 0x80, which means
            // the key is down right now; the low bit, set when the key was pressed since an
            // earlier call, is ignored.
            bool ret = bytes[1] > 0;
            return ret;
        }

        /// <summary>
        /// Method to check whether escape character is pressed by the user.
        /// </summary>
        /// <returns>True if the escape key is pressed.</returns>
        public bool Check()
        {
            numberOfChecks++;
            // Calls arriving within 10 ms of the last real poll report false without reading the
            // keyboard, so tight loops can call this on every step cheaply; an Escape press
            // shorter than the window can be missed.
            if ((stopwatch.IsRunning) && (stopwatch.ElapsedMilliseconds < 10))
            {
                return false;
            }
            else
            {
                bool terminate = CheckTerminate.IsKeyPressed(Keys.Escape);
                // The timer restarts only after a real poll, so the first call always reads the
                // key and the next one is skipped until 10 ms have passed.
                stopwatch.Restart();
                return terminate;
            }
        }//End of member function Check
    }///End of class CheckTerminate
}///End of namespace torneTec.Common.TreeView
