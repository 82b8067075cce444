using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using Xunit;

namespace torneTec.Tests.MS1
{
    /// <summary>
    /// 005: DoInstall runs the bootstrappers of the selected product sets and reports the steps
    /// and the end; the release's Add/Remove-Programs entry; AbortInstall.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupInstallTests
    {
        private static (bool Result, List<string> Steps, List<object> Ended, List<object> Errors) Install(MasterSetupFixture fixture)
        {
            var steps = new List<string>();
            var ended = new List<object>();
            var errors = new List<object>();
            fixture.Session.InstallStepChangedBase += (s, e) => steps.Add((string)e.Value);
            fixture.Session.InstallSequenceEndedBase += (s, e) => ended.Add(e.Value);
            fixture.Session.InstallationSequenceErrorBase += (s, e) => errors.Add(e.Value);
            var tool = fixture.Set("Tool").DsProductSetInstances[0];
            tool.SelectionState = SelectionStateEnum.Selected;
            tool.PropagateSelectionStateToProductFeatures();
            return (fixture.Session.DoInstall(InstallStateEnum.Install), steps, ended, errors);
        }

        [Fact]
        public void DoInstall_RunsTheBootstrappersOfTheSelectedSetAndRecordsTheRelease()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var run = Install(fixture);

                Assert.True(run.Result);
                string toolRun = Assert.Single(fixture.Layout.BootstrapperRuns("Tool"));
                Assert.StartsWith("--install --searchpath", toolRun);
                Assert.Contains("_config.xml", toolRun);
                Assert.Single(fixture.Layout.BootstrapperRuns("Docs")); // the Tool set needs a Docs feature
                Assert.Contains(run.Steps, s => s.StartsWith("Installing torneTec Tool"));
                Assert.Equal(new object[] { FinishStateEnum.Success }, run.Ended);
                Assert.Empty(run.Errors);

                string key = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + fixture.Layout.DvdId;
                using (RegistryKey arp = Registry.LocalMachine.OpenSubKey(key))
                {
                    Assert.Equal("torneTec Test Release", arp.GetValue("DisplayName"));
                    Assert.EndsWith("torneTec.MasterSetup.exe", (string)arp.GetValue("UninstallString"));
                }

                fixture.Session.AbortInstall();
                Assert.Equal(1, fixture.Session.GetAbortedFlag());
                Assert.Equal(InstallStateEnum.CancelledUser, fixture.Session.SessionState);

                Assert.True(fixture.Session.RemoveReleaseArp());
                Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            }
        }

        [Fact]
        public void DoInstall_ReportsABootstrapperThatFails()
        {
            using (var fixture = new MasterSetupFixture(toolExitCode: 3))
            {
                var run = Install(fixture);

                Assert.False(run.Result);
                Assert.Equal(new object[] { "3" }, run.Errors);
                Assert.Equal(new object[] { FinishStateEnum.Error, FinishStateEnum.Failure }, run.Ended);
                Assert.Single(fixture.Layout.BootstrapperRuns("Docs"));
            }
        }
    }
}
