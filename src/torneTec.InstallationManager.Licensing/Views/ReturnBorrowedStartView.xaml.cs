/*
 * WPF view exported to MEF as "ReturnBorrowedStartView", derived from
 * LicenseAdministrationBaseView, whose constructor only loads its XAML layout.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ReturnBorrowedStartView.xaml
    /// </summary>
    [Export("ReturnBorrowedStartView")]
    public partial class ReturnBorrowedStartView : LicenseAdministrationBaseView
    {
        public ReturnBorrowedStartView()
        {
            InitializeComponent();
        }
   }
}
