// Stand-in for a vendor XIL test bench and the ASAM test bench factory: an in-memory test bench
// that simulates a model (Model.cs). Its MAPort loads a port configuration file
//   <MAPortConfiguration><ModelFile>model.xml</ModelFile></MAPortConfiguration>
// (the model path relative to that file), runs the model's tasks while the simulation is started
// (simulation time follows the clock), and records captures of the chosen variables in the steps of
// their task, with downsampling, duration and condition triggers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ASAM.XIL.Implementation.Simulation;
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;

namespace ASAM.XIL.Implementation.TestbenchFactory.Testbench
{
    /// <summary>
    /// Creates the test bench of an installed implementation, named in the .imf manifests
    /// (NetTestbenchImplementation with VendorName, ProductName, ProductVersion) of the manifest
    /// folder. Every implementation found is served by the simulated test bench.
    /// </summary>
    public class TestbenchFactory
    {
        private readonly string manifestFolder;

        public TestbenchFactory()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ASAM", "XIL", "Implementation"))
        {
        }

        public TestbenchFactory(string manifestFolder)
        {
            this.manifestFolder = manifestFolder;
        }

        public ITestbench CreateVendorSpecificTestbench(string vendorName, string productName, string productVersion)
        {
            IEnumerable<string> manifests = Directory.Exists(manifestFolder) ? Directory.GetFiles(manifestFolder, "*.imf") : new string[0];
            foreach (string manifest in manifests)
            {
                foreach (XElement implementation in XDocument.Load(manifest).Descendants("NetTestbenchImplementation"))
                {
                    if ((string)implementation.Attribute("VendorName") == vendorName && (string)implementation.Attribute("ProductName") == productName
                        && (string)implementation.Attribute("ProductVersion") == productVersion)
                    {
                        // Every manifest entry whose three names match gives the simulated test
                        // bench in this stub, whereas the ASAM factory creates the vendor
                        // implementation that the manifest entry names.
                        return new SimTestbench();
                    }
                }
            }

            throw new TestbenchPortException(1, string.Format(CultureInfo.InvariantCulture, "No test bench {0} {1} {2} is installed in {3}.", vendorName, productName, productVersion, manifestFolder));
        }
    }
}

namespace ASAM.XIL.Implementation.Simulation
{
    using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

    internal class SimTestbench : ITestbench, IMAPortFactory, IWatcherFactory, ICapturingFactory
    {
        public IMAPortFactory MAPortFactory => this;

        public IValueFactory ValueFactory { get; } = new ValueFactory();

        public IWatcherFactory WatcherFactory => this;

        public ICapturingFactory CapturingFactory => this;

        public IList<Type> AvailablePortTypes { get; } = new List<Type> { typeof(SimMAPort) };

        public IMAPort CreateMAPort(string name) => new SimMAPort();

        public IDurationWatcher CreateDurationWatcher(double duration) => new DurationWatcher { Duration = duration };

        public IConditionWatcher CreateConditionWatcher(string condition, IDictionary<string, string> defines) =>
            new ConditionWatcher { Condition = condition, Defines = new Dictionary<string, string>(defines ?? new Dictionary<string, string>()), TimeOut = -1 };

        /// <summary>
        /// The writer in this stub stores nothing. A real memory writer keeps the capture results,
        /// but here the samples stay in the SimCapture, and only Fetch hands them out.
        /// </summary>
        public ICaptureResultWriter CreateCaptureResultMemoryWriter() => new MemoryWriter();

        private class MemoryWriter : ICaptureResultWriter
        {
        }
    }

    internal class DurationWatcher : IDurationWatcher
    {
        public double Duration { get; set; }
    }

    internal class ConditionWatcher : IConditionWatcher
    {
        public string Condition { get; set; }

        public IDictionary<string, string> Defines { get; set; }

        public double TimeOut { get; set; }
    }

    internal class SimConfiguration : IMAPortConfiguration
    {
        public string ModelFile { get; set; }
    }

    internal class SimMAPort : IMAPort
    {
        private const int MaxStepsPerAdvance = 1000000;

        internal readonly object SyncRoot = new object();
        internal readonly List<SimCapture> Captures = new List<SimCapture>();
        private readonly Stopwatch clock = new Stopwatch();
        private readonly Dictionary<SimTask, long> stepsDone = new Dictionary<SimTask, long>();
        private SimConfiguration configuration;
        private double timeAtStart;
        private double time;

        internal SimModel Model { get; private set; }

        public MAPortState State { get; private set; } = MAPortState.Disconnected;

        public double DAQClock
        {
            get
            {
                lock (SyncRoot)
                {
                    Advance();
                    return time;
                }
            }
        }

        public IMAPortConfiguration Configuration => configuration;

        public IList<ITaskInfo> TaskInfos => Model?.Tasks.Cast<ITaskInfo>().ToList() ?? new List<ITaskInfo>();

        public IList<string> TaskNames => Model?.Tasks.Select(task => task.Name).ToList() ?? new List<string>();

        public IList<string> VariableNames => Model?.Variables.Keys.ToList() ?? new List<string>();

        public IMAPortConfiguration LoadConfiguration(string filePath)
        {
            try
            {
                XElement root = XDocument.Load(filePath).Root;
                string modelFile = root.Name == "MAPortConfiguration" ? (string)root.Element("ModelFile") : null;
                if (string.IsNullOrEmpty(modelFile))
                {
                    throw new FormatException("The file names no ModelFile.");
                }

                return new SimConfiguration { ModelFile = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filePath)), modelFile)) };
            }
            catch (Exception ex)
            {
                throw new TestbenchPortException(2, "Loading the port configuration failed.", ex.Message, ex);
            }
        }

        public void Configure(IMAPortConfiguration configurationArg, bool forceConfig)
        {
            lock (SyncRoot)
            {
                var newConfiguration = configurationArg as SimConfiguration ?? throw new TestbenchPortException(3, "Unknown port configuration.");
                if (State != MAPortState.Disconnected && configuration?.ModelFile == newConfiguration.ModelFile)
                {
                    return;
                }

                if (State == MAPortState.Connected && !forceConfig)
                {
                    throw new TestbenchPortException(4, "The simulation of another model runs; the configuration must be forced.");
                }

                SimModel model;
                try
                {
                    model = SimModel.Load(newConfiguration.ModelFile);
                }
                catch (Exception ex)
                {
                    throw new TestbenchPortException(5, "Loading the model failed.", ex.Message, ex);
                }

                StopCaptures();
                Model = model;
                configuration = newConfiguration;
                clock.Reset();
                time = timeAtStart = 0;
                stepsDone.Clear();
                State = MAPortState.Configured;
            }
        }

        public void Disconnect()
        {
            lock (SyncRoot)
            {
                Advance();
                clock.Stop();
                StopCaptures();
                configuration = null;
                Model = null;
                State = MAPortState.Disconnected;
            }
        }

        public void StartSimulation()
        {
            lock (SyncRoot)
            {
                if (State == MAPortState.Disconnected)
                {
                    throw new TestbenchPortException(6, "The port is not configured.");
                }

                if (State == MAPortState.Configured)
                {
                    timeAtStart = time;
                    clock.Restart();
                    State = MAPortState.Connected;
                }
            }
        }

        public void StopSimulation()
        {
            lock (SyncRoot)
            {
                if (State == MAPortState.Disconnected)
                {
                    throw new TestbenchPortException(6, "The port is not configured.");
                }

                Advance();
                clock.Stop();
                State = MAPortState.Configured;
            }
        }

        public IMAPortVariableInfo GetVariableInfo(string variableName) => Find(variableName);

        public IBaseValue Read(string variableName)
        {
            lock (SyncRoot)
            {
                Advance();
                return Model.Read(Find(variableName));
            }
        }

        public void Write(string variableName, IBaseValue value)
        {
            lock (SyncRoot)
            {
                SimVariable variable = Find(variableName);
                if (!variable.Writeable)
                {
                    throw new TestbenchPortException(8, string.Format(CultureInfo.InvariantCulture, "The variable {0} is read-only.", variableName));
                }

                Advance();
                try
                {
                    variable.Value = SimModel.ToStored(variable, value);
                }
                catch (ArgumentException ex)
                {
                    throw new TestbenchPortException(9, "Writing the variable failed.", ex.Message, ex);
                }
            }
        }

        public ICapture CreateCapture(string taskName)
        {
            lock (SyncRoot)
            {
                SimTask task = Model?.Tasks.FirstOrDefault(item => item.Name == taskName)
                    ?? throw new TestbenchPortException(10, string.Format(CultureInfo.InvariantCulture, "The model has no task {0}.", taskName));
                var capture = new SimCapture(this, task);
                Captures.Add(capture);
                return capture;
            }
        }

        public void Dispose()
        {
            lock (SyncRoot)
            {
                StopCaptures();
                clock.Stop();
                State = MAPortState.Disconnected;
            }
        }

        internal SimVariable Find(string variableName)
        {
            SimVariable variable = null;
            int row = -1;
            Match element = Regex.Match(variableName ?? string.Empty, @"^(.+?)(?:\[(\d+)\])?\[(\d+)\]$");
            if (Model != null && !Model.Variables.ContainsKey(variableName ?? string.Empty) && element.Success
                && Model.Variables.TryGetValue(element.Groups[1].Value, out SimVariable vector) && vector.Value is Array array && (array is Array[]) == element.Groups[2].Success
                && int.TryParse(element.Groups[3].Value, out int index) && (ulong)index < vector.XSize
                && (!element.Groups[2].Success || int.TryParse(element.Groups[2].Value, out row) && (ulong)row < vector.YSize))
            {
                variable = new SimElement(vector, index, variableName, row);
            }
            else if (Model == null || !Model.Variables.TryGetValue(variableName ?? string.Empty, out variable))
            {
                throw new TestbenchPortException(7, string.Format(CultureInfo.InvariantCulture, "The model has no variable {0}.", variableName));
            }

            return variable;
        }

        /// <summary>
        /// Runs the task steps, in time order, that fall between the last simulated time and the
        /// time the clock has reached since the simulation started.
        /// </summary>
        internal void Advance()
        {
            if (State != MAPortState.Connected)
            {
                return;
            }

            double target = timeAtStart + clock.Elapsed.TotalSeconds;
            List<SimTask> periodic = Model.Tasks.Where(task => task.Period > 0).ToList();
            foreach (SimTask task in periodic.Where(task => !stepsDone.ContainsKey(task)))
            {
                stepsDone[task] = 0;
            }

            // Step k of a task runs at k times its period, counted from the configuration.
            for (int steps = 0; steps < MaxStepsPerAdvance && periodic.Count > 0; steps++)
            {
                SimTask task = periodic.OrderBy(item => (stepsDone[item] + 1) * item.Period).First();
                double stepTime = (stepsDone[task] + 1) * task.Period;
                if (stepTime > target)
                {
                    break;
                }

                time = stepTime;
                stepsDone[task]++;
                Model.Step(task);
                foreach (SimCapture capture in Captures.Where(item => item.Task == task).ToList())
                {
                    capture.OnStep(time);
                }
            }

            time = Math.Max(time, target);
        }

        private void StopCaptures()
        {
            foreach (SimCapture capture in Captures.ToList())
            {
                capture.Stop();
            }
        }
    }

    internal class SimCapture : ICapture
    {
        private readonly SimMAPort port;
        private readonly List<double> times = new List<double>();
        private readonly List<object[]> samples = new List<object[]>();
        private readonly List<double> startTriggerTimes = new List<double>();
        private readonly List<double> stopTriggerTimes = new List<double>();
        private IWatcher startWatcher;
        private IWatcher stopWatcher;
        private double startDelay;
        private double stopDelay;
        private double activatedAt;
        private double startAt;
        private double stopAt = double.NaN;
        private double captureStartTime;
        private long runs;
        private ulong steps;
        private bool startTimedOut;
        private bool stopTimedOut;

        public SimCapture(SimMAPort port, SimTask task)
        {
            this.port = port;
            Task = task;
        }

        internal SimTask Task { get; }

        public CaptureState State { get; private set; } = CaptureState.eCONFIGURED;

        public IList<string> Variables { get; set; } = new List<string>();

        public DurationUnit DurationUnit { get; set; } = DurationUnit.eSECONDS;

        public ulong Downsampling { get; set; } = 1;

        public long Retriggering { get; set; }

        public void SetStartTriggerCondition(IWatcher watcher, double delay)
        {
            startWatcher = watcher;
            startDelay = delay;
        }

        public void SetStopTriggerCondition(IWatcher watcher, double delay)
        {
            stopWatcher = watcher;
            stopDelay = delay;
        }

        public void ClearConfiguration()
        {
            Variables = new List<string>();
            startWatcher = stopWatcher = null;
            startDelay = stopDelay = 0;
            Downsampling = 1;
            Retriggering = 0;
        }

        /// <summary>
        /// The writer argument is ignored in this stub, unlike the XIL capture, which passes its
        /// results to the writer it is started with. The samples gather in the capture's own lists
        /// until Fetch takes them.
        /// </summary>
        public void Start(ICaptureResultWriter writer)
        {
            lock (port.SyncRoot)
            {
                foreach (string variable in Variables)
                {
                    port.Find(variable);
                }

                port.Advance();
                times.Clear();
                samples.Clear();
                startTriggerTimes.Clear();
                stopTriggerTimes.Clear();
                startTimedOut = stopTimedOut = false;
                runs = 0;
                Activate(port.DAQClock);
            }
        }

        public void Stop()
        {
            lock (port.SyncRoot)
            {
                State = CaptureState.eCONFIGURED;
                times.Clear();
                samples.Clear();
            }
        }

        /// <summary>
        /// This stub ignores whenFinished. In XIL, true makes Fetch wait until the capture has
        /// finished, but here Fetch always returns at once with the samples recorded up to the
        /// current clock, and then clears them.
        /// </summary>
        public ICaptureResult Fetch(bool whenFinished)
        {
            lock (port.SyncRoot)
            {
                port.Advance();
                var metaData = new Dictionary<string, string>
                {
                    { "StartTriggerTimeStamps", Join(startTriggerTimes) },
                    { "StopTriggerTimeStamps", Join(stopTriggerTimes) }
                };
                if (startWatcher is IConditionWatcher)
                {
                    metaData.Add("StartTriggerTimeOut", startTimedOut ? "TRUE" : "FALSE");
                }

                if (stopWatcher is IConditionWatcher)
                {
                    metaData.Add("StopTriggerTimeOut", stopTimedOut ? "TRUE" : "FALSE");
                }

                var result = new SimCaptureResult(Task.Name, captureStartTime, times, Variables.Select(name => port.Find(name)).ToList(), samples, metaData);
                times.Clear();
                samples.Clear();
                startTriggerTimes.Clear();
                stopTriggerTimes.Clear();
                return result;
            }
        }

        public void Dispose()
        {
            lock (port.SyncRoot)
            {
                Stop();
                port.Captures.Remove(this);
            }
        }

        /// <summary>One step of the capture's task at the given simulation time.</summary>
        internal void OnStep(double time)
        {
            if (State == CaptureState.eACTIVATED)
            {
                if (double.IsNaN(startAt))
                {
                    var condition = startWatcher as IConditionWatcher;
                    if (condition != null && Holds(condition))
                    {
                        startAt = time + startDelay;
                    }
                    else if (condition != null && condition.TimeOut >= 0 && time - activatedAt >= condition.TimeOut)
                    {
                        startTimedOut = true;
                        State = CaptureState.eFINISHED;
                        return;
                    }
                }

                if (!double.IsNaN(startAt) && time >= startAt)
                {
                    startTriggerTimes.Add(time - captureStartTime);
                    Run(time);
                }
            }

            if (State != CaptureState.eRUNNING)
            {
                return;
            }

            if (steps++ % Math.Max(Downsampling, 1) == 0)
            {
                times.Add(time - captureStartTime);
                samples.Add(Variables.Select(name => port.Find(name).Value).ToArray());
            }

            if (double.IsNaN(stopAt))
            {
                if (stopWatcher is IDurationWatcher duration)
                {
                    double elapsed = DurationUnit == DurationUnit.eCYCLE_NUMBER ? steps : steps * Task.Period + Task.Period / 2;
                    if (elapsed >= duration.Duration)
                    {
                        stopAt = time;
                    }
                }
                else if (stopWatcher is IConditionWatcher condition)
                {
                    if (Holds(condition))
                    {
                        stopAt = time + stopDelay;
                    }
                    else if (condition.TimeOut >= 0 && time - captureStartTime >= condition.TimeOut)
                    {
                        stopTimedOut = true;
                        stopAt = time;
                    }
                }
            }

            if (!double.IsNaN(stopAt) && time >= stopAt)
            {
                stopTriggerTimes.Add(time - captureStartTime);
                runs++;
                if (startWatcher != null && (Retriggering < 0 || runs <= Retriggering))
                {
                    Activate(time);
                }
                else
                {
                    State = CaptureState.eFINISHED;
                }
            }
        }

        private void Activate(double time)
        {
            activatedAt = time;
            startAt = startWatcher == null ? time : double.NaN;
            stopAt = double.NaN;
            State = CaptureState.eACTIVATED;
            if (startWatcher == null)
            {
                Run(time);
            }
        }

        private void Run(double time)
        {
            if (runs == 0 && times.Count == 0)
            {
                captureStartTime = time;
            }

            steps = 0;
            State = CaptureState.eRUNNING;
        }

        /// <summary>
        /// Evaluates the condition on the current values: each define names a model variable, and
        /// ==, !=, &amp;&amp;, || and ! are accepted besides the operators of a data column expression.
        /// </summary>
        private bool Holds(IConditionWatcher condition)
        {
            string expression = condition.Condition ?? "false";
            foreach (KeyValuePair<string, string> define in condition.Defines)
            {
                string value = SimModel.AsNumber(port.Find(define.Value).Value).ToString("R", CultureInfo.InvariantCulture);
                expression = Regex.Replace(expression, @"\b" + Regex.Escape(define.Key) + @"\b", value);
            }

            expression = expression.Replace("==", "=").Replace("!=", "<>").Replace("&&", " AND ").Replace("||", " OR ").Replace("!", " NOT ");
            return Convert.ToBoolean(new DataTable().Compute(expression, null), CultureInfo.InvariantCulture);
        }

        private static string Join(IEnumerable<double> values)
        {
            return string.Join(";", values.Select(value => value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    internal class SimCaptureResult : ICaptureResult, ISignalGroupValue
    {
        private readonly string groupName;

        public SimCaptureResult(string groupName, double captureStartTime, IList<double> times, IList<SimVariable> variables, IList<object[]> samples, IDictionary<string, string> metaData)
        {
            this.groupName = groupName;
            CaptureStartTime = captureStartTime;
            MetaData = metaData;
            XVector = new VectorValue<double>(DataType.eFLOAT_VECTOR, times);
            YVectors = variables.Select((variable, index) => Column(variable, samples.Select(sample => sample[index]).ToList())).ToList();
            VariableNames = variables.Select(variable => variable.Name).ToList();
        }

        public double CaptureStartTime { get; }

        public IList<string> SignalGroupNames => new List<string> { groupName };

        public IDictionary<string, string> MetaData { get; }

        public IVectorValue XVector { get; }

        public IList<IVectorValue> YVectors { get; }

        public IList<string> VariableNames { get; }

        public ISignalGroupValue GetSignalGroupValue(string signalGroupName) => signalGroupName == groupName ? this : null;

        public ISignalValue ExtractSignalValue(string variableName) => new SignalValue { FcnValues = YVectors[VariableNames.IndexOf(variableName)] };

        private static IVectorValue Column(SimVariable variable, List<object> values)
        {
            switch (variable.DataType)
            {
                case DataType.eFLOAT: return new VectorValue<double>(DataType.T_DOUBLE, values.Cast<double>().ToList(), variable.Name);
                case DataType.eINT: return new VectorValue<long>(DataType.T_INT64, values.Cast<long>().ToList(), variable.Name);
                case DataType.eUINT: return new VectorValue<ulong>(DataType.T_UINT64, values.Cast<ulong>().ToList(), variable.Name);
                case DataType.eBOOLEAN: return new VectorValue<bool>(DataType.T_BOOLEAN, values.Cast<bool>().ToList(), variable.Name);
                case DataType.eSTRING: return new VectorValue<string>(DataType.T_STRING, values.Cast<string>().ToList(), variable.Name);
                default: throw new TestbenchPortException(11, string.Format(CultureInfo.InvariantCulture, "Only scalar variables can be captured, not {0}.", variable.Name));
            }
        }

        private class SignalValue : ISignalValue
        {
            public IVectorValue FcnValues { get; set; }
        }
    }
}
