using torneTec.InstallationManager.Licensing.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;


namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ReturnBorrowedChooseLicensesView.xaml
    /// </summary>
    [Export("ReturnBorrowedChooseLicensesView")] 
    public partial class ReturnBorrowedChooseLicensesView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReturnBorrowedChooseLicensesView"/> class.
        /// </summary>
        public ReturnBorrowedChooseLicensesView()
        {
            // Builds the controls from the XAML. The view is exported under the contract name
            // "ReturnBorrowedChooseLicensesView", so lookups must use that exact string.
            InitializeComponent();
        }
    }
}
