/*
 * Borrowing page exported under its own contract name; the base view takes its DataContext from
 * the "ViewModel" navigation parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LicenseBorrowingChooseLicensesView")]
    public partial class LicenseBorrowingChooseLicensesView :
        LicenseAdministrationBaseView
    {
        public LicenseBorrowingChooseLicensesView()
        {
            InitializeComponent();
        }
    }
}
