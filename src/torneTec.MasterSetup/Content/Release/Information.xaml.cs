/*
 * Information page that reloads rich text into RtfBox through its view model and opens clicked
 * hyperlinks through the shell.
 */
using System.Diagnostics;
using System.Windows.Input;
using FirstFloor.ModernUI.Windows;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    public partial class Information : ContentBase, IContent
    {
        public Information()
        {
            DataContext = new ViewModels.InformationViewModel();
            // This must run first because the reload on the next line needs RtfBox to exist.
            InitializeComponent();
            ((ViewModels.InformationViewModel)DataContext).__RtfReloadCommand.Execute(RtfBox);
        }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(((System.Windows.Documents.Hyperlink)sender).NavigateUri.ToString());
        }
    }
}
