/*
 * WPF view exported to MEF as "LegacyInstallationFinishView" and derived from
 * LicenseAdministrationBaseView; the constructor just loads the XAML-defined content.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LegacyInstallationFinishView.xaml
    /// </summary>
    [Export("LegacyInstallationFinishView")]
    public partial class LegacyInstallationFinishView : LicenseAdministrationBaseView
    {
        public LegacyInstallationFinishView()
        {
            InitializeComponent();
        }
    }
}
