/*
 * Runs the archive extraction host as a separate mono process and acts as its client. Start sets
 * the host's environment, and StartHost gives it the service name, a unique endpoint and a log
 * name, then polls until the transport reports the endpoint's event. Extract connects a duplex
 * channel with a Client callback, calls Extract, and waits up to 60 s for the host to exit. Its
 * finally block aborts the factory, kills a host that is still running and deletes the event file.
 * The tests check the callback's result and progress and the host's log text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces.ServiceContracts;
using Xunit;

namespace torneTec.Tests.InstallationArchives
{
    /// <summary>
    /// Program 047: InstallationManager.ServiceHost.exe started as the installation manager starts
    /// it, with this test as its client.
    /// </summary>
    public class ExtractionServiceHostTests : IDisposable
    {
        /// <summary>
        /// The base endpoint name; StartHost appends a GUID so each host gets its own endpoint.
        /// </summary>
        private const string ServiceName = "net.pipe://localhost/ArchiveExtractionService/";

        private readonly ArchiveLayout layout = new ArchiveLayout();

        /// <summary>
        /// Passed to the host as its third argument; LogPath expects the file under
        /// temp/torneTec/SessionManager.
        /// </summary>
        private readonly string logName = "InstallationArchives-" + Guid.NewGuid().ToString("N") + ".log";

        public void Dispose()
        {
            File.Delete(this.LogPath);
            this.layout.Dispose();
        }

        private string LogPath => Path.Combine(Path.GetTempPath(), "torneTec", "SessionManager", this.logName);

        /// <summary>
        /// Callbacks run on the channel's own threads, and several may run at once, instead of
        /// being sent back to the test thread's context.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class Client : IArchiveExtractionServiceCallback
        {
            internal ManualResetEventSlim Completed { get; } = new ManualResetEventSlim();

            internal (bool Success, string Summary, string Details) Result { get; private set; }

            internal double Progress { get; private set; }

            public void OnProgressChanged(double percentageProgress)
            {
                // Keeps the highest value reported, so late or out-of-order calls never lower it:
                // 40 and then 30 leaves 40.
                this.Progress = Math.Max(this.Progress, percentageProgress);
            }

            /// <summary>
            /// Error callbacks are ignored; the tests read the texts passed to
            /// OnOperationCompleted.
            /// </summary>
            public void OnErrorOccurred(string errorSummary, string errorDetails)
            {
            }

            public void OnOperationCompleted(bool success, string resultSummary, string resultDetails)
            {
                this.Result = (success, resultSummary, resultDetails);
                // Result is assigned before the event is set, so a thread released by Completed
                // always sees it.
                this.Completed.Set();
            }
        }

        private Process Start(string directory, string tempPath, params string[] args)
        {
            // Every argument is wrapped in double quotes, e.g. args a and b give
            // "…/InstallationManager.ServiceHost.exe" "a" "b".
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(directory, "InstallationManager.ServiceHost.exe") + "\" " + string.Join(" ", args.Select(arg => "\"" + arg + "\""))) { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // TMPDIR becomes the host's temp folder, so its log lands under
            // tempPath/torneTec/SessionManager, as WrongArgumentCount_LogsErrorAndEnds relies on.
            start.EnvironmentVariables["TMPDIR"] = tempPath;
            // The host gets the layout's ProgramData path directly in its own environment.
            start.EnvironmentVariables[InstallationSetServer.CommonApplicationDataVariable] = this.layout.CommonAppData;
            return Process.Start(start);
        }

        /// <summary>Starts the host and waits until it tells that it is open.</summary>
        private (Process Host, string Endpoint) StartHost(string directory)
        {
            string endpoint = ServiceName + Guid.NewGuid().ToString("N");
            Process host = this.Start(directory, Path.GetTempPath(), ServiceName, endpoint, this.logName);
            var clock = Stopwatch.StartNew();
            // The loop ends on the event, on an early host exit, or after 60 s. The assert after
            // it fails in the last two cases.
            while (!ArchiveExtractionServiceTransport.IsEventSet(endpoint) && !host.HasExited && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(100);
            }

            Assert.True(ArchiveExtractionServiceTransport.IsEventSet(endpoint), "The host did not open.");
            return (host, endpoint);
        }

        private (Client Client, bool Exited) Extract(string root)
        {
            var (host, endpoint) = this.StartHost(AppDomain.CurrentDomain.BaseDirectory);
            using (host)
            {
                var client = new Client();
                Uri address = ArchiveExtractionServiceTransport.GetAddress(endpoint);
                var factory = new DuplexChannelFactory<IArchiveExtractionService>(new InstanceContext(client), ArchiveExtractionServiceTransport.CreateBinding(address), new EndpointAddress(address));
                try
                {
                    factory.CreateChannel().Extract(false, root);
                    // Waits up to 60 s for the host to end by itself after the extraction call.
                    bool exited = host.WaitForExit(60000);
                    // Waits 1 s for the completion callback if the host exited, otherwise 0 s,
                    // which only samples the current state.
                    client.Completed.Wait(TimeSpan.FromSeconds(exited ? 1 : 0));
                    return (client, exited);
                }
                finally
                {
                    // Abort tears the factory down without a graceful close, and a host still
                    // running is then killed, so no process outlives the test.
                    factory.Abort();
                    if (!host.HasExited)
                    {
                        host.Kill();
                    }

                    // The endpoint's event file is removed only after the host is gone.
                    File.Delete(ArchiveExtractionServiceTransport.EventFilePath(endpoint));
                }
            }
        }

        [Fact]
        public void Extract_CompletesWithLicenceTextsAndEnds()
        {
            // With the layout, ProdB cannot be decrypted and ProdA's log already marks it
            // extracted; the asserts below check both per-archive texts.
            var (client, exited) = this.Extract(this.layout.SetRoot);

            Assert.True(exited);
            Assert.True(client.Completed.IsSet);
            Assert.False(client.Result.Success);
            Assert.Equal(100, client.Progress);
            Assert.Equal("No file(s) could be decrypted with this license. Maybe the license (CmContainer) is unable to handle this license or the license is wrongly configured for this purpose.", client.Result.Summary);
            Assert.Contains(this.layout.ArchivePath("ProdB") + ": No file(s) could be decrypted with this license.", client.Result.Details);
            Assert.Contains(this.layout.ArchivePath("ProdA") + ": Current installation set archive is already extracted.", client.Result.Details);
            string log = File.ReadAllText(this.LogPath);
            Assert.Contains("Calling OnOperationCompleted on callback channel. Passed parameter: extractionSucceeded='False'", log);
            Assert.Contains("InstallationManager.ServiceHost.Program.Main: End.", log);
        }

        [Fact]
        public void Extract_UnknownRoot_LoggedWithoutCompletionAndEnds()
        {
            // A root that names no set: the host logs the failure and exits without calling
            // OnOperationCompleted.
            var (client, exited) = this.Extract(Path.Combine(this.layout.Root, "Unknown"));

            Assert.True(exited);
            Assert.False(client.Completed.IsSet);
            Assert.Contains("Failed to get InstallationSet instance. Method will do nothing.", File.ReadAllText(this.LogPath));
        }

        [Fact]
        public void TimeOutSettingsFromConfig_ReachBinding()
        {
            // A separate bin folder holding symlinks to the test output, so the host reads a
            // configuration written for this test only.
            string directory = Path.Combine(this.layout.Root, "bin");
            Directory.CreateDirectory(directory);
            // StartsWith also excludes "InstallationManager.ServiceHost.exe.config", so only the
            // config written below sits beside the copied program.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(file => !Path.GetFileName(file).StartsWith("InstallationManager.ServiceHost.exe")))
            {
                Process.Start("ln", "-s \"" + file + "\" \"" + directory + "\"").WaitForExit();
            }

            // The program is copied (Mono reads the configuration beside the real file).
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallationManager.ServiceHost.exe"), Path.Combine(directory, "InstallationManager.ServiceHost.exe"));
            // Sets the timeout to 0 minutes and 45 seconds, the values the log line asserted below
            // must repeat.
            File.WriteAllText(Path.Combine(directory, "InstallationManager.ServiceHost.exe.config"), "<configuration><appSettings><add key=\"ArchiveDecryptionTimeOutMinutes\" value=\"0\" /><add key=\"ArchiveDecryptionTimeOutSeconds\" value=\"45\" /></appSettings></configuration>");

            var (host, endpoint) = this.StartHost(directory);
            using (host)
            {
                // The host is killed as soon as it reports open; the assert expects the timeout
                // line to be logged before then.
                host.Kill();
                host.WaitForExit();
            }

            // This test does not use Extract, so it deletes the event file itself.
            File.Delete(ArchiveExtractionServiceTransport.EventFilePath(endpoint));

            Assert.Contains("Property ReceiveTimeout will be set to '0' minutes and '45' seconds.", File.ReadAllText(this.LogPath));
        }

        [Fact]
        public void WrongArgumentCount_LogsErrorAndEnds()
        {
            // A separate temp folder; with no log name argument the host writes SessionManager.log
            // there, so its text is not mixed with other runs.
            string tempPath = Path.Combine(this.layout.Root, "temp");
            Directory.CreateDirectory(tempPath);
            string log = Path.Combine(tempPath, "torneTec", "SessionManager", "SessionManager.log");
            // Only two arguments instead of the three StartHost passes.
            using (Process host = this.Start(AppDomain.CurrentDomain.BaseDirectory, tempPath, ServiceName, ServiceName + "x"))
            {
                var clock = Stopwatch.StartNew();
                // Polls up to 60 s until the log exists and holds the error line.
                while (!(File.Exists(log) && File.ReadAllText(log).Contains("Wrong number of arguments.")) && clock.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Thread.Sleep(100);
                }

                // Gives the host 10 s to end, then kills it before the asserts so no process is
                // left running.
                bool exited = host.WaitForExit(10000);
                if (!exited)
                {
                    host.Kill();
                    host.WaitForExit();
                }

                Assert.True(exited);
                Assert.Contains("ERROR Wrong number of arguments.", File.ReadAllText(log));
            }
        }
    }
}
