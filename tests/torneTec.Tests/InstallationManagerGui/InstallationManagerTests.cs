/*
 * Runs the older installation manager's view models, licence helpers, key store, borrowing
 * configuration and setup actions directly against a temporary machine built by MachineLayout,
 * reading results back from the files they write. xUnit builds a fresh instance for each test, so
 * every test gets its own layout and Dispose releases it afterwards. The tests share static state
 * (ApplicationState.Instance, KeyStore.Instance, LicenseBackupManager.Instance and static
 * view-model tables), and the Collection attribute keeps them from running in parallel with other
 * classes in that collection. Any edit to the installation-sets XML only takes effect once
 * layout.Server() is called again, and code that reads ApplicationState.Instance.SessionManager
 * sees it only after that server is assigned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.InstallationsVM;
using torneTec.SessionManagerGUI.LicenseInfoView;
using torneTec.SessionManagerGUI.MatlabInstallationsVM;
using torneTec.SessionManagerGUI.Utils;
using torneTec.SessionManagerGUI.Validator;
using torneTec.SessionManagerGUI.LicBServerAccessor;
using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using torneTec.SessionManagerGUI.SessionManagerView;
using torneTec.SessionManagerInterfaces.Exceptions;
using torneTec.Tests.InstallationManagerCore;
using Xunit;

namespace torneTec.Tests.InstallationManagerGui
{
    /// <summary>
    /// 046, the older installation manager: what its jobs run without WPF, on a machine made by InstallationManagerCore's layout.
    /// </summary>
    [Collection("InstallationManager")]
    public class InstallationManagerTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs once per test, because xUnit constructs this class anew for
        /// each one, so no file written by one test reaches the next.
        /// </summary>
        private readonly MachineLayout layout = new MachineLayout();

        public void Dispose()
        {
            this.layout.Dispose();
        }

        /// <summary>
        /// Writes the lines under the layout root and returns the full path. A name may include a
        /// subfolder, but WriteAllLines does not create folders, which is why the callers create
        /// "delivered" and "renewal" first.
        /// </summary>
        private string File(string name, params string[] lines)
        {
            string path = Path.Combine(this.layout.Root, name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        private static int ExecuteSetupActions()
        {
            // ExecuteSetupActions is a non-public instance method, so it is reached through
            // reflection and invoked on ApplicationState.Instance with no arguments. Should the
            // method be absent, GetMethod returns null and the call fails; an exception thrown
            // inside arrives wrapped in a TargetInvocationException.
            MethodInfo method = typeof(ApplicationState).GetMethod("ExecuteSetupActions", BindingFlags.Instance | BindingFlags.NonPublic);
            return (int)method.Invoke(ApplicationState.Instance, null);
        }

        /// <summary>Gives the set a licence file (relative to its root) with these lines and reads the machine again.</summary>
        private InstallationSetServer WithLicenceFile(string setName, string relativePath, params string[] lines)
        {
            // Single throws unless exactly one InstallationSet carries the given DisplayName. The
            // new LicenseFile element stores the path relative to the set root, exactly as passed
            // in.
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            sets.Elements("InstallationSet").Single(set => (string)set.Attribute("DisplayName") == setName).Add(new XElement("LicenseFile", new XAttribute("Path", relativePath)));
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            // The file is placed at the same relative path under the set's root, so the XML entry
            // and the file on disk point to the same place. Its folder is created first because
            // WriteAllLines would otherwise throw.
            string path = Path.Combine(this.layout.SetRoot(setName), relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllLines(path, lines);
            // A new server reads the edited XML. Assigning it to ApplicationState makes the
            // licence visible to helpers that read SessionManager from there rather than taking it
            // as an argument.
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            return server;
        }

        /// <summary>
        /// The set tab as MainWindowViewModel.Initialize fills it: InstallationsViewModel.Initialize itself reports
        /// a repeated set root by a message box (PresentationFramework) and does not run here; the per-set
        /// lists it assembles from each set's InstallationSetInfo do.
        /// </summary>
        [Fact]
        public void InstallationSets_ListedWithProductsAndLicenceFiles_HelpListed_NoWriteRestriction()
        {
            InstallationSetServer server = this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            PreconditionValidator.Initialize(server);
            var sets = new InstallationsViewModel();
            InstallationSetInfo active = new InstallationSetInfo(this.layout.Set(server, "Active"));
            sets.AssembleLicenseFileInfos(active);
            sets.AssembleProductInfos(active);
            var help = new torneTec.SessionManagerGUI.HelpVM.HelpViewModel();
            help.Initialize();

            // The expected order matches the order in which the layout writes its three sets. The
            // comparison goes through InstallationSetInfo, so it checks the DisplayName that this
            // wrapper reports.
            Assert.Equal(new[] { "Active", "Other", "Encrypted" }, server.InstallationSets.Select(set => new InstallationSetInfo((InstallationSet)set).DisplayName));
            Assert.Equal(Path.Combine(this.layout.SetRoot("Active"), "Licenses/license.dsp"), sets.LicenseFileInfos.Single().Path);
            // ProductViewModel.Table is static, so Single relies on AssembleProductInfos having
            // filled it with exactly one product for Active.
            Assert.Equal("7.1.0", ProductViewModel.Table.Single().Version);
            Assert.Contains(help.HelpItems, item => item.ActionArgument.EndsWith("LicenseManager.pdf"));
            Assert.True(PreconditionValidator.Instance.HasGeneralWriteAccessRight);
        }

        [Fact]
        public void UserAnnotations_SavedAndReadBack()
        {
            ApplicationState.Instance.SessionManager = this.layout.Server();
            var infos = new System.Collections.ObjectModel.ObservableCollection<InstallationSetInfo>(ApplicationState.Instance.SessionManager.InstallationSets.Cast<InstallationSet>().Select(set => new InstallationSetInfo(set)));
            infos[1].Annotation = "bench 4";
            InstallationSetUserAnnotation.SaveUserAnnotations(infos);

            var again = new System.Collections.ObjectModel.ObservableCollection<InstallationSetInfo>(ApplicationState.Instance.SessionManager.InstallationSets.Cast<InstallationSet>().Select(set => new InstallationSetInfo(set)));
            InstallationSetUserAnnotation.LoadUserAnnotations(again);
            Assert.Equal("bench 4", again[1].Annotation);
        }

        [Fact]
        public void RuntimeLicences_ExpiredRemoved_ExcludedCommentedOut_RenewedByFile_ACorruptFileRefused()
        {
            RuntimeLicenseViewModel.Table.Clear();
            InstallationSetServer server = this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1", "CD_Old: FULL,01-jan-2001,x,ControlDesk,#W3-1234567,6.0");
            string licenceFile = Path.Combine(this.layout.SetRoot("Active"), "Licenses/license.dsp");
            Assert.True(RuntimeLicenseViewModel.ReadToCache(server));
            Assert.Equal(2, RuntimeLicenseViewModel.Table.Count);

            // RemoveExpiredLicenses drops CD_Old: afterwards a single entry remains, and the file
            // it writes back holds only the CD_Base line. The removal therefore reaches the file
            // as well as the table.
            RuntimeLicenseViewModel.RemoveExpiredLicenses();
            RuntimeLicenseViewModel.Table.Single().DeActivate();
            // Deactivating comments the line out by prefixing "# " in the file instead of deleting
            // it.
            Assert.Equal(new[] { "# CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1" }, System.IO.File.ReadAllLines(licenceFile));
            // The line is made active again before the renewal step, whose expected file content
            // has no "# " prefix.
            RuntimeLicenseViewModel.Table.Single().Activate();

            // The renewal file carries a CD_Base line with different fields, and that line
            // replaces the existing CD_Base line instead of being added beside it, so the file
            // still holds one line.
            Assert.True(RuntimeLicenseViewModel.RenewLicensesByFile(this.File("renewal.dsp", "CD_Base: FULL,31-dec-2199,y,ControlDesk,#W3-1234567,7.1")));
            Assert.Equal(new[] { "CD_Base: FULL,31-dec-2199,y,ControlDesk,#W3-1234567,7.1" }, System.IO.File.ReadAllLines(licenceFile));

            // A line without the colon and comma-separated fields is refused as a whole, and the
            // renewal reports false.
            Assert.False(RuntimeLicenseViewModel.RenewLicensesByFile(this.File("corrupt.dsp", "CD_Base FULL 2199")));
            RuntimeLicenseViewModel.Table.Clear();
            // The table is cleared again so that the false result depends only on Other's file,
            // whose single line is not a licence line.
            Assert.False(RuntimeLicenseViewModel.ReadToCache(this.WithLicenceFile("Other", "Licenses/license.dsp", "no licence line")));
        }

        [Fact]
        public void RuntimeLicences_AddedFromADeliveredFileWhereTheSetHasThatLicence()
        {
            RuntimeLicenseViewModel.Table.Clear();
            InstallationSetServer server = this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            string licenceFile = Path.Combine(this.layout.SetRoot("Active"), "Licenses/license.dsp");
            Assert.True(RuntimeLicenseViewModel.ReadToCache(server));
            Directory.CreateDirectory(Path.Combine(this.layout.Root, "delivered"));
            string delivered = this.File("delivered/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-7654321,7.1", "MD_Base: FULL,31-dec-2099,x,ModelDesk,#W3-7654321,4.2");

            // The one identifier passed occurs in both delivered lines after the "#W" prefix.
            // Under AddAccordingInstalledLicense, a delivered line is added only to a set that
            // already holds a licence with the same name.
            Assert.True(RuntimeLicenseViewModel.PromoteAndAddLicenses(new List<string> { "3-7654321" }, new List<SessionManagerInterfaces.IInstallationSet> { this.layout.Set(server, "Active") }, new List<string> { delivered }, RuntimeLicenseViewModel.RenewAndAddStrategy.AddAccordingInstalledLicense));
            // CD_Base is added because Active already holds CD_Base. MD_Base, which Active lacks,
            // stays out of the file, as the next assertion shows.
            Assert.Contains("CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-7654321,7.1", System.IO.File.ReadAllLines(licenceFile));
            Assert.DoesNotContain(System.IO.File.ReadAllLines(licenceFile), line => line.StartsWith("MD_Base"));

        }

        [Fact]
        public void LicenceBackup_CreatedRestoredAndDeleted_ALicenceFolderThatIsAFileSkipped()
        {
            this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            string licenceFile = Path.Combine(this.layout.SetRoot("Active"), "Licenses/license.dsp");
            LicenseBackupManager backups = LicenseBackupManager.Instance;
            backups.Initialize();
            // CreateBaseline returns its timestamp as a string. DateTime.Parse reads it with the
            // current culture, and the parsed value is what Restore and DateTimeToTimeStamp take.
            DateTime stamp = DateTime.Parse(backups.CreateBaseline("before renewal", "test"));
            System.IO.File.WriteAllText(licenceFile, "changed");

            Assert.True(backups.Restore(stamp));
            // Trim removes the line ending that WriteAllLines gave the original file, so only the
            // restored text is compared.
            Assert.Equal("CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1", System.IO.File.ReadAllText(licenceFile).Trim());
            // The baselines are read again so that the list reflects the restore before the entry
            // for this stamp is looked up.
            backups.RefreshBaselines();
            LicenseBackupItem restored = backups.GetLicenseBackupItems().Single(backup => backup.UniqueName == LicenseBackupItem.DateTimeToTimeStamp(stamp));
            // An empty first list and the restored entry in the second make the sync delete that
            // backup. Its folder is named by UniqueName under Licenses/LicBackup of the set.
            backups.SyncLicenseBackupWithDisk(new List<LicenseBackupItem>(), new List<LicenseBackupItem> { restored });
            Assert.False(Directory.Exists(Path.Combine(this.layout.SetRoot("Active"), "Licenses", "LicBackup", restored.UniqueName)));

            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            sets.Elements("InstallationSet").Single(set => (string)set.Attribute("DisplayName") == "Other").Add(new XElement("LicenseFile", new XAttribute("Path", "Licenses/license.dsp")));
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            // Other's Licenses path is made a plain file, so Other's licence file can neither be
            // read nor backed up.
            System.IO.File.WriteAllText(Path.Combine(this.layout.SetRoot("Other"), "Licenses"), "a file where the licence folder goes");
            ApplicationState.Instance.SessionManager = this.layout.Server();
            System.IO.File.WriteAllText(licenceFile, "changed again");
            backups.CreateBaseline("second", "test");
            // The second baseline still reaches Active: one backed-up license.dsp holds the
            // "changed again" text written just before.
            Assert.Contains(Directory.GetFiles(Path.Combine(this.layout.SetRoot("Active"), "Licenses", "LicBackup"), "license.dsp", SearchOption.AllDirectories), backup => System.IO.File.ReadAllText(backup) == "changed again");
            // With Other's path broken, ReadToCache over all sets reports false, even though the
            // baseline above went through.
            Assert.False(RuntimeLicenseViewModel.ReadToCache(ApplicationState.Instance.SessionManager));
        }

        [Fact]
        public void KeyStore_ReadAtStart_ImportedFromAZip_AFileAddedRenewsTheLicences_AFileThatIsNoZipRefused()
        {
            RuntimeLicenseViewModel.Table.Clear();
            this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            string licenceFile = Path.Combine(this.layout.SetRoot("Active"), "Licenses/license.dsp");
            // Initialize returns true before loading has finished. SpinUntil waits up to 10
            // seconds for Initialized and for the one licence from Active to appear in the static
            // table.
            Assert.True(KeyStore.Instance.Initialize());
            Assert.True(SpinWait.SpinUntil(() => KeyStore.Instance.Initialized && RuntimeLicenseViewModel.Table.Count == 1, 10000));

            string content = Path.Combine(this.layout.Root, "keystore-content", "0001");
            Directory.CreateDirectory(content);
            System.IO.File.WriteAllText(Path.Combine(content, "license.dsp"), "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            string zip = Path.Combine(this.layout.Root, "keystore-export.zip");
            System.IO.Compression.ZipFile.CreateFromDirectory(Path.GetDirectoryName(content), zip);
            Assert.True(KeyStore.Instance.ImportReplaceKeyStore(zip));
            Assert.True(System.IO.File.Exists(Path.Combine(KeyStore.Instance.KeyStoreRoot.FullName, "0001", "license.dsp")));

            Directory.CreateDirectory(Path.Combine(this.layout.Root, "renewal"));
            // The out flag of Add is discarded; only the later renewal result is checked.
            KeyStore.Instance.Add(this.File("renewal/license.dsp", "CD_Base: FULL,31-dec-2199,z,ControlDesk,#W3-1234567,7.1"), out bool _);
            Assert.True(RuntimeLicenseViewModel.RenewLicensesByKeyStore());
            Assert.Equal(new[] { "CD_Base: FULL,31-dec-2199,z,ControlDesk,#W3-1234567,7.1" }, System.IO.File.ReadAllLines(licenceFile));
            // The file has a .zip name but holds plain text, so the import reports false.
            Assert.False(KeyStore.Instance.ImportReplaceKeyStore(this.File("keystore.zip", "no zip")));
        }

        [Fact]
        public void MatlabPaths_AMatlabFolderAccepted_RememberedAmongRecentPaths_IntegrationConnectedAndDisconnected()
        {
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            string matlab = Path.Combine(this.layout.Root, "MATLAB", "R2023a");
            // A bin/glnxa64 folder and VersionInfo.xml form the folder layout the view model
            // accepts as a Matlab installation.
            Directory.CreateDirectory(Path.Combine(matlab, "bin", "glnxa64"));
            System.IO.File.WriteAllText(Path.Combine(matlab, "VersionInfo.xml"), "<MathWorks_version_info><version>9.14.0.2206163</version><release>R2023a</release></MathWorks_version_info>");
            var matlabs = new MatlabInstallationsViewModel();
            Assert.True(matlabs.Initialize(server));

            matlabs.CustomMatlabPathChanged(matlab);
            Assert.Equal(matlab, matlabs.CurrentMatlabPathValidationStatusMessage);
            matlabs.CustomMatlabPathChanged(this.layout.SetRoot("Active"));
            Assert.NotEqual(this.layout.SetRoot("Active"), matlabs.CurrentMatlabPathValidationStatusMessage);
            var recent = new MruMatlabPathManager();
            recent.MRUHandler(matlab);
            recent.SaveMRUToSettings();
            var reloaded = new MruMatlabPathManager();
            reloaded.LoadSettingsToMRU();
            Assert.Contains(matlab, reloaded.MruMatlabPaths);

            var integration = new MatlabIntegrationInfo(matlab, new InstallationSetInfo(this.layout.Set(server, "Active")));
            // The integration object was built before this record was saved, yet it reports
            // integrated, so IsIntegrated is looked up when read and not fixed at construction.
            ApplicationState.Instance.MatlabIntegrationManager.AddIntegratedAndSave(this.layout.SetRoot("Active"), matlab);
            Assert.True(integration.IsIntegrated);
            integration.IsIntegrated = false;
            Assert.False(integration.IsIntegrated);
        }

        [Fact]
        public void MatlabPaths_RecentValidPathRestoredIntoTheField_InvalidPathNotTaken_ViewsListsBoundToTheViewModel()
        {
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            string matlab = Path.Combine(this.layout.Root, "MATLAB", "R2023a");
            Directory.CreateDirectory(Path.Combine(matlab, "bin", "glnxa64"));
            System.IO.File.WriteAllText(Path.Combine(matlab, "VersionInfo.xml"), "<MathWorks_version_info><version>9.14.0.2206163</version><release>R2023a</release></MathWorks_version_info>");
            var recent = new MruMatlabPathManager();
            // The path is saved among recent paths before Initialize, which is how Initialize
            // finds it and puts it into CurrentMatlabPath.
            recent.MRUHandler(matlab);
            recent.SaveMRUToSettings();
            var matlabs = new MatlabInstallationsViewModel();
            Assert.True(matlabs.Initialize(server));

            Assert.Equal(matlab, matlabs.CurrentMatlabPath);
            matlabs.CurrentMatlabPath = this.layout.SetRoot("Active");
            Assert.Equal(matlab, matlabs.CurrentMatlabPath);
            XDocument view = SessionManagerGui.CompiledViews.Xaml("src/torneTec.SessionManagerGUI/MatlabInstallationsView/MatlabInstallationsView.xaml");
            // Each element of the compiled view that has an ItemsSource must bind to a property
            // that exists on MatlabInstallationsViewModel. Any "Path=" text is stripped so the
            // binding path can be used as the property name.
            Assert.All(view.Descendants().Where(list => list.Attribute("ItemsSource") != null),
                list => Assert.NotNull(typeof(MatlabInstallationsViewModel).GetProperty(SessionManagerGui.CompiledViews.BindingPath(list, "ItemsSource").Replace("Path=", ""))));
        }

        [Fact]
        public void AppExtensionsListedButHidden_SetRemovedOnlyWhereRemovable_MacAddressesListed_NoDongles()
        {
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            // A local function finds one set by DisplayName in the loaded XML; Single throws
            // unless the name occurs exactly once.
            XElement Set(string name) => sets.Elements("InstallationSet").Single(set => (string)set.Attribute("DisplayName") == name);
            Set("Active").Add(new XElement("AppExtension", new XAttribute("UniqueName", "Python"), new XAttribute("RootPath", this.layout.Root)), new XElement("AppExtension", new XAttribute("UniqueName", "Internal"), new XAttribute("Hidden", "true")));
            Set("Other").SetAttributeValue("Removable", "true");
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            InstallationSetServer server = this.layout.Server();
            var extensions = new torneTec.SessionManagerGUI.AppExtensionGUI.AppExtViewModel(server);
            extensions.ReInit();
            Assert.Equal("Python", extensions.AppExtensions.Single().DisplayName);

            new InstallationSetInfo(this.layout.Set(server, "Other")).Remove();
            Assert.Throws<InvalidOperationException>(() => new InstallationSetInfo(this.layout.Set(server, "Active")).Remove());
            // A fresh server still lists Active and Encrypted only, so the removal of Other
            // reached the sets file.
            Assert.Equal(new[] { "Active", "Encrypted" }, this.layout.Server().InstallationSets.Select(set => set.DisplayName));

            Assert.True(MacAddressViewModel.ReadToCache());
            // Both sides are sorted before the comparison, so the table must hold one entry per
            // network interface name, in any order.
            Assert.Equal(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Select(n => n.Name).OrderBy(n => n), MacAddressViewModel.Table.Select(address => address.Name).OrderBy(n => n));
            server.RefreshDongleInformation();
            Assert.Empty(server.Dongles);
        }

        /// <summary>
        /// Integrate itself reports a refusal by a message box (PresentationFramework) and does not run here;
        /// its check does: a classic set with Matlab/Local may take the TargetLink config files, one that holds
        /// TargetLink itself (tl_base) or lacks the folder may not.
        /// </summary>
        [Fact]
        public void ClassicIntegration_AllowedIntoAClassicSetWithMatlabLocal_RefusedWhereItHoldsTargetLink()
        {
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            XElement Set(string name) => sets.Elements("InstallationSet").Single(set => (string)set.Attribute("DisplayName") == name);
            // Other and Active are both typed SetClassic; Encrypted becomes the set passed as the
            // integration source.
            Set("Other").SetAttributeValue("Type", "SetClassic");
            Set("Active").SetAttributeValue("Type", "SetClassic");
            Set("Active").Add(new XElement("Product", new XAttribute("UniqueName", "tl_base"), new XAttribute("Version", "3.2.0")));
            Set("Encrypted").SetAttributeValue("Type", "TargetLink");
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            Directory.CreateDirectory(Path.Combine(this.layout.SetRoot("Other"), "Matlab", "Local"));
            Directory.CreateDirectory(Path.Combine(this.layout.SetRoot("Active"), "Matlab", "Local"));
            InstallationSetServer server = this.layout.Server();
            var targetLink = new InstallationSetInfo(this.layout.Set(server, "Encrypted"));

            var classic = new TlTornetecClassicIntegrator(this.layout.Set(server, "Other"), targetLink);
            // Other is classic, has Matlab/Local and holds no tl_base product, so the change is
            // allowed; nothing has been integrated yet.
            Assert.True(classic.CanModifyTornetecClassicAccordingly());
            Assert.False(classic.IsIntegrated());
            // Active has the same folder but holds the tl_base product, and is refused.
            Assert.False(new TlTornetecClassicIntegrator(this.layout.Set(server, "Active"), targetLink).CanModifyTornetecClassicAccordingly());
            Directory.Delete(Path.Combine(this.layout.SetRoot("Other"), "Matlab", "Local"));
            // The same integrator refuses once the folder is gone, so the check reads the disk on
            // every call.
            Assert.False(classic.CanModifyTornetecClassicAccordingly());
        }

        [Fact]
        public void DevelopTab_LogCleared()
        {
            torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLog("InstallationManagerGui marker before clearing");
            string log = torneTec.SessionManager.Logging.LogItemServer.Instance.LogFilePath;
            Assert.Contains("InstallationManagerGui marker before clearing", System.IO.File.ReadAllText(log));

            torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.ClearTrace();
            Assert.DoesNotContain("InstallationManagerGui marker before clearing", System.IO.File.ReadAllText(log));
            // After clearing, the log holds the clearing note, so the note is written after the
            // old content is removed.
            Assert.Contains("Clearing log file.", System.IO.File.ReadAllText(log));
        }

        [Fact]
        public void ExecuteSetupActions_CreatesTheDataFoldersAndReadsTheSets_ElseMinusOne()
        {
            // On success the method returns 0 and creates the Config and LicB folders under the
            // app data path.
            Assert.Equal(0, ExecuteSetupActions());
            Assert.True(ApplicationState.Instance.TryGetAppDataPath(out DirectoryInfo data));
            Assert.True(Directory.Exists(Path.Combine(data.FullName, "Config")));
            Assert.True(Directory.Exists(Path.Combine(data.FullName, "LicB")));

            // The sets XML is cut off mid-element; reading it fails and the method returns -1
            // instead of throwing.
            System.IO.File.WriteAllText(InstallationSetServer.InstallationSetsFilePath, "<InstallationSets><Install");
            Assert.Equal(-1, ExecuteSetupActions());
        }

        [Fact]
        public void KeysDsp_MergedAndSaved_ACorruptOneRefused()
        {
            // The "# keys" line is skipped; each other line has four semicolon-separated fields.
            string first = this.File("first.dsp", "# keys", "ControlDesk;7.1;2026-A;1500", "TargetLink;5.0;2026-A;1500");
            string second = this.File("second.dsp", "targetlink;5.0;2026-A;1500", "ModelDesk;4.2;2026-B;1600");
            var accessor = new InstallationKeyFileAccessor();
            Assert.True(accessor.Load(new List<string> { first, second }));
            // The lowercase targetlink line in the second file is merged into the first TargetLink
            // entry, which keeps the spelling of the first file, so names are compared without
            // regard to case. ModelDesk comes last.
            Assert.Equal(new[] { "ControlDesk", "TargetLink", "ModelDesk" }, accessor.KeyFileItems.Select(item => item.KeyName));
            // Index 2 is ModelDesk, and 1600 is the last field of its line.
            Assert.Equal(1600, accessor.KeyFileItems[2].CdBuildNumber);
            string merged = Path.Combine(this.layout.Root, "keys.dsp");
            Assert.True(accessor.SaveAs(merged));
            Assert.True(accessor.TryLoad(merged));
            Assert.Equal(3, accessor.KeyFileItems.Count);

            // A line with no semicolons cannot be split into fields, so TryLoad reports false.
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
            // The message is passed to Assert.True so that a failed import shows its reason.
            Assert.True(imported.ImportConfigFromIni(ini, out string message), message);
            imported.Initialize();
            Assert.True(imported.IsValid);
            Assert.Equal("licence-server", imported.GetServerName());
            Assert.True(imported.IsPasswordIdentical("secret"));
            Assert.True(new LicBorrowingConfiguration().ImportConfigFromXml(xml, out message), message);

            // A port field that is not a number is refused, and the message names it.
            Assert.False(new LicBorrowingConfiguration().ImportConfigFromXml(this.File("bad.xml", "<LicBConfiguration><ServerAddress>s</ServerAddress><ServerPort>port</ServerPort></LicBConfiguration>"), out message));
            Assert.Contains("is no port number", message);
            // An INI holding only ServerAddress lacks the other fields and is refused.
            Assert.False(new LicBorrowingConfiguration().ImportConfigFromIni(this.File("bad.ini", "ServerAddress=x"), out message));
        }

        [Fact]
        public void BorrowingPassword_AChangeThatCannotBeStored_ReportedAsFailed()
        {
            // A folder is created where LicBConfiguration.xml is to be written, so saving the file
            // cannot succeed and SaveNewPassword returns false.
            Directory.CreateDirectory(Path.Combine(InstallationSetServer.CommonApplicationDataFolder, "torneTec", "InstallationManager", "Data", "Config", "LicBConfiguration.xml"));

            Assert.False(new LicBorrowingConfiguration().SaveNewPassword("new secret"));
        }

        [Fact]
        public void Borrowing_RefusedByTheFlexNetStandIn()
        {
            string serverFile = this.File("server.dat", "SERVER licence-server ANY 27000", "USE_SERVER");
            // The using block disposes the accessor after these checks.
            using (var accessor = new LicBorrowLifeAccessor())
            {
                Assert.True(accessor.Initialize());
                // A borrow through the server file fails; Error carries the server-down text and
                // the matching flag is set.
                Assert.False(accessor.BorrowLicenseObject("ControlDesk", "7.1", serverFile, "31-dec-2026"));
                Assert.Contains("License server machine is down", accessor.Error);
                Assert.True(accessor.IsErrorLicenseServerDown);
                // For a missing server file IsAvailable returns null instead of true or false, and
                // the cannot-connect flag is set.
                Assert.Null(accessor.IsAvailable("ControlDesk", "7.1", Path.Combine(this.layout.Root, "missing.dat")));
                Assert.True(accessor.IsErrorCannotConnectLicenseServer);
                Assert.Empty(accessor.GetLocalBorrowingState());
                Assert.Equal(-1, accessor.ReturnBorrowedLicense("ControlDesk", "", serverFile));
            }
        }

        [Fact]
        public void NetworkLicenseServer_WrittenToTheSelectedSetsDatFile()
        {
            // The licence line for Active carries a network identifier; ReadToCache builds the net
            // licence table from it.
            InstallationSetServer server = this.WithLicenceFile("Active", "Licenses/license.dsp", "CD_Net: FULL,31-dec-2099,x,ControlDesk,#N1234,7.1");
            NetLicenseViewModel.Clear();
            Assert.True(NetLicenseViewModel.ReadToCache(server));
            NetLicenseViewModel.UpdateNetLicViewModel(true);
            NetLicenseViewModel.SetLicServerAndPortForSelected("licence-server", "27000");

            Assert.True(NetLicenseFileAccessor.Read(Path.Combine(this.layout.SetRoot("Active"), "Licenses", "license.dat"), out string host, out string _, out string port));
            Assert.Equal(("licence-server", "27000"), (host, port));
            // Other has no network licence, so no license.dat is written for it.
            Assert.False(System.IO.File.Exists(Path.Combine(this.layout.SetRoot("Other"), "Licenses", "license.dat")));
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
            // The path is a folder name under the layout root, not a Matlab folder, and the
            // constructor throws SessionManagerException.
            Assert.Throws<SessionManagerException>(() => new MatlabIntegrationInfo(Path.Combine(this.layout.Root, "Active"), set));
        }
    }
}
