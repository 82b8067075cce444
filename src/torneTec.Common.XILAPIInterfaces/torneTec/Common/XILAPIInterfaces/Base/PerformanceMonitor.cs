using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.Common.XILAPIInterfaces.Base;

/// <summary>
/// Measures, per capture, the time spent in each layer of a fetch and the samples fetched.
/// </summary>
public class PerformanceMonitor
{
    private static readonly Dictionary<string, PerformanceMonitor> instances = new Dictionary<string, PerformanceMonitor>();

    private readonly Dictionary<string, TimeSpan> elapsed = new Dictionary<string, TimeSpan>();

    public enum MonitorElementType
    {
        Wrapper,
        XIL,
        ExtractSignalGroupValue,
    }

    public int SignalCount { get; private set; }

    public long SampleCount { get; private set; }

    /// <summary>
    /// The fetches completed since <see cref="Init"/>.
    /// </summary>
    public long StepCount { get; private set; }

    public static PerformanceMonitor GetInstance(string name)
    {
        lock (instances)
        {
            if (!instances.TryGetValue(name ?? string.Empty, out var monitor))
            {
                monitor = new PerformanceMonitor();
                instances.Add(name ?? string.Empty, monitor);
            }

            return monitor;
        }
    }

    public void Init(int signalCount)
    {
        lock (elapsed)
        {
            SignalCount = signalCount;
            SampleCount = 0;
            StepCount = 0;
            elapsed.Clear();
        }
    }

    public void UpdateSampleCount(long count)
    {
        lock (elapsed)
        {
            SampleCount += count;
        }
    }

    /// <summary>
    /// Closes the measurement of one fetch.
    /// </summary>
    public void WriteStep()
    {
        lock (elapsed)
        {
            StepCount++;
        }
    }

    /// <summary>
    /// Time spent so far in the given element.
    /// </summary>
    public TimeSpan GetElapsed(MonitorElementType type, string detail = null)
    {
        lock (elapsed)
        {
            return elapsed.TryGetValue(Key(type, detail), out var time) ? time : TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Starts timing the element; disposing the result adds the time taken.
    /// </summary>
    public IDisposable GetElement(MonitorElementType type, string detail = null)
    {
        return new Element(this, Key(type, detail));
    }

    private static string Key(MonitorElementType type, string detail)
    {
        return detail == null ? type.ToString() : type + ":" + detail;
    }

    private sealed class Element : IDisposable
    {
        private readonly PerformanceMonitor monitor;
        private readonly string key;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public Element(PerformanceMonitor monitor, string key)
        {
            this.monitor = monitor;
            this.key = key;
        }

        public void Dispose()
        {
            stopwatch.Stop();
            lock (monitor.elapsed)
            {
                monitor.elapsed.TryGetValue(key, out var time);
                monitor.elapsed[key] = time + stopwatch.Elapsed;
            }
        }
    }
}
