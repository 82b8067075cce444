// Stand-in for the native HTML Help API (hhctrl.ocx, HtmlHelp) and the window calls of user32
// that go with it, which do not exist on Linux. Each help call opens a plain window whose title
// names the help file and topic, and writes the same line to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace HtmlHelp
{
    public static class HtmlHelpApi
    {
        public const uint HH_DISPLAY_TOPIC = 0x0000;
        public const uint HH_DISPLAY_TOC = 0x0001;
        public const uint HH_DISPLAY_SEARCH = 0x0003;
        public const uint HH_CLOSE_ALL = 0x0012;

        private static readonly Dictionary<int, Form> Windows = new Dictionary<int, Form>();

        /// <summary>
        /// Opens a help window for the file (data names the topic or the search text) and
        /// returns its handle; HH_CLOSE_ALL closes every window and returns 0.
        /// </summary>
        public static int HtmlHelp(int hwndCaller, string file, uint command, string data)
        {
            if (command == HH_CLOSE_ALL)
            {
                Console.WriteLine("HTML Help: close all");
                lock (Windows)
                {
                    Windows.Values.Where(w => !w.IsDisposed).ToList().ForEach(w => w.BeginInvoke((Action)w.Close));
                    Windows.Clear();
                }
                return 0;
            }

            string action = command == HH_DISPLAY_SEARCH ? "search" : command == HH_DISPLAY_TOC ? "contents" : "topic";
            string title = "HTML Help: " + action + " " + file + (string.IsNullOrEmpty(data) ? string.Empty : " :: " + data);
            Console.WriteLine(title);

            Form window = null;
            int handle = 0;
            var created = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                window = new Form { Text = title, Width = 640, Height = 200 };
                window.Controls.Add(new Label { Text = title, Dock = DockStyle.Fill });
                window.Load += (s, e) => { handle = window.Handle.ToInt32(); created.Set(); };
                Application.Run(window);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            created.WaitOne();

            lock (Windows)
            {
                Windows[handle] = window;
            }
            return handle;
        }

        /// <summary>
        /// True while a window that this API opened is open.
        /// </summary>
        public static bool IsWindow(IntPtr hwnd)
        {
            return Find(hwnd) != null;
        }

        public static bool SetForegroundWindow(IntPtr hwnd)
        {
            Form window = Find(hwnd);
            window?.BeginInvoke((Action)window.Activate);
            return window != null;
        }

        private static Form Find(IntPtr hwnd)
        {
            lock (Windows)
            {
                return Windows.TryGetValue(hwnd.ToInt32(), out Form window) && !window.IsDisposed ? window : null;
            }
        }
    }
}
