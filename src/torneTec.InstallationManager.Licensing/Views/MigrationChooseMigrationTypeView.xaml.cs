using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for MigrationChooseMigrationTypeView.xaml
    /// </summary>
    [Export("MigrationChooseMigrationTypeView")]
    public partial class MigrationChooseMigrationTypeView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationChooseMigrationTypeView"/> class.
        /// </summary>
        public MigrationChooseMigrationTypeView()
        {
            // Loads the XAML markup. MEF exports this view under the contract name
            // "MigrationChooseMigrationTypeView", and any lookup must use exactly that string to
            // find it.
            InitializeComponent();
        }
    }
}
