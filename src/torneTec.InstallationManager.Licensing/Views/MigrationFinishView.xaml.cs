using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for MigrationFinishView.xaml
    /// </summary>
    [Export("MigrationFinishView")]
    public partial class MigrationFinishView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationFinishView"/> class.
        /// </summary>
        public MigrationFinishView()
        {            
            // Builds the XAML controls. The export contract "MigrationFinishView" is the string
            // callers must use to obtain this view.
            InitializeComponent();
        }
    }
}
