/*
 * Records an unattended configuration from one session and replays it on a fresh state, then
 * checks that another release refuses it. WriteMasterSetupUnattendedIniFile saves the set
 * selections and the global input. The test then changes those values, and
 * ReadMasterSetupUnattendedIniFile followed by SelectProductsByUnattendedData has to restore them.
 * A second fixture has a different DvdId, so reading the same file there fails.
 */
using System.IO;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Helper.IniFile;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 005: the unattended configuration file. Recording (--configonly) writes the choices,
    /// loading (--load) replays them on another session.
    /// </summary>
    [Collection("MasterSetup")]
    public class UnattendedIniTests
    {
        [Fact]
        public void RecordedChoicesAreReplayed()
        {
            // Declared outside the first fixture so the second fixture can read the same file.
            string ini;
            using (var fixture = new MasterSetupFixture())
            {
                // Named after this layout's DvdId, in the temp folder rather than under the
                // layout's root, so the file still exists after the first fixture deletes its
                // layout.
                ini = Path.Combine(Path.GetTempPath(), fixture.Layout.DvdId + ".ini");
                fixture.Set("Docs").DsProductSetInstances[0].SelectionState = SelectionStateEnum.Selected;
                fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64 = @"C:\Tools";
                fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager = true;
                Assert.True(fixture.Session.WriteMasterSetupUnattendedIniFile(ini));
                Assert.Equal("TRUE", IniFile.IniReadValue(ini, "productset_selection", "Docs"));

                // The recorded values are changed here, so the asserts below can only pass if the
                // read and the selection brought them back.
                fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager = false;
                fixture.Set("Docs").DsProductSetInstances[0].SelectionState = SelectionStateEnum.NotSelected;
                try
                {
                    // The static Install flag is set only around the read and the selection. The
                    // finally block clears it so other tests in the collection are not affected.
                    MsCmdLineStates.Install = true;
                    Assert.True(fixture.Session.ReadMasterSetupUnattendedIniFile(ini));
                    fixture.Session.SelectProductsByUnattendedData(InstallStateEnum.Install);
                }
                finally
                {
                    MsCmdLineStates.Install = false;
                }

                Assert.Equal(SelectionStateEnum.Selected, fixture.Set("Docs").DsProductSetInstances[0].SelectionState);
                Assert.Equal(SelectionStateEnum.NotSelected, fixture.Set("Tool").DsProductSetInstances[0].SelectionState);
                Assert.Equal(@"C:\Tools", fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64);
                Assert.True(fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.RunInstallManager);
            }

            using (var other = new MasterSetupFixture())
            {
                // The other fixture's layout has a new DvdId, so the file's DVDId does not match
                // this release.
                Assert.False(other.Session.ReadMasterSetupUnattendedIniFile(ini)); // recorded for another release
                File.Delete(ini);
            }
        }
    }
}
