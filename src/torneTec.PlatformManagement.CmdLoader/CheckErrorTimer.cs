/*
 * Runs a supplied callback about once per second on a System.Timers thread until disposed. Each
 * elapsed handler turns the timer off while the callback runs, so calls never overlap even when
 * one takes longer than the interval.
 */
using System;
using System.Timers;

namespace torneTec.PlatformManagement.CmdLoader
{
    class CheckErrorTimer : IDisposable
    {
        private bool isDisposed = false;

        private int cycleCount;
        private Timer timer;
        private Action checkErrorFunctor;

        internal CheckErrorTimer(int cycleCount, Action checkErrorFunctor)
        {
            this.cycleCount = cycleCount;
            this.checkErrorFunctor = checkErrorFunctor;

            timer = new System.Timers.Timer(1000.0);
            timer.AutoReset = true;
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Enabled = true;
        }

        /// <summary>
        /// The null checks matter because Dispose sets the field to null. A tick that is already
        /// running then skips re-enabling. The finally block turns the timer back on even if the
        /// callback throws.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (timer != null)
            {
                timer.Enabled = false;
            }
            try
            {
                checkErrorFunctor();
            }
            finally
            {
                if (timer != null)
                {
                    timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The isDisposed flag makes repeated Dispose calls do nothing. It also keeps the second
        /// call from dereferencing the nulled timer.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;

                timer.Enabled = false;
                timer.Dispose();
                timer = null;
            }
        }
    }
}
