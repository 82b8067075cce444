/*
 * Writes a model with a 2 by 3 float map into a simulated bench, then reads the map, writes two
 * elements and reads it again through the calibration interface.
 */
using System.IO;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.RerunChecks
{
    [Collection("MessageHandler")]
    public class XILMatrixCalibrationTests
    {
        [Fact]
        public void ReadAndWrite_OfA2x3Matrix_ReachTheModel()
        {
            using (var bench = new SimulatedBench("19.2"))
            {
                // The Value list fills rows first: row 0 is 1, 2, 3 and row 1 is 4, 5, 6, which
                // the read returns column by column.
                File.WriteAllText(Path.Combine(bench.Root, "model.xml"),
                    "<Model><Task Name=\"Periodic\" Period=\"0.01\" />" +
                    "<Variable Name=\"Model Root/Map\" Type=\"Float\" Rows=\"2\" Columns=\"3\" Value=\"1;2;3;4;5;6\" /></Model>");
                using (var access = bench.CreateConfiguredAccess())
                {
                    var map = SimulatedBench.Variable(access, "Model Root/Map");
                    // Column-major, x the row: element (x, y) at x + y * 2.
                    Assert.Equal(new[] { 1.0, 4.0, 2.0, 5.0, 3.0, 6.0 }, access.Calibration.Read(map));

                    // The two values land at (1, 1) and (1, 2), that is indices 1 + 1 * 2 = 3 and
                    // 1 + 2 * 2 = 5, replacing 5 and 6.
                    access.Calibration.Write(map, new[] { 50.0, 60.0 }, 1, 1, 1, 2);

                    Assert.Equal(new[] { 1.0, 4.0, 2.0, 50.0, 3.0, 60.0 }, access.Calibration.Read(map));
                }
            }
        }
    }
}
