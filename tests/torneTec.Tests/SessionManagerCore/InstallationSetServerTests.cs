/*
 * Runs the installation-set server against a temporary machine: each test instance points the
 * common application data variable at its own layout and restores the earlier value on dispose,
 * then writes the sets file it needs and checks what Initialize reads, how it fails and when it
 * reads again.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using Xunit;

namespace torneTec.Tests.SessionManagerCore
{
    /// <summary>
    /// The installation-set service reading the sets of a temp machine.
    /// </summary>
    public class InstallationSetServerTests : IDisposable
    {
        private readonly MachineLayout machine = new MachineLayout();

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the variable is replaced.
        /// </summary>
        private readonly string originalSetting = Environment.GetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable);

        public InstallationSetServerTests()
        {
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, this.machine.CommonAppData);
        }

        public void Dispose()
        {
            // A null original value removes the variable again instead of leaving the temp path
            // set for later tests.
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, this.originalSetting);
            this.machine.Dispose();
        }

        [Fact]
        public void Initialize_ReadsSetsProductsAndArchives()
        {
            XElement product = new XElement(
                "Product",
                new XAttribute("UniqueName", "FwArchive"),
                new XAttribute("Version", "3.4.5"),
                new XElement("EncryptedArchive", new XAttribute("SourcePath", "a.arc"), new XAttribute("TargetFolderPath", "out"), new XAttribute("State", "Installed, Extracted")));
            // The Help set has no products; the Data set, of kind ConfigurationData, holds the one
            // product.
            this.machine.WriteSets(("Help", "Help", new XElement[0]), ("Data", "ConfigurationData", new[] { product }));
            ISessionManager server = new InstallationSetServer();

            Assert.True(server.Initialize());

            IInstallationSet data = server.InstallationSets.Single(set => set.Type == InstallationSetKind.ConfigurationData);
            IProduct read = data.Products.Single();
            Assert.Equal(this.machine.SetRoot("Data"), data.RootDirectory);
            // The version text 3.4.5 is split into major 3, minor 4 and maintenance 5.
            Assert.Equal(new[] { 3, 4, 5 }, new[] { read.MajorVersion, read.MinorVersion, read.MaintenanceVersion });
            Assert.Equal(data.RootDirectory, read.RootDirectory);
            // The comma-separated state text reads as a flag combination.
            Assert.Equal(EncryptedArchiveState.Installed | EncryptedArchiveState.Extracted, read.EncryptedArchives.Single().State);
            // The lookup finds the set even with a trailing slash on its root.
            Assert.Equal(this.machine.SetRoot("Help"), ((InstallationSetServer)server).GetInstallationSet(this.machine.SetRoot("Help") + "/").RootDirectory);
        }

        [Fact]
        public void Initialize_WithoutFileFindsNoSets()
        {
            InstallationSetServer server = new InstallationSetServer();

            // A missing sets file is no failure: Initialize succeeds with no sets.
            Assert.True(server.Initialize());
            Assert.Empty(server.InstallationSets);
        }

        [Fact]
        public void Initialize_BadFileFailsAndIsLogged()
        {
            this.machine.WriteSets(("A", "NoSuchKind", new XElement[0]));
            InstallationSetServer server = new InstallationSetServer();

            // An unknown set kind fails the whole read, keeps no set and logs an error naming the
            // kind.
            Assert.False(server.Initialize());
            Assert.Empty(server.InstallationSets);
            Assert.Contains(server.Logging.LogItems, item => item.IsError && item.Message.Contains("NoSuchKind"));
        }

        [Fact]
        public void Initialize_KeepsSetsUntilForced()
        {
            this.machine.WriteSets(("A", "Solution", new XElement[0]));
            InstallationSetServer server = new InstallationSetServer();
            server.Initialize();
            this.machine.WriteSets(("A", "Solution", new XElement[0]), ("B", "Help", new XElement[0]));

            // Without force the second call keeps the first read, still one set; forcing re-reads
            // the file and finds both.
            server.Initialize();
            Assert.Single(server.InstallationSets);
            server.Initialize(true);
            Assert.Equal(2, server.InstallationSets.Count());
        }
    }
}
