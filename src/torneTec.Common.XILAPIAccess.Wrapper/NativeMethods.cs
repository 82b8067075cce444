namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// The performance counter of the host: the managed high-resolution timestamp, in the units of
    /// <see cref="System.Diagnostics.Stopwatch.Frequency"/>.
    /// </summary>
    internal static class NativeMethods
    {
        internal static bool QueryPerformanceCounter(out long performanceCount)
        {
            performanceCount = System.Diagnostics.Stopwatch.GetTimestamp();
            return true;
        }
    }
}
