/*
 * Code-behind for a licence-update wizard page that chooses the target container; it only loads
 * its XAML, and the Export contract name lets MEF find it by that string.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using torneTec.InstallationManager.Licensing.ViewModels;


namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LicenseUpdateChooseTargetContainerView.xaml
    /// </summary>
    [Export("LicenseUpdateChooseTargetContainerView")] 
    public partial class LicenseUpdateChooseTargetContainerView : LicenseAdministrationBaseView
    {
        public LicenseUpdateChooseTargetContainerView()
        {
            InitializeComponent();
        }         
   }
}
