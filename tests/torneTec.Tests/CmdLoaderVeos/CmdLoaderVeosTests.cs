using System.Threading;
using Xunit;

namespace torneTec.Tests.CmdLoaderVeos
{
    /// <summary>
    /// CmdLoader (050) on the VEOS platform (067) with the kernel stand-in: register and load,
    /// start and stop, the recent platforms, the check of the platform's messages, and the
    /// error paths of the kernel and the application (jobs 2 to 5).
    /// </summary>
    public class CmdLoaderVeosTests
    {
        [Fact]
        public void RegisterLoadStopStartAndListTheRecentPlatforms()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                // Registering, loading and starting happen in one call, and the kernel then
                // reports Running.
                var load = run.CmdLoader("app.osa -rnc 127.0.0.1 -t VEOS -fl");
                Assert.Equal(0, load.ExitCode);
                Assert.Contains("The platform 'VEOS' is registered for the net client '127.0.0.1'.", load.Output);
                Assert.Equal("Running", run.KernelState());

                // Once registered, the platform is addressed by name with -p, without the .osa
                // file.
                Assert.Equal(0, run.CmdLoader("-p VEOS -stop").ExitCode);
                Assert.Equal("Stopped", run.KernelState());
                Assert.Equal(0, run.CmdLoader("-p VEOS -start").ExitCode);
                Assert.Equal("Running", run.KernelState());

                // -ra lists the net platform that the load recorded.
                var all = run.CmdLoader("-ra");
                Assert.Equal(0, all.ExitCode);
                Assert.Contains("Net platforms:", all.Output);
                Assert.Contains("VEOS  IP: 127.0.0.1", all.Output);
            }
        }

        [Fact]
        public void SuppressStartOnlyLoadsAndAHostNameIsResolved()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                // localhost is resolved to reach the same kernel, and -suppress_start leaves the
                // loaded application Stopped.
                Assert.Equal(0, run.CmdLoader("app.osa -rnc localhost -t VEOS -suppress_start").ExitCode);
                Assert.Equal("Stopped", run.KernelState());
            }
        }

        [Fact]
        public void AnErrorMessageOfTheSimulationGivesExitCode2()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("faulty", withErrorMessage: true);
                // The .osa written with an error message makes the run end with 2 and print that
                // message; the second block, in a fresh home, shows the same run ends with 0
                // without it.
                var result = run.CmdLoader("faulty.osa -rnc 127.0.0.1 -t VEOS -go 5");
                Assert.Equal(2, result.ExitCode);
                Assert.Contains("Overflow in the controller", result.Output);
            }
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                Assert.Equal(0, run.CmdLoader("app.osa -rnc 127.0.0.1 -t VEOS -go 5").ExitCode);
            }
        }

        [Fact]
        public void KernelNotRunningInvalidOsaAndStartWithNothingLoadedAreRefused()
        {
            using (var run = new CmdLoaderRun())
            {
                // No kernel runs yet, so registration fails; the console only says the platform is
                // not registered, while the cause goes to the product log.
                run.WriteOsa("app");
                var noKernel = run.CmdLoader("app.osa -rnc 127.0.0.1 -t VEOS");
                Assert.Equal(1, noKernel.ExitCode);
                Assert.Contains("is not registered.", noKernel.Output);
                Assert.Contains("No connection to the VEOS kernel could be made.", run.ProductLog);

                run.StartKernel();
                System.IO.File.WriteAllText(System.IO.Path.Combine(run.Home, "bad.osa"), "<NoApplication/>");
                // A well-formed file without the application element and a missing file both end
                // with 1.
                var invalid = run.CmdLoader("bad.osa -rnc 127.0.0.1 -t VEOS");
                Assert.Equal(1, invalid.ExitCode);
                Assert.Contains("is no offline simulation application", invalid.Output);
                Assert.Equal(1, run.CmdLoader("missing.osa -rnc 127.0.0.1 -t VEOS").ExitCode);

                // Nothing was loaded onto VEOS, so -start is refused with 1.
                var start = run.CmdLoader("-p VEOS -start");
                Assert.Equal(1, start.ExitCode);
                Assert.Contains("No application found on the platform 'VEOS'.", start.Output);
            }
        }

        [Fact]
        public void AKernelThatEndsIsALostConnection()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                // The run happens on another thread and stores its result in run.Result. After 6 s
                // the kernel is killed while -go 10 still holds CmdLoader, and Join makes the
                // stored result visible here.
                var watching = new Thread(() => run.Result = run.CmdLoader("app.osa -rnc 127.0.0.1 -t VEOS -go 10"));
                watching.Start();
                Thread.Sleep(6000);
                run.EndKernel();
                watching.Join();
                Assert.Contains("The connection to the VEOS kernel was lost.", run.Result.Output);
            }
        }
    }
}
