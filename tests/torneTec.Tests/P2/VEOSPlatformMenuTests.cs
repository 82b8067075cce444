using System;
using System.Linq;
using System.Threading;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.Tests.M1;
using Xunit;

namespace torneTec.Tests.P2
{
    /// <summary>
    /// 067's platform tree and menu commands, on a VEOS platform that the coordinator registers
    /// (product context CmdLoader) over the kernel stand-in (job 9).
    /// </summary>
    [Collection("MessageHandler")]
    public class VEOSPlatformMenuTests
    {
        [Fact]
        public void TreeShowsTheVpusAndTheMenuControlsTheSimulation()
        {
            using (var environment = new TestEnvironment())
            using (var run = new CmdLoaderRun())
            {
                environment.CreateHandler("VEOSPlatformMenuTests");
                var services = new ServiceProvider();
                services.RegisterService(new ReadSettings(environment), typeof(IReadSettings).GUID);
                services.RegisterService(new WriteSettings(environment), typeof(IWriteSettings).GUID);
                Environment.SetEnvironmentVariable("VEOS_KERNEL_PORT", run.Port.ToString());
                run.StartKernel();
                run.WriteOsa("app");
                // Loaded by CmdLoader in its own process: the platform finds it when it connects.
                Assert.Equal(0, run.CmdLoader("app.osa -rnc 127.0.0.1 -t VEOS -suppress_start").ExitCode);
                var coordinator = new PlatformManagementCoordinator();
                try
                {
                    Assert.True(coordinator.SetProductContext("CmdLoader"));
                    coordinator.StartUp();
                    var platform = (BasePlatformNG)((IPlatformManagementAccess)coordinator).RegisterPlatform(new PlatformRegisterInfo { PlatformType = "VEOS", IPAddress = "127.0.0.1", ConnectionType = InterfaceConnectionType.Net });
                    Thread.Sleep(500);

                    var board = platform.FindNodes(node => node.HardwareType == "ProcessorBoard").Single();
                    Assert.Equal(new[] { "VEcuVPU", "VPU" }, platform.FindNodes(node => node.HardwareType == "ProcessingUnit").Single().Children.Select(node => node.HardwareType).OrderBy(t => t));
                    Assert.Single(platform.FindNodes(node => node.HardwareType == "OfflineSimulation"));

                    foreach (var step in new[] { Tuple.Create(MenuCommands.StartOfflineApplication, "Running"), Tuple.Create(MenuCommands.PauseOfflineApplication, "Paused"), Tuple.Create(MenuCommands.StepOfflineApplication, "Paused"), Tuple.Create(MenuCommands.StartOfflineApplication, "Running"), Tuple.Create(MenuCommands.StopOfflineApplication, "Stopped") })
                    {
                        Assert.True(platform.GetMenuItemEnabled(board, (int)step.Item1), step.Item1 + " disabled");
                        platform.InvokeMenuCommand(board, (int)step.Item1);
                        Thread.Sleep(300);
                        Assert.Equal(step.Item2, run.KernelState());
                    }
                    Assert.False(platform.GetMenuItemEnabled(board, (int)MenuCommands.PauseOfflineApplication));
                }
                finally
                {
                    coordinator.ShutDown();
                    coordinator.Dispose();
                    services.UnregisterService(typeof(IReadSettings).GUID);
                    services.UnregisterService(typeof(IWriteSettings).GUID);
                    Environment.SetEnvironmentVariable("VEOS_KERNEL_PORT", null);
                }
            }
        }
    }
}
