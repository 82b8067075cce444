using System;
using System.IO;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupPages
{
    /// <summary>
    /// 004's SaveDataToCore (Start, ConfigOnly) in a wizard run: the target folder is taken as the
    /// path dialog and an unattended INI take it, with its environment variables expanded and
    /// trimmed, before it is checked.
    /// </summary>
    [Collection("MasterSetup")]
    public class DialogConnectorSaveTests
    {
        [Fact]
        public void SaveDataToCore_TakesTheTargetFolderAsTheIniDoes()
        {
            using (var fixture = new MasterSetupFixture())
            {
                Assert.False(MsCmdLineStates.Unattended);
                Environment.SetEnvironmentVariable("MASTER_SETUP_RELEASE_ROOT", fixture.Layout.Root);
                var connector = fixture.Connector;
                connector.GlobalInstallationPath = " %MASTER_SETUP_RELEASE_ROOT%/Tools";

                Assert.True(connector.SaveDataToCore());
                Assert.Equal(Path.Combine(fixture.Layout.Root, "Tools"), connector.GlobalInstallationPath);
                Assert.Equal(connector.GlobalInstallationPath, fixture.Session.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64);
            }
        }
    }
}
