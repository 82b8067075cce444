using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace torneTec.SessionManagerInterfaces.ServiceContracts
{
    /// <summary>
    /// How the extraction host and its client meet, in one place for both sides. Mono's WCF has no
    /// duplex session over named pipes: there a <c>net.pipe://localhost/</c> address becomes the
    /// same path over TCP on this machine, on a port of its own, and the host's named event, which
    /// is process-local under Mono, is also written as a file holding the id of the host's process.
    /// </summary>
    public static class ArchiveExtractionServiceTransport
    {
        private const string PipeRoot = "net.pipe://localhost/";

        /// <summary>
        /// The first port of the TCP addresses that stand for pipe addresses: each address takes
        /// the port that its name gives, one of <see cref="TcpPortCount"/> (below the ports that
        /// Linux hands out to outgoing connections), so that hosts of several endpoints run at once.
        /// </summary>
        public const int TcpPort = 12020;

        private const int TcpPortCount = 20000;

        private static int GetTcpPort(string endpoint) => TcpPort + (endpoint.Aggregate(0, (hash, c) => unchecked(hash * 31 + c)) & int.MaxValue) % TcpPortCount;

        private static bool UseTcp => Environment.OSVersion.Platform == PlatformID.Unix;

        public static Uri GetAddress(string endpoint)
        {
            return new Uri(UseTcp && endpoint.StartsWith(PipeRoot, StringComparison.OrdinalIgnoreCase)
                ? "net.tcp://127.0.0.1:" + GetTcpPort(endpoint) + "/" + endpoint.Substring(PipeRoot.Length)
                : endpoint);
        }

        /// <summary>
        /// The binding that the address's scheme needs. Mono's NetTcpBinding always carries
        /// transaction flow, whose factory and listener leave an ambient transaction on the thread
        /// that opens them; the contract flows none, so that element is left out.
        /// </summary>
        public static Binding CreateBinding(Uri address)
        {
            if (address.Scheme != Uri.UriSchemeNetTcp)
            {
                return new NetNamedPipeBinding();
            }

            var binding = new CustomBinding(new NetTcpBinding(SecurityMode.None));
            binding.Elements.Remove<TransactionFlowBindingElement>();
            return binding;
        }

        public static string EventFilePath(string endpoint)
        {
            return Path.Combine(Path.GetTempPath(), "torneTecArchiveExtraction_" + new string(endpoint.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray()) + ".event");
        }

        /// <summary>
        /// Marks the host's event as set where named events don't reach other processes.
        /// </summary>
        public static void MarkEventSet(string endpoint)
        {
            if (UseTcp)
            {
                File.WriteAllText(EventFilePath(endpoint), Process.GetCurrentProcess().Id.ToString());
            }
        }

        /// <summary>
        /// The host's event is set: as a named event, or marked by a host process that still runs.
        /// </summary>
        public static bool IsEventSet(string endpoint)
        {
            if (!UseTcp)
            {
                return EventWaitHandleExists(endpoint);
            }

            try
            {
                using (var process = Process.GetProcessById(int.Parse(File.ReadAllText(EventFilePath(endpoint)))))
                {
                    return !process.HasExited;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool EventWaitHandleExists(string endpoint)
        {
            if (!System.Threading.EventWaitHandle.TryOpenExisting(endpoint, out var eventWaitHandle))
            {
                return false;
            }

            using (eventWaitHandle)
            {
                return eventWaitHandle.WaitOne(0);
            }
        }
    }
}
