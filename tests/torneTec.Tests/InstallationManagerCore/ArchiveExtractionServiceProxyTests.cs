/*
 * Tests the extraction proxy, which starts the host itself and uses the caller as its callback.
 * With the ArchiveLayout fixture, an extraction through the proxy is refused by the licence and
 * still reports full progress and per-archive texts. A zero host-ready timeout makes the proxy's
 * constructor throw. A named mutex derived from the set root, held by another thread, makes the
 * set refuse decryption.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using torneTec.SessionManager.ServiceProxies;
using torneTec.SessionManagerInterfaces.ServiceContracts;
using torneTec.Tests.InstallationArchives;
using Xunit;

namespace torneTec.Tests.InstallationManagerCore
{
    /// <summary>
    /// 059's encrypted parts tab: the extraction through the proxy (081), which starts the host
    /// (047) with the caller as callback, as InstallationViewModel.PerformExtractionAsync does.
    /// </summary>
    public class ArchiveExtractionServiceProxyTests : IDisposable
    {
        private readonly ArchiveLayout layout = new ArchiveLayout();

        /// <summary>
        /// Handed to the proxy as the host's log name; Dispose deletes that file from
        /// temp/torneTec/SessionManager.
        /// </summary>
        private readonly string logName = "InstallationManagerCore-" + Guid.NewGuid().ToString("N") + ".log";

        public void Dispose()
        {
            File.Delete(Path.Combine(Path.GetTempPath(), "torneTec", "SessionManager", this.logName));
            this.layout.Dispose();
        }

        /// <summary>
        /// Callbacks run on channel threads, possibly at once, rather than on the test thread's
        /// context.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        internal sealed class Caller : IArchiveExtractionServiceCallback
        {
            internal ManualResetEventSlim Completed { get; } = new ManualResetEventSlim();

            internal (bool Success, string Summary, string Details) Result { get; private set; }

            internal double Progress { get; private set; }

            public void OnProgressChanged(double percentageProgress)
            {
                // Keeps the maximum progress, so a late lower value cannot undo 100.
                this.Progress = Math.Max(this.Progress, percentageProgress);
            }

            public void OnErrorOccurred(string errorSummary, string errorDetails)
            {
            }

            public void OnOperationCompleted(bool success, string resultSummary, string resultDetails)
            {
                this.Result = (success, resultSummary, resultDetails);
                // Completed is set after Result is stored, so the waiting test reads the final
                // values.
                this.Completed.Set();
            }
        }

        [Fact]
        public void Extract_ThroughHost_RefusedByTheLicenceWithProgressAndTexts()
        {
            var caller = new Caller();
            // The proxy starts and connects the host in its constructor, so its state is already
            // Opened before Extract is called.
            var proxy = new ArchiveExtractionServiceProxy(caller, this.logName);
            try
            {
                Assert.Equal(CommunicationState.Opened, proxy.State);
                proxy.Extract(false, this.layout.SetRoot);

                Assert.True(caller.Completed.Wait(TimeSpan.FromSeconds(60)));
                Assert.False(caller.Result.Success);
                Assert.Equal(100, caller.Progress);
                Assert.StartsWith("No file(s) could be decrypted with this license.", caller.Result.Summary);
                Assert.Contains(this.layout.ArchivePath("ProdB") + ": No file(s) could be decrypted with this license.", caller.Result.Details);
            }
            finally
            {
                // Aborts even when an assert fails, so the channel to the host is torn down.
                proxy.Abort();
            }
        }

        [Fact]
        public void HostNotReadyInTime_IsEndedAndTheProxyFails()
        {
            // HostReadyTimeout is static and shared by every proxy, so the old value is saved and
            // restored in finally. A zero timeout makes the constructor give up on the host.
            TimeSpan timeout = ArchiveExtractionServiceProxy.HostReadyTimeout;
            ArchiveExtractionServiceProxy.HostReadyTimeout = TimeSpan.Zero;
            try
            {
                var exception = Assert.Throws<InvalidOperationException>(() => new ArchiveExtractionServiceProxy(new Caller(), this.logName));
                Assert.Contains("did not open the endpoint", exception.Message);
            }
            finally
            {
                ArchiveExtractionServiceProxy.HostReadyTimeout = timeout;
            }
        }

        [Fact]
        public void ExtractionMutexHeld_DecryptionNotAllowed()
        {
            var set = this.layout.Set();
            Assert.True(set.DecryptionApiAllowsDecryption);

            // The set root is lowercased and every character that is not a letter or digit becomes
            // "_", e.g. "/tmp/A-1/Set" gives "torneTec.DSDecrypt._tmp_a_1_set".
            string name = "torneTec.DSDecrypt." + new string(this.layout.SetRoot.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            using (var held = new ManualResetEventSlim())
            using (var release = new ManualResetEventSlim())
            {
                // A mutex belongs to the thread that acquires it, so it is held on another thread;
                // otherwise the test thread would own it itself.
                var holder = new Thread(() =>
                {
                    using (var mutex = new Mutex(true, name))
                    {
                        held.Set();
                        release.Wait();
                        mutex.ReleaseMutex();
                    }
                });
                holder.Start();
                // The check waits until the mutex is really held.
                held.Wait();
                try
                {
                    Assert.False(set.DecryptionApiAllowsDecryption);
                }
                finally
                {
                    // Release is signalled before Join, so the mutex is released and the thread
                    // has ended before the events are disposed.
                    release.Set();
                    holder.Join();
                }
            }
        }
    }
}
