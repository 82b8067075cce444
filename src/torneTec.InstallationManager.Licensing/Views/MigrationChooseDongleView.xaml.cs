using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for MigrationChooseDongleView.xaml
    /// </summary>
    [Export("MigrationChooseDongleView")]
    public partial class MigrationChooseDongleView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationChooseDongleView"/> class.
        /// </summary>
        public MigrationChooseDongleView()
        {
            // Creates the controls declared in XAML. Callers resolve this view by the exact MEF
            // contract name "MigrationChooseDongleView".
            InitializeComponent();
        }
    }
}
