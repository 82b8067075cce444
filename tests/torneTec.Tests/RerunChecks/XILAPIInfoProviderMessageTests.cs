/*
 * Places the manifest of a .NET testbench that implements XIL API 3.0.0 in a new folder of a
 * simulated bench, adds the folder to the info provider's search directories and checks the
 * message that reports the version as unsupported.
 */
using System.IO;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Tests.XilApiAccess;
using Xunit;

namespace torneTec.Tests.RerunChecks
{
    [Collection("MessageHandler")]
    public class XILAPIInfoProviderMessageTests
    {
        [Fact]
        public void AnImplementationOfAnotherXilVersion_IsReportedWithItsVersionAndTheSupportedOnes()
        {
            using (var bench = new SimulatedBench("19.3"))
            {
                string folder = Path.Combine(bench.Root, "Xil300");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "Bench.imf"),
                    "<Manifest><NetTestbenchImplementation VendorName=\"Info Vendor\" ProductName=\"Info Bench\" ProductVersion=\"19.3\" XilVersion=\"3.0.0\" /></Manifest>");

                // The message is asserted right after this, with no further call in between.
                XILAPIInfoProvider.GetInstance().TestbenchSearchDirectories.Add(folder);

                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("XIL API implementation ") && text.Contains("Info Bench")
                    && text.EndsWith(" found, but it is not supported: it implements XIL API 3.0.0, and only 2.0.1 and 2.1.0 are supported."));
            }
        }
    }
}
