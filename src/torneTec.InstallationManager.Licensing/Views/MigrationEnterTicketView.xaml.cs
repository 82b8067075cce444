using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for MigrationEnterTicketView.xaml
    /// </summary>
    [Export("MigrationEnterTicketView")]
    public partial class MigrationEnterTicketView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationEnterTicketView"/> class.
        /// </summary>
        public MigrationEnterTicketView()
        {
            // Loads the XAML. The view is found through the string contract
            // "MigrationEnterTicketView", so renaming it breaks resolution.
            InitializeComponent();
        }
    }
}
