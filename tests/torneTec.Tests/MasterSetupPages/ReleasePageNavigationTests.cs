using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupPages
{
    /// <summary>
    /// 053's release page (Pages/Release.xaml): Back and Next run the commands of the page shown
    /// (its view model's BackButtonCommand and NextButtonCommand, which the page enables when it
    /// is shown), Next with the parameter that NextButtonCommand needs there: Validate (disk space,
    /// selection, blocked paths) when the Products page is left, Start (the progress page and
    /// DialogConnector.Start) on the Summary page, none elsewhere; neither shows on Welcome, whose
    /// choices set the run mode. WPF does not run here: the page's XAML is read and the
    /// parameters go to the commands' CanExecute.
    /// </summary>
    [Collection("MasterSetup")]
    public class ReleasePageNavigationTests
    {
        private static string Page(string name) => @"\Content\Release\" + name + ".xaml"; // as 004's sequence names its pages

        [Fact]
        public void NextAndBack_RunTheShownPagesCommandsWithTheParameterEachPageNeeds()
        {
            var release = WizardXaml.Load("Pages/Release.xaml");
            XElement next = release.Named("BtnNext"), back = release.Named("BtnBack");
            Assert.Equal("{Binding Content.Content.DataContext.__NextCommand, ElementName=LeftMainNavigation}", (string)next.Attribute("Command"));
            Assert.Equal("{Binding Content.Content.DataContext.__BackCommand, ElementName=LeftMainNavigation}", (string)back.Attribute("Command"));
            Assert.Equal("{x:Null}", (string)back.Attribute("CommandParameter")); // Back keeps the run mode

            // the buttons' style: per page shown (the navigation tab's selected page)
            Assert.Equal((string)next.Attribute("Style"), (string)back.Attribute("Style"));
            var triggers = release.Descendants().Where(e => e.Name.LocalName == "DataTrigger").ToList();
            Assert.All(triggers, t => Assert.Equal("{Binding SelectedSource.OriginalString, ElementName=LeftMainNavigation}", (string)t.Attribute("Binding")));
            Dictionary<string, string> set(string property) => triggers
                .SelectMany(t => t.Elements().Where(s => (string)s.Attribute("Property") == property).Select(s => (page: (string)t.Attribute("Value"), value: (string)s.Attribute("Value"))))
                .ToDictionary(s => s.page, s => s.value);
            Assert.Equal(new Dictionary<string, string> { [Page("Products")] = "Validate", [Page("Summary")] = "Start" }, set("CommandParameter"));
            Assert.Equal(new Dictionary<string, string> { [Page("Welcome")] = "Hidden" }, set("Visibility"));

            using (var fixture = new MasterSetupFixture())
            {
                ICommand nextCommand = new NextButtonCommand();
                Assert.All(new[] { "Validate", "Start", null }, p => Assert.True(nextCommand.CanExecute(p))); // a parameter keeps the command as the page enabled it
            }
        }
    }
}
