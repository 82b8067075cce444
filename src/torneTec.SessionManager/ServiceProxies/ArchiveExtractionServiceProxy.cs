using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using torneTec.SessionManagerInterfaces.ServiceContracts;

namespace torneTec.SessionManager.ServiceProxies
{
    /// <summary>
    /// The client of the extraction host: starts <c>InstallationManager.ServiceHost.exe</c> (beside
    /// this library) with the service name, an endpoint of its own and the log name, waits until
    /// the host marks its event set, and opens the duplex channel with the caller as callback. The
    /// channel is ended when the host process ends.
    /// </summary>
    public class ArchiveExtractionServiceProxy : DuplexClientBase<IArchiveExtractionService>, IArchiveExtractionService
    {
        public const string ServiceName = "net.pipe://localhost/ArchiveExtractionService/";

        public const string HostFileName = "InstallationManager.ServiceHost.exe";

        /// <summary>
        /// How long the host may take to open its service.
        /// </summary>
        internal static TimeSpan HostReadyTimeout { get; set; } = TimeSpan.FromSeconds(60);

        private static readonly TimeSpan HostEndedGrace = TimeSpan.FromSeconds(2);

        public ArchiveExtractionServiceProxy(IArchiveExtractionServiceCallback callback, string logFileName)
            : this(callback, StartHost(logFileName))
        {
        }

        private ArchiveExtractionServiceProxy(IArchiveExtractionServiceCallback callback, (Uri Address, Process Process) host)
            : base(new InstanceContext(callback), ArchiveExtractionServiceTransport.CreateBinding(host.Address), new EndpointAddress(host.Address))
        {
            this.Open();

            // A pipe channel leaves the state Opened when its host ends. Mono's TCP session channel
            // does not notice it without a pending call, and nothing there faults it, so it is
            // aborted then, once what the host sent before has been received (within ~50 ms here).
            host.Process.EnableRaisingEvents = true;
            host.Process.Exited += (sender, args) =>
            {
                Thread.Sleep(HostEndedGrace);
                if (this.State == CommunicationState.Opened)
                {
                    this.Abort();
                }
            };
        }

        public void Extract(bool force, string installationRootPath)
        {
            this.Channel.Extract(force, installationRootPath);
        }

        /// <summary>
        /// Starts the host; under Mono through the runtime that runs this process. Gives the
        /// address of its endpoint and the host once it is open; a host that does not open in time
        /// is ended.
        /// </summary>
        private static (Uri, Process) StartHost(string logFileName)
        {
            string endpoint = ServiceName + Guid.NewGuid().ToString("N");
            string hostPath = Path.Combine(Path.GetDirectoryName(typeof(ArchiveExtractionServiceProxy).Assembly.Location), HostFileName);
            string arguments = $"\"{ServiceName}\" \"{endpoint}\" \"{logFileName}\"";
            var start = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", $"\"{hostPath}\" {arguments}")
                : new ProcessStartInfo(hostPath, arguments);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            SessionManagerLogging.WriteInfoLogEntry(typeof(ArchiveExtractionServiceProxy), $"Starting '{hostPath}' with arguments {arguments}.", nameof(StartHost));
            Process host = Process.Start(start);
            var clock = Stopwatch.StartNew();
            while (!ArchiveExtractionServiceTransport.IsEventSet(endpoint))
            {
                if (host.HasExited || clock.Elapsed > HostReadyTimeout)
                {
                    if (!host.HasExited)
                    {
                        host.Kill();
                    }

                    throw new InvalidOperationException($"The service host '{hostPath}' did not open the endpoint '{endpoint}'.");
                }

                Thread.Sleep(100);
            }

            return (ArchiveExtractionServiceTransport.GetAddress(endpoint), host);
        }
    }
}
