/*
 * WPF view exported to MEF as "TicketInfoStartView", derived from LicenseAdministrationBaseView;
 * its constructor only loads the XAML layout.
 */
using System.ComponentModel.Composition;
using torneTec.InstallationManager.Licensing.ViewModels;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for TicketInfoStartView.xaml
    /// </summary>
    [Export("TicketInfoStartView")]
    public partial class TicketInfoStartView : LicenseAdministrationBaseView
    {
        public TicketInfoStartView()
        {
            InitializeComponent();
        }
   }
}
