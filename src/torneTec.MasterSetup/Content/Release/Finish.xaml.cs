/*
 * Final page of the release flow. On arrival it executes a UriCommand with the release page path
 * and re-enables the main window's close button with a new CloseButtonCommand.
 */
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.Contracts.InstallationSteps;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    public partial class Finish : ContentBase, IContent
    {
        public Finish()
        {
            InitializeComponent();
            DataContext = new FinishViewModel();
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            UriCommand command =new UriCommand();
            command.Execute("/Pages/Release.xaml");
            MainWindow.CloseButton.IsEnabled = true;
            MainWindow.CloseButton.Command = new CloseButtonCommand(false, false);
            // This collapses the install section of the help view, which Install makes visible.
            HelpViewModel.InstallVisible = System.Windows.Visibility.Collapsed;
        }
    }
}
