/*
 * Checks how ApiInfo.CreateInstance merges the embedded defaults with vendor MAPort settings found
 * in the bench's settings folder. It reads them through a ConfigurationReader that reports to the
 * bench's message wrapper. The assertions inspect those reports through MessageTexts, which
 * returns only messages from the bench's creation onward.
 */
using System.IO;
using System.Linq;
using torneTec.Common.XILAPIAccess.Wrapper;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    [Collection("MessageHandler")]
    public class ConfigurationReaderTests
    {
        /// <summary>
        /// Vendor and XIL version 2.0.1 match the entry in the bench's settings file, so the
        /// product name alone decides whether that entry applies. The reader is disposed as soon as
        /// the info is built.
        /// </summary>
        private static ApiInfo Read(SimulatedBench bench, string product)
        {
            using (var reader = new ConfigurationReader(bench.MessageHandlerWrapper))
            {
                return ApiInfo.CreateInstance(reader, bench.ManifestFolder, new MAPortIdentifier(SimulatedBench.Vendor, product, "1.0", "2.0.1"));
            }
        }

        [Fact]
        public void VendorSettings_FromTheWorkFolder_OverrideTheDefaults()
        {
            using (var bench = new SimulatedBench())
            {
                ApiInfo info = Read(bench, SimulatedBench.Product);

                // The values 7, true and the vector format come from the bench's settings file,
                // not from the defaults.
                Assert.True(info.SupportAvailableTasks);
                Assert.Equal(7, info.StopMeasurementErrorCount);
                Assert.True(info.SupportSubElementMeasurement);
                Assert.Equal("{0}[{1}]", info.SubElementVectorFormat);
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("Settings for ") && text.Contains("DS_XIL_API_MAPort_Config_Bench.xml"));
            }
        }

        [Fact]
        public void WithoutMatchingSettings_TheEmbeddedDefaultForTheXilVersionIsUsed()
        {
            using (var bench = new SimulatedBench())
            {
                // "Other Bench" matches no entry, so the embedded defaults apply, for example an
                // error count of 3.
                ApiInfo info = Read(bench, "Other Bench");

                Assert.False(info.SupportAvailableTasks);
                Assert.Equal(3, info.StopMeasurementErrorCount);
                Assert.Equal("*.xml", info.FileExtension);
                Assert.Equal("{0}[{1}][{2}]", info.SubElementMatrixFormat);
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("No settings found for "));
            }
        }

        [Fact]
        public void InvalidSettings_AreReportedBySchema_AndAWrongVersionIsNotUsed()
        {
            using (var bench = new SimulatedBench())
            {
                // Overwrites the bench's file: "many" is not a number and Unknown is not an
                // allowed element. Schema validation reports the file, and the default 3 is used.
                File.WriteAllText(Path.Combine(bench.SettingsFolder, "DS_XIL_API_MAPort_Config_Bench.xml"),
                    "<Configuration version=\"1.1\"><API vendorName=\"" + SimulatedBench.Vendor + "\" productName=\"" + SimulatedBench.Product +
                    "\" xilVersion=\"2.0.1\"><StopMeasurementErrorCount>many</StopMeasurementErrorCount><Unknown /></API></Configuration>");
                // A settings file of version 1.0 is named in a message and not used, so 3 is read
                // instead of its 9.
                File.WriteAllText(Path.Combine(bench.SettingsFolder, "DS_XIL_API_MAPort_Config_Old.xml"),
                    "<Configuration version=\"1.0\"><API vendorName=\"" + SimulatedBench.Vendor + "\" productName=\"Old Bench\" xilVersion=\"2.0.1\">" +
                    "<StopMeasurementErrorCount>9</StopMeasurementErrorCount></API></Configuration>");

                ApiInfo invalid = Read(bench, SimulatedBench.Product);
                ApiInfo old = Read(bench, "Old Bench");

                Assert.Equal(3, invalid.StopMeasurementErrorCount);
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("Validating the MAPort settings: Error:"));
                Assert.Equal(3, old.StopMeasurementErrorCount);
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("Settings version 1.0 of "));
            }
        }
    }
}
