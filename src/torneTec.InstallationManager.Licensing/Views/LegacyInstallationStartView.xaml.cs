/*
 * WPF view exported to MEF as "LegacyInstallationStartView", derived from
 * LicenseAdministrationBaseView, whose constructor only loads its XAML layout.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LegacyInstallationStartView.xaml
    /// </summary>
    [Export("LegacyInstallationStartView")]
    public partial class LegacyInstallationStartView : LicenseAdministrationBaseView
    {
        public LegacyInstallationStartView()
        {
            InitializeComponent();
        }
   }
}
