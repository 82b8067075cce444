/*
 * WPF view exported to MEF under the contract name "LicenseDeactivationChooseTargetContainerView",
 * deriving from LicenseAdministrationBaseView; construction does nothing beyond loading its XAML
 * markup.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LicenseDeactivationChooseTargetContainerView.xaml
    /// </summary>
    [Export("LicenseDeactivationChooseTargetContainerView")]
    public partial class LicenseDeactivationChooseTargetContainerView : LicenseAdministrationBaseView
    {
        public LicenseDeactivationChooseTargetContainerView()
        {
            InitializeComponent();
        }
    }
}
