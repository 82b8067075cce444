/*
 * Measures repeated intervals of the current process. A Stopwatch accumulates real time across
 * Start/Stop pairs. Start snapshots user and privileged processor time and the virtual memory
 * sizes, and Stop adds the processor-time deltas and keeps the largest memory growth seen. The
 * static WriteInformation overloads all feed one functor-based writer that reports each figure as
 * a name/value pair, rendered as XML attributes, text lines or an appended file. A process-wide
 * default file functor lets WriteInformationDefault write without a caller-supplied target.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.IO;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>
    /// Encapsulated a <see cref="Stopwatch"/> object and extended it.
    /// As compared to stopwatch, one StopwatchExtended object may have many different start and stop intervals.
    /// Between these intervals, the stopwatch is stopped.
    /// Further, one identifier is used for statistic information.
    /// Finally, one Stopwatch object measures the real time of the application whereas StopwatchExtended
    /// also measures the user and the kernel time.
    /// </summary>
    public class StopwatchExtended
    {

        /// <summary>
        /// startInfoFunctor receives the identifier and returns a token that is passed back to
        /// endInfoFunctor with it; between the two, valueFunctor is called once per figure in a
        /// fixed order.
        /// </summary>
        public static void WriteInformation(StopwatchExtended sW, Functor<object, object> startInfoFunctor, VoidFunctor<object, object> endInfoFunctor,
            VoidFunctor<string, object> valueFunctor)
        {
            var valueInfo = startInfoFunctor.Invoke(sW.Identifier);
            valueFunctor.Invoke("NumberOfMeasurements", sW.NumberOfMeasurements);
            valueFunctor.Invoke("ElapsedTicks", sW.ElapsedTicks);
            valueFunctor.Invoke("ElapsedRealTime", sW.Elapsed);
            valueFunctor.Invoke("ElapsedUserTime", sW.ElapsedUserTime);
            valueFunctor.Invoke("ElapsedPriviledgedTime", sW.ElapsedPriviledgedTime);
            valueFunctor.Invoke("MaxVirtualMemoryChange", sW.MaxVirtualMemorySizeChange);
            valueFunctor.Invoke("MaxPeakVirtualMemoryChange", sW.MaxPeakVirtualMemorySizeChange);
            valueFunctor.Invoke("FirstStartTime", sW.firstStart);
            valueFunctor.Invoke("LastEndTime", sW.lastStop);
            endInfoFunctor.Invoke(sW.Identifier, valueInfo);
        }

        public static void WriteInformation(XmlWriter writer, StopwatchExtended sW)
        {
            WriteInformation(sW, id =>
                {
                    // Each value becomes an attribute of this one element, so all attributes are
                    // written before the end functor closes it.
                    writer.WriteStartElement("StopwachExtended");
                    writer.WriteAttributeString("Name", id.ToString());
                    return null;
                }, (id, o) =>
                {
                    writer.WriteEndElement();
                }, (name, value) =>
                {
                    writer.WriteAttributeString(name, value.ToString());
                });
        }

        public static void WriteInformation(TextWriter writer, StopwatchExtended sW)
        {
            WriteInformation(sW, id =>
            {
                writer.Write("==== StopwatchExtended: ");
                writer.WriteLine(id);
                return null;
            }, (id, o) =>
            {
                writer.WriteLine("=======");
            }, (name, value) =>
            {
                writer.Write(name);
                writer.Write(": ");
                writer.WriteLine(value);
            });
        }

        public static void WriteInformation(FileInfo fI, StopwatchExtended sW)
        {
            // AppendText adds to an existing file rather than overwriting it, so repeated calls
            // build up a log of reports.
            var sWriter = fI.AppendText();
            WriteInformation(sWriter, sW);
            sWriter.Close();
        }

        private static Functor<FileInfo> s_DefaultFileFunctor;

        public static void SetDefaultFileFunctor(Functor<FileInfo> f)
        {
            s_DefaultFileFunctor = f;
        }

        public static void WriteInformationDefault(StopwatchExtended sW)
        {
            // Writes nothing when no default functor is set or when it returns null.
            var f = s_DefaultFileFunctor;
            if (f == null)
                return;
            var fI = f.Invoke();
            if (fI == null)
                return;
            WriteInformation(fI, sW);
        }

        public object Tag { get; set; }

        public StopwatchExtended(object Identifier)
        {
            // A null identifier is replaced by "Unnamed", so the writers can call ToString on it.
            if (Identifier == null)
                Identifier = "Unnamed";
            identifier = Identifier;
            process = Process.GetCurrentProcess();
            stopwatch = new Stopwatch();
            userTime = new TimeSpan(0);
            startUserTime = new TimeSpan();
            priviledgedTime = new TimeSpan(0);
            startPriviledgedTime = new TimeSpan();
            // The change maxima start at long.MinValue so that the first Stop's Math.Max adopts
            // the measured change even when it is negative; before any Stop they report
            // long.MinValue.
            peakVirtualMemorySizeChange = long.MinValue;
            startPeakVirtualMemorySize = 0;
            virtualMemorySizeChange = long.MinValue;
            startVirtualMemorySize = 0;
            numberOfMeasurements = 0;
            isMeasuring = false;
        }

        public void Start()
        {
            if (isMeasuring)
                throw new Exception("Measuring time already started");
            // firstStart is taken only on the first interval, while lastStop is overwritten on
            // every Stop, so the pair spans all intervals.
            if (numberOfMeasurements == 0)
                firstStart = DateTime.Now;
            numberOfMeasurements = numberOfMeasurements + 1;
            // Refresh discards the Process object's cached values so that the snapshots reflect
            // the current state.
            process.Refresh();
            startPeakVirtualMemorySize = process.PeakVirtualMemorySize64;
            startVirtualMemorySize = process.VirtualMemorySize64;
            startUserTime = process.UserProcessorTime;
            startPriviledgedTime = process.PrivilegedProcessorTime;
            stopwatch.Start();
        }

        public void Stop()
        {
            stopwatch.Stop();
            lastStop = DateTime.Now;
            var nUserTime = process.UserProcessorTime;
            var nPriviledgedTime = process.PrivilegedProcessorTime;
            // Processor times accumulate over intervals: 2 s in the first and 3 s in the second
            // give an ElapsedUserTime of 5 s.
            userTime = userTime + (nUserTime - startUserTime);
            priviledgedTime = priviledgedTime + (nPriviledgedTime - startPriviledgedTime);
            process.Refresh();
            var nPeakVirtualMemorySize = process.PeakVirtualMemorySize64;
            var nVirtualMemorySize = process.VirtualMemorySize64;
            // Memory changes are kept as a maximum over intervals, not summed: growth of 20 MB and
            // then 5 MB leaves 20 MB.
            peakVirtualMemorySizeChange = Math.Max(peakVirtualMemorySizeChange,
                (nPeakVirtualMemorySize - startPeakVirtualMemorySize));
            virtualMemorySizeChange = Math.Max(virtualMemorySizeChange,
                (nVirtualMemorySize - startVirtualMemorySize));
            if (isMeasuring)
                throw new Exception("Currently not measuring");
            isMeasuring = false;
        }

        public void Measure(VoidFunctor f)
        {
            // If f throws, Stop is skipped and the exception propagates with the interval still
            // open.
            Start();
            f.Invoke();
            Stop();
        }

        public object Identifier
        {
            get { return identifier; }
        }

        public int NumberOfMeasurements
        {
            get { return numberOfMeasurements; }
        }

        public long ElapsedTicks
        {
            // Ticks and Elapsed come from the inner Stopwatch, which resumes on each Start, so
            // they total all intervals.
            get { return stopwatch.ElapsedTicks; }
        }

        public TimeSpan Elapsed
        {
            get { return stopwatch.Elapsed; }
        }

        public TimeSpan ElapsedUserTime
        {
            get { return userTime; }
        }

        public TimeSpan ElapsedPriviledgedTime
        {
            get { return priviledgedTime; }
        }

        public Int64 MaxPeakVirtualMemorySizeChange
        {
            get
            {
                return peakVirtualMemorySizeChange;
            }
        }

        public Int64 MaxVirtualMemorySizeChange
        {
            get
            {
                return virtualMemorySizeChange;
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("StopwatchExtended(");
            builder.Append(Identifier);
            builder.Append(", ");
            builder.Append(Elapsed);
            builder.Append(", ");
            builder.Append(NumberOfMeasurements);
            builder.Append(")");
            return builder.ToString();
        }

        private object identifier;
        private Process process;
        private Stopwatch stopwatch;

        private DateTime firstStart;
        private DateTime lastStop;

        private TimeSpan userTime;
        private TimeSpan startUserTime;
        private TimeSpan priviledgedTime;
        private TimeSpan startPriviledgedTime;

        private Int64 peakVirtualMemorySizeChange;
        private Int64 startPeakVirtualMemorySize;
        private Int64 virtualMemorySizeChange;
        private Int64 startVirtualMemorySize;

        private int numberOfMeasurements;
        private bool isMeasuring;
    }
}
