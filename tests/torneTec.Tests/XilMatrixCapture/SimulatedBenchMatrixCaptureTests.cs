/*
 * Runs a triggered capture on a simulated bench whose model holds a 2×3 float matrix, recording
 * the element X 1 Y 2 and the whole matrix, then polls the captured bytes and checks every row.
 * The model file is written before the access is configured, and the task, signals and
 * InitialMeasurement are set up before simulation and measurement start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.XilMatrixCapture
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("MessageHandler")]
    public class SimulatedBenchMatrixCaptureTests
    {
        [Fact]
        public void Capture_AnElementAndTheWholeMatrix_RecordsTheirValues()
        {
            using (var bench = new SimulatedBench("65.1"))
            {
                // Values are listed row by row, so row 0 is 1.5 2.5 3.5 and row 1 is 4.5 5.5 6.5.
                File.WriteAllText(Path.Combine(bench.Root, "model.xml"), "<Model><Task Name=\"Fast\" Period=\"0.01\" />" +
                    "<Variable Name=\"Mill/Map\" Type=\"Float\" Rows=\"2\" Columns=\"3\" Value=\"1.5;2.5;3.5;4.5;5.5;6.5\" Task=\"Fast\" /></Model>");
                using (var access = bench.CreateConfiguredAccess())
                {
                    var measurement = access.Measurement;
                    var map = SimulatedBench.Variable(access, "Mill/Map");
                    // A 0.1 s duration at the Fast task's 0.01 s period gives the ten rows
                    // expected below.
                    var trigger = new TriggeredTaskInfo(false, null, new DurationTriggerInfo(0.1, 0), DurationUnit.Second, AutoRepeadBehavior.MeasurementBased);
                    measurement.CreateTaskInfo(0, "Matrix capture", 1, trigger);
                    measurement.CreateSignalInfo("Matrix capture", "m", map, 1, 2);
                    measurement.CreateSignalInfo("Matrix capture", "M", map);
                    measurement.InitialMeasurement();
                    access.StartSimulation();
                    measurement.StartMeasurement("Matrix capture");

                    // 049 gives 009 the row count as XSize, so X is the row: each row holds the time stamp,
                    // X 1 Y 2, then the whole matrix as 009 adds it, X fastest (column by column).
                    var size = (int)measurement.GetTaskSize("Matrix capture");
                    Assert.Equal(8 + 7 * 8, size);
                    var rows = new List<double[]>();
                    var finished = false;
                    for (var tries = 0; !finished && tries < 250; tries++)
                    {
                        var data = measurement.GetData("Matrix capture");
                        // Only whole 64-byte rows are read, and a null poll counts as empty.
                        for (var row = 0; row + size <= (data?.Result?.Length ?? 0); row += size)
                        {
                            // Offset 0 holds the time stamp, so the seven doubles start at byte 8.
                            rows.Add(Enumerable.Range(1, 7).Select(column => BitConverter.ToDouble(data.Result, row + 8 * column)).ToArray());
                        }

                        // The poll that reports finished is still read before the loop ends, and
                        // 250 tries of 20 ms cap the wait at about 5 s.
                        finished = data != null && data.CaptureStateFinished;
                        Thread.Sleep(20);
                    }

                    Assert.Equal(10, rows.Count);
                    // Element 6.5 is row 1, column 2, and column by column the matrix reads 1.5,
                    // 4.5, 2.5, 5.5, 3.5, 6.5.
                    Assert.All(rows, row => Assert.Equal(new[] { 6.5, 1.5, 4.5, 2.5, 5.5, 3.5, 6.5 }, row));
                }
            }
        }
    }
}
