using System.Windows.Input;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupWizard
{
    /// <summary>
    /// 053's wizard commands as the pages use them (the parts that run without WPF): a command
    /// that ran is disabled until the next page enables it (CanExecute with a bool), and Next and
    /// Back are refused once the installation started.
    /// </summary>
    [Collection("MasterSetup")]
    public class WizardCommandTests
    {
        [Fact]
        public void NextAndBack_AreEnabledByThePagesAndRefusedOnceTheInstallationStarted()
        {
            using (var fixture = new MasterSetupFixture())
            {
                ICommand next = new NextButtonCommand();
                ICommand back = new BackButtonCommand();
                Assert.True(next.CanExecute(null));

                Assert.False(next.CanExecute(false)); // as Execute leaves it
                Assert.False(next.CanExecute(null));
                Assert.True(back.CanExecute(null)); // each command its own
                Assert.True(next.CanExecute(true)); // as the next page's OnNavigatedTo does

                typeof(DialogConnector).GetProperty("InstallationStarted").SetValue(fixture.Connector, true);
                Assert.Same(fixture.Connector, DialogConnector.Obj);
                Assert.False(next.CanExecute(null));
                Assert.False(back.CanExecute(true));
            }
        }
    }
}
