/*
 * Covers two cases. In the first, a VEOSSimulation is built over an access that has no simulation
 * and is disposed. In the second, another process loads an application into a running kernel, and
 * then this process connects its own access, unloads that application and counts the owner's
 * callback.
 */
using System;
using System.Linq;
using System.Net;
using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.PlatformManagement.Platforms;
using torneTec.Tests.CmdLoaderVeos;
using Xunit;

namespace torneTec.Tests.PlatformJobs
{
    /// <summary>
    /// 067's simulation of a VEOS platform over a kernel access: the owner's unload callback and
    /// the end of the simulation.
    /// </summary>
    public class VEOSSimulationTests
    {
        /// <summary>An access without a simulation.</summary>
        private sealed class AccessWithoutSimulation : IVeosAccess
        {
            public bool IsConnected => false;
            public VeosEndPoint EndPoint => null;
            public ISimulation Simulation => null;
            /// <summary>
            /// Connect throws, so the first test would fail if disposing tried to connect.
            /// </summary>
            public ConnectResult Connect() => throw new InvalidOperationException();
            public void Disconnect() { }
            public void Dispose() { }
            /// <summary>
            /// Both accessors are empty, so handlers are dropped and the event never fires.
            /// </summary>
            public event EventHandler ConnectionLost { add { } remove { } }
        }

        [Fact]
        public void Dispose_WithoutASimulation_Returns()
        {
            var simulation = new VEOSSimulation(new AccessWithoutSimulation());

            simulation.Dispose();

            Assert.False(simulation.HasSimulation);
        }

        [Fact]
        public void Unload_OfTheApplicationLoadedBeforeTheConnection_CallsTheOwnersCallback()
        {
            using (var run = new CmdLoaderRun())
            {
                run.StartKernel();
                run.WriteOsa("app");
                // The load runs in a separate process, so the application already exists before
                // this process's access connects.
                Assert.Equal(0, run.Run("PmAutomationClient.exe", "register VEOS 127.0.0.1 load VEOS app.osa").ExitCode);
                // The old value is saved so the finally block can restore it. This keeps run.Port
                // from leaking into later tests in this process.
                var port = Environment.GetEnvironmentVariable("VEOS_KERNEL_PORT");
                Environment.SetEnvironmentVariable("VEOS_KERNEL_PORT", run.Port.ToString());
                try
                {
                    var calls = 0;
                    using (var access = VeosAccessFactory.Instance.CreateVeosAccess(IPAddress.Loopback))
                    using (var simulation = new VEOSSimulation(access, () => calls++))
                    {
                        // Single throws unless exactly one application is listed.
                        Assert.True(simulation.VEOSExecutableApps.Single().Unload());
                    }

                    // The count is checked after both objects are disposed and must be exactly
                    // one.
                    Assert.Equal(1, calls);
                }
                finally
                {
                    // If the variable was unset before, port is null, and setting null removes it
                    // again.
                    Environment.SetEnvironmentVariable("VEOS_KERNEL_PORT", port);
                }
            }
        }
    }
}
