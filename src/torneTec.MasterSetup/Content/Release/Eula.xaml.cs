using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using torneTec.SetupGen.MasterSetup.Properties;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    /// <summary>
    /// Interaction logic for Eula.xaml
    /// </summary>
    public partial class Eula : ContentBase, IContent
    {
        /// <summary>
        /// The RTF is loaded once, at construction. Later visits only scroll back to the top.
        /// </summary>
        public Eula()
        {
            InitializeComponent();
            DataContext = new EulaViewModel();
            ((EulaViewModel)DataContext).__RtfReloadCommand.Execute(RtfBox);
        }

        //Problems with calling a command from xaml
        private void CbxEulaToolTipOpening(object sender, ToolTipEventArgs e)
        {
            //Change ToolTip by IsChecked Property. Because when Tooltip appear than the mouse is over the element.
            //Mouse over element -> no change events
            var myCbxEula = sender as CheckBox;
            // The indeterminate (null) state gets the same "agree" text as unchecked.
            if (myCbxEula.IsChecked.HasValue)
            {
                if (myCbxEula.IsChecked.Value)
                {
                    myCbxEula.ToolTip = Properties.Resources.CbxEulaToolTip_Click_to_not_agree;
                }
                else
                {
                    myCbxEula.ToolTip = Properties.Resources.CbxEulaToolTip_Click_to_agree;
                }
            }
            else
            {
                myCbxEula.ToolTip = Properties.Resources.CbxEulaToolTip_Click_to_agree;
            }
        }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Every hyperlink in the document needs a NavigateUri. The shell opens it with the
            // default handler.
            Process.Start(((Hyperlink)sender).NavigateUri.ToString());
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Each visit starts reading at the beginning of the document.
            Scroll.ScrollToTop();
            CbxEulaClick(cbxEula, null);
        }

        /// <summary>
        /// Next (the page model's command) runs only while the licence is accepted.
        /// </summary>
        private void CbxEulaClick(object sender, RoutedEventArgs e)
        {
            ((BaseViewModel)DataContext).__NextCommand.CanExecute(cbxEula.IsChecked == true);
        }
    }
}
