/*
 * WPF view exported to MEF under the contract name "LegacyInstallationChooseTicketsView", deriving
 * from LicenseAdministrationBaseView; construction only loads its XAML markup.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LegacyInstallationChooseTicketsView.xaml
    /// </summary>
    [Export("LegacyInstallationChooseTicketsView")]
    public partial class LegacyInstallationChooseTicketsView : LicenseAdministrationBaseView
    {
        public LegacyInstallationChooseTicketsView()
        {
            InitializeComponent();
        }
    }
}
