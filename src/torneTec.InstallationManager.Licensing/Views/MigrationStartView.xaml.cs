/*
 * Migration entry page exported by name; the base view binds the passed "ViewModel" navigation
 * parameter as DataContext.
 */
using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("MigrationStartView")]
    public partial class MigrationStartView :
        LicenseAdministrationBaseView
    {
        public MigrationStartView()
        {
            InitializeComponent();
        }
    }
}
