/*
 * Runs captures on the simulated model through XILAPIAccess.Measurement: a plain capture, a
 * duration-triggered one with downsampling, and one started by a condition. It also checks capture
 * meta-data events and that unknown tasks and captures are refused. Each capture follows the same
 * order: create the task info, add the signal, call InitialMeasurement, start the simulation,
 * start the measurement, then poll with Collect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    [Collection("MessageHandler")]
    public class MeasurementTests
    {
        /// <summary>The rows (time stamp, speed) that the capture delivers until it has at least the given count or finished.</summary>
        private static List<Tuple<long, double>> Collect(XILAPIAccess access, string capture, int rows, out bool finished)
        {
            var measurement = access.Measurement;
            // Each row is GetTaskSize bytes long, starting with an 8-byte time stamp read as
            // Int64, with the signal at its offset within the row.
            int size = (int)measurement.GetTaskSize(capture);
            int offset = (int)measurement.GetSignalPosition(capture, "speed").Offset;
            var result = new List<Tuple<long, double>>();
            finished = false;
            var watch = Stopwatch.StartNew();
            // The loop stops on enough rows, on a finished capture, or after 5 s, so a stalled
            // capture cannot hang the test. A short result then fails the count assertions.
            while (result.Count < rows && !finished && watch.ElapsedMilliseconds < 5000)
            {
                ICaptureResult data = measurement.GetData(capture);
                if (data?.Result != null)
                {
                    // Only whole rows are read, so trailing bytes shorter than a row are ignored.
                    for (int row = 0; row + size <= data.Result.Length; row += size)
                    {
                        result.Add(Tuple.Create(BitConverter.ToInt64(data.Result, row), BitConverter.ToDouble(data.Result, row + offset)));
                    }
                }

                // A null result counts as not finished.
                finished = data != null && data.CaptureStateFinished;
                Thread.Sleep(20);
            }

            return result;
        }

        [Fact]
        public void Capture_RecordsTheValuesTheSimulatedModelProduces()
        {
            using (var bench = new SimulatedBench("6.0"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var measurement = access.Measurement;
                // The third argument is the downsampling factor: 1 keeps every task step, and the
                // triggered test passes 2.
                measurement.CreateTaskInfo(0, "Speed capture", 1, null);
                measurement.CreateSignalInfo("Speed capture", "speed", SimulatedBench.Variable(access, "Model Root/Speed"));
                // 16 bytes: the 8-byte time stamp plus the 8-byte double of speed.
                Assert.Equal(16UL, measurement.GetTaskSize("Speed capture"));
                measurement.InitialMeasurement();
                access.StartSimulation();
                measurement.StartMeasurement("Speed capture");

                var rows = Collect(access, "Speed capture", 20, out _);
                measurement.StopMeasurement("Speed capture");

                Assert.True(rows.Count >= 20, "rows " + rows.Count);
                // The model's speed grows by 2 per second from 0, so each value is twice its time.
                Assert.All(rows, row => Assert.Equal(2.0 * row.Item1 / access.TargetTimeFrequency, row.Item2, 4));
                // The time stamps must already arrive in ascending order.
                Assert.Equal(rows.Select(row => row.Item1).OrderBy(time => time), rows.Select(row => row.Item1));
                // One row per 10 ms step of the task; the time stamps are whole microseconds, cut toward zero.
                Assert.InRange(rows[1].Item1 - rows[0].Item1, 9999, 10001);
            }
        }

        [Fact]
        public void DurationTrigger_FinishesTheCapture_AndDownsamplingKeepsEveryNthStep()
        {
            using (var bench = new SimulatedBench("6.1"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var measurement = access.Measurement;
                // A 0.2 s duration with downsampling 2 on a 10 ms task gives one row per 20 ms, so
                // 0.2 / 0.02 = 10 rows.
                var trigger = new TriggeredTaskInfo(false, null, new DurationTriggerInfo(0.2, 0), DurationUnit.Second, AutoRepeadBehavior.MeasurementBased);
                measurement.CreateTaskInfo(0, "Triggered", 2, trigger);
                measurement.CreateSignalInfo("Triggered", "speed", SimulatedBench.Variable(access, "Model Root/Speed"));
                measurement.InitialMeasurement("Triggered");
                access.StartSimulation();
                measurement.StartMeasurement("Triggered");

                // int.MaxValue makes Collect run until the capture finishes or the timeout hits.
                var rows = Collect(access, "Triggered", int.MaxValue, out bool finished);

                Assert.True(finished);
                Assert.Equal(10, rows.Count);
                // Pairs each row with the one before it, so each difference is the 20 ms step in
                // microseconds.
                Assert.All(rows.Skip(1).Zip(rows, (next, previous) => next.Item1 - previous.Item1), step => Assert.InRange(step, 19999, 20001));
            }
        }

        [Fact]
        public void ConditionStartTrigger_StartsTheCaptureWhenTheModelFulfillsIt()
        {
            using (var bench = new SimulatedBench("6.3"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var measurement = access.Measurement;
                // The condition names a variable v and binds it to the model's speed.
                var start = new ConditionTriggerInfo("v > 0.29", false, 0, 0, new Dictionary<string, string> { { "v", "Model Root/Speed" } });
                var trigger = new TriggeredTaskInfo(false, start, new DurationTriggerInfo(0.1, 0), DurationUnit.Second, AutoRepeadBehavior.MeasurementBased);
                measurement.CreateTaskInfo(0, "Conditional", 1, trigger);
                measurement.CreateSignalInfo("Conditional", "speed", SimulatedBench.Variable(access, "Model Root/Speed"));
                measurement.InitialMeasurement("Conditional");
                access.StartSimulation();
                measurement.StartMeasurement("Conditional");

                var rows = Collect(access, "Conditional", int.MaxValue, out bool finished);

                Assert.True(finished);
                // The speed passes 0.29 at 0.15 s, and the capture then runs for 0.1 s, ten steps.
                Assert.Equal(10, rows.Count);
                // First row at 0.15 s gives 2 × 0.15 = 0.3. The tenth row, 9 steps of 10 ms later
                // at 0.24 s, gives 0.48.
                Assert.Equal(0.3, rows[0].Item2, 6);
                Assert.Equal(0.48, rows[9].Item2, 6);
                Assert.InRange(rows[0].Item1, 149999, 150001);
            }
        }

        [Fact]
        public void MetaDataEvents_AreActivatedAtTheEarliestStartTrigger()
        {
            // The event handler is used on its own, without a bench. The activate event takes the
            // earlier of the two trigger time stamps, 100 rather than 200.
            Common.XILAPIAccess.Access.Capture.ICaptureEventHandler handler = new Common.XILAPIAccess.Access.Capture.MetaData.CaptureEventHandler();
            handler.AddEvent(EventState.RTC_CAP_MSG_PRE_TRIGGER, 100);
            handler.AddEvent(EventState.RTC_CAP_MSG_POST_TRIGGER, 200);

            handler.UpdateCaptureState(Common.XILAPIAccess.Access.Capture.CaptureState.Running, 300, 400);

            Assert.Equal(100, handler.EventStates.GetOccurredEvents().Single(e => e.EventState == EventState.RTC_CAP_MSG_ACTIVATE).TimeStamp);
        }

        [Fact]
        public void CreateTaskInfo_ForAnUnknownTask_AndDataOfAnUnknownCapture_AreRefused()
        {
            using (var bench = new SimulatedBench("6.2"))
            using (var access = bench.CreateConfiguredAccess())
            {
                // Task 42 does not exist in the model, and no capture named "Nowhere" was created,
                // so both calls throw ArgumentException.
                Assert.Throws<ArgumentException>(() => access.Measurement.CreateTaskInfo(42, "Nowhere", 1, null));
                Assert.Throws<ArgumentException>(() => access.Measurement.GetData("Nowhere"));
            }
        }
    }
}
