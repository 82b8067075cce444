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
            short state;
            try
            {
                state = GetAsyncKeyState((int)key);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // Without user32 (Mono) the answer is the key state the message loop saw.
                return KeyStateFilter.IsDown(key);
            }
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

    /// <summary>Keeps the keys that the message loop saw go down and not yet up.</summary>
    sealed class KeyStateFilter : IMessageFilter
    {
        static readonly System.Collections.Generic.HashSet<Keys> down = new System.Collections.Generic.HashSet<Keys>();
        static bool installed;

        public static bool IsDown(Keys key)
        {
            if (!installed)
            {
                installed = true;
                Application.AddMessageFilter(new KeyStateFilter());
            }
            lock (down)
                return down.Contains(key);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 0x0100 || m.Msg == 0x0101)
            {
                var key = (Keys)((int)(long)m.WParam & 0xFFFF);
                lock (down)
                {
                    if (m.Msg == 0x0100) down.Add(key); else down.Remove(key);
                }
            }
            return false;
        }
    }
}///End of namespace torneTec.Common.TreeView
