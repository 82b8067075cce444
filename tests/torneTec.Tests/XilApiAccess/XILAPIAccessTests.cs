/*
 * Drives the XIL API access object against a simulated bench through its life: initialize with the
 * implementation the bench finds, configure from a port configuration file, start and stop the
 * simulation, read the target time and the model's variable descriptions, and disconnect. Each
 * test builds its own bench with a distinct product version. Both bench and access sit in nested
 * using blocks, so the access is disposed before the bench it runs on. The assertions follow the
 * port state after each call and the texts the bench's message handler collected.
 */
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Enums;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    /// <summary>
    /// xUnit runs classes of the same named collection one after another, so this class never runs
    /// in parallel with the other MessageHandler classes.
    /// </summary>
    [Collection("MessageHandler")]
    public class XILAPIAccessTests
    {
        [Fact]
        public void InitializeConfigureDisconnect_FollowsThePortState_AndReportsThroughTheMessageHandler()
        {
            using (var bench = new SimulatedBench("3.1"))
            using (var access = new Common.XILAPIAccess.Access.XILAPIAccess(bench.MessageHandlerWrapper))
            {
                access.Initialize(bench.FindApiInfo());
                Assert.True(access.IsInitialized);
                // Initialize finds the implementation but leaves the port Disconnected; only
                // Configure moves it on.
                Assert.Equal(APIState.Disconnected, access.State);

                // A NoFallback configuration with a valid file brings the port to
                // SimulationStopped, not to a started simulation.
                access.Configure(new ApiConfigurationInfo(bench.ConfigurationFile), ForceConfigMode.NoFallback, ConfigureEnvironment.Default);
                Assert.Equal(APIState.SimulationStopped, access.State);
                Assert.Equal(bench.ConfigurationFile, access.ApiConfiguration.FullPath);

                access.Disconnect();
                Assert.Equal(APIState.Disconnected, access.State);
                // Disconnect drops the configuration as well as changing the state, so
                // ApiConfiguration is null afterwards.
                Assert.Null(access.ApiConfiguration);
                // Only the start, the end and the product name of the creation message are
                // checked, not the text in between.
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("XIL API ") && text.Contains(SimulatedBench.Product) && text.EndsWith(" created."));
            }
        }

        [Fact]
        public void Configure_WithAWrongFile_ThrowsUnexpectedConfigurationError_AndKeepsThePortDisconnected()
        {
            using (var bench = new SimulatedBench("3.2"))
            using (var access = new Common.XILAPIAccess.Access.XILAPIAccess(bench.MessageHandlerWrapper))
            {
                access.Initialize(bench.FindApiInfo());
                string wrongFile = Path.Combine(bench.Root, "wrong.xml");
                // A port configuration whose model file does not exist.
                File.WriteAllText(wrongFile, "<MAPortConfiguration><ModelFile>missing.xml</ModelFile></MAPortConfiguration>");

                // Even with Fallback allowed, configuring fails and surfaces as an APIException.
                var error = Assert.Throws<APIException>(() =>
                    access.Configure(new ApiConfigurationInfo(wrongFile), ForceConfigMode.Fallback, ConfigureEnvironment.Default));

                Assert.Equal(ErrorCode.UnexpectedConfigurationError, error.ErrorCode);
                Assert.Contains("wrong.xml", error.Message);
                // The failed Configure leaves the port Disconnected, and reading variable
                // descriptions in that state throws as well.
                Assert.Equal(APIState.Disconnected, access.State);
                Assert.Throws<APIException>(() => access.GetVariableDescriptionInfos());
            }
        }

        [Fact]
        public void StartAndStopSimulation_ChangeTheState_AndTheTargetTimeAdvancesOnlyWhileRunning()
        {
            using (var bench = new SimulatedBench("4.0"))
            using (var access = bench.CreateConfiguredAccess())
            {
                access.StartSimulation();
                Assert.Equal(APIState.SimulationStarted, access.State);
                // With the frequency of 1000000 asserted at the end, 200 ms of running gives
                // 200000 ticks; the lower bound of 150000 leaves 50 ms for timer and scheduling
                // slack.
                Thread.Sleep(200);
                access.GetTargetTimeEx(out long running, out long pre, out long post);
                Assert.True(running >= 150000, "target time " + running);
                // The two extra outputs bracket the reading, so the first may not exceed the
                // second.
                Assert.True(pre <= post);

                access.StopSimulation();
                Assert.Equal(APIState.SimulationStopped, access.State);
                // Two readings taken 100 ms apart while stopped must be equal: the target time
                // does not move without a running simulation.
                access.GetTargetTimeEx(out long stopped, out _, out _);
                Thread.Sleep(100);
                access.GetTargetTimeEx(out long later, out _, out _);
                Assert.Equal(stopped, later);
                Assert.Equal(1000000, access.TargetTimeFrequency);
            }
        }

        [Fact]
        public void GetVariableDescriptionInfos_ListsTheModelsVariablesAndTasks()
        {
            using (var bench = new SimulatedBench("5.0"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var infos = access.GetVariableDescriptionInfos();

                // Tasks come in the order Periodic, Slow. The first task's rate is compared to six
                // decimal places, so 0.01 passes despite floating-point error.
                Assert.Equal(new[] { "Periodic", "Slow" }, infos.Tasks.Select(task => task.Name));
                Assert.Equal(0.01, infos.Tasks[0].Rate, 6);
                var speed = SimulatedBench.Variable(access, "Model Root/Speed");
                Assert.Equal(DataType.Float, speed.DataType);
                Assert.Equal(new[] { "Periodic" }, speed.TaskInfos.Select(task => task.Name));
                // Vector and matrix variables come back as their own info subtypes, checked by
                // exact type.
                Assert.IsType<Common.XILAPIAccess.Model.VectorVariableInfo>(SimulatedBench.Variable(access, "Model Root/Gains"));
                Assert.IsType<Common.XILAPIAccess.Model.MatrixVariableInfo>(SimulatedBench.Variable(access, "Model Root/Map"));
                Assert.Equal(DataType.Int, SimulatedBench.Variable(access, "Model Root/Count").DataType);
            }
        }
    }
}
