/*
 * WPF view exported to MEF under the contract name "LicenseDeactivationChooseLicensesView", built
 * on LicenseAdministrationBaseView; its only code loads the XAML layout.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LicenseDeactivationChooseLicensesView.xaml
    /// </summary>
    [Export("LicenseDeactivationChooseLicensesView")]
    public partial class LicenseDeactivationChooseLicensesView : LicenseAdministrationBaseView
    {
        public LicenseDeactivationChooseLicensesView()
        {
            InitializeComponent();
        }
    }
}
