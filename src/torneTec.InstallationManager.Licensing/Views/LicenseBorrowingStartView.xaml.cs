using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LicenseBorrowingStartView.xaml
    /// </summary>
    [Export("LicenseBorrowingStartView")]
    public partial class LicenseBorrowingStartView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseBorrowingStartView"/> class.
        /// </summary>
        public LicenseBorrowingStartView()
        {
            // Creates the controls declared in XAML. The view is resolved through the string
            // contract "LicenseBorrowingStartView", which callers must match exactly.
            InitializeComponent();
        }
    }
}
