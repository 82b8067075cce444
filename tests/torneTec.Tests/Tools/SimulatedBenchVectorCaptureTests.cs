/*
 * Captures a vector variable of the simulated bench twice in one measurement task, once as the
 * single element at index 2 and once whole, and checks the values in the first full data row. The
 * setup runs in this order: the task and its signals, InitialMeasurement, the start of the
 * simulation, then the measurement of the task.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.Tools
{
    [Collection("MessageHandler")]
    public class SimulatedBenchVectorCaptureTests
    {
        [Fact]
        public void Capture_AnElementAndTheWholeVector_RecordsTheirValues()
        {
            using (var bench = new SimulatedBench("59.2"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var measurement = access.Measurement;
                var gains = SimulatedBench.Variable(access, "Model Root/Gains");
                measurement.CreateTaskInfo(0, "Vector capture", 1, null);
                measurement.CreateSignalInfo("Vector capture", "g2", gains, 2);
                measurement.CreateSignalInfo("Vector capture", "all", gains);
                measurement.InitialMeasurement();
                access.StartSimulation();
                measurement.StartMeasurement("Vector capture");

                // The row: the time stamp, then g2 and the four elements of the whole vector.
                var size = (int)measurement.GetTaskSize("Vector capture");
                // 8 + 5 * 8 = 48 bytes: one double for the time stamp and five doubles for the
                // values.
                Assert.Equal(8 + 5 * 8, size);
                byte[] row = null;
                var watch = Stopwatch.StartNew();
                // Polls every 20 ms for up to 5 seconds; a result shorter than a whole row counts
                // as no row yet.
                while (row == null && watch.ElapsedMilliseconds < 5000)
                {
                    var data = measurement.GetData("Vector capture");
                    row = data?.Result?.Length >= size ? data.Result : null;
                    Thread.Sleep(20);
                }

                measurement.StopMeasurement("Vector capture");
                Assert.NotNull(row);
                // Offset 8 skips the time stamp; the element at index 2 of the vector 1, 2, 3, 4
                // is 3.0, which shows that the index counts from zero.
                Assert.Equal(new[] { 3.0, 1, 2, 3, 4 }, new[] { 8, 16, 24, 32, 40 }.Select(offset => BitConverter.ToDouble(row, offset)));
            }
        }
    }
}
