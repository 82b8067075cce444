using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace torneTec.SetupGen.MasterSetup.Helper.Dialog
{
    /// <summary>
    /// Runs code on the thread of the WPF application when there is one. The checks hold no WPF
    /// type themselves, so the engine also runs where WPF can't be loaded (no window then).
    /// </summary>
    public static class DsUiDispatcher
    {
        /// <summary>
        /// True when a WPF application runs in this process.
        /// </summary>
        public static bool HasApplication
        {
            get
            {
                try
                {
                    return ApplicationRuns();
                }
                catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True without an application or on its thread.
        /// </summary>
        public static bool NoApplicationOrOnItsThread => !HasApplication || OnApplicationThread();

        public static void Invoke(Action action)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// The result comes back boxed, so that the caller names no WPF type.
        /// </summary>
        public static object Invoke(Func<object> function)
        {
            return System.Windows.Application.Current.Dispatcher.Invoke(function);
        }

        /// <summary>
        /// Ends the application with the exit code, when there is one.
        /// </summary>
        public static void Shutdown(int exitCode = 0)
        {
            if (HasApplication)
            {
                Invoke(() => System.Windows.Application.Current.Shutdown(exitCode));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ApplicationRuns() => System.Windows.Application.Current != null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool OnApplicationThread() => System.Windows.Application.Current.Dispatcher.Thread.Equals(Thread.CurrentThread);
    }
}
