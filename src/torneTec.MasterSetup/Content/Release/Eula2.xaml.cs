/*
 * Licence page that shows one of several configured licences, chosen by the URI fragment. The
 * constructor builds one view model per licence from the DVD configuration and stores the list on
 * the main window's view model. OnFragmentNavigation finds the model whose DialogTitle equals the
 * fragment, makes it the DataContext, reloads its rich text into RtfBox and scrolls to the top.
 * The agreement checkbox feeds the next command, and the tooltip text follows the checkbox state.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.Properties;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    /// <summary>
    /// Interaction logic for Eula2.xaml
    /// </summary>
    ///
    public partial class Eula2 : ContentBase, IContent
    {
        public Eula2()
        {
            InitializeComponent();
            // The new list replaces whatever the main window model held, so constructing this page
            // again rebuilds every licence model and drops the earlier ones.
            var _Eulas = new EulaFactory();
            var mwm = (MainWindowViewModel)MainWindow.Obj.DataContext;
            mwm.CustomEulaDialogModels = _Eulas.CreateEulaModels(DialogConnector.Obj.DsEulaConfigurationsDvdConfig);
        }

        //Problems with calling a command from xaml
        private void CbxEulaToolTipOpening(object sender, ToolTipEventArgs e)
        {
            //Change ToolTip by IsChecked Property. Because when Tooltip appear than the mouse is over the element.
            //Mouse over element -> no change events
            var myCbxEula = sender as CheckBox;
            // A null IsChecked (indeterminate state) is treated like unchecked and gets the "click
            // to agree" text.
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

        /// <summary>
        /// Next (the page model's command) runs only while the licence is accepted.
        /// </summary>
        private void CbxEulaClick(object sender, RoutedEventArgs e)
        {
            ((BaseViewModel)DataContext).__NextCommand.CanExecute(cbxEula.IsChecked == true);
        }

        /// <summary>
        /// Starts the hyperlink's target URI as a process, so the shell opens it with its default
        /// handler.
        /// </summary>
        private void Hyperlink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(((Hyperlink)sender).NavigateUri.ToString());
        }

     
        /// <summary>
        /// Each licence is reached by fragment, for example "#Licence A" selects the model whose
        /// DialogTitle is "Licence A".
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
            Logger.Instance.LogTraceMessage(Properties.Resources.Navigate_to_UI_element, e.Fragment);
            //    Switch the actual Eula
            base.OnFragmentNavigation(e);
            var vm = (MainWindowViewModel)MainWindow.Obj.DataContext;
            //    Search the eula by its DialogTitle
            DataContext = vm.CustomEulaDialogModels.Find(n => n.DialogTitle == e.Fragment);
            // Find returns null when no title matches. DataContext then becomes null, the reload
            // is skipped and baseModel is null, so the commands are left as they were.
            var baseModel = DataContext as BaseViewModel;
            ((EulaViewModel2)DataContext)?.__RtfReloadCommand.Execute(RtfBox);
            this.Scroll.ScrollToTop();
            if (baseModel != null)
            {
                // Next follows the agreement flag stored in this licence's own model, so accepting
                // one licence does not carry over to the next.
                baseModel.__NextCommand?.CanExecute(((EulaViewModel2)DataContext).CheckBoxAgreeChecked);
                baseModel.__BackCommand?.CanExecute(true);
                baseModel.__CloseCommand?.CanExecute(true);
            }
        }
    }
}
