/*
 * Checks how the shared XILAPIInfoProvider finds implementations. A bench's manifest folder yields
 * an ApiInfo with the vendor, the XIL version and the manifest folder, and looking up its
 * MAPortIdentifier returns that same instance. Adding search folders that hold no manifest, or an
 * incomplete one, adds no implementation, but the incomplete manifest is reported. Each test uses
 * its own product version, so each identifier belongs to one bench only.
 */
using System.IO;
using System.Linq;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Common.XILAPIAccess.Wrapper;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    [Collection("MessageHandler")]
    public class XILAPIInfoProviderTests
    {
        [Fact]
        public void ApiInfos_FindTheImplementationOfAManifestInASearchFolder()
        {
            using (var bench = new SimulatedBench("1.1"))
            {
                var info = bench.FindApiInfo();

                Assert.Equal(SimulatedBench.Vendor, info.MAPortIdentifier.VendorName);
                Assert.Equal("2.0.1", info.MAPortIdentifier.Version);
                // The info's folder may end with a directory separator, so that separator is
                // trimmed before comparing with the bench's folder.
                Assert.Equal(bench.ManifestFolder, info.TestbenchManifestFolder.TrimEnd(Path.DirectorySeparatorChar));
                Assert.True(info.SupportAvailableTasks);
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("XIL API implementation found: "));
            }
        }

        [Fact]
        public void GetInstance_OfAPortIdentifier_ReturnsTheFoundImplementation()
        {
            using (var bench = new SimulatedBench("1.3"))
            {
                var info = bench.FindApiInfo();

                // The identifier is vendor, product, product version "1.3" and XIL version
                // "2.0.1"; Same demands the very object FindApiInfo returned, not an equal copy.
                Assert.Same(info, ApiInfo.GetInstance(new MAPortIdentifier(SimulatedBench.Vendor, SimulatedBench.Product, "1.3", "2.0.1")));
            }
        }

        [Fact]
        public void AFolderWithoutManifest_AddsNoImplementation_AndAnIncompleteManifestIsReported()
        {
            using (var bench = new SimulatedBench("1.2"))
            {
                var provider = XILAPIInfoProvider.GetInstance();
                string empty = Path.Combine(bench.Root, "Empty");
                Directory.CreateDirectory(empty);
                string broken = Path.Combine(bench.Root, "Broken");
                Directory.CreateDirectory(broken);
                // This manifest names only a vendor: no product, product version or XIL version.
                File.WriteAllText(Path.Combine(broken, "Broken.imf"), "<Manifest><NetTestbenchImplementation VendorName=\"X\" /></Manifest>");
                int before = provider.ApiInfos.Count;

                // Adding the folders is the only step between the two counts. The report about
                // Broken.imf shows that the addition alone makes the provider read them.
                provider.TestbenchSearchDirectories.Add(empty);
                provider.TestbenchSearchDirectories.Add(broken);

                Assert.Equal(before, provider.ApiInfos.Count);
                Assert.DoesNotContain(provider.ApiInfos, info => info.MAPortIdentifier.VendorName == "X");
                Assert.Contains(bench.MessageTexts(), text => text.StartsWith("Reading the XIL API manifest ") && text.Contains("Broken.imf") && text.Contains("IMF file is incomplete"));
            }
        }
    }
}
