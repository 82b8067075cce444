/*
 * Calls a supplied check action about once a second on a timer thread until disposed. Each tick
 * turns the timer off while the action runs and back on in a finally block, so calls do not pile
 * up and the timer is re-enabled even when the action throws.
 */
using System;
using System.Timers;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    internal class CheckErrorTimer : IDisposable
    {
        private Boolean isDisposed = false;
        private int cycleCount;
        private System.Timers.Timer timer;
        private Action checkErrorFunctor;

        internal CheckErrorTimer(int cycleCount, Action checkErrorFunctor)
        {
            this.cycleCount = cycleCount;
            this.checkErrorFunctor = checkErrorFunctor;

            this.timer = new System.Timers.Timer(1000);
            this.timer.AutoReset = true;
            this.timer.Elapsed += timer_Elapsed;
            this.timer.Enabled = true;
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.timer != null)
            {
                this.timer.Enabled = false;
            }
            try
            {
                checkErrorFunctor();
            }
            finally
            {
                if (this.timer != null)
                {
                    this.timer.Enabled = true;
                }
            }
        }

        public void Dispose()
        {
            if (this.isDisposed == false)
            {
                this.isDisposed = true;
                this.timer.Enabled = false;
                this.timer.Dispose();
                // Clearing the field makes the null checks in timer_Elapsed skip re-enabling, so a
                // tick still running the action during disposal does not restart the timer.
                this.timer = null;
            }
        }
    }
}
