/*
 * WPF view exported to MEF under the contract name "LegacyInstallationChooseLicensesView", built
 * on LicenseAdministrationBaseView; its only code loads the XAML layout.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LegacyInstallationChooseLicensesView.xaml
    /// </summary>
    [Export("LegacyInstallationChooseLicensesView")]
    public partial class LegacyInstallationChooseLicensesView : LicenseAdministrationBaseView
    {
        public LegacyInstallationChooseLicensesView()
        {
            InitializeComponent();
        }
    }
}
