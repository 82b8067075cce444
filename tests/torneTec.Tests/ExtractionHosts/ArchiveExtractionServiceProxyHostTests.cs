/*
 * Drives real extraction host processes through ArchiveExtractionServiceProxy: a constructed proxy
 * has a host whose process id is in an event file derived from the proxy's endpoint. One test runs
 * two proxies side by side and expects each caller to receive its own result within a minute. The
 * other test kills the host and expects the proxy to leave the Opened state within ten seconds.
 * Each test kills its hosts in the end, and Dispose deletes the log files named by this instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using torneTec.SessionManager.ServiceProxies;
using torneTec.SessionManagerInterfaces.ServiceContracts;
using torneTec.Tests.InstallationArchives;
using torneTec.Tests.InstallationManagerCore;
using Xunit;

namespace torneTec.Tests.ExtractionHosts
{
    /// <summary>
    /// 081's proxy and the host process (047) that it starts, as 059's InstallationViewModel uses
    /// them: one host per extraction, each on an endpoint of its own, watched by the proxy.
    /// </summary>
    public class ArchiveExtractionServiceProxyHostTests : IDisposable
    {
        /// <summary>
        /// A unique name per test instance keeps runs from sharing a log. Dispose deletes it and
        /// its "second-" variant from the temporary SessionManager folder.
        /// </summary>
        private readonly string logName = "ExtractionHosts-" + Guid.NewGuid().ToString("N") + ".log";

        public void Dispose()
        {
            File.Delete(Path.Combine(Path.GetTempPath(), "torneTec", "SessionManager", this.logName));
            File.Delete(Path.Combine(Path.GetTempPath(), "torneTec", "SessionManager", "second-" + this.logName));
        }

        /// <summary>Kills the proxy's host where it still runs (its id is in its event file).</summary>
        private static void EndHost(ArchiveExtractionServiceProxy proxy)
        {
            // The event file path is derived from a net.pipe address built from the endpoint's
            // path; the file holds the host's process id as text.
            string eventFile = ArchiveExtractionServiceTransport.EventFilePath("net.pipe://localhost" + proxy.Endpoint.Address.Uri.AbsolutePath);
            try
            {
                using (Process host = Process.GetProcessById(int.Parse(File.ReadAllText(eventFile))))
                {
                    host.Kill();
                    host.WaitForExit();
                }
            }
            catch (Exception exception) when (exception is ArgumentException || exception is InvalidOperationException)
            {
            }

            // The event file is deleted whether or not a host was killed.
            File.Delete(eventFile);
        }

        [Fact]
        public void TwoSetsAtOnce_EachHostOnItsOwnPort_BothClientsGetTheirResults()
        {
            // Each host takes the machine (the common application data) of its start.
            using (var first = new ArchiveLayout())
            {
                var firstCaller = new ArchiveExtractionServiceProxyTests.Caller();
                var firstProxy = new ArchiveExtractionServiceProxy(firstCaller, this.logName);
                try
                {
                    using (var second = new ArchiveLayout())
                    {
                        var secondCaller = new ArchiveExtractionServiceProxyTests.Caller();
                        var secondProxy = new ArchiveExtractionServiceProxy(secondCaller, "second-" + this.logName);
                        try
                        {
                            // Different ports show that each host listens on an endpoint of its
                            // own.
                            Assert.NotEqual(firstProxy.Endpoint.Address.Uri.Port, secondProxy.Endpoint.Address.Uri.Port);
                            // Both extractions start before either wait, so they run at the same
                            // time.
                            firstProxy.Extract(false, first.SetRoot);
                            secondProxy.Extract(false, second.SetRoot);

                            Assert.True(firstCaller.Completed.Wait(TimeSpan.FromSeconds(60)));
                            Assert.True(secondCaller.Completed.Wait(TimeSpan.FromSeconds(60)));
                            // Each caller's details name the ProdB archive under its own layout
                            // root, which shows the results are not crossed.
                            Assert.Contains(first.ArchivePath("ProdB") + ": No file(s) could be decrypted with this license.", firstCaller.Result.Details);
                            Assert.Contains(second.ArchivePath("ProdB") + ": No file(s) could be decrypted with this license.", secondCaller.Result.Details);
                        }
                        finally
                        {
                            // Abort and EndHost run in finally blocks, so a failing assertion does
                            // not leave a host process running.
                            secondProxy.Abort();
                            EndHost(secondProxy);
                        }
                    }
                }
                finally
                {
                    firstProxy.Abort();
                    EndHost(firstProxy);
                }
            }
        }

        [Fact]
        public void HostKilled_ProxyEnds_As059sTimerCheckSees()
        {
            using (new ArchiveLayout())
            {
                var proxy = new ArchiveExtractionServiceProxy(new ArchiveExtractionServiceProxyTests.Caller(), this.logName);
                // The host is killed right after start. The loop then polls every 100 ms until the
                // proxy leaves Opened or ten seconds pass.
                EndHost(proxy);

                // 059 checks every 10 s that the proxy is still Opened (InstallationViewModel.CheckExtractionProxy).
                var clock = Stopwatch.StartNew();
                while (proxy.State == CommunicationState.Opened && clock.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(100);
                }

                // The state is read before Abort, since Abort changes it.
                CommunicationState state = proxy.State;
                proxy.Abort();
                Assert.NotEqual(CommunicationState.Opened, state);
            }
        }
    }
}
