// Stand-in for the VEOS simulation access API: the connection to a VEOS kernel. It speaks a line
// protocol over TCP with the stand-in kernel (stubs/VeosKernel), which holds the simulation; the
// port is VEOS_KERNEL_PORT, else 21080.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;
using torneTec.Common.ProductApis.VeosSimulationAccess.MessageHandling;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;

namespace torneTec.Common.ProductApis.VeosSimulationAccess
{
    public class VeosEndPoint
    {
        public IPAddress IpAddress { get; internal set; }
        public string HostName { get; internal set; }
        public Version Version { get; internal set; }
        public string InstallationPath { get; internal set; }
    }

    public class ConnectResult
    {
        public IExecutableApplication ExecutableApplication { get; internal set; }
        public SimulatorStateType State { get; internal set; }
    }

    public interface IVeosAccess : IDisposable
    {
        bool IsConnected { get; }
        VeosEndPoint EndPoint { get; }
        ISimulation Simulation { get; }
        ConnectResult Connect();
        void Disconnect();
        event EventHandler ConnectionLost;
    }

    public class VeosAccessFactory
    {
        public static VeosAccessFactory Instance { get; } = new VeosAccessFactory();

        public event EventHandler<VeosAccessMessageEventArgs> MessageReceived;

        /// <summary>The access to the kernel at the address; Connect opens it.</summary>
        public IVeosAccess CreateVeosAccess(IPAddress address)
        {
            return new VeosAccess(address);
        }

        internal void OnMessage(VeosAccessMessageEventArgs e)
        {
            MessageReceived?.Invoke(this, e);
        }

        public static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("VEOS_KERNEL_PORT"), out port) ? port : 21080;
            }
        }
    }

    internal class ApplicationProcess : IApplicationProcess
    {
        public string Name { get; set; }
        public ApplicationProcessType Type { get; set; }
        public ulong ApplicationId { get; set; }
        public string Hash { get; set; }
        public double Offset { get; set; }
        public double Drift { get; set; }
        public string Author { get; set; }
        public DateTime BuildTime { get; set; }
        public string Description { get; set; }
    }

    internal class ExecutableApplication : IExecutableApplication
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        public DateTime BuildTime { get; set; }
        public IEnumerable<IApplicationProcess> ApplicationProcesses { get; set; }

        /// <summary>Reads the application as the kernel sends it: the .osa's XML, its path as attribute Path.</summary>
        internal static ExecutableApplication Parse(string base64)
        {
            var root = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
            Func<XElement, DateTime> time = x => { DateTime t; DateTime.TryParse((string)x.Attribute("BuildTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out t); return t; };
            return new ExecutableApplication
            {
                Name = (string)root.Attribute("Name"),
                FilePath = (string)root.Attribute("Path"),
                BuildTime = time(root),
                ApplicationProcesses = root.Elements("ApplicationProcess").Select(p => new ApplicationProcess
                {
                    Name = (string)p.Attribute("Name"),
                    Type = (ApplicationProcessType)Enum.Parse(typeof(ApplicationProcessType), (string)p.Attribute("Type")),
                    ApplicationId = (ulong?)p.Attribute("ApplicationId") ?? 0,
                    Hash = ((string)p.Attribute("Name") ?? "").GetHashCode().ToString("X8"),
                    Author = (string)p.Attribute("Author"),
                    Description = (string)p.Attribute("Description"),
                    BuildTime = time(p)
                }).ToList()
            };
        }
    }

    /// <summary>A connection to the kernel; its simulation and settings are the kernel's.</summary>
    internal class VeosAccess : IVeosAccess, ISimulation, ISimulationSettings
    {
        private readonly IPAddress address;
        private TcpClient client;
        private StreamWriter writer;
        private readonly Queue<string> replies = new Queue<string>();
        private readonly object requestLock = new object();
        private readonly Dictionary<SimulationSettingType, double> settings = new Dictionary<SimulationSettingType, double>();
        private string osaPath;
        private readonly System.Collections.Concurrent.BlockingCollection<string[]> events = new System.Collections.Concurrent.BlockingCollection<string[]>();
        private List<string[]> callEvents;

        internal VeosAccess(IPAddress address)
        {
            this.address = address;
        }

        public bool IsConnected { get; private set; }
        public VeosEndPoint EndPoint { get; private set; }
        public ISimulation Simulation { get { return this; } }
        public ISimulationSettings SimulationSettings { get { return this; } }
        public event EventHandler ConnectionLost;

        public ConnectResult Connect()
        {
            if (IsConnected)
            {
                return Hello();
            }
            try
            {
                client = new TcpClient();
                client.Connect(address, VeosAccessFactory.Port);
            }
            catch (SocketException ex)
            {
                throw new VeosAccessException("No VEOS kernel runs at " + address + ": " + ex.Message);
            }
            var stream = client.GetStream();
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(stream, Encoding.UTF8);
            IsConnected = true;
            new Thread(() => ReadLoop(reader)) { IsBackground = true }.Start();
            new Thread(DispatchEvents) { IsBackground = true }.Start();
            EndPoint = new VeosEndPoint { IpAddress = address, HostName = Dns.GetHostName(), Version = new Version(1, 0), InstallationPath = AppDomain.CurrentDomain.BaseDirectory };
            return Hello();
        }

        /// <summary>The kernel's simulation state, loaded application and settings.</summary>
        private ConnectResult Hello()
        {
            var hello = Request("HELLO").Split(' ');
            for (int i = 0; i < 4; i++)
                settings[(SimulationSettingType)i] = double.Parse(hello[2 + i], CultureInfo.InvariantCulture);
            var app = hello[1] == "-" ? null : ExecutableApplication.Parse(hello[1]);
            osaPath = app?.FilePath;
            return new ConnectResult { ExecutableApplication = app, State = (SimulatorStateType)Enum.Parse(typeof(SimulatorStateType), hello[0]) };
        }

        public void Disconnect()
        {
            IsConnected = false;
            client?.Close();
        }

        public void Dispose()
        {
            Disconnect();
        }

        private void ReadLoop(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("R "))
                        lock (replies) { replies.Enqueue(line.Substring(2)); Monitor.PulseAll(replies); }
                    else
                        lock (replies)
                            if (callEvents != null) callEvents.Add(line.Split(' ')); else events.Add(line.Split(' '));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            bool lost = IsConnected;
            IsConnected = false;
            lock (replies) Monitor.PulseAll(replies);
            events.Add(lost ? new[] { "LOST" } : new[] { "END" });
        }

        /// <summary>
        /// Raises the kernel's events that come outside a call in their order on a thread of their
        /// own, so that a handler may call the kernel again while the reader takes the reply.
        /// </summary>
        private void DispatchEvents()
        {
            foreach (var e in events.GetConsumingEnumerable())
            {
                if (e[0] == "END")
                    return;
                try
                {
                    if (e[0] == "LOST")
                    {
                        ConnectionLost?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                    OnEvent(e);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("VEOS event handler failed: " + ex);
                }
            }
        }

        /// <summary>
        /// Sends one command and waits for its reply; the events that the kernel sent between them
        /// (those of the call) are raised on the caller's thread before it returns. An error reply throws.
        /// </summary>
        private string Request(string command)
        {
            string reply;
            List<string[]> raised;
            lock (requestLock)
            {
                if (!IsConnected)
                    throw new VeosAccessException("Not connected to the VEOS kernel.");
                lock (replies) callEvents = new List<string[]>();
                writer.WriteLine(command);
                lock (replies)
                {
                    while (replies.Count == 0 && IsConnected)
                        Monitor.Wait(replies, 1000);
                    raised = callEvents;
                    callEvents = null;
                    if (replies.Count == 0)
                        throw new VeosAccessException("The connection to the VEOS kernel was lost.");
                    reply = replies.Dequeue();
                }
            }
            raised.ForEach(OnEvent);
            if (reply.StartsWith("ERR "))
                throw new VeosAccessException(Decode(reply.Substring(4)));
            return reply.Length > 3 ? reply.Substring(3) : string.Empty;
        }

        private void OnEvent(string[] e)
        {
            switch (e[0])
            {
                case "INIT":
                    var app = ExecutableApplication.Parse(e[1]);
                    osaPath = app.FilePath;
                    ExecutableApplicationInitialized?.Invoke(this, new ExecutableApplicationInitializedEventArgs(app, SimulatorStateType.initialized));
                    break;
                case "STATE":
                    var state = (SimulatorStateType)Enum.Parse(typeof(SimulatorStateType), e[1]);
                    var args = new SimulatorStateEventArgs(state);
                    switch (e[2])
                    {
                        case "Start": SimulationStarted?.Invoke(this, args); break;
                        case "Continue": SimulationContinued?.Invoke(this, args); break;
                        case "Pause": SimulationPaused?.Invoke(this, args); break;
                        case "Stop": SimulationStopped?.Invoke(this, args); break;
                        case "Unload":
                            osaPath = null;
                            SimulationTerminated?.Invoke(this, args);
                            ExecutableApplicationUnloaded?.Invoke(this, args);
                            break;
                    }
                    break;
                case "SETTING":
                    var setting = (SimulationSettingType)Enum.Parse(typeof(SimulationSettingType), e[1]);
                    settings[setting] = double.Parse(e[2], CultureInfo.InvariantCulture);
                    SimulationSettingChanged?.Invoke(this, new SimulationSettingEventArgs(setting));
                    break;
                case "MSG":
                    var message = new VeosAccessMessage { Severity = (VeosAccessMessageSeverityType)Enum.Parse(typeof(VeosAccessMessageSeverityType), e[1]), Value = Decode(e[2]) };
                    VeosAccessFactory.Instance.OnMessage(new VeosAccessMessageEventArgs { Sender = this, MessageType = VeosAccessMessageType.NewMessage, Message = message });
                    break;
            }
        }

        private static string Encode(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }
        private static string Decode(string text) { return Encoding.UTF8.GetString(Convert.FromBase64String(text)); }

        public IExecutableApplication Initialize(string osaPath) { return ExecutableApplication.Parse(Request("INIT " + Encode(Path.GetFullPath(osaPath)))); }
        public void Load() { Request("LOAD"); }
        public void Start() { Request("START"); }
        public void Stop() { Request("STOP"); }
        public void Pause() { Request("PAUSE"); }
        public void Step() { Request("STEP"); }
        public void Unload() { Request("UNLOAD"); }

        public bool IsOsaFileLoaded(string osaPath)
        {
            return this.osaPath != null && string.Equals(Path.GetFullPath(osaPath), this.osaPath, StringComparison.OrdinalIgnoreCase);
        }

        public event EventHandler<ExecutableApplicationInitializedEventArgs> ExecutableApplicationInitialized;
        public event EventHandler<SimulatorStateEventArgs> ExecutableApplicationUnloaded;
        public event EventHandler<SimulatorStateEventArgs> SimulationStarted;
        public event EventHandler<SimulatorStateEventArgs> SimulationStopped;
        public event EventHandler<SimulatorStateEventArgs> SimulationPaused;
        public event EventHandler<SimulatorStateEventArgs> SimulationContinued;
        public event EventHandler<SimulatorStateEventArgs> SimulationTerminated;
        public event EventHandler<SimulationSettingEventArgs> SimulationSettingChanged;

        private double Get(SimulationSettingType setting) { double v; return settings.TryGetValue(setting, out v) ? v : 0; }
        private void Set(SimulationSettingType setting, double value) { Request("SET " + setting + " " + value.ToString("R", CultureInfo.InvariantCulture)); settings[setting] = value; }

        public double RealTimeAccelerationFactor { get { return Get(SimulationSettingType.RealTimeAccelerationFactor); } set { Set(SimulationSettingType.RealTimeAccelerationFactor, value); } }
        public double PauseTime { get { return Get(SimulationSettingType.PauseTime); } set { Set(SimulationSettingType.PauseTime, value); } }
        public double StepTime { get { return Get(SimulationSettingType.SingleStepTime); } set { Set(SimulationSettingType.SingleStepTime, value); } }
        public double StopTime { get { return Get(SimulationSettingType.StopTime); } set { Set(SimulationSettingType.StopTime, value); } }
    }
}
