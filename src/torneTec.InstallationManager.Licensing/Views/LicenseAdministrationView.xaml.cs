/*
 * MEF-exported control whose LicenseAdministrationViewModel is injected through the imported
 * ViewModel property and stored as DataContext. Reading ViewModel returns null when DataContext
 * holds anything else.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;
using System.Windows.Controls;

namespace torneTec.InstallationManager.Licensing.Views
{
    [Export]
    internal partial class LicenseAdministrationView : UserControl
    {
        public LicenseAdministrationView()
        {
            InitializeComponent();
        }

        [Import]
        public LicenseAdministrationViewModel ViewModel
        {
            get
            {
                return DataContext as LicenseAdministrationViewModel;
            }
            private set
            {
                DataContext = value;


            }
        }
    }
}
