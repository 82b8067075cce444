using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.LicBServerAccessor;
using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using torneTec.SessionManagerGUI.SessionManagerView;
using torneTec.SessionManagerInterfaces.Exceptions;
using torneTec.Tests.I2;
using Xunit;

namespace torneTec.Tests.U1
{
    /// <summary>
    /// 046, the older installation manager: what its jobs run without WPF, on a machine made by I2's layout.
    /// </summary>
    [Collection("InstallationManager")]
    public class InstallationManagerTests : IDisposable
    {
        private readonly MachineLayout layout = new MachineLayout();

        public void Dispose()
        {
            this.layout.Dispose();
        }

        private string File(string name, params string[] lines)
        {
            string path = Path.Combine(this.layout.Root, name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        private static int ExecuteSetupActions()
        {
            MethodInfo method = typeof(ApplicationState).GetMethod("ExecuteSetupActions", BindingFlags.Instance | BindingFlags.NonPublic);
            return (int)method.Invoke(ApplicationState.Instance, null);
        }

        [Fact]
        public void ExecuteSetupActions_CreatesTheDataFoldersAndReadsTheSets_ElseMinusOne()
        {
            Assert.Equal(0, ExecuteSetupActions());
            Assert.True(ApplicationState.Instance.TryGetAppDataPath(out DirectoryInfo data));
            Assert.True(Directory.Exists(Path.Combine(data.FullName, "Config")));
            Assert.True(Directory.Exists(Path.Combine(data.FullName, "LicB")));

            System.IO.File.WriteAllText(InstallationSetServer.InstallationSetsFilePath, "<InstallationSets><Install");
            Assert.Equal(-1, ExecuteSetupActions());
        }

        [Fact]
        public void KeysDsp_MergedAndSaved_ACorruptOneRefused()
        {
            string first = this.File("first.dsp", "# keys", "ControlDesk;7.1;2026-A;1500", "TargetLink;5.0;2026-A;1500");
            string second = this.File("second.dsp", "targetlink;5.0;2026-A;1500", "ModelDesk;4.2;2026-B;1600");
            var accessor = new InstallationKeyFileAccessor();
            Assert.True(accessor.Load(new List<string> { first, second }));
            Assert.Equal(new[] { "ControlDesk", "TargetLink", "ModelDesk" }, accessor.KeyFileItems.Select(item => item.KeyName));
            Assert.Equal(1600, accessor.KeyFileItems[2].CdBuildNumber);
            string merged = Path.Combine(this.layout.Root, "keys.dsp");
            Assert.True(accessor.SaveAs(merged));
            Assert.True(accessor.TryLoad(merged));
            Assert.Equal(3, accessor.KeyFileItems.Count);

            Assert.False(new InstallationKeyFileAccessor().TryLoad(this.File("corrupt.dsp", "ControlDesk 7.1")));
        }

        [Fact]
        public void BorrowingConfiguration_ExportedAndImportedAsXmlAndIni_AnInvalidOneRefused()
        {
            var configuration = new LicBorrowingConfiguration();
            LicBConfigManager.ILicBConfigurationAccessor accessor = configuration.ConfigAccessor;
            accessor.ServerAddress = "licence-server";
            accessor.ServerPort = "27000";
            accessor.Password = "secret";
            string xml = Path.Combine(this.layout.Root, "licb.xml");
            string ini = Path.Combine(this.layout.Root, "licb.ini");
            Assert.True(configuration.ExportConfigAsXml(xml, out string _));
            Assert.True(configuration.ExportConfigAsIni(ini, out string _));

            var imported = new LicBorrowingConfiguration();
            Assert.True(imported.ImportConfigFromIni(ini, out string message), message);
            imported.Initialize();
            Assert.True(imported.IsValid);
            Assert.Equal("licence-server", imported.GetServerName());
            Assert.True(imported.IsPasswordIdentical("secret"));
            Assert.True(new LicBorrowingConfiguration().ImportConfigFromXml(xml, out message), message);

            Assert.False(new LicBorrowingConfiguration().ImportConfigFromXml(this.File("bad.xml", "<LicBConfiguration><ServerAddress>s</ServerAddress><ServerPort>port</ServerPort></LicBConfiguration>"), out message));
            Assert.Contains("is no port number", message);
            Assert.False(new LicBorrowingConfiguration().ImportConfigFromIni(this.File("bad.ini", "ServerAddress=x"), out message));
        }

        [Fact]
        public void Borrowing_RefusedByTheFlexNetStandIn()
        {
            string serverFile = this.File("server.dat", "SERVER licence-server ANY 27000", "USE_SERVER");
            using (var accessor = new LicBorrowLifeAccessor())
            {
                Assert.True(accessor.Initialize());
                Assert.False(accessor.BorrowLicenseObject("ControlDesk", "7.1", serverFile, "31-dec-2026"));
                Assert.Contains("License server machine is down", accessor.Error);
                Assert.True(accessor.IsErrorLicenseServerDown);
                Assert.Null(accessor.IsAvailable("ControlDesk", "7.1", Path.Combine(this.layout.Root, "missing.dat")));
                Assert.True(accessor.IsErrorCannotConnectLicenseServer);
                Assert.Empty(accessor.GetLocalBorrowingState());
                Assert.Equal(-1, accessor.ReturnBorrowedLicense("ControlDesk", "", serverFile));
            }
        }

        [Fact]
        public void NetworkLicenseServer_WrittenToTheDatFileAndReadBack()
        {
            string dat = Path.Combine(this.layout.Root, "network.dat");
            Assert.True(NetLicenseFileAccessor.Write(dat, "licence-server", "27000"));
            Assert.True(NetLicenseFileAccessor.Read(dat, out string host, out string hostId, out string port));
            Assert.Equal(("licence-server", "27000"), (host, port));
        }

        [Fact]
        public void MatlabIntegrationInfo_OfAMatlabFolder_ShowsItsRelease_APathThatIsNoMatlabRefused()
        {
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            string matlab = Path.Combine(this.layout.Root, "MATLAB", "R2023a");
            Directory.CreateDirectory(Path.Combine(matlab, "bin", "glnxa64"));
            System.IO.File.WriteAllText(Path.Combine(matlab, "VersionInfo.xml"), "<MathWorks_version_info><version>9.14.0.2206163</version><release>R2023a</release></MathWorks_version_info>");
            var set = new InstallationSetInfo(this.layout.Set(server, "Active"));

            Assert.StartsWith("R2023a", new MatlabIntegrationInfo(matlab, set).Release);
            Assert.Throws<SessionManagerException>(() => new MatlabIntegrationInfo(Path.Combine(this.layout.Root, "Active"), set));
        }

        [Fact]
        public void KeyStoreImport_OfAFileThatIsNoZip_Refused()
        {
            Assert.True(KeyStore.Instance.Initialize());
            Assert.False(KeyStore.Instance.ImportReplaceKeyStore(this.File("keystore.zip", "no zip")));
        }
    }
}
