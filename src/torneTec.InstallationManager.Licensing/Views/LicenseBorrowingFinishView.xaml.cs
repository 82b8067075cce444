using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for LicenseBorrowingFinishView.xaml
    /// </summary>
    [Export("LicenseBorrowingFinishView")]
    public partial class LicenseBorrowingFinishView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseBorrowingFinishView"/> class.
        /// </summary>
        public LicenseBorrowingFinishView()
        {
            // Loads the XAML markup. MEF finds this view only by the contract name
            // "LicenseBorrowingFinishView", so renaming that string breaks resolution.
            InitializeComponent();
        }
    }
}
