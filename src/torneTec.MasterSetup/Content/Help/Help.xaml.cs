/*
 * Help page that shows the text of the running installation or uninstallation. On arrival it sets
 * the main window's release mode to "details", copies the current install or uninstall text into
 * its own view model, and hides the main window's search box. On leaving it calls
 * SetNavigationMode and restores the box's earlier visibility.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using Binding = System.Windows.Data.Binding;

namespace torneTec.SetupGen.MasterSetup.Content.Help
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : ContentBase, IContent
    {
        /// <summary>
        /// Holds the search box visibility from arrival, so leaving restores whatever it was rather
        /// than forcing it visible.
        /// </summary>
        private Visibility backUpVisibility;
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ((MainWindowViewModel)MainWindow.Obj.DataContext).__ReleaseMode =
                   Base.Enums.InstallModeEnum.details.ToString();
            if (InstallViewModel.Obj != null && ((HelpViewModel)DataContext).__InstallText != null)
            {
                ((HelpViewModel)DataContext).__InstallText = InstallViewModel.Obj.__InstallText;
            }
            // This check runs after the install copy, so in uninstallation mode the uninstall text
            // replaces the install text.
            if (DialogConnector.Obj.RunMode == Base.Enums.InstallStateEnum.Uninstallation && ((HelpViewModel)DataContext).__InstallText != null)
            {
                ((HelpViewModel)DataContext).__InstallText = UninstallViewModel.Obj.__InstallText;
            }

            backUpVisibility = MainWindow.SearchBox.Visibility;
            MainWindow.SearchBox.Visibility = Visibility.Hidden;
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            MainWindow.SetNavigationMode();
            MainWindow.SearchBox.Visibility = backUpVisibility;
        }

        public Help()
        {
            InitializeComponent();
            DataContext = new HelpViewModel();
        }
    }
}
