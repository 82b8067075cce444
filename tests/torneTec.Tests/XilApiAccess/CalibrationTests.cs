/*
 * Checks calibration reads and writes through an access built on a SimulatedBench: a scalar, a
 * vector slice, and a variable the model does not have. Each test passes its own product version
 * because FindApiInfo picks the bench's implementation by version from a provider that keeps every
 * bench's manifest folder. The shared collection keeps these classes from running in parallel,
 * since they share the process-wide message handler and provider.
 */
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Model;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    [Collection("MessageHandler")]
    public class CalibrationTests
    {
        [Fact]
        public void ReadAndWrite_OfAScalar_ReachTheModel()
        {
            using (var bench = new SimulatedBench("7.0"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var count = SimulatedBench.Variable(access, "Model Root/Count");
                // Count starts at 5, as model.xml declares.
                Assert.Equal(5L, access.Calibration.Read(count));

                access.Calibration.Write(count, 42L);

                Assert.Equal(42L, access.Calibration.Read(count));
            }
        }

        [Fact]
        public void ReadAndWrite_OfAVectorSlice_ChangeOnlyThatSlice()
        {
            using (var bench = new SimulatedBench("7.1"))
            using (var access = bench.CreateConfiguredAccess())
            {
                var gains = SimulatedBench.Variable(access, "Model Root/Gains");
                // Reading two elements from index 1 of 1;2;3;4 gives 2 and 3.
                Assert.Equal(new[] { 2.0, 3.0 }, access.Calibration.Read(gains, 1, 2));

                access.Calibration.Write(gains, new[] { 20.0, 30.0 }, 1, 2);

                // Elements 0 and 3 keep their values, so only the written slice changed.
                Assert.Equal(new[] { 1.0, 20.0, 30.0, 4.0 }, access.Calibration.Read(gains, 0, 4));
            }
        }

        [Fact]
        public void ReadOfAVariableTheModelDoesNotHave_ThrowsReadFailed()
        {
            using (var bench = new SimulatedBench("7.2"))
            using (var access = bench.CreateConfiguredAccess())
            {
                // The variable is built by hand rather than taken from the model, so the port has
                // nothing by that name. The error names the variable.
                var unknown = new ScalarVariableInfo("Model Root/Unknown", Common.XILAPIInterfaces.Enums.DataType.Float, true, true,
                    new System.Collections.Generic.List<Common.XILAPIInterfaces.Interfaces.Model.ITaskInfo>(), "/");

                var error = Assert.Throws<APIException>(() => access.Calibration.Read(unknown));

                Assert.Equal(ErrorCode.ReadVariableFailed, error.ErrorCode);
                Assert.Contains("Model Root/Unknown", error.Message);
            }
        }
    }
}
