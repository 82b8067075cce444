/*
 * WPF view exported to MEF as "ReturnBorrowedFinishView" and derived from
 * LicenseAdministrationBaseView; the constructor just loads the XAML-defined content.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ReturnBorrowedFinishView.xaml
    /// </summary>
    [Export("ReturnBorrowedFinishView")]
    public partial class ReturnBorrowedFinishView : LicenseAdministrationBaseView
    {
        public ReturnBorrowedFinishView()
        {
            InitializeComponent();
        }
    }
}
