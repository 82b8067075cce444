using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.Common.Foundation.Misc
{
    /// <summary>
    /// Measures how long named steps take and writes each to the trace when it stops.
    /// </summary>
    public class PerformanceTimerHelper
    {
        private readonly Dictionary<string, Stopwatch> timers = new Dictionary<string, Stopwatch>();

        public void StartPerformanceTimer(string name)
        {
            timers[name] = Stopwatch.StartNew();
        }

        public void StopPerformanceTimer(string name)
        {
            if (timers.TryGetValue(name, out Stopwatch timer))
            {
                timer.Stop();
                Trace.WriteLine(name + ": " + timer.ElapsedMilliseconds + " ms");
                timers.Remove(name);
            }
        }
    }
}
