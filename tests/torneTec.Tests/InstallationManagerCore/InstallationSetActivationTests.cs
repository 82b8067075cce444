/*
 * Tests the installation-set calls of the installations tab view model against a MachineLayout per
 * test, with sets named Active, Other and Encrypted. The server comes from layout.Server(), and
 * sets are looked up there by display name. The tests cover listing, activating and deactivating
 * with the state stored in the sets file, and the order of the PropertyChanged events. They also
 * cover refusals, an unreadable or read-only sets file, restoring factory files, the reboot flag,
 * and the conflicting-program whitelist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;
using Xunit;

namespace torneTec.Tests.InstallationManagerCore
{
    /// <summary>
    /// 059's installations tab: the calls of its view model into the session manager (081).
    /// </summary>
    public class InstallationSetActivationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own layout, which
        /// Dispose removes.
        /// </summary>
        private readonly MachineLayout layout = new MachineLayout();

        public void Dispose()
        {
            this.layout.Dispose();
        }

        [Fact]
        public void Sets_ListedWithProductsVersionsAndState()
        {
            var server = this.layout.Server();

            // The sets are expected in this display-name order.
            Assert.Equal(new[] { "Active", "Other", "Encrypted" }, server.InstallationSets.Select(set => set.DisplayName));
            var active = this.layout.Set(server, "Active");
            Assert.True(active.IsActive);
            Assert.Equal(new Version(1, 2, 3), VersionHelper.CreateVersion(active));
            Assert.Equal("7.1.0", ((Product)active.Products.Single()).Version);
            Assert.Single(((Product)this.layout.Set(server, "Encrypted").Products.Single()).EncryptedArchives);
        }

        [Fact]
        public void Activate_StoresStateDeactivatesSameTypeAndRaisesIsActive()
        {
            var server = this.layout.Server();
            var other = this.layout.Set(server, "Other");
            var active = this.layout.Set(server, "Active");
            var raised = new List<string>();
            other.PropertyChanged += (sender, e) => raised.Add("Other." + e.PropertyName);
            active.PropertyChanged += (sender, e) => raised.Add("Active." + e.PropertyName);

            // The guards are checked first, as a caller would before activating.
            Assert.True(other.AllowsActivation && other.HasWriteAccessForActivation(false));
            other.Activate();

            Assert.True(other.IsActive);
            Assert.False(active.IsActive);
            // The newly activated set raises IsActive before the set that was active before it.
            Assert.Equal(new[] { "Other.IsActive", "Active.IsActive" }, raised);
            Assert.True(this.layout.IsActiveInFile("Other"));
            Assert.False(this.layout.IsActiveInFile("Active"));
            Assert.False(this.layout.IsActiveInFile("Encrypted"));
            // A new server reads the file again, which shows the activation was stored and not
            // only held in memory.
            Assert.True(this.layout.Set(this.layout.Server(), "Other").IsActive);

            other.Deactivate();

            Assert.False(other.IsActive);
            Assert.False(this.layout.IsActiveInFile("Other"));
        }

        [Fact]
        public void Activate_AlreadyActiveOrUnknownSet_IsRefused()
        {
            var server = this.layout.Server();
            var active = this.layout.Set(server, "Active");
            var other = this.layout.Set(server, "Other");

            Assert.False(active.AllowsActivation);
            // Activating the active set and deactivating an inactive one both throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => active.Activate());
            Assert.Throws<InvalidOperationException>(() => other.Deactivate());

            // The set leaves the file after the manager read it.
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            // Single() throws unless exactly one element has that display name; removing it leaves
            // the server holding a set that is no longer in the file.
            sets.Elements("InstallationSet").Single(element => (string)element.Attribute("DisplayName") == "Other").Remove();
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            // The failed activation leaves both the in-memory state and the file unchanged, with
            // Active still active.
            Assert.Throws<InvalidOperationException>(() => other.Activate());
            Assert.False(other.IsActive);
            Assert.True(this.layout.IsActiveInFile("Active"));
        }

        [Fact]
        public void UnreadableInstallationSetsFile_GivesNoSetsAndActivationFails()
        {
            var server = this.layout.Server();
            var other = this.layout.Set(server, "Other");
            // Truncated XML, so reading the file throws.
            File.WriteAllText(InstallationSetServer.InstallationSetsFilePath, "<InstallationSets><InstallationSet");

            // Initialize returns false and leaves no sets. A set read earlier throws an
            // XmlException or a subtype when activated, and ThrowsAny accepts both.
            Assert.False(server.Initialize(true));
            Assert.Empty(server.InstallationSets);
            Assert.ThrowsAny<System.Xml.XmlException>(() => other.Activate());
        }

        [Fact]
        public void ReadOnlyInstallationSetsFile_RefusesActivation()
        {
            var other = this.layout.Set(this.layout.Server(), "Other");
            // The attribute is reset in finally, so the file is writable again for the layout's
            // cleanup.
            File.SetAttributes(InstallationSetServer.InstallationSetsFilePath, FileAttributes.ReadOnly);
            try
            {
                Assert.False(other.HasWriteAccessForActivation(true));
            }
            finally
            {
                File.SetAttributes(InstallationSetServer.InstallationSetsFilePath, FileAttributes.Normal);
            }
        }

        [Fact]
        public void RestoreToFactorySettings_CopiesTheFactoryFiles()
        {
            var server = this.layout.Server();
            var other = this.layout.Set(server, "Other");
            string config = Path.Combine(this.layout.SetRoot("Other"), "Config", "app.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            // The config file under Other's set root is changed; after the restore it holds
            // "factory" again.
            File.WriteAllText(config, "changed");

            Assert.True(other.CanRestoreToFactorySettings && other.HasWriteAccessForRestore(false));
            other.RestoreToFactorySettings();

            Assert.Equal("factory", File.ReadAllText(config));
            var active = this.layout.Set(server, "Active");
            // Active cannot be restored, and calling RestoreToFactorySettings on it anyway throws.
            Assert.False(active.CanRestoreToFactorySettings);
            Assert.Throws<InvalidOperationException>(() => active.RestoreToFactorySettings());
        }

        [Fact]
        public void PendingReboot_InMonosRegistry_IsReported()
        {
            // Sets the reboot flag. The finally block deletes the SetupKey under LocalMachine, and
            // false means no exception if the key is already gone.
            torneTec.SetupGen.Helpers.RebootRequired.SetIsPrevRebootRequired(true);
            try
            {
                Assert.True(PreconditionRequest.Instance.IsSystemRebootRequired);
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(torneTec.SetupGen.Helpers.RebootRequired.SetupKey, false);
            }

            // Checked after the key is deleted.
            Assert.True(PreconditionRequest.Instance.HasGeneralWriteAccessRight);
        }

        [Fact]
        public void ConflictingPrograms_GuiListedGuilessEnded()
        {
            // A real "sleep" process, so the manager has a running program to find.
            using (Process sleeper = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
            {
                try
                {
                    // Listed as "sleep.exe" with Gui true, the process appears in
                    // ConflictingGuiPrograms as "sleep".
                    RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables><Executable Name=\"sleep.exe\" Gui=\"true\" /></Executables>"));
                    Assert.Contains("sleep", RunningProgramsManager.Instance.ConflictingGuiPrograms);

                    // With Gui false it is no longer listed as a GUI program and is ended by
                    // KillConflictingGuilessPrograms, so it must exit within 5 s.
                    RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables><Executable Name=\"sleep.exe\" Gui=\"false\" /></Executables>"));
                    Assert.Empty(RunningProgramsManager.Instance.ConflictingGuiPrograms);
                    Assert.True(RunningProgramsManager.Instance.KillConflictingGuilessPrograms());
                    Assert.True(sleeper.WaitForExit(5000));
                }
                finally
                {
                    // RunningProgramsManager.Instance is shared, so an empty whitelist is
                    // restored, and the sleeper is killed if it is still running.
                    RunningProgramsManager.Instance.SetWhiteList(XDocument.Parse("<Executables />"));
                    if (!sleeper.HasExited)
                    {
                        sleeper.Kill();
                    }
                }
            }
        }
    }
}
