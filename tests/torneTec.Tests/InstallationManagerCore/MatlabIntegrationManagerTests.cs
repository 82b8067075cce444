/*
 * Exercises MatlabIntegrationManager over a MachineLayout and a fake MATLAB root. The fake root
 * holds only a bin/glnxa64 folder and a VersionInfo.xml. xUnit builds a new class instance for
 * each test, so every test gets its own layout and root, and Dispose deletes both. Start builds a
 * manager over a fresh server. Calling Start again after an ...AndSave call acts as a restart, so
 * the checks see only what was persisted. The tests cover custom installations, the startup hook,
 * an invalid folder and per-set integration.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.Common.Matlab;
using Xunit;

namespace torneTec.Tests.InstallationManagerCore
{
    /// <summary>
    /// 059's MATLAB tab and integration: the calls of its view models into torneTec.Common.Matlab.
    /// </summary>
    public class MatlabIntegrationManagerTests : IDisposable
    {
        private readonly MachineLayout layout = new MachineLayout();

        private readonly string matlabRoot;

        public MatlabIntegrationManagerTests()
        {
            // The root lies under the layout's Root, so the layout's Dispose deletes it too.
            this.matlabRoot = Path.Combine(this.layout.Root, "MATLAB", "R2023a");
            // The only platform folder created; the test below expects IsNative64Bit true for this
            // root.
            Directory.CreateDirectory(Path.Combine(this.matlabRoot, "bin", "glnxa64"));
            // The version 9.14.0.2206163 is expected back as MatlabVersionShort "9.14", its first
            // two parts.
            File.WriteAllText(Path.Combine(this.matlabRoot, "VersionInfo.xml"), "<MathWorks_version_info><version>9.14.0.2206163</version><release>R2023a</release></MathWorks_version_info>");
        }

        public void Dispose()
        {
            this.layout.Dispose();
        }

        /// <summary>
        /// Each call wraps a new server from the layout, with no state shared with earlier
        /// managers.
        /// </summary>
        private MatlabIntegrationManager Start() => MatlabIntegrationManager.CreateInstance(this.layout.Server());

        [Fact]
        public void CustomInstallation_AddedSavedListedAfterRestartRemoved()
        {
            var manager = this.Start();
            string raised = null;
            // Keeps only the last property name raised, so the check below sees the final
            // notification.
            manager.PropertyChanged += (sender, e) => raised = e.PropertyName;

            manager.AddMatlabInstallationAndSave(this.matlabRoot);

            Assert.Equal(nameof(MatlabIntegrationManager.InstallationAdded), raised);
            var restarted = this.Start();
            // The added root is listed as a known installation after restart, but the local query
            // on the next line finds none.
            Assert.Equal(new[] { this.matlabRoot }, restarted.GetMatlabInstallations(MatlabPlatformFilter.Any));
            Assert.Empty(restarted.CreateMatlabQuery().GetLocalMatlabInstallations(MatlabPlatformFilter.Any));
            IInstallService installation = restarted.CreateInstallService(this.matlabRoot);
            Assert.True(installation.VerifyMatlabInstallation());
            // The root lies under the temp tree, and IsLocalInstallation is expected false for it.
            Assert.Equal(("R2023a", "9.14", true, false), (installation.MatlabRelease, installation.MatlabVersionShort, installation.IsNative64Bit, installation.IsLocalInstallation));

            restarted.RemoveMatlabInstallationAndSave(this.matlabRoot);

            Assert.Empty(this.Start().GetMatlabInstallations(MatlabPlatformFilter.Any));
        }

        [Fact]
        public void Hook_AddedAndRemovedKeepingTheOtherStartupLines()
        {
            var manager = this.Start();
            string startup = Path.Combine(this.matlabRoot, "toolbox", "local", "startup.m");
            Directory.CreateDirectory(Path.GetDirectoryName(startup));
            // A line of the user's own; after the hook is removed it must be the only line left.
            File.WriteAllText(startup, "disp('mine');\n");

            // CanAdd and CanRemove flip with IsDsMatlabHookInstalled: before adding only CanAdd
            // holds, after adding only CanRemove holds.
            Assert.True(manager.CanAddDsMatlabHook(this.matlabRoot));
            manager.AddDsMatlabHook(this.matlabRoot);

            Assert.True(manager.IsDsMatlabHookInstalled(this.matlabRoot));
            Assert.False(manager.CanAddDsMatlabHook(this.matlabRoot));
            Assert.True(manager.CanRemoveDsMatlabHook(this.matlabRoot));
            Assert.Contains("torneTecStartup", File.ReadAllText(startup));

            manager.RemoveDsMatlabHook(this.matlabRoot);

            Assert.False(manager.IsDsMatlabHookInstalled(this.matlabRoot));
            // ReadAllLines drops the trailing newline, so the file must hold exactly the original
            // line.
            Assert.Equal(new[] { "disp('mine');" }, File.ReadAllLines(startup));
        }

        [Fact]
        public void InvalidFolder_IsNoInstallation()
        {
            var manager = this.Start();
            string folder = Path.Combine(this.layout.Root, "NoMatlab");
            Directory.CreateDirectory(folder);

            // An empty folder is no installation: no install service, no hook, Unknown support
            // even for a real set, and AddDsMatlabHook throws ArgumentException.
            Assert.Null(manager.CreateInstallService(folder));
            Assert.False(manager.CanAddDsMatlabHook(folder));
            Assert.Equal(MatlabVersionSupport.Unknown, manager.GetMatlabVersionSupport(this.layout.SetRoot("Active"), folder));
            Assert.Throws<ArgumentException>(() => manager.AddDsMatlabHook(folder));
        }

        [Fact]
        public void Integration_PreferredAndClearedPerSet()
        {
            var manager = this.Start();
            string set = this.layout.SetRoot("Active");

            Assert.True(manager.MatlabCanBeIntegrated(set, this.matlabRoot));
            // No set in the sets file has the root "Unknown", so integration is refused there.
            Assert.False(manager.MatlabCanBeIntegrated(this.layout.SetRoot("Unknown"), this.matlabRoot));
            manager.SetPreferredMatlabInstallationAndSave(set, this.matlabRoot);

            var restarted = this.Start();
            Assert.True(restarted.IsIntegrated(set, this.matlabRoot) && restarted.IsPreferredMatlabInstallation(set, this.matlabRoot));
            Assert.Equal(MatlabVersionSupport.Supported, restarted.GetMatlabVersionSupport(set, this.matlabRoot));

            // With false the integration stays; only true clears it, and that is checked after
            // another restart.
            restarted.ClearIntegratedAndSave(set, this.matlabRoot, false);
            Assert.True(restarted.IsIntegrated(set, this.matlabRoot));
            restarted.ClearIntegratedAndSave(set, this.matlabRoot, true);
            Assert.False(this.Start().IsIntegrated(set, this.matlabRoot));
        }
    }
}
