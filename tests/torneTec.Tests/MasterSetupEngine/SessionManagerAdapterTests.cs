/*
 * Tests the installation-set check through the SessionManager's installation sets file. The
 * constructor redirects the SessionManager's common application data variable to a unique
 * temporary root, and Dispose restores it and deletes the folder. WriteSet writes a file holding a
 * single set for a given product GUID. The tests check InstallationSetConnector directly, and
 * through MasterSetupFixture, whose SetCompatibilityFlags step marks products of inactive sets.
 */
using System;
using System.IO;
using System.Xml.Linq;
using torneTec.SessionManager;
using torneTec.SetupGen.MasterSetup.SessionManagerAdapter;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 028: whether a product's installation set is inactive, from the SessionManager's sets.
    /// </summary>
    [Collection("MasterSetup")]
    public class SessionManagerAdapterTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "MasterSetupEngine-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can restore the process-wide variable for later tests.
        /// </summary>
        private readonly string original = Environment.GetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable);

        public SessionManagerAdapterTests()
        {
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, root);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, original);
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Overwrites the whole file with a single set each time, so a later call replaces the
        /// earlier set instead of adding to it.
        /// </summary>
        private void WriteSet(Guid guid, bool active)
        {
            string file = Path.Combine(root, "torneTec", "InstallationSets", "InstallationSets.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XElement("InstallationSets", new XElement("InstallationSet", new XAttribute("Guid", guid), new XAttribute("Type", "Help"),
                new XAttribute("RootDirectory", Path.Combine(root, "set")), new XAttribute("DisplayName", "set"), new XAttribute("IsActive", active ? "true" : "false"))).Save(file);
        }

        [Fact]
        public void IsInActiveInstallationSet_TrueOnlyForAnInactiveSetOfThatProduct()
        {
            Guid product = Guid.NewGuid();
            WriteSet(product, false);
            var connector = new InstallationSetConnector();
            // An inactive set of this product gives true. The assert after it checks the
            // connector's log text for that case.
            Assert.True(connector.IsInActiveInstallationSet(product));
            Assert.Equal("Ok - Returning inactive = True", connector.LogMessage);
            // A product with no set in the file gives false.
            Assert.False(connector.IsInActiveInstallationSet(Guid.NewGuid()));

            WriteSet(product, true);
            // The same product, now in an active set, gives false. A new connector is used so its
            // result comes only from the rewritten file.
            Assert.False(new InstallationSetConnector().IsInActiveInstallationSet(product));
        }

        [Fact]
        public void SetCompatibilityFlags_MarksTheProductsOfInactiveSetsThroughTheAdapterAssembly()
        {
            // Written before the fixture is built, because the fixture's constructor runs
            // SetCompatibilityFlags, which reads the sets file.
            WriteSet(ReleaseLayout.ToolMpc, false);
            using (var fixture = new MasterSetupFixture()) // 005 loads 028 by assembly name in a child domain
            {
                Assert.True(fixture.Session.InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[ReleaseLayout.ToolMpc].IsInactiveInstallation);
                // Docs has no set in the file, so it is not marked.
                Assert.False(fixture.Session.InstallSession.DsReleaseDvd.DsProductSetupsOnDvd[ReleaseLayout.DocsMpc].IsInactiveInstallation);
            }
        }
    }
}
