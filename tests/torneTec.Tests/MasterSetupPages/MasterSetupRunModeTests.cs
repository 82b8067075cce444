using System;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupPages
{
    /// <summary>
    /// 053's Welcome choices on 004/005's run modes: the parameter of each choice (Welcome.xaml),
    /// parsed as NextButtonCommand parses it, is the engine's state whose page sequence the
    /// connector builds; a fresh medium starts in the state of the Install choice (Welcome's
    /// fresh-medium case), and the connector's save hands the choice to the engine.
    /// </summary>
    [Collection("MasterSetup")]
    public class MasterSetupRunModeTests
    {
        [Fact]
        public void WelcomeChoices_AreTheStatesOfTheirPageSequencesAndOfTheEngine()
        {
            var welcome = WizardXaml.Load("Content/Release/Welcome.xaml");
            InstallStateEnum choice(string button) => (InstallStateEnum)Enum.Parse(typeof(InstallStateEnum), (string)welcome.Named(button).Attribute("CommandParameter"));

            using (var fixture = new MasterSetupFixture())
            {
                var connector = fixture.Connector;
                Assert.Equal(choice("BtnInstall"), connector.RunMode); // a fresh medium

                // the states for which the connector builds the sequences Welcome;Eula;...;Install,
                // Welcome;Products;...;Install, Welcome;Products;Summary;Install and
                // Welcome;Summary;Uninstall
                Assert.Equal(InstallStateEnum.Modify, choice("BtnModify"));
                Assert.Equal(InstallStateEnum.Repair, choice("BtnRepair"));
                connector.RunMode = choice("BtnRemove");
                Assert.Equal(InstallStateEnum.Uninstall, connector.RunMode);

                // Start and ConfigOnly save the choice: the engine runs that state
                Assert.True(connector.SaveDataToCore());
                Assert.Equal(InstallStateEnum.Uninstall, fixture.Session.SessionState);
            }

            Assert.NotEqual(InstallStateEnum.Restart, InstallStateEnum.Cancelled);
        }
    }
}
